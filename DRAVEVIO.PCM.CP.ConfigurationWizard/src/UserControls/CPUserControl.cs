using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls
{
    /// <summary>
    /// Base user control that hosts a <see cref="CPWizardPage"/> instance.
    /// </summary>
    [ToolboxItem(false)]
    public class CPUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Instantiates the required private variables.
        /// </summary>
        public CPUserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Provides the associated <see cref="CPWizardPage"/> instance within this user control.
        /// </summary>
        public CPWizardPage AssociatedCPWizardPage
        {
            // Returns the page created in InitializeComponent. It starts hidden, sized 430×290
            // like this control, with internal name BlankPage. The wizard factories add this page,
            // not the user control, to the dialog.
            get { return this.associatedCPWizardPage; }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Runs for both values of disposing; the designer container is disposed only when
            // disposing is true.
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.associatedCPWizardPage = new CPWizardPage();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            this.associatedCPWizardPage.AssociatedWizardMediator = null;
            this.associatedCPWizardPage.CaptionTitle = "(Page Title)";
            this.associatedCPWizardPage.FullPage = false;
            this.associatedCPWizardPage.InactiveBackColor = System.Drawing.Color.Empty;
            this.associatedCPWizardPage.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.associatedCPWizardPage.InactiveTextColor = System.Drawing.Color.Empty;
            this.associatedCPWizardPage.Location = new System.Drawing.Point(0, 0);
            this.associatedCPWizardPage.Name = "associatedCPWizardPage";
            this.associatedCPWizardPage.PageInternalName = DRAVEVIO.PCM.CP.ConfigurationWizard.Enums.PageInternalNameEnum.BlankPage;
            this.associatedCPWizardPage.SelectBackColor = System.Drawing.Color.Empty;
            this.associatedCPWizardPage.Selected = false;
            this.associatedCPWizardPage.SelectTextBackColor = System.Drawing.Color.Empty;
            this.associatedCPWizardPage.SelectTextColor = System.Drawing.Color.Empty;
            this.associatedCPWizardPage.Size = new System.Drawing.Size(430, 290);
            this.associatedCPWizardPage.SubTitle = "(Page Description not defined)";
            this.associatedCPWizardPage.TabIndex = 0;
            this.associatedCPWizardPage.ToolTip = "Page";
            this.associatedCPWizardPage.Visible = false;

            // 
            // CPUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.associatedCPWizardPage);
            this.Name = "CPUserControl";
            this.Size = new System.Drawing.Size(430, 290);
            this.ResumeLayout(false);

        }

        #region private variables
        /// <summary>
        /// Provides the associated <see cref="CPWizardPage"/> instance within this user control.
        /// </summary>
        protected CPWizardPage associatedCPWizardPage;
        #endregion private variables
    }
}
