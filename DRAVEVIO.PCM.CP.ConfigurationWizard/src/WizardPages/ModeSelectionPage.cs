/*
 * A wizard page that lets the user pick an offline or online mode with two radio buttons. On each
 * change it asks the wizard mediator to add the page stage for that mode and for the IED family
 * held in the node's "IEDFamily" DSO property. Only the families "REx 630" and "REx 650" lead to a
 * stage, and any other family adds nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using Crownwood.DotNetMagic.Controls;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    public partial class ModeSelectionPage : CPUserControl
    {
        /// <summary>
        /// CALSS FOR NATIVE LANGUAGE SUPPORT
        /// </summary>
        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// CULTURE NAME
        /// </summary>
        private string _cultureName = string.Empty;
        /// <summary>
        /// The designer code builds the controls and wires Enter on the wrapped wizard page and
        /// CheckedChanged on both radio buttons to the handlers below.
        /// </summary>
        public ModeSelectionPage()
        {
            InitializeComponent();
        }
        #region Events
        /// <summary>
        /// INVOKES WHEN MODESELECTION PAGE ENTERS INTO /FROM OTHER PAGE.
        /// </summary>
        /// <param name="sender">provides information on what sender invoked the method </param>
        /// <param name="e">provides data about an event</param>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Form)AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog).Size = new System.Drawing.Size(440, 450);
            // The culture is looked up only on the first entry, and later entries reuse the cached
            // name.
            if (string.IsNullOrEmpty(_cultureName))
            {
                _cultureName = _langSupport.GetCurrentCulture(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO);
            }
            // On the first entry neither button is checked, so offline becomes the default.
            // Setting it raises CheckedChanged, so the offline stage for the family is requested
            // before the user acts, and later entries keep the earlier pick.
            if (!radioButtonMSPOffline.Checked && !radioButtonMSPOnline.Checked)
            {
                radioButtonMSPOffline.Checked = true;
            }
            // Next can always be enabled here, because one mode is checked by this point.
            AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.EnableNextButton = Status.Yes;
            if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
            {
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.CONFIGURATIONMODE.html");
            }
        }
        /// <summary>
        /// Both radio buttons share this handler. It does not test rb.Checked, so on a switch it
        /// also runs for the button being cleared, and each run calls AddWizardPages for the
        /// sender's mode.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
             RadioButton rb = sender as System.Windows.Forms.RadioButton;
            if (null != rb)
            {
                // The family text must match exactly, so a value such as "REx 640" falls through
                // both branches.
                if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Dso.GetPropertyValue("IEDFamily").ToString() == "REx 630")
                {
                    // Any sender other than the offline button, which here means the online
                    // button, takes the online stage.
                    if(rb.Equals(radioButtonMSPOffline))
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AddWizardPages(WizardVariousStageEnum.IED630OfflineModeStage);                       
                        
                    }
                    else
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AddWizardPages(WizardVariousStageEnum.IED630OnlineModeStage);                       
                       
                    }
                }
                else if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Dso.GetPropertyValue("IEDFamily").ToString() == "REx 650")
                {
                    if (rb.Equals(radioButtonMSPOffline))
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AddWizardPages(WizardVariousStageEnum.IED650OfflineModeStage);

                    }
                    else
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AddWizardPages(WizardVariousStageEnum.IED650OnlineModeStage);


                    }
                }
            }
        }
        #endregion
      
    }
}
