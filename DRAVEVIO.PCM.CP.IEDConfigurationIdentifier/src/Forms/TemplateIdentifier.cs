/*
 * Dialog that shows the template identifier stored on the PCM object next to the one read from the
 * IED, and lets the user set a new value in both. The New button reveals the entry row, Generate
 * fills it with a fresh GUID, and Save writes the PCM property first and then the IED through
 * ProxyDispatcher. When the IED write returns false or anything throws, the PCM property is set
 * back to its previous value. Captions come from localized messages, looked up with the culture
 * read from the navigator object.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes;
using PCMI = DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Forms
{
    /// <summary>
    /// This class used to SHOW THE TEMPLATE IDENTIFIER
    /// </summary>
    public class TemplateIdentifier : Form
    {
        #region PRIVATE FEILDS
        private System.Windows.Forms.Label lblEngrNew;
        private System.Windows.Forms.TextBox txtIdentifier;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpNewIdentifier;
        private System.Windows.Forms.Label lblEngrPCM;
        /// <summary>
        /// Read-only display of the identifier passed in from the IED read.
        /// </summary>
        private System.Windows.Forms.TextBox txtEngrIED;
        private System.Windows.Forms.TextBox txtEngrPCM;
        private System.Windows.Forms.Label lblEngrIED;
        private PCMI.IPCMNavigatorStructureObject _nso = null;
        /// <summary>
        /// Starts as the IED identifier and is replaced by each generated GUID; Save reads the text
        /// box, not this field.
        /// </summary>
        private string _identifier = string.Empty;
        private string _cultureName = string.Empty;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        private Button btnNew;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region CONSTRUCTOR & DESTRUCTOR

        /// <summary>
        /// Constructor for TemplateIdentifier 
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="iedIdentifier"></param>
        public TemplateIdentifier(PCMI.IPCMNavigatorStructureObject nso, string iedIdentifier)
        {
            InitializeComponent();

            this._nso = nso;
            this._identifier = iedIdentifier;
            this.btnSave.Enabled = false;
            this._cultureName = this._langSupport.GetCurrentCulture(nso);
        }
        #endregion
        #region CONTROL EVENTS
        /// <summary>
        /// Event on load of screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TemplateIdentifier_Load(object sender, System.EventArgs e)
        {
            this.btnNew.Text = this._langSupport.GetMessages("900705", this._cultureName);
            this.btnSave.Text = this._langSupport.GetMessages("900706", this._cultureName);
            this.lblEngrPCM.Text = this._langSupport.GetMessages("900718", this._cultureName);
            this.lblEngrIED.Text = this._langSupport.GetMessages("900719", this._cultureName);
            this.lblEngrNew.Text = this._langSupport.GetMessages("900720", this._cultureName);
            this.btnGenerate.Text = this._langSupport.GetMessages("900712", this._cultureName);
            // The PCM box is filled only when the object carries a TemplateIdentifier property;
            // otherwise it stays empty.
            if(this._nso.Dso.HasProperty("TemplateIdentifier"))
            {
                this.txtEngrPCM.Text = this._nso.Dso.GetPropertyValue("TemplateIdentifier").ToString();
            }
            this.txtEngrIED.Text = this._identifier;
            this.grpNewIdentifier.Text = this._langSupport.GetMessages("900710", this._cultureName);
            this.btnNew.Enabled = true;
            this.btnSave.Enabled = false;
            this.btnCancel.Text = this._langSupport.GetMessages("900708", this._cultureName);
            // The entry row starts hidden, and Save stays disabled until New is clicked.
            this.lblEngrNew.Visible = false;
            this.txtIdentifier.Visible = false;
            this.btnGenerate.Visible = false;
        }
        /// <summary>
        /// Event performed with click Cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// method to generate the GUID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGenerate_Click(object sender, System.EventArgs e)
        {
            // Generating works only when the object has a TemplateIdentifier property; otherwise
            // the click does nothing.
            if (this._nso.Dso.HasProperty("TemplateIdentifier"))
            {
                // Guid.ToString() gives the 36-character hyphenated form, which fits the text
                // box's MaxLength of 36.
                this._identifier = Guid.NewGuid().ToString();
                this.txtIdentifier.Text = this._identifier;
                this.btnSave.Enabled = true;
                this.btnCancel.Text = this._langSupport.GetMessages("900708", this._cultureName);
            }
        }
        /// <summary>
        /// Event to save generated identifier
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            string prevPCMIdentifier = string.Empty;
            bool pcmIdentifierChanged = false;
            bool updateStatus = false;
            // Defaults to No, so an empty identifier is saved only after the user explicitly
            // answers Yes.
            DialogResult saveWithEmptyGUID = System.Windows.Forms.DialogResult.No;
            bool valueStatus = false;
            ProxyDispatcher UpdateIdentifier = null;
            try
            {
                // Created before any check, so a failure while building the facade lands in the
                // catch block with nothing changed yet.
                UpdateIdentifier = new ProxyDispatcher();

                // An empty identifier asks for confirmation; a non-empty one goes ahead directly.
                if (System.String.IsNullOrEmpty(this.txtIdentifier.Text))
                {
                    saveWithEmptyGUID = MessageBox.Show(this._langSupport.GetMessages("900713", this._cultureName), this._langSupport.GetMessages("900711", this._cultureName), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                }
                else
                {
                    valueStatus = true;
                }
                if ((saveWithEmptyGUID == System.Windows.Forms.DialogResult.Yes) | valueStatus)
                {
                    if (this._nso.Dso.HasProperty("TemplateIdentifier"))
                    {
                        // The PCM property is written only when the new text differs from the
                        // displayed PCM value; the previous value is taken from the property
                        // itself so it can be put back.
                        if (this.txtIdentifier.Text != this.txtEngrPCM.Text)
                        {
                            prevPCMIdentifier = this._nso.Dso.GetPropertyValue("TemplateIdentifier").ToString();

                            this._nso.Dso.SetPropertyValue("TemplateIdentifier", this.txtIdentifier.Text);
                            pcmIdentifierChanged = true;
                        }
                    }
                    // The IED is written only when the new text differs from the value read from
                    // it, and an equal value counts as success. Example: new "A", PCM "A", IED "B"
                    // writes only the IED; a new value equal to both writes nothing and still
                    // reports success.
                    if (this.txtIdentifier.Text != this.txtEngrIED.Text)
                    {
                        updateStatus = UpdateIdentifier.SetConfigIdentifierFromIED(this._nso, this.txtIdentifier.Text);
                    }
                    else
                    {
                        updateStatus = true;
                    }

                    // Success shows the confirmation and closes; a false result shows an error and
                    // keeps the dialog open for another try.
                    if (updateStatus)
                    {
                        MessageBox.Show(this._langSupport.GetMessages("900714", this._cultureName));
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show(this._langSupport.GetMessages("900715", this._cultureName), this._langSupport.GetMessages("900703", this._cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // The PCM change is undone so the PCM property and the IED do not hold
                        // different identifiers after a failed IED write.
                        if (pcmIdentifierChanged && this._nso.Dso.HasProperty("TemplateIdentifier"))
                        {
                            this._nso.Dso.SetPropertyValue("TemplateIdentifier", prevPCMIdentifier);
                        }
                    }
                }
            }
            #region EXCEPTION CATCH CLAUSE
            // Catch the Exception
            catch (System.Exception ex)
            {
                // Same undo for exceptions, including authority refusals and version mismatches
                // raised inside the dispatcher.
                if (pcmIdentifierChanged && this._nso.Dso.HasProperty("TemplateIdentifier"))
                {
                    this._nso.Dso.SetPropertyValue("TemplateIdentifier", prevPCMIdentifier);
                }
                MessageBox.Show(ex.Message, this._langSupport.GetMessages("900703", this._cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        /// <summary>
        /// Reveals the entry row and enables Save; saving with the row still empty leads to the
        /// empty-identifier prompt.
        /// </summary>
        private void btnNew_Click(object sender, System.EventArgs e)
        {
            this.lblEngrNew.Visible = true;
            this.txtIdentifier.Visible = true;
            this.btnGenerate.Visible = true;
            this.btnNew.Enabled = false;
            this.btnSave.Enabled = true;
        }
        #endregion
        #region CLEANUP
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region WINDOWS FORM DESIGNER GENERATED CODE

        /// <summary>
        /// Designer layout: every control sits inside a group box docked to fill a fixed 422 by 138
        /// dialog, and the PCM and IED boxes are read-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblEngrNew = new System.Windows.Forms.Label();
            this.txtIdentifier = new System.Windows.Forms.TextBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpNewIdentifier = new System.Windows.Forms.GroupBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.lblEngrPCM = new System.Windows.Forms.Label();
            this.txtEngrIED = new System.Windows.Forms.TextBox();
            this.txtEngrPCM = new System.Windows.Forms.TextBox();
            this.lblEngrIED = new System.Windows.Forms.Label();
            this.grpNewIdentifier.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblEngrNew
            // 
            this.lblEngrNew.AutoSize = true;
            this.lblEngrNew.BackColor = System.Drawing.SystemColors.Control;
            this.lblEngrNew.Location = new System.Drawing.Point(17, 76);
            this.lblEngrNew.Name = "lblEngrNew";
            this.lblEngrNew.Size = new System.Drawing.Size(72, 13);
            this.lblEngrNew.TabIndex = 5;
            this.lblEngrNew.Text = "New Identifier";
            // 
            // txtIdentifier
            // 
            this.txtIdentifier.Location = new System.Drawing.Point(95, 73);
            this.txtIdentifier.MaxLength = 36;
            this.txtIdentifier.Name = "txtIdentifier";
            this.txtIdentifier.Size = new System.Drawing.Size(249, 20);
            this.txtIdentifier.TabIndex = 4;
            // 
            // btnGenerate
            // 
            this.btnGenerate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnGenerate.Location = new System.Drawing.Point(352, 70);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(60, 23);
            this.btnGenerate.TabIndex = 0;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(183, 103);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(258, 103);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpNewIdentifier
            // 
            this.grpNewIdentifier.BackColor = System.Drawing.SystemColors.Control;
            this.grpNewIdentifier.Controls.Add(this.btnNew);
            this.grpNewIdentifier.Controls.Add(this.lblEngrPCM);
            this.grpNewIdentifier.Controls.Add(this.txtEngrIED);
            this.grpNewIdentifier.Controls.Add(this.txtEngrPCM);
            this.grpNewIdentifier.Controls.Add(this.lblEngrIED);
            this.grpNewIdentifier.Controls.Add(this.lblEngrNew);
            this.grpNewIdentifier.Controls.Add(this.txtIdentifier);
            this.grpNewIdentifier.Controls.Add(this.btnCancel);
            this.grpNewIdentifier.Controls.Add(this.btnGenerate);
            this.grpNewIdentifier.Controls.Add(this.btnSave);
            this.grpNewIdentifier.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpNewIdentifier.Location = new System.Drawing.Point(0, 0);
            this.grpNewIdentifier.Name = "grpNewIdentifier";
            this.grpNewIdentifier.Size = new System.Drawing.Size(422, 138);
            this.grpNewIdentifier.TabIndex = 11;
            this.grpNewIdentifier.TabStop = false;
            // 
            // btnNew
            // 
            this.btnNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnNew.Location = new System.Drawing.Point(108, 103);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(75, 23);
            this.btnNew.TabIndex = 14;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // lblEngrPCM
            // 
            this.lblEngrPCM.AutoSize = true;
            this.lblEngrPCM.Location = new System.Drawing.Point(38, 24);
            this.lblEngrPCM.Name = "lblEngrPCM";
            this.lblEngrPCM.Size = new System.Drawing.Size(30, 13);
            this.lblEngrPCM.TabIndex = 10;
            this.lblEngrPCM.Text = "PCM";
            // 
            // txtEngrIED
            // 
            this.txtEngrIED.Location = new System.Drawing.Point(95, 47);
            this.txtEngrIED.Name = "txtEngrIED";
            this.txtEngrIED.ReadOnly = true;
            this.txtEngrIED.Size = new System.Drawing.Size(249, 20);
            this.txtEngrIED.TabIndex = 13;
            // 
            // txtEngrPCM
            // 
            this.txtEngrPCM.Location = new System.Drawing.Point(95, 21);
            this.txtEngrPCM.Name = "txtEngrPCM";
            this.txtEngrPCM.ReadOnly = true;
            this.txtEngrPCM.Size = new System.Drawing.Size(249, 20);
            this.txtEngrPCM.TabIndex = 12;
            // 
            // lblEngrIED
            // 
            this.lblEngrIED.AutoSize = true;
            this.lblEngrIED.Location = new System.Drawing.Point(38, 50);
            this.lblEngrIED.Name = "lblEngrIED";
            this.lblEngrIED.Size = new System.Drawing.Size(25, 13);
            this.lblEngrIED.TabIndex = 11;
            this.lblEngrIED.Text = "IED";
            // 
            // TemplateIdentifier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(422, 138);
            this.Controls.Add(this.grpNewIdentifier);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateIdentifier";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.TemplateIdentifier_Load);
            this.grpNewIdentifier.ResumeLayout(false);
            this.grpNewIdentifier.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
