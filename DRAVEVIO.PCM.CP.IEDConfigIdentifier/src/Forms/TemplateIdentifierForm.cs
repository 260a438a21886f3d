/*
 * A read-only dialog that shows the identifier stored in the navigator object's
 * "TemplateIdentifier" property next to the identifier read from the device. The constructor only
 * stores its inputs. The Load handler fills both text boxes and sets the localized captions.
 * Cancel closes the dialog.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;
using System.ComponentModel;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.IEDConfigIdentifier.Forms
{
    public class TemplateIdentifierForm : Form
    {
        private IPCMNavigatorStructureObject _nso = null;
        private string _identifier = string.Empty;
        private string _cultureName = string.Empty;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        private System.Windows.Forms.Label lblEngrPCM;
        private System.Windows.Forms.TextBox txtEngrIED;
        private System.Windows.Forms.TextBox txtEngrPCM;
        private System.Windows.Forms.Label lblEngrIED;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpNewIdentifier;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Controls are filled in the Load handler, not here, so the stored values must be set
        /// before the form is shown.
        /// </summary>
        public TemplateIdentifierForm(IPCMNavigatorStructureObject nso, string iedIdentifier)
        {
            InitializeComponent();
            _nso = nso;
            _identifier = iedIdentifier;
            _cultureName = _langSupport.GetCurrentCulture(nso);
        }

        #region "Event Handlers"
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void TemplateIdentifierForm_Load(object sender, EventArgs e)
        {
            // If the property is absent, the PCM box stays empty while the IED box still shows the
            // device value.
            if (_nso.Dso.HasProperty("TemplateIdentifier"))
            {
                txtEngrPCM.Text = _nso.Dso.GetPropertyValue("TemplateIdentifier").ToString();
            }
            lblEngrIED.Text = _langSupport.GetMessages("900719", _cultureName);
            lblEngrPCM.Text = _langSupport.GetMessages("900718", _cultureName);
            btnCancel.Text = _langSupport.GetMessages("900707", _cultureName);
            // The IED box shows the identifier passed in, which may be empty if the read returned
            // nothing.
            txtEngrIED.Text = _identifier;
            grpNewIdentifier.Text = _langSupport.GetMessages("900710", _cultureName);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Both text boxes are read-only, and the group box fills the whole 341 by 107 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblEngrPCM = new System.Windows.Forms.Label();
            this.txtEngrIED = new System.Windows.Forms.TextBox();
            this.txtEngrPCM = new System.Windows.Forms.TextBox();
            this.lblEngrIED = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpNewIdentifier = new System.Windows.Forms.GroupBox();
            this.grpNewIdentifier.SuspendLayout();
            this.SuspendLayout();
            this.lblEngrPCM.AutoSize = true;
            this.lblEngrPCM.Location = new System.Drawing.Point(17, 24);
            this.lblEngrPCM.Name = "lblEngrPCM";
            this.lblEngrPCM.Size = new System.Drawing.Size(30, 13);
            this.lblEngrPCM.TabIndex = 10;
            this.lblEngrPCM.Text = "PCM";
            this.txtEngrIED.Location = new System.Drawing.Point(74, 47);
            this.txtEngrIED.Name = "txtEngrIED";
            this.txtEngrIED.ReadOnly = true;
            this.txtEngrIED.Size = new System.Drawing.Size(249, 20);
            this.txtEngrIED.TabIndex = 13;
            this.txtEngrPCM.Location = new System.Drawing.Point(74, 21);
            this.txtEngrPCM.Name = "txtEngrPCM";
            this.txtEngrPCM.ReadOnly = true;
            this.txtEngrPCM.Size = new System.Drawing.Size(249, 20);
            this.txtEngrPCM.TabIndex = 12;
            this.lblEngrIED.AutoSize = true;
            this.lblEngrIED.Location = new System.Drawing.Point(17, 50);
            this.lblEngrIED.Name = "lblEngrIED";
            this.lblEngrIED.Size = new System.Drawing.Size(25, 13);
            this.lblEngrIED.TabIndex = 11;
            this.lblEngrIED.Text = "IED";
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(248, 73);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.grpNewIdentifier.Controls.Add(this.lblEngrPCM);
            this.grpNewIdentifier.Controls.Add(this.txtEngrIED);
            this.grpNewIdentifier.Controls.Add(this.txtEngrPCM);
            this.grpNewIdentifier.Controls.Add(this.lblEngrIED);
            this.grpNewIdentifier.Controls.Add(this.btnCancel);
            this.grpNewIdentifier.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpNewIdentifier.Location = new System.Drawing.Point(0, 0);
            this.grpNewIdentifier.Name = "grpNewIdentifier";
            this.grpNewIdentifier.Size = new System.Drawing.Size(341, 107);
            this.grpNewIdentifier.TabIndex = 12;
            this.grpNewIdentifier.TabStop = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(341, 107);
            this.Controls.Add(this.grpNewIdentifier);
            this.Name = "TemplateIdentifierForm";
            this.Text = "TemplateIdentifierForm";
            this.Load += new System.EventHandler(this.TemplateIdentifierForm_Load);
            this.grpNewIdentifier.ResumeLayout(false);
            this.grpNewIdentifier.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
