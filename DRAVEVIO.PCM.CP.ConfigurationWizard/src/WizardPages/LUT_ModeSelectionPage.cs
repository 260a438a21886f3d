/*
 * Wizard page where the user picks offline or online license update mode. On entry it sizes the
 * wizard dialog, caches the navigator structure object and culture name, checks the offline option
 * if neither is set, enables Next, and attaches F1 help. Each radio change adds the wizard stage
 * for that mode, chosen by the device's IEDFamily property. Families other than the two matched
 * add no stage. The change handler reads _nsoObject, which the Enter handler assigns.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    public partial class LUT_ModeSelectionPage : UserControls.CPUserControl
    {
        NativeLangSupport _langSupport = new NativeLangSupport();
        string _cultureName = string.Empty;
        /// <summary>
        /// Set on every page entry from the mediator; radioButton_CheckedChanged depends on it.
        /// </summary>
        PCMInterfaces.IPCMNavigatorStructureObject _nsoObject = null;

        public LUT_ModeSelectionPage()
        {
            InitializeComponent();
        }

        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            /// Dialog size
            ((Form)this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog).Size = new System.Drawing.Size(440, 450);

            _nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
            // The culture is looked up only on the first entry and kept for later ones.
            if (string.IsNullOrEmpty(_cultureName))
            {
                _cultureName = _langSupport.GetCurrentCulture(_nsoObject);
            }
            if (!radioButtonOfflineUpdate.Checked && !radioButtonOnlineUpdate.Checked)
            {
                // Setting Checked here raises radioButton_CheckedChanged, which adds the offline
                // stage. _nsoObject is assigned above, so that handler can use it.
                radioButtonOfflineUpdate.Checked = true;
            }
            AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.True;
            #region F1 Help For LicenseUpdateTool
            // Help is attached only when the kernel names a help file.
            if (_nsoObject.Kernel.HelpFile != string.Empty)
            {
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(_nsoObject.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.LICENSEUPDATE.CONFIGURATIONMODE.html");
            }
            #endregion
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                // The family value is compared as an exact string. For example, "REx 630" selects
                // the 630 stages.
                if (_nsoObject.Dso.GetPropertyValue("IEDFamily").ToString() == "REx 630")
                {
                    if (radioButton.Equals(radioButtonOfflineUpdate))
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AddWizardPages(WizardVariousStageEnum.IED630OfflineModeStage);
                    }
                    else
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AddWizardPages(WizardVariousStageEnum.IED630OnlineModeStage);
                    }
                }
                else if (_nsoObject.Dso.GetPropertyValue("IEDFamily").ToString() == "REx 650")
                {
                    if (radioButton.Equals(radioButtonOfflineUpdate))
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
    }
}
