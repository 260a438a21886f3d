// Stand-in for Crownwood.DotNetMagic.Controls.WizardControl: shows the pages of its WizardPages one at a
// time under a header (Title, Picture, the page's CaptionTitle and SubTitle) above Back/Next/Finish/Cancel
// buttons. Back and Next move SelectedIndex; Finish and Cancel raise FinishClick and CancelClick. The
// button states (Enable.../Show...Button) are those the host's wizard dialog passes on from the wizard.
// The buttons sit in a panel directly in this control and are named "_buttonBack", "_buttonNext",
// "_buttonFinish", "_buttonCancel" (the wizard looks up "_buttonNext" by name three levels below its form).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public class WizardControl : UserControl
    {
        private readonly WizardPageCollection _wizardPages;
        private readonly Panel _panelHeader;
        private readonly PictureBox _pictureBox;
        private readonly Label _labelTitle;
        private readonly Label _labelCaption;
        private readonly Label _labelSubTitle;
        private readonly Panel _panelPage;
        private readonly FlowLayoutPanel _panelButtons;
        private readonly Button _buttonBack;
        private readonly Button _buttonNext;
        private readonly Button _buttonFinish;
        private readonly Button _buttonCancel;

        private int _selectedIndex = -1;
        private WizardPage _shownPage;
        private bool _active;
        private string _title = string.Empty;
        private Status _enableBackButton = Status.Yes;
        private Status _enableNextButton = Status.Yes;
        private Status _enableFinishButton = Status.Yes;
        private Status _enableCancelButton = Status.Yes;
        private Status _showNextButton = Status.Yes;
        private Status _showFinishButton = Status.Yes;

        /// <summary>Raised by the Finish button.</summary>
        public event EventHandler FinishClick;

        /// <summary>Raised by the Cancel button.</summary>
        public event EventHandler CancelClick;

        /// <summary>Called after the FinishClick (OK) or CancelClick (Cancel) handlers have run.</summary>
        internal Action<DialogResult> Completed;

        public WizardControl()
        {
            _wizardPages = new WizardPageCollection(this);

            _panelPage = new Panel { Name = "_panelPage", Dock = DockStyle.Fill };

            _labelTitle = new Label { Name = "_labelTitle", AutoSize = false, Location = new Point(8, 6), Size = new Size(300, 18) };
            _labelTitle.Font = new Font(_labelTitle.Font, FontStyle.Bold);
            _labelCaption = new Label { Name = "_labelCaption", AutoSize = false, Location = new Point(8, 26), Size = new Size(300, 16) };
            _labelSubTitle = new Label { Name = "_labelSubTitle", AutoSize = false, Location = new Point(16, 44), Size = new Size(292, 16) };
            _pictureBox = new PictureBox { Name = "_pictureBox", Dock = DockStyle.Right, Width = 110, SizeMode = PictureBoxSizeMode.CenterImage };
            _panelHeader = new Panel { Name = "_panelHeader", Dock = DockStyle.Top, Height = 74, BackColor = SystemColors.Window };
            _panelHeader.Controls.Add(_labelTitle);
            _panelHeader.Controls.Add(_labelCaption);
            _panelHeader.Controls.Add(_labelSubTitle);
            _panelHeader.Controls.Add(_pictureBox);

            _buttonBack = NewButton("_buttonBack", "< Back");
            _buttonNext = NewButton("_buttonNext", "Next >");
            _buttonFinish = NewButton("_buttonFinish", "Finish");
            _buttonCancel = NewButton("_buttonCancel", "Cancel");
            _buttonBack.Click += new EventHandler(ButtonBack_Click);
            _buttonNext.Click += new EventHandler(ButtonNext_Click);
            _buttonFinish.Click += new EventHandler(ButtonFinish_Click);
            _buttonCancel.Click += new EventHandler(ButtonCancel_Click);

            // Right to left: Cancel at the right edge, then Finish, Next, Back.
            _panelButtons = new FlowLayoutPanel { Name = "_panelButtons", Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4, 6, 4, 4) };
            _panelButtons.Controls.Add(_buttonCancel);
            _panelButtons.Controls.Add(_buttonFinish);
            _panelButtons.Controls.Add(_buttonNext);
            _panelButtons.Controls.Add(_buttonBack);

            // The fill panel first: docking lays out the last added control first.
            Controls.Add(_panelPage);
            Controls.Add(_panelButtons);
            Controls.Add(_panelHeader);

            RefreshHeader();
            RefreshButtons();
        }

        /// <summary>The wizard's pages in order.</summary>
        public WizardPageCollection WizardPages
        {
            get { return _wizardPages; }
        }

        /// <summary>Index of the shown page, -1 when there is none. Changing it leaves the shown page and enters the new one.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= _wizardPages.Count)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                WizardPage page = value == -1 ? null : _wizardPages[value];
                if (page == _shownPage)
                {
                    _selectedIndex = value;
                    return;
                }
                if (_shownPage != null && _active)
                {
                    _shownPage.RaiseLeave();
                }
                // A Leave handler may have changed the pages.
                _selectedIndex = Math.Min(value, _wizardPages.Count - 1);
                ShowSelectedPage();
            }
        }

        /// <summary>Title shown in the header.</summary>
        public string Title
        {
            get { return _title; }
            set { _title = value ?? string.Empty; RefreshHeader(); }
        }

        /// <summary>Picture shown at the right of the header.</summary>
        public Image Picture
        {
            get { return _pictureBox.Image; }
            set { _pictureBox.Image = value; }
        }

        public Status EnableBackButton
        {
            get { return _enableBackButton; }
            set { _enableBackButton = value; RefreshButtons(); }
        }

        public Status EnableNextButton
        {
            get { return _enableNextButton; }
            set { _enableNextButton = value; RefreshButtons(); }
        }

        public Status EnableFinishButton
        {
            get { return _enableFinishButton; }
            set { _enableFinishButton = value; RefreshButtons(); }
        }

        public Status EnableCancelButton
        {
            get { return _enableCancelButton; }
            set { _enableCancelButton = value; RefreshButtons(); }
        }

        public Status ShowNextButton
        {
            get { return _showNextButton; }
            set { _showNextButton = value; RefreshButtons(); }
        }

        public Status ShowFinishButton
        {
            get { return _showFinishButton; }
            set { _showFinishButton = value; RefreshButtons(); }
        }

        /// <summary>The wizard is on screen: the shown page, and from now on each newly shown page, gets Enter.</summary>
        internal void Activate()
        {
            if (_active)
            {
                return;
            }
            _active = true;
            if (_shownPage != null)
            {
                _shownPage.RaiseEnter();
            }
        }

        /// <summary>Follows a change of WizardPages: keeps the shown page if it is still there, else shows the page now at its place.</summary>
        internal void PagesChanged()
        {
            if (_shownPage != null && _wizardPages.IndexOf(_shownPage) >= 0)
            {
                _selectedIndex = _wizardPages.IndexOf(_shownPage);
                RefreshButtons();
                return;
            }
            _selectedIndex = _wizardPages.Count == 0 ? -1 : Math.Max(0, Math.Min(_selectedIndex, _wizardPages.Count - 1));
            ShowSelectedPage();
        }

        internal void RefreshHeader()
        {
            _labelTitle.Text = _title;
            _labelCaption.Text = _shownPage == null ? string.Empty : _shownPage.CaptionTitle;
            _labelSubTitle.Text = _shownPage == null ? string.Empty : _shownPage.SubTitle;
            _panelHeader.Visible = _shownPage == null || !_shownPage.FullPage;
        }

        private void ShowSelectedPage()
        {
            WizardPage page = _selectedIndex == -1 ? null : _wizardPages[_selectedIndex];
            if (page != _shownPage)
            {
                if (_shownPage != null)
                {
                    _shownPage.Selected = false;
                    _panelPage.Controls.Remove(_shownPage);
                }
                _shownPage = page;
                if (page != null)
                {
                    page.Dock = DockStyle.Fill;
                    page.Visible = true;
                    page.Selected = true;
                    _panelPage.Controls.Add(page);
                }
            }
            RefreshHeader();
            RefreshButtons();
            if (page != null && _active)
            {
                page.RaiseEnter();
            }
        }

        private void RefreshButtons()
        {
            SetButton(_buttonBack, _enableBackButton, Status.Yes, _selectedIndex > 0);
            SetButton(_buttonNext, _enableNextButton, _showNextButton, _selectedIndex >= 0 && _selectedIndex < _wizardPages.Count - 1);
            SetButton(_buttonFinish, _enableFinishButton, _showFinishButton, true);
            SetButton(_buttonCancel, _enableCancelButton, Status.Yes, true);
        }

        private static void SetButton(Button button, Status enable, Status show, bool canAct)
        {
            button.Visible = show == Status.Yes && enable != Status.Hide;
            button.Enabled = enable == Status.Yes && canAct;
        }

        private static Button NewButton(string name, string text)
        {
            return new Button { Name = name, Text = text, Size = new Size(75, 23) };
        }

        private void ButtonBack_Click(object sender, EventArgs e)
        {
            if (_selectedIndex > 0)
            {
                SelectedIndex = _selectedIndex - 1;
            }
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            if (_selectedIndex < _wizardPages.Count - 1)
            {
                SelectedIndex = _selectedIndex + 1;
            }
        }

        private void ButtonFinish_Click(object sender, EventArgs e)
        {
            if (FinishClick != null)
            {
                FinishClick(this, e);
            }
            if (Completed != null)
            {
                Completed(DialogResult.OK);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (CancelClick != null)
            {
                CancelClick(this, e);
            }
            if (Completed != null)
            {
                Completed(DialogResult.Cancel);
            }
        }
    }
}
