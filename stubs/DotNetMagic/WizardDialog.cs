// Stand-in for Crownwood.DotNetMagic.Forms.WizardDialog: a form filled by its public field wizardControl.
// The host's wizard dialog derives from it. When the form is first shown the wizard's shown page gets
// Enter; Finish closes it with DialogResult.OK and Cancel with DialogResult.Cancel, after the wizard's
// FinishClick / CancelClick handlers have run.
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace Crownwood.DotNetMagic.Forms
{
    public class WizardDialog : Form
    {
        public WizardControl wizardControl;

        public WizardDialog()
        {
            wizardControl = new WizardControl();
            wizardControl.Name = "wizardControl";
            wizardControl.Dock = DockStyle.Fill;
            wizardControl.Completed = new Action<DialogResult>(WizardCompleted);
            ClientSize = new Size(434, 421);
            Controls.Add(wizardControl);
        }

        protected override void OnShown(EventArgs e)
        {
            wizardControl.Activate();
            base.OnShown(e);
        }

        private void WizardCompleted(DialogResult result)
        {
            DialogResult = result;
            if (!Modal)
            {
                Close();
            }
        }
    }
}
