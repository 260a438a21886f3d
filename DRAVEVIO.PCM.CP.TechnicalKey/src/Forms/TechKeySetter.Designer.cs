using System.ComponentModel;

namespace DRAVEVIO.PCM.CP.TechnicalKey.Forms
{
    partial class TechKeySetter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer _components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TechKeySetter));
            this._customNametxt = new System.Windows.Forms.TextBox();
            this._pcmNametxt = new System.Windows.Forms.TextBox();
            this._udefinedtxt = new System.Windows.Forms.TextBox();
            this._currentNameRadio = new System.Windows.Forms.RadioButton();
            this._pcmNameRadio = new System.Windows.Forms.RadioButton();
            this._uDefinedRadio = new System.Windows.Forms.RadioButton();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._label1 = new System.Windows.Forms.Label();
            this._panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _customNametxt
            // 
            resources.ApplyResources(this._customNametxt, "_customNametxt");
            this._customNametxt.Name = "_customNametxt";
            // 
            // _pcmNametxt
            // 
            resources.ApplyResources(this._pcmNametxt, "_pcmNametxt");
            this._pcmNametxt.Name = "_pcmNametxt";
            // 
            // _udefinedtxt
            // 
            resources.ApplyResources(this._udefinedtxt, "_udefinedtxt");
            this._udefinedtxt.Name = "_udefinedtxt";
            this._udefinedtxt.TextChanged += new System.EventHandler(this.Udefinedtxt_TextChanged);
            // 
            // _currentNameRadio
            // 
            resources.ApplyResources(this._currentNameRadio, "_currentNameRadio");
            this._currentNameRadio.Name = "_currentNameRadio";
            this._currentNameRadio.TabStop = true;
            this._currentNameRadio.UseVisualStyleBackColor = true;
            this._currentNameRadio.CheckedChanged += new System.EventHandler(this.CurrentNameRadio_CheckedChanged);
            // 
            // _pcmNameRadio
            // 
            resources.ApplyResources(this._pcmNameRadio, "_pcmNameRadio");
            this._pcmNameRadio.Name = "_pcmNameRadio";
            this._pcmNameRadio.TabStop = true;
            this._pcmNameRadio.UseVisualStyleBackColor = true;
            this._pcmNameRadio.CheckedChanged += new System.EventHandler(this.PcmNameRadio_CheckedChanged);
            // 
            // _uDefinedRadio
            // 
            resources.ApplyResources(this._uDefinedRadio, "_uDefinedRadio");
            this._uDefinedRadio.Name = "_uDefinedRadio";
            this._uDefinedRadio.TabStop = true;
            this._uDefinedRadio.UseVisualStyleBackColor = true;
            this._uDefinedRadio.CheckedChanged += new System.EventHandler(this.UDefinedRadio_CheckedChanged);
            this._uDefinedRadio.Click += new System.EventHandler(this.UDefinedRadio_Click);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _label1
            // 
            resources.ApplyResources(this._label1, "_label1");
            this._label1.Name = "_label1";
            this._label1.Click += new System.EventHandler(this.Label1_Click_1);
            // 
            // _panel1
            // 
            resources.ApplyResources(this._panel1, "_panel1");
            this._panel1.Name = "_panel1";
            // 
            // TechKeySetter
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panel1);
            this.Controls.Add(this._label1);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._uDefinedRadio);
            this.Controls.Add(this._pcmNameRadio);
            this.Controls.Add(this._currentNameRadio);
            this.Controls.Add(this._udefinedtxt);
            this.Controls.Add(this._pcmNametxt);
            this.Controls.Add(this._customNametxt);
            this.MaximizeBox = false;
            this.Name = "TechKeySetter";
            this.Load += new System.EventHandler(this.TechKeySetter_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

        private System.Windows.Forms.TextBox _customNametxt;
        private System.Windows.Forms.TextBox _pcmNametxt;
        private System.Windows.Forms.TextBox _udefinedtxt;
        private System.Windows.Forms.RadioButton _currentNameRadio;
        private System.Windows.Forms.RadioButton _pcmNameRadio;
        private System.Windows.Forms.RadioButton _uDefinedRadio;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Label _label1;
        private System.Windows.Forms.Panel _panel1;
    }
}
