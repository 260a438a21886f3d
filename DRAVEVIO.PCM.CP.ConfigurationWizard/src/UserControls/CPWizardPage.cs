using System;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Interfaces;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls
{
    /// <summary>
    /// A page of the package's wizards: a wizard page that knows its internal name, the control
    /// that takes the focus when it is shown, and the wizard (mediator) it belongs to.
    /// </summary>
    [ToolboxItem(false)]
    public class CPWizardPage : WizardPage
    {
        /// <summary>
        /// Internal name of the page.
        /// </summary>
        public PageInternalNameEnum PageInternalName { get; set; }

        /// <summary>
        /// Control that gets the focus when the page is shown.
        /// </summary>
        public Control StartFocus { get; set; }

        /// <summary>
        /// The wizard the page belongs to.
        /// </summary>
        public IConfigWizardMediator AssociatedWizardMediator { get; set; }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (StartFocus != null && StartFocus.CanFocus)
            {
                StartFocus.Focus();
            }
        }
    }
}
