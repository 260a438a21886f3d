namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    partial class LUT_ModeSelectionPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LUT_ModeSelectionPage));
            this.groupBoxLicenseUpdateMode = new System.Windows.Forms.GroupBox();
            this.radioButtonOnlineUpdate = new System.Windows.Forms.RadioButton();
            this.radioButtonOfflineUpdate = new System.Windows.Forms.RadioButton();
            this.labelModeSelectionDescription = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxLicenseUpdateMode.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            this.associatedCPWizardPage.AccessibleDescription = null;
            this.associatedCPWizardPage.AccessibleName = null;
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.BackgroundImage = null;
            this.associatedCPWizardPage.Controls.Add(this.groupBox1);
            this.associatedCPWizardPage.Font = null;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // groupBoxLicenseUpdateMode
            // 
            this.groupBoxLicenseUpdateMode.AccessibleDescription = null;
            this.groupBoxLicenseUpdateMode.AccessibleName = null;
            resources.ApplyResources(this.groupBoxLicenseUpdateMode, "groupBoxLicenseUpdateMode");
            this.groupBoxLicenseUpdateMode.BackgroundImage = null;
            this.groupBoxLicenseUpdateMode.Controls.Add(this.radioButtonOnlineUpdate);
            this.groupBoxLicenseUpdateMode.Controls.Add(this.radioButtonOfflineUpdate);
            this.groupBoxLicenseUpdateMode.Font = null;
            this.groupBoxLicenseUpdateMode.Name = "groupBoxLicenseUpdateMode";
            this.groupBoxLicenseUpdateMode.TabStop = false;
            // 
            // radioButtonOnlineUpdate
            // 
            this.radioButtonOnlineUpdate.AccessibleDescription = null;
            this.radioButtonOnlineUpdate.AccessibleName = null;
            resources.ApplyResources(this.radioButtonOnlineUpdate, "radioButtonOnlineUpdate");
            this.radioButtonOnlineUpdate.BackgroundImage = null;
            this.radioButtonOnlineUpdate.Font = null;
            this.radioButtonOnlineUpdate.Name = "radioButtonOnlineUpdate";
            this.radioButtonOnlineUpdate.UseVisualStyleBackColor = true;
            this.radioButtonOnlineUpdate.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonOfflineUpdate
            // 
            this.radioButtonOfflineUpdate.AccessibleDescription = null;
            this.radioButtonOfflineUpdate.AccessibleName = null;
            resources.ApplyResources(this.radioButtonOfflineUpdate, "radioButtonOfflineUpdate");
            this.radioButtonOfflineUpdate.BackgroundImage = null;
            this.radioButtonOfflineUpdate.Font = null;
            this.radioButtonOfflineUpdate.Name = "radioButtonOfflineUpdate";
            this.radioButtonOfflineUpdate.TabStop = true;
            this.radioButtonOfflineUpdate.UseVisualStyleBackColor = true;
            this.radioButtonOfflineUpdate.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // labelModeSelectionDescription
            // 
            this.labelModeSelectionDescription.AccessibleDescription = null;
            this.labelModeSelectionDescription.AccessibleName = null;
            resources.ApplyResources(this.labelModeSelectionDescription, "labelModeSelectionDescription");
            this.labelModeSelectionDescription.Name = "labelModeSelectionDescription";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.labelModeSelectionDescription);
            this.groupBox1.Controls.Add(this.groupBoxLicenseUpdateMode);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // LUT_ModeSelectionPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "LUT_ModeSelectionPage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxLicenseUpdateMode.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxLicenseUpdateMode;
        private System.Windows.Forms.RadioButton radioButtonOnlineUpdate;
        private System.Windows.Forms.RadioButton radioButtonOfflineUpdate;
        private System.Windows.Forms.Label labelModeSelectionDescription;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
