namespace DRAVEVIO.PCM.CP.TechnicalKey.Forms
{
    partial class ProgressBarForm
    {
        private System.Windows.Forms.ProgressBar _progressBar1;
        private System.Windows.Forms.Button _okBtn;
        private System.Windows.Forms.Label _labelReadTechkey;
        private System.Windows.Forms.Label _labelReadTechkeySuccess;
        private System.ComponentModel.IContainer _components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBarForm));
            this._progressBar1 = new System.Windows.Forms.ProgressBar();
            this._okBtn = new System.Windows.Forms.Button();
            this._labelReadTechkey = new System.Windows.Forms.Label();
            this._labelReadTechkeySuccess = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _progressBar1
            // 
            this._progressBar1.AccessibleDescription = null;
            this._progressBar1.AccessibleName = null;
            resources.ApplyResources(this._progressBar1, "_progressBar1");
            this._progressBar1.BackgroundImage = null;
            this._progressBar1.Font = null;
            this._progressBar1.Name = "_progressBar1";
            this._progressBar1.UseWaitCursor = true;
            // 
            // _okBtn
            // 
            this._okBtn.AccessibleDescription = null;
            this._okBtn.AccessibleName = null;
            resources.ApplyResources(this._okBtn, "_okBtn");
            this._okBtn.BackgroundImage = null;
            this._okBtn.Font = null;
            this._okBtn.Name = "_okBtn";
            this._okBtn.UseVisualStyleBackColor = true;
            this._okBtn.UseWaitCursor = true;
            // 
            // _labelReadTechkey
            // 
            this._labelReadTechkey.AccessibleDescription = null;
            this._labelReadTechkey.AccessibleName = null;
            resources.ApplyResources(this._labelReadTechkey, "_labelReadTechkey");
            this._labelReadTechkey.Font = null;
            this._labelReadTechkey.Name = "_labelReadTechkey";
            this._labelReadTechkey.UseWaitCursor = true;
            // 
            // _labelReadTechkeySuccess
            // 
            this._labelReadTechkeySuccess.AccessibleDescription = null;
            this._labelReadTechkeySuccess.AccessibleName = null;
            resources.ApplyResources(this._labelReadTechkeySuccess, "_labelReadTechkeySuccess");
            this._labelReadTechkeySuccess.Font = null;
            this._labelReadTechkeySuccess.Name = "_labelReadTechkeySuccess";
            this._labelReadTechkeySuccess.UseWaitCursor = true;
            // 
            // ProgressBarForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this._labelReadTechkeySuccess);
            this.Controls.Add(this._labelReadTechkey);
            this.Controls.Add(this._okBtn);
            this.Controls.Add(this._progressBar1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.Name = "ProgressBarForm";
            this.UseWaitCursor = true;
            this.Load += new System.EventHandler(this.ProgressBarForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
