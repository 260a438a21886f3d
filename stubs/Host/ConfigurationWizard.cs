// Stand-in for the host's configuration-wizard types: the wizard interfaces a package's wizard
// implements (IPCMConfigurationWizard) and is driven through (IPCMConfigurationWizardControl), the
// host's wizard dialog (a Crownwood WizardDialog), the host's communication wizard whose pages set
// the IED's IP address, the licence-validation tool interface with a plain tool that prints what it
// was asked to validate and approves nothing, and the IED user-management service tool that gives
// the login the host would ask the user for. Also the host namespaces the wizard only imports.
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Forms;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.PCMConfigurationWizard
{
    /// <summary>A wizard the host shows in its wizard dialog for an object.</summary>
    public partial interface IPCMConfigurationWizard
    {
        WizardPage[] GetWizardPages();
        void SetTargetObject(IPCMNavigatorStructureObject nso);
        void SetWizardControl(IPCMConfigurationWizardControl wizardControl);
    }

    /// <summary>The host's wizard dialog as a wizard drives it: its buttons, their clicks and its help.</summary>
    public partial interface IPCMConfigurationWizardControl
    {
        Status EnableNextButton { get; set; }
        Status EnableBackButton { get; set; }
        Status EnableFinishButton { get; set; }
        Status EnableCancelButton { get; set; }
        Status ShowNextButton { get; set; }
        Status ShowFinishButton { get; set; }
        event EventHandler FinishClick;
        event EventHandler CancelClick;
        void SetWizardControlHelp(string helpFile, HelpNavigator navigator, string topic);
    }

    /// <summary>A tool that validates an IED's configuration against its licence (order options).</summary>
    public partial interface IPCMConfigurationLicenseValidation
    {
        void ValidateConfigurationLicense(IPCMNavigatorStructureObject nso, object housing);
    }

    /// <summary>
    /// The host's wizard dialog: a WizardDialog whose buttons and clicks the wizard reaches through
    /// IPCMConfigurationWizardControl. Help is not shown; the topic asked for is kept.
    /// </summary>
    public class ConfigurationWizardDialog : WizardDialog, IPCMConfigurationWizardControl
    {
        public string HelpFile { get; private set; }
        public string HelpTopic { get; private set; }

        public Status EnableNextButton { get { return wizardControl.EnableNextButton; } set { wizardControl.EnableNextButton = value; } }
        public Status EnableBackButton { get { return wizardControl.EnableBackButton; } set { wizardControl.EnableBackButton = value; } }
        public Status EnableFinishButton { get { return wizardControl.EnableFinishButton; } set { wizardControl.EnableFinishButton = value; } }
        public Status EnableCancelButton { get { return wizardControl.EnableCancelButton; } set { wizardControl.EnableCancelButton = value; } }
        public Status ShowNextButton { get { return wizardControl.ShowNextButton; } set { wizardControl.ShowNextButton = value; } }
        public Status ShowFinishButton { get { return wizardControl.ShowFinishButton; } set { wizardControl.ShowFinishButton = value; } }

        public event EventHandler FinishClick
        {
            add { wizardControl.FinishClick += value; }
            remove { wizardControl.FinishClick -= value; }
        }

        public event EventHandler CancelClick
        {
            add { wizardControl.CancelClick += value; }
            remove { wizardControl.CancelClick -= value; }
        }

        public void SetWizardControlHelp(string helpFile, HelpNavigator navigator, string topic)
        {
            HelpFile = helpFile;
            HelpTopic = topic;
        }
    }

    /// <summary>
    /// Plain stand-in for the host's licence-validation tool: prints the IED and the hardware it was
    /// asked to validate. It holds no licence data, so it approves nothing.
    /// </summary>
    public class LicenseValidationTool : IPCMTool, IPCMConfigurationLicenseValidation
    {
        public string Name { get { return "LicenseValidation"; } }
        public string Caption { get { return "Licence validation"; } }
        public void Exit() { }
        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso) { return new PCMVerbCollection(); }
        public void Initialize(IPCMNavigatorStructureObject selectedObject) { }
        public bool IsExclusive { get { return false; } }
        public DataStructureType[] ObjectToolStructures { get { return new DataStructureType[] { DataStructureType.Object }; } }
        public DataStructureObjectType[] ObjectTypeTypes { get { return new DataStructureObjectType[] { DataStructureObjectType.Ied }; } }
        public PCMToolType Type { get { return PCMToolType.Service; } }
        public PCMToolView View { get { return PCMToolView.NoView; } }
        public object GetToolProperties(IPCMNavigatorStructureObject selectedObject) { return null; }

        public void ValidateConfigurationLicense(IPCMNavigatorStructureObject nso, object housing)
        {
            Console.WriteLine("licence validation asked for " + nso.Caption + " (order code " + nso.Dso.GetPropertyValue("OrderCode") + ")");
            PCMInterfaces.CDSInterfaces.InstanceData.IHousing snapshot = housing as PCMInterfaces.CDSInterfaces.InstanceData.IHousing;
            if (snapshot != null)
            {
                foreach (PCMInterfaces.CDSInterfaces.InstanceData.IHardwareModule module in snapshot.HardwareModules)
                {
                    Console.WriteLine("  hardware module " + module.Name);
                }
            }
            Console.WriteLine("licence validation: no licence data in this host, configuration not approved");
        }
    }
}

namespace DRAVEVIO.PCM.PCMConfigurationWizard.CustomControls
{
    // Imported by the wizard, no type of it used.
    internal static class NamespaceHolder { }
}

