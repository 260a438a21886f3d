namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    partial class OrderBrowsePage
    {
        private System.Windows.Forms.Label labeOBP;
        private System.Windows.Forms.CheckBox checkBoxOBP;
        private System.Windows.Forms.Button buttonOBP;
        private System.Windows.Forms.TextBox textBoxOBP;
        private System.Windows.Forms.GroupBox groupBoxOBPFirst;
        private System.Windows.Forms.GroupBox groupBoxOBPSecond;
        private System.Windows.Forms.OpenFileDialog _openFileOrderOptionXML;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderBrowsePage));
            this.groupBoxOBPSecond = new System.Windows.Forms.GroupBox();
            this.checkBoxOBP = new System.Windows.Forms.CheckBox();
            this.buttonOBP = new System.Windows.Forms.Button();
            this.textBoxOBP = new System.Windows.Forms.TextBox();
            this.labeOBP = new System.Windows.Forms.Label();
            this.groupBoxOBPFirst = new System.Windows.Forms.GroupBox();
            this._openFileOrderOptionXML = new System.Windows.Forms.OpenFileDialog();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxOBPSecond.SuspendLayout();
            this.groupBoxOBPFirst.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.Controls.Add(this.groupBoxOBPFirst);
            this.associatedCPWizardPage.PageInternalName = DRAVEVIO.PCM.CP.ConfigurationWizard.Enums.PageInternalNameEnum.OrderBrowsePage;
            this.associatedCPWizardPage.StartFocus = this.buttonOBP;
            this.associatedCPWizardPage.Paint += new System.Windows.Forms.PaintEventHandler(this.associatedCPWizardPage_Paint);
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            this.associatedCPWizardPage.Leave += new System.EventHandler(this.associatedCPWizardPage_Leave);
            // 
            // groupBoxOBPSecond
            // 
            this.groupBoxOBPSecond.Controls.Add(this.checkBoxOBP);
            this.groupBoxOBPSecond.Controls.Add(this.buttonOBP);
            this.groupBoxOBPSecond.Controls.Add(this.textBoxOBP);
            this.groupBoxOBPSecond.Controls.Add(this.labeOBP);
            resources.ApplyResources(this.groupBoxOBPSecond, "groupBoxOBPSecond");
            this.groupBoxOBPSecond.Name = "groupBoxOBPSecond";
            this.groupBoxOBPSecond.TabStop = false;
            // 
            // checkBoxOBP
            // 
            resources.ApplyResources(this.checkBoxOBP, "checkBoxOBP");
            this.checkBoxOBP.Cursor = System.Windows.Forms.Cursors.Default;
            this.checkBoxOBP.Name = "checkBoxOBP";
            this.checkBoxOBP.UseVisualStyleBackColor = true;
            this.checkBoxOBP.CheckedChanged += new System.EventHandler(this.checkBoxOBP_CheckedChanged);
            this.checkBoxOBP.Click += new System.EventHandler(this.checkBoxOBP_Click);
            // 
            // buttonOBP
            // 
            this.buttonOBP.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.buttonOBP, "buttonOBP");
            this.buttonOBP.Name = "buttonOBP";
            this.buttonOBP.UseVisualStyleBackColor = true;
            this.buttonOBP.Click += new System.EventHandler(this.buttonOBP_Click);
            // 
            // textBoxOBP
            // 
            this.textBoxOBP.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.textBoxOBP, "textBoxOBP");
            this.textBoxOBP.Name = "textBoxOBP";
            this.textBoxOBP.ReadOnly = true;
            this.textBoxOBP.TextChanged += new System.EventHandler(this.textBoxOBP_TextChanged);
            // 
            // labeOBP
            // 
            resources.ApplyResources(this.labeOBP, "labeOBP");
            this.labeOBP.Name = "labeOBP";
            // 
            // groupBoxOBPFirst
            // 
            this.groupBoxOBPFirst.Controls.Add(this.groupBoxOBPSecond);
            resources.ApplyResources(this.groupBoxOBPFirst, "groupBoxOBPFirst");
            this.groupBoxOBPFirst.Name = "groupBoxOBPFirst";
            this.groupBoxOBPFirst.TabStop = false;
            this.groupBoxOBPFirst.UseCompatibleTextRendering = true;
            // 
            // OrderBrowsePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Name = "OrderBrowsePage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxOBPSecond.ResumeLayout(false);
            this.groupBoxOBPSecond.PerformLayout();
            this.groupBoxOBPFirst.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
