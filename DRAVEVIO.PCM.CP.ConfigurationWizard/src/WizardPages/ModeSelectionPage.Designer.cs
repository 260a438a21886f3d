namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    partial class ModeSelectionPage
    {
        private System.Windows.Forms.GroupBox groupBoxMSP;
        private System.Windows.Forms.RadioButton radioButtonMSPOnline;
        private System.Windows.Forms.RadioButton radioButtonMSPOffline;
        private System.Windows.Forms.Label labelMSP;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModeSelectionPage));
            this.labelMSP = new System.Windows.Forms.Label();
            this.groupBoxMSP = new System.Windows.Forms.GroupBox();
            this.radioButtonMSPOnline = new System.Windows.Forms.RadioButton();
            this.radioButtonMSPOffline = new System.Windows.Forms.RadioButton();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxMSP.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            this.associatedCPWizardPage.AccessibleDescription = null;
            this.associatedCPWizardPage.AccessibleName = null;
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.BackgroundImage = null;
            this.associatedCPWizardPage.Controls.Add(this.groupBoxMSP);
            this.associatedCPWizardPage.Controls.Add(this.labelMSP);
            this.associatedCPWizardPage.Font = null;
            this.associatedCPWizardPage.PageInternalName = DRAVEVIO.PCM.CP.ConfigurationWizard.Enums.PageInternalNameEnum.ModeSelectionPage;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // labelMSP
            // 
            this.labelMSP.AccessibleDescription = null;
            this.labelMSP.AccessibleName = null;
            resources.ApplyResources(this.labelMSP, "labelMSP");
            this.labelMSP.Name = "labelMSP";
            // 
            // groupBoxMSP
            // 
            this.groupBoxMSP.AccessibleDescription = null;
            this.groupBoxMSP.AccessibleName = null;
            resources.ApplyResources(this.groupBoxMSP, "groupBoxMSP");
            this.groupBoxMSP.BackgroundImage = null;
            this.groupBoxMSP.Controls.Add(this.radioButtonMSPOnline);
            this.groupBoxMSP.Controls.Add(this.radioButtonMSPOffline);
            this.groupBoxMSP.Font = null;
            this.groupBoxMSP.Name = "groupBoxMSP";
            this.groupBoxMSP.TabStop = false;
            // 
            // radioButtonMSPOnline
            // 
            this.radioButtonMSPOnline.AccessibleDescription = null;
            this.radioButtonMSPOnline.AccessibleName = null;
            resources.ApplyResources(this.radioButtonMSPOnline, "radioButtonMSPOnline");
            this.radioButtonMSPOnline.BackgroundImage = null;
            this.radioButtonMSPOnline.Font = null;
            this.radioButtonMSPOnline.Name = "radioButtonMSPOnline";
            this.radioButtonMSPOnline.UseVisualStyleBackColor = true;
            this.radioButtonMSPOnline.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonMSPOffline
            // 
            this.radioButtonMSPOffline.AccessibleDescription = null;
            this.radioButtonMSPOffline.AccessibleName = null;
            resources.ApplyResources(this.radioButtonMSPOffline, "radioButtonMSPOffline");
            this.radioButtonMSPOffline.BackgroundImage = null;
            this.radioButtonMSPOffline.Font = null;
            this.radioButtonMSPOffline.Name = "radioButtonMSPOffline";
            this.radioButtonMSPOffline.TabStop = true;
            this.radioButtonMSPOffline.UseVisualStyleBackColor = true;
            this.radioButtonMSPOffline.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // ModeSelectionPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "ModeSelectionPage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxMSP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
