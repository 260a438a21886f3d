// Stand-in for Crownwood.DotNetMagic.Controls.WizardPage: a panel holding one step of a wizard, with the
// properties the wizard's page designers set. The WizardControl shows one page at a time; a page raises
// Enter when it becomes the shown page of a wizard on screen and Leave when another page replaces it
// (focus moving between the page and the wizard's buttons raises neither).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public class WizardPage : Panel
    {
        private string _captionTitle = string.Empty;
        private string _subTitle = string.Empty;
        private bool _fullPage;
        private bool _raising;

        /// <summary>Title of the page, shown in the wizard's header while the page is shown.</summary>
        public string CaptionTitle
        {
            get { return _captionTitle; }
            set { _captionTitle = value; RefreshOwner(); }
        }

        /// <summary>Description of the page, shown under its title in the wizard's header.</summary>
        public string SubTitle
        {
            get { return _subTitle; }
            set { _subTitle = value; RefreshOwner(); }
        }

        /// <summary>True: the page takes the whole wizard area and the header is hidden while it is shown.</summary>
        public bool FullPage
        {
            get { return _fullPage; }
            set { _fullPage = value; RefreshOwner(); }
        }

        /// <summary>True while the page is the one the wizard shows.</summary>
        public bool Selected { get; set; }

        public string ToolTip { get; set; }

        public Color InactiveBackColor { get; set; }

        public Color InactiveTextBackColor { get; set; }

        public Color InactiveTextColor { get; set; }

        public Color SelectBackColor { get; set; }

        public Color SelectTextBackColor { get; set; }

        public Color SelectTextColor { get; set; }

        internal void RaiseEnter()
        {
            _raising = true;
            try { OnEnter(EventArgs.Empty); }
            finally { _raising = false; }
        }

        internal void RaiseLeave()
        {
            _raising = true;
            try { OnLeave(EventArgs.Empty); }
            finally { _raising = false; }
        }

        protected override void OnEnter(EventArgs e)
        {
            if (_raising)
            {
                base.OnEnter(e);
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            if (_raising)
            {
                base.OnLeave(e);
            }
        }

        private void RefreshOwner()
        {
            WizardControl owner = Parent == null ? null : Parent.Parent as WizardControl;
            if (owner != null)
            {
                owner.RefreshHeader();
            }
        }
    }
}