namespace DRAVEVIO.PCM.Communication
{
    using DRAVEVIO.PCM.PCMConfigurationWizard;

    /// <summary>
    /// Stand-in for the host's communication wizard: two pages, the protocol (IEC 61850 over
    /// TCP/IP, the only one offered) and the IED's IP address, which it writes to the Dso property
    /// IP when the page is left.
    /// </summary>
    public class CommunicationConfigWizard : IPCMConfigurationWizard
    {
        private IPCMNavigatorStructureObject _nso;
        private IPCMConfigurationWizardControl _wizardControl;
        private WizardPage[] _pages;
        private TextBox _ipAddressControl;

        public WizardPage[] GetWizardPages()
        {
            if (_pages == null)
            {
                WizardPage protocolPage = new WizardPage { CaptionTitle = "Communication protocol", SubTitle = "Select the protocol to reach the IED." };
                Panel protocolPanel = new Panel { Name = "ProtocolControl", Dock = DockStyle.Fill };
                protocolPanel.Controls.Add(new Label { Text = "Protocol:", Location = new Point(20, 24), AutoSize = true });
                ComboBox protocol = new ComboBox { Name = "ProtocolComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 20), Width = 200 };
                protocol.Items.Add("IEC 61850");
                protocol.SelectedIndex = 0;
                protocolPanel.Controls.Add(protocol);
                protocolPage.Controls.Add(protocolPanel);

                WizardPage addressPage = new WizardPage { CaptionTitle = "Communication port", SubTitle = "Enter the IP address of the IED." };
                Panel addressPanel = new Panel { Name = "AddressControl", Dock = DockStyle.Fill };
                addressPanel.Controls.Add(new Label { Text = "IP address:", Location = new Point(20, 24), AutoSize = true });
                _ipAddressControl = new TextBox { Name = "IPAddressControl", Location = new Point(120, 20), Width = 200, Visible = false };
                addressPanel.Controls.Add(_ipAddressControl);
                addressPage.Controls.Add(addressPanel);
                addressPage.Enter += new EventHandler(AddressPage_Enter);
                addressPage.Leave += new EventHandler(AddressPage_Leave);
                _pages = new WizardPage[] { protocolPage, addressPage };
            }
            return _pages;
        }

        public void SetTargetObject(IPCMNavigatorStructureObject nso)
        {
            _nso = nso;
        }

        public void SetWizardControl(IPCMConfigurationWizardControl wizardControl)
        {
            _wizardControl = wizardControl;
        }

        private void AddressPage_Enter(object sender, EventArgs e)
        {
            object ip = _nso == null ? null : _nso.Dso.GetPropertyValue("IP");
            _ipAddressControl.Text = ip == null ? string.Empty : ip.ToString();
        }

        private void AddressPage_Leave(object sender, EventArgs e)
        {
            if (_nso != null)
            {
                _nso.Dso.SetPropertyValue("IP", _ipAddressControl.Text.Trim());
            }
        }
    }
}

namespace DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects
{
    /// <summary>A user's password as the login gives it.</summary>
    public partial interface IPassword
    {
        string PasswordValue { get; }
    }

    /// <summary>A user logged in to an IED.</summary>
    public partial interface IUser
    {
        string Name { get; }
        IPassword Password { get; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM
{
    using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;

    /// <summary>What the login is for.</summary>
    public enum LoginType { IEDReadWrite, NotFilegroup, ServerDownload, Local }

    /// <summary>How the user closed the login dialog.</summary>
    public enum IEDUMDialogResult { OK, Ok = OK, UserAccessGranted = OK, Cancel, UserCancelled = Cancel }

    /// <summary>The host's IED user-management service: asks the user to log in to an IED.</summary>
    public partial interface IIEDUMServiceTool
    {
        IEDUMDialogResult GetUser(Guid iedGuid, LoginType loginType, ref IUser user, bool forceDialog);
    }

    /// <summary>
    /// Plain stand-in for the host's user-management service: instead of a login dialog it gives
    /// the user name and password it was made with (Cancel when it has none).
    /// </summary>
    public class IEDUMServiceTool : IIEDUMServiceTool
    {
        private readonly string _name;
        private readonly string _password;

        public IEDUMServiceTool(string name, string password)
        {
            _name = name;
            _password = password;
        }

        public IEDUMDialogResult GetUser(Guid iedGuid, LoginType loginType, ref IUser user, bool forceDialog)
        {
            if (string.IsNullOrEmpty(_name))
            {
                return IEDUMDialogResult.Cancel;
            }
            user = new LoginUser(_name, _password);
            return IEDUMDialogResult.OK;
        }

        private class LoginUser : IUser, IPassword
        {
            public LoginUser(string name, string password) { Name = name; PasswordValue = password; }
            public string Name { get; private set; }
            public string PasswordValue { get; private set; }
            public IPassword Password { get { return this; } }
        }
    }
}

namespace DRAVEVIO.PCM.ProjectDataServer
{
    // Imported by the wizard, no type of it used.
    internal static class NamespaceHolder { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.CDSInterfaces
{
    // Imported by the wizard, no type of it used (IDisplayType_v3 is in CDSInterfaces.TypeData).
    internal static class NamespaceHolder { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.SCLDSInterfaces
{
    /// <summary>An SCL project of the host's SCL data server (named by an alias in the wizard, unused).</summary>
    public partial interface ISCLDSProject { }
}
