using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    partial class LUT_OrderOptionBrowsePage
    {
        private System.Windows.Forms.GroupBox groupBoxOfflineMode;
        private System.Windows.Forms.GroupBox groupBoxOrderOptionBrowse;
        private System.Windows.Forms.Button buttonOrderOptionFileBrowse;
        private System.Windows.Forms.TextBox textBoxOrderOptionFile;
        private System.Windows.Forms.Label labelSelectOrderOptionFile;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LUT_OrderOptionBrowsePage));
            this.groupBoxOfflineMode = new System.Windows.Forms.GroupBox();
            this.groupBoxOrderOptionBrowse = new System.Windows.Forms.GroupBox();
            this.buttonOrderOptionFileBrowse = new System.Windows.Forms.Button();
            this.textBoxOrderOptionFile = new System.Windows.Forms.TextBox();
            this.labelSelectOrderOptionFile = new System.Windows.Forms.Label();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxOfflineMode.SuspendLayout();
            this.groupBoxOrderOptionBrowse.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            this.associatedCPWizardPage.AccessibleDescription = null;
            this.associatedCPWizardPage.AccessibleName = null;
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.BackgroundImage = null;
            this.associatedCPWizardPage.Controls.Add(this.groupBoxOfflineMode);
            this.associatedCPWizardPage.Font = null;
            this.associatedCPWizardPage.PageInternalName = PageInternalNameEnum.OrderBrowsePage;
            this.associatedCPWizardPage.StartFocus = this.buttonOrderOptionFileBrowse;
            this.associatedCPWizardPage.Leave += new System.EventHandler(this.associatedCPWizardPage_Leave);
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // groupBoxOfflineMode
            // 
            this.groupBoxOfflineMode.AccessibleDescription = null;
            this.groupBoxOfflineMode.AccessibleName = null;
            resources.ApplyResources(this.groupBoxOfflineMode, "groupBoxOfflineMode");
            this.groupBoxOfflineMode.BackgroundImage = null;
            this.groupBoxOfflineMode.Controls.Add(this.groupBoxOrderOptionBrowse);
            this.groupBoxOfflineMode.Font = null;
            this.groupBoxOfflineMode.Name = "groupBoxOfflineMode";
            this.groupBoxOfflineMode.TabStop = false;
            // 
            // groupBoxOrderOptionBrowse
            // 
            this.groupBoxOrderOptionBrowse.AccessibleDescription = null;
            this.groupBoxOrderOptionBrowse.AccessibleName = null;
            resources.ApplyResources(this.groupBoxOrderOptionBrowse, "groupBoxOrderOptionBrowse");
            this.groupBoxOrderOptionBrowse.BackgroundImage = null;
            this.groupBoxOrderOptionBrowse.Controls.Add(this.buttonOrderOptionFileBrowse);
            this.groupBoxOrderOptionBrowse.Controls.Add(this.textBoxOrderOptionFile);
            this.groupBoxOrderOptionBrowse.Controls.Add(this.labelSelectOrderOptionFile);
            this.groupBoxOrderOptionBrowse.Font = null;
            this.groupBoxOrderOptionBrowse.Name = "groupBoxOrderOptionBrowse";
            this.groupBoxOrderOptionBrowse.TabStop = false;
            // 
            // buttonOrderOptionFileBrowse
            // 
            this.buttonOrderOptionFileBrowse.AccessibleDescription = null;
            this.buttonOrderOptionFileBrowse.AccessibleName = null;
            resources.ApplyResources(this.buttonOrderOptionFileBrowse, "buttonOrderOptionFileBrowse");
            this.buttonOrderOptionFileBrowse.BackgroundImage = null;
            this.buttonOrderOptionFileBrowse.Font = null;
            this.buttonOrderOptionFileBrowse.Name = "buttonOrderOptionFileBrowse";
            this.buttonOrderOptionFileBrowse.UseVisualStyleBackColor = true;
            this.buttonOrderOptionFileBrowse.Click += new System.EventHandler(this.buttonOrderOptionFileBrowse_Click);
            // 
            // textBoxOrderOptionFile
            // 
            this.textBoxOrderOptionFile.AccessibleDescription = null;
            this.textBoxOrderOptionFile.AccessibleName = null;
            resources.ApplyResources(this.textBoxOrderOptionFile, "textBoxOrderOptionFile");
            this.textBoxOrderOptionFile.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxOrderOptionFile.BackgroundImage = null;
            this.textBoxOrderOptionFile.Font = null;
            this.textBoxOrderOptionFile.Name = "textBoxOrderOptionFile";
            this.textBoxOrderOptionFile.ReadOnly = true;
            this.textBoxOrderOptionFile.ShortcutsEnabled = false;
            // 
            // labelSelectOrderOptionFile
            // 
            this.labelSelectOrderOptionFile.AccessibleDescription = null;
            this.labelSelectOrderOptionFile.AccessibleName = null;
            resources.ApplyResources(this.labelSelectOrderOptionFile, "labelSelectOrderOptionFile");
            this.labelSelectOrderOptionFile.Font = null;
            this.labelSelectOrderOptionFile.Name = "labelSelectOrderOptionFile";
            // 
            // LUT_OrderOptionBrowsePage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "LUT_OrderOptionBrowsePage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxOfflineMode.ResumeLayout(false);
            this.groupBoxOrderOptionBrowse.ResumeLayout(false);
            this.groupBoxOrderOptionBrowse.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
