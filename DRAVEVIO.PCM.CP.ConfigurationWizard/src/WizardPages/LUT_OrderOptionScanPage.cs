/*
 * Connects to one IED, checks that it matches the project object, reads its order options and
 * publishes them as properties for later wizard pages. On entry the page takes the facade, shared
 * helpers and wizard control from the mediator. Until a scan has succeeded, it also loads the
 * default login, port, command-support flag and DSN string from the description and
 * connection-pack files. The scan button resets the thread culture, looks up the DataHelper that
 * holds the connections, and calls ScanOrderOptions, which opens a session through ValidateUser,
 * checks identity and technical key, and fills the four row arrays through GetFselFlagFor650.
 * ParseOrderOptions then uses the order-options DataSet to turn those rows into colon-joined
 * strings and filter dictionaries in ConfigWizardPropertyList. The fields _isScanSuccess and
 * _isIEDCommandSupported, the row arrays and the facade connection carry state between these calls
 * and across re-entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using Microsoft.Win32;
using System.Net;
using System.Text.RegularExpressions;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.Communication.ICommunicationManager;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.CommonResources;
using LogCategory = DRAVEVIO.PCM.Utility.Logging.Category;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    /// <summary>
    /// Wizard page that logs into the IED, checks its name, version, revision and technical key,
    /// and reads its order options. The results go into ConfigWizardPropertyList as HousingOption,
    /// HardwareOption, DisplayOption, FilterInfo, FilterInfoWithFlagNames and OrderOption. Next is
    /// enabled only after a scan with housing data.
    /// </summary>
    public class LUT_OrderOptionScanPage : CPUserControl
    {
        #region Variables

        /// <summary>
        /// Filled by ref from the IEDUM login dialog in ValidateUser. Its Name and
        /// Password.PasswordValue open the vardata session and become the current login when no
        /// cached login is reused.
        /// </summary>
        private IUser _user;
        /// <summary>
        /// The named culture saved by ResetCulture and written back in the finally block of the
        /// scan handler. Once set it keeps that value, so a later scan restores it even when that
        /// scan did not call ResetCulture.
        /// </summary>
        private System.Globalization.CultureInfo _setCulture;
        private System.Windows.Forms.GroupBox groupBoxOnlineMode;
        private System.Windows.Forms.GroupBox groupBoxOrderOptionFromIED;
        private System.Windows.Forms.ProgressBar progressBarScanOrderOptions;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonScanOrderOptions;
        private System.Windows.Forms.Label labelStatusText;
        private System.Windows.Forms.TextBox textBoxStatus;
        /// <summary>
        /// Resolves every status text, error text and message box caption by numeric key and
        /// _cultureName.
        /// </summary>
        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Empty until the first entry, then resolved from the navigator object and kept for the
        /// page's lifetime.
        /// </summary>
        private string _cultureName = string.Empty;
        /// <summary>
        /// Decrypted default credentials from the FTPInfo row. ValidateUser can overwrite them with
        /// LoginUserName and LoginPwd cached on the DSO while the PasswordCache window is still
        /// open.
        /// </summary>
        private string _uid = string.Empty;
        private string _pwd = string.Empty;
        /// <summary>
        /// Kept as text from the FTPInfo row and converted to an integer only where the FTP probe
        /// and CheckIEDInterfaces need it.
        /// </summary>
        private string _port=string.Empty;
        /// <summary>
        /// The login that actually opened the session. It starts as the default pair and is
        /// replaced in ValidateUser by the cached or dialog login, then passed to
        /// CheckIEDInterfaces.
        /// </summary>
        private string _currentUid=string.Empty;
        private string _currentPwd = string.Empty;
        /// <summary>
        /// "&lt;DSN Name&gt;_&lt;MemDbDriver.Version&gt;" from GetMemdbVersion. Every facade
        /// BeginSession call and most vardata session calls receive it as the DSN.
        /// </summary>
        private string _dsnMemdbVersion=string.Empty;
        /// <summary>
        /// These four references come from the wizard mediator on each entry and are null before
        /// the first Enter, so no scan or parse path may run before associatedCPWizardPage_Enter.
        /// </summary>
        private CommonHelper _sharedMethods = null;
        private ICPConfigWizardFacade _configWizardFacade = null;
        private DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject _nsoObject = null;
        /// <summary>
        /// Caption of the navigator object, passed as context to PCMToolMessage and Log entries
        /// about this IED.
        /// </summary>
        private string _iedCaption=string.Empty;
        /// <summary>
        /// Gives access to the Next button state, the Cancel event and the help registration.
        /// </summary>
        private DRAVEVIO.PCM.PCMConfigurationWizard.IPCMConfigurationWizardControl  _associatedPCMWizardControl = null;
        /// <summary>
        /// Set to true only at the end of a complete scan in ScanOrderOptions.
        /// </summary>
        private bool _isScanSuccess=false;
        /// <summary>
        /// Path of the IED description file. It is set on entry while no scan has succeeded, and
        /// the facade reads name, version, tech key, housing, display and order options from it.
        /// </summary>
        private string _iedDescriptionFile = string.Empty;
        /// <summary>
        /// These rows are filled by GetFselFlagFor650 and are null until the first scan.
        /// ParseOrderOptions reads them.
        /// </summary>
        private DataRow[] _swFalgParam = null;
        /// <summary>
        /// Hardware FSEL rows read over the session. ParseOrderOptions maps each to HWName entries
        /// and, through HWName_Id, to function blocks.
        /// </summary>
        private DataRow[] _hwFselParam = null;
        /// <summary>
        /// Display flag rows from the description file. The first row's Name and Value feed the
        /// hardware skip and the "$" filter entry.
        /// </summary>
        private DataRow[] _displayFlagPair = null;
        /// <summary>
        /// Housing flag rows from the description file. Their count decides whether
        /// ScanOrderOptions enables Next.
        /// </summary>
        private DataRow[] _housingFlagParam = null;
        /// <summary>
        /// Initialized from the description file on Enter. The retry paths in ValidateUser can flip
        /// it.
        /// </summary>
        private bool _isIEDCommandSupported = false;
        /// <summary>
        /// Kept apart from _uid so that UpdateIEDInteractionTimeStamp always receives the default
        /// user, even after a cached or dialog login has replaced _uid.
        /// </summary>
        private string _defaultUID = string.Empty;
        /// <summary>
        /// Looked up per scan under the "&lt;rootGuid&gt;$&lt;dsoGuid&gt;" key. It holds the CPDA
        /// authority and vardata connections, the session credentials and the read-support flags
        /// used across ValidateUser and the catch blocks.
        /// </summary>
        private DataHelper _dataHelperObject = null;
        Hashtable _dataObjectList = null;
        /// <summary>
        /// Fixed probe credentials, set on entry only when the description file lists IED commands.
        /// Otherwise they stay empty strings when the FTP probe runs.
        /// </summary>
        private string _dummyUserName = string.Empty;
        private string _dummyPassword = string.Empty;
        /// <summary>
        /// Designer container, released in Dispose when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion Variables


        #region Constructor

        /// <summary>
        /// Builds the controls and wires the page Enter and button Click handlers.
        /// Mediator-provided services are not available until the page is entered.
        /// </summary>
        public LUT_OrderOptionScanPage()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Event

        /// <summary>
        /// Runs each time the wizard shows this page. It takes the mediator services, disables Next
        /// and reloads credentials while no scan has succeeded, or republishes the kept options
        /// after a successful scan. Any failure is shown in a message box and logged. Next then
        /// stays disabled on the first-entry path.
        /// </summary>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            
            try
            {
                // The finally block restores the default cursor on both success and failure.
                Cursor = Cursors.WaitCursor;

                // All later handlers use these cached references, so they must be assigned before
                // the Cancel handler is attached and before any scan can run.
                _configWizardFacade = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;
                _nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
                _iedCaption = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption;
                _associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
                _sharedMethods = AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods;

                // The scan button is made clickable on every entry, including re-entry after a
                // failed scan.
                buttonScanOrderOptions.Enabled = true;
                
                // The culture name is resolved once and reused on every later Enter.
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName=_langSupport.GetCurrentCulture(_nsoObject);
                }

                // The wizard control is known only after the mediator references above are read,
                // so the Cancel handler is attached here rather than in the constructor.
                _associatedPCMWizardControl.CancelClick += new EventHandler(wizardControl_CancelClick);

                // A successful earlier scan skips reloading the credentials and only republishes
                // the options from the rows kept from that scan.
                if (!_isScanSuccess)
                {
                    // Next stays disabled until ScanOrderOptions finds housing data.
                    _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
                    _iedDescriptionFile = _sharedMethods.GetLocation(_nsoObject, CPFileType.IEDDescriptionFile);

                    // Rows[0] requires at least one FTPInfo row. Otherwise the exception is
                    // reported by the catch below and the page stays with Next disabled.
                    DataSet passwordDetails = _configWizardFacade.GetFTPData(_iedDescriptionFile);
                    DataRow passwordRow = passwordDetails.Tables["FTPInfo"].Rows[0];

                    // The "UID" and "PWD" tags are passed to Decrypt along with the stored values.
                    // The same stored user is decrypted twice, into _uid and _defaultUID.
                    _uid = _sharedMethods.Decrypt(passwordRow["UserId"].ToString(), "UID");
                    // _defaultUID keeps the decrypted default user, because ValidateUser may
                    // replace _uid with a cached login.
                    _defaultUID = _sharedMethods.Decrypt(passwordRow["UserId"].ToString(), "UID");
                    _pwd = _sharedMethods.Decrypt(passwordRow["Password"].ToString(), "PWD");

                    // This flag decides whether ValidateUser creates the Login properties and runs
                    // the FTP probe, whether errors end all DataHelper sessions, and how Cancel
                    // closes the session.
                    _isIEDCommandSupported = _sharedMethods.CheckIEDCommandsExists(_iedDescriptionFile);
                    _currentUid = _uid;
                    _currentPwd = _pwd;
                    // The port is parsed with Convert.ToInt32 later, so a non-numeric value throws
                    // at scan time.
                    _port = passwordRow["Port"].ToString();
                    // Throws if the connection-pack file or its Element table cannot be read. The
                    // catch below then reports it.
                    _dsnMemdbVersion = GetMemdbVersion();

                    if (_isIEDCommandSupported)
                    {
                        // These fixed strings are the credentials for the FTP probe in
                        // ValidateUser. They are assigned only on the command-supported path.
                        _dummyUserName = "%DefUserVerify%";
                        _dummyPassword = "xxxx";
                    }
                }
                else
                {
                    // Uses the rows kept from the earlier successful scan without contacting the
                    // IED. The properties are deleted and written again, so a later page that
                    // changed them gets the scanned values back.
                    ParseOrderOptions();
                    _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Enabled;
                    
                }
                // Help is registered only when the kernel names a help file. The topic is a fixed
                // page name inside that file.
                if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.LICENSEUPDATE.LICENSE.html");
                }
            }
            catch (Exception ex)
            {
                // Failures are reported three ways: to the tool message window as critical, to the
                // log as major, and in an error message box captioned by message 900569.
                new PCMToolMessage(ex.Message, LogCategory.Critical);
                Log.Write(ex, SeverityLevel.Major);
                MessageBox.Show(ex.Message, _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs one complete scan. It disables Next, ends any old facade session, switches to the
        /// invariant culture, resolves the DataHelper and its read-support flags, records the
        /// command-support flag, then scans and parses. Each catch resets progress, marks the scan
        /// failed and disables Next, and the finally block re-enables the button and restores the
        /// culture.
        /// </summary>
        private void buttonScanOrderOptions_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Next is re-enabled only inside ScanOrderOptions when housing rows exist. A later
                // exception from ParseOrderOptions disables it again in the general catch.
                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;

                // Without command support, any session left from an earlier scan is ended before a
                // new one is begun.
                if (!_isIEDCommandSupported)
                {
                    _configWizardFacade.EndSession();
                }
                // Switches the thread to the invariant culture for the whole scan. The finally
                // block restores _setCulture.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // Key format "<rootGuid>$<dsoGuid>". When no DataHelper is stored under it, a new
                // one is created but not added to _dataObjectList here.
                string procObjectKey = (_nsoObject.Kernel.ProjectDataServer.GetRoot()).GuidValue.ToString() + "$" + _nsoObject.Dso.GuidValue.ToString();
                // The hashtable is shared by the object type and is keyed per project root and
                // DSO, so several IEDs of the same type keep separate DataHelpers.
                _dataObjectList = (Hashtable)((ICPObjectType)_nsoObject.PCMObjectType).GetDataObjectList();
                _dataHelperObject = (DataHelper)_dataObjectList[procObjectKey];
                if (_dataHelperObject == null)
                {
                    _dataHelperObject = new DataHelper();
                }
                // Both flags are read from the description file on every scan. The serial-number
                // flag gates the IEDSerialNumber property in ScanOrderOptions.
                _dataHelperObject.IsIEDSerialNumReadSupported = _sharedMethods.CheckIEDSerialNumReadSupported(_iedDescriptionFile);
                _dataHelperObject.IsIEDFirmwareVersionReadSupported = _sharedMethods.CheckIEDFirmwareVersionReadSupported(_iedDescriptionFile);
                // The flag is reread from the description file rather than taken from
                // _isIEDCommandSupported, which retries may have flipped. bool.ToString stores
                // "True" or "False".
                bool command = false;
                command = _sharedMethods.CheckIEDCommandsExists(_iedDescriptionFile);
                // The string overload skips only empty values, and "True" or "False" are never
                // empty, so this key is always written or overwritten.
                this.AddPropertyToList("isIEDCommandSupported", command.ToString());
                // ScanOrderOptions returns false only when ValidateUser returns false without
                // throwing. All other failures reach the catch blocks below.
                if (ScanOrderOptions())
                {
                    // A parse failure propagates to the general catch below, which disables Next
                    // even though ScanOrderOptions may already have enabled it.
                    ParseOrderOptions();
                }
                else
                {
                    // Reached only when ValidateUser returned false without an exception, so no
                    // status or message box is shown for this case.
                    _isScanSuccess = false;
                    progressBarScanOrderOptions.Value = 0;
                }
            }
            catch (TechKeyMismatchException ex)
            {
                // A technical key mismatch shows message 900819 in the status box, and both the
                // mismatch text and message 900594 are logged and shown together.
                _isScanSuccess = false;
                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
                progressBarScanOrderOptions.Value = 0;
                buttonScanOrderOptions.Enabled = false;
                this.textBoxStatus.Text = _langSupport.GetMessages("900819", _cultureName);  // Updating the status text.

                new PCMToolMessage(ex.Message, LogCategory.Critical);
                new PCMToolMessage(_langSupport.GetMessages("900594", _cultureName), LogCategory.Critical);
                Log.Write(ex, SeverityLevel.Major);
                MessageBox.Show(ex.Message + "\r\n" + _langSupport.GetMessages("900594", _cultureName), _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (LoginCancelException ex)
            {
                // A cancelled login dialog shows the exception text in the status box and a
                // warning box, and logs it only at detailed level.
                _isScanSuccess = false;
                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
                progressBarScanOrderOptions.Value = 0;

                textBoxStatus.Text = ex.Message;
                // With command support, all DataHelper sessions are ended so that a cancelled
                // login leaves no open session.
                if (_isIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    Log.Write("Session management ended", SeverityLevel.Info);
                }
                buttonScanOrderOptions.Enabled = false;
                new PCMToolMessage(ex.Message, LogCategory.Error);
                Log.Write(ex, SeverityLevel.Detailed);
                MessageBox.Show(ex.Message, _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (HandshakeFailureException hex)
            {
                // Handshake failures are logged at Info level and shown as a warning. The status
                // text is left unchanged.
                _isScanSuccess = false;
                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
                progressBarScanOrderOptions.Value = 0;
                if (_isIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    Log.Write("Session management ended", SeverityLevel.Info);
                }
                buttonScanOrderOptions.Enabled = false;
                Log.Write(hex.Message, SeverityLevel.Info);
                new PCMToolMessage(hex.Message, LogCategory.Error);
                MessageBox.Show(hex.Message, _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // Any other failure, including the localized exceptions thrown by ScanOrderOptions
                // and ValidateUser, lands here. The message appears in the status box and an error
                // box.
                _isScanSuccess = false;
                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
                progressBarScanOrderOptions.Value = 0;
                if (_isIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    Log.Write("Session management ended", SeverityLevel.Info);
                }
                textBoxStatus.Text = ex.Message;
                new PCMToolMessage(ex.Message, LogCategory.Critical);
                Log.Write(ex, SeverityLevel.Major);
                MessageBox.Show(ex.Message, _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                buttonScanOrderOptions.Enabled = false;
                
            }
            finally
            {
                // The button is enabled again after every outcome, including the catch branches
                // that just disabled it.
                buttonScanOrderOptions.Enabled = true;
                Cursor = Cursors.Default;
                if (_setCulture != null)
                {
                    // The saved culture is written back only if one was ever saved by
                    // ResetCulture.
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                   
                }
                
            }
        }

        /// <summary>
        /// Checks the IED's IP, login, interfaces, name, version, revision and technical key in
        /// that order, then reads the order option rows. It returns false only when ValidateUser
        /// returns false. Every other failure throws with a localized message.
        /// </summary>
        bool ScanOrderOptions()
        {
            // The checks nest from the outside in. An empty IP throws 100492, a malformed IP
            // throws 800593, a failed interface check throws 800587, and a name or version
            // mismatch throws 900554.
            string iedIP = _nsoObject.Dso.GetPropertyValue("IP").ToString();
            string iedRevision = string.Empty;
            DataRow[] tempRow = null;

            if (!string.IsNullOrEmpty(iedIP))
            {
                if (IsValidIP(iedIP))
                {
                    // The status text is updated before login, because ValidateUser may block on
                    // the FTP probe or the login dialog.
                    textBoxStatus.Text = _langSupport.GetMessages("800594", _cultureName);

                        // A true result means a session and transaction are open on the facade.
                        // False means no session could be begun and no exception was raised.
                        if(ValidateUser())
                        {
                            // The same rows are fetched once for CheckIEDInterfaces and once more
                            // below for the comparison.
                            tempRow = _configWizardFacade.GetIEDNameVersion(_iedDescriptionFile);
                            // _port must parse as an integer here. _currentUid and _currentPwd are
                            // whatever login ValidateUser settled on.
                            if (_sharedMethods.CheckIEDInterfaces(_nsoObject, _currentUid, _currentPwd, Convert.ToInt32(_port),tempRow))
                            {

                                textBoxStatus.Text = _langSupport.GetMessages("900578", _cultureName);
                                // Rows are used by position: [0] is the revision, [1] the version
                                // and [2] the name, so at least three rows in that order are
                                // required. Name and version are compared case-sensitively.
                                DataRow[] nameVersion = _configWizardFacade.GetIEDNameVersion(_iedDescriptionFile);

                                if (_nsoObject.Dso.GetPropertyValue("Name").ToString() != nameVersion[2]["ParamValue"].ToString()
                                    || _nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() != nameVersion[1]["ParamValue"].ToString())
                                {
                                    new PCMToolMessage(_langSupport.GetMessages("900570", _cultureName) + " - " + nameVersion[2]["ParamValue"].ToString() + " " + nameVersion[1]["ParamValue"].ToString() + _langSupport.GetMessages("900571", _cultureName) + " - " + _nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + _nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString(), LogCategory.Critical);
                                    // The log entry lists the description-file name and version
                                    // beside the DSO name and version, while the thrown message is
                                    // only the generic 900554 text.
                                    throw new Exception(_langSupport.GetMessages("900554", _cultureName));
                                }
                                else
                                {
                                    //If IED name and version parse is successful then check for IED Revision match

                                    //Count the number of file for particular IED Name and version combination
                                    int fileCount = 0;
                                    // Counts description files named
                                    // "<IEDNameForConnPack>_<TerminalVersion>*.xml" whose base
                                    // name splits into exactly four '_' parts. Example:
                                    // "A_B_C_D.xml" is counted, "A_B.xml" is not.
                                    string[] fileNames = Directory.GetFiles(_sharedMethods.GetLocation(_nsoObject, CPFileType.SCLFolder), _nsoObject.Dso.GetPropertyValue("IEDNameForConnPack").ToString() + "_" + _nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() + "*.xml");
                                    foreach (string file in fileNames)
                                    {
                                        if (Path.GetFileNameWithoutExtension(file).Split('_').Length == 4)
                                        {
                                            fileCount++;
                                        }
                                    }

                                    //If there are more that 1 files (Default file and Rev file) 
                                    if (fileCount > 1)
                                    {
                                        // The revision is compared only when more than one
                                        // matching file exists and the DSO has a non-empty
                                        // IEDRevision. With a single file, any revision is
                                        // accepted.
                                        if (_nsoObject.Dso.HasProperty("IEDRevision") && !string.IsNullOrEmpty(_nsoObject.Dso.GetPropertyValue("IEDRevision").ToString()))
                                        {
                                            // The revision is the last dot-separated segment.
                                            // Example: "1.2.3" gives "3", and "7" stays "7".
                                            if (nameVersion[0]["ParamValue"].ToString().Contains("."))
                                            {
                                                string[] revisionValue = nameVersion[0]["ParamValue"].ToString().Split('.');
                                                iedRevision = revisionValue.GetValue(revisionValue.Length - 1).ToString();
                                            }
                                            else
                                            {
                                                iedRevision = nameVersion[0]["ParamValue"].ToString();
                                            }
                                            // This is an exact string comparison. Example: a DSO
                                            // revision "03" does not match a derived revision "3".
                                            if (_nsoObject.Dso.GetPropertyValue("IEDRevision").ToString() != iedRevision)
                                            {
                                                new PCMToolMessage(_langSupport.GetMessages("900570", _cultureName) + " - " + nameVersion[2]["ParamValue"].ToString() + " " + nameVersion[1]["ParamValue"].ToString() + " " + nameVersion[0]["ParamValue"].ToString() + _langSupport.GetMessages("900571", _cultureName) + " - " + _nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + _nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() + " " + _nsoObject.Dso.GetPropertyValue("IEDRevision").ToString(), LogCategory.Critical);
                                                throw new Exception(_langSupport.GetMessages("900554", _cultureName));
                                            }
                                        }

                                    }

                                    // Filled by ref from ReadTechKeyValueFromIED. Only the return
                                    // value is compared below.
                                    string readTechKey = string.Empty;

                                    string createSCLTechKey = _nsoObject.Dso.GetPropertyValue("SCLTechnicalKey").ToString();//read tech key value from attribute
                                    // The time stamp below is updated after the key is read and
                                    // before the comparison, so it changes even when the keys do
                                    // not match.
                                    string readSCLTechkey = _configWizardFacade.ReadTechKeyValueFromIED(_iedDescriptionFile, ref readTechKey);

                                    //update the IEDInteractionTime Stamp
                                    _sharedMethods.UpdateIEDInteractionTimeStamp(_nsoObject, _isIEDCommandSupported, _defaultUID, "900867");

                                    // The tech key comparison ignores case under the invariant
                                    // culture.
                                    if (createSCLTechKey.Equals(readSCLTechkey, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // The serial number is stored only when the DSO has the
                                        // property, the DataHelper reports read support and the
                                        // value is non-empty. Otherwise an earlier IEDSerialNumber
                                        // entry stays.
                                        if (_nsoObject.Dso.HasProperty("IEDSerialNumber"))
                                        {
                                            if (_dataHelperObject.IsIEDSerialNumReadSupported)
                                            {
                                                string iedSerialNumberValue = _configWizardFacade.GetIEDSerialNumber(_iedDescriptionFile);

                                                if (!string.IsNullOrEmpty(iedSerialNumberValue))
                                                {
                                                    if (!AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("IEDSerialNumber"))
                                                    {
                                                        AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add("IEDSerialNumber", iedSerialNumberValue);
                                                    }
                                                    else
                                                    {
                                                        AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["IEDSerialNumber"] = iedSerialNumberValue;
                                                    }
                                                }
                                            }
                                        }

                                        
                                        // After the key check passes, the status text changes
                                        // before the four row reads in GetFselFlagFor650.
                                        textBoxStatus.Text = _langSupport.GetMessages("800590", _cultureName);
                                        // GetFselFlagFor650 returns true unless it throws, so read
                                        // failures arrive as exceptions rather than as the 800592
                                        // branch.
                                        if (GetFselFlagFor650())
                                        {
                                            textBoxStatus.Text = _langSupport.GetMessages("800591", _cultureName);
                                            // A missing housing option only logs 100475 and keeps
                                            // Next disabled. The scan still counts as successful
                                            // and returns true. An empty display list is only
                                            // logged.
                                            if (_housingFlagParam.Length > 0)
                                            {
                                                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Enabled;
                                            }
                                            else
                                            {
                                                new PCMToolMessage(_langSupport.GetMessages("100475", _cultureName), LogCategory.Critical, "", _iedCaption);
                                            }
                                            if (_displayFlagPair.Length < 1)
                                            {
                                                new PCMToolMessage(_langSupport.GetMessages("900543", _cultureName), LogCategory.Critical, "", _iedCaption);
                                            }
                                            _isScanSuccess = true;
                                            return true;
                                        }
                                        else
                                        {
                                            throw new Exception(_langSupport.GetMessages("800592", _cultureName));
                                        }
                                    }
                                    else
                                    {
                                        // The message joins message 900699, the key stored on the
                                        // DSO, message 900700 and the key read from the IED. The
                                        // scan handler catches this type separately.
                                        throw new TechKeyMismatchException(_langSupport.GetMessages("900699", _cultureName) + createSCLTechKey + _langSupport.GetMessages("900700", _cultureName) + readSCLTechkey, SeverityLevel.Major);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception(_langSupport.GetMessages("800587", _cultureName));
                            }
                        }
                        else
                        {
                            // No message is produced on this path. The caller only resets the
                            // progress bar.
                            return false;
                        }
                }
                else
                {
                    throw new Exception(_langSupport.GetMessages("800593", _cultureName));
                }
            }
            else
            {
                throw new Exception(_langSupport.GetMessages("100492", _cultureName));
            }
        }

        /// <summary>
        /// Returns true only when the string matches four groups of one to three digits, each
        /// separated by a single character, and IPAddress.Parse also accepts it. Example: "1.2.3"
        /// fails the pattern because it has only three groups.
        /// </summary>
        bool IsValidIP(string ip)
        {
            Regex checkIP = new Regex("^\\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3}$");

            if (checkIP.IsMatch(ip))
            {
                try
                {
                    // Any parse exception is turned into false, so an invalid address never throws
                    // out of this method.
                    IPAddress ipaddress = IPAddress.Parse(ip);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return false;
        }
        
        /// <summary>
        /// Establishes an authenticated session to the IED. It first tries without asking the user:
        /// the FTP probe when commands are supported, otherwise the stored _uid and _pwd. On access
        /// denied it reuses the login cached on the DSO while it is within PasswordCache, and
        /// otherwise shows the IEDUM login dialog. It returns true on success and false when a
        /// session could not be begun without a denial. It throws LoginCancelException when the
        /// dialog is cancelled and Exception (100503) when the credentials are rejected.
        /// </summary>
        bool ValidateUser()
        {
            // Sessions are tried in this order: the FTP probe or stored credentials, then a cached
            // login, then the dialog. beginSessionSuccess tracks the first step, isValidSession
            // whether the cached login is usable, validUser the result of the later steps, and
            // isAccessDenied whether the later steps run at all.
            bool validUser = false;
            bool beginSessionSuccess = false;

            string iedIPValue=string.Empty;
            bool isAccessDenied = false;
            DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.IIEDUMServiceTool iedUMServiceTool = null;
            IEDUMDialogResult result = IEDUMDialogResult.Cancel;            
            string tempUID = _uid;
            string tempPwd = _pwd;
            bool isValidSession = false;
            string location = string.Empty;
            string tempUserID = string.Empty;

            // The outer catch handles only AccessdeniedException, so other exceptions from the
            // retry paths or from BeginTransaction leave this method.
            try
            {
                iedIPValue = Convert.ToString(_nsoObject.Dso.GetPropertyValue("IP"));

                try
                {
                    // LoginUserName and LoginPwd are created empty on first use. Later HasProperty
                    // checks then succeed, and the login can be cached on the DSO after success.
                    if (_isIEDCommandSupported)
                    {
                        if (!_nsoObject.Dso.HasProperty("LoginUserName"))
                        {
                            PropertySpec spec = new PropertySpec("LoginUserName", typeof(string));
                            _nsoObject.Dso.CreatePropertySpec(spec);
                            _nsoObject.Dso.SetPropertyValue("LoginUserName", string.Empty);
                        }
                        if (!_nsoObject.Dso.HasProperty("LoginPwd"))
                        {
                            PropertySpec spec = new PropertySpec("LoginPwd", typeof(string));
                            _nsoObject.Dso.CreatePropertySpec(spec);
                            _nsoObject.Dso.SetPropertyValue("LoginPwd", string.Empty);
                        }

                        // Called with this scan's DataHelper before any probe or session attempt,
                        // only on the command-supported path.
                        _sharedMethods.CheckEndSessionForPlantStructureNSOs(_nsoObject, _dataHelperObject, true);
                    }

                    // This branch follows the DataHelper's own flag, not _isIEDCommandSupported.
                    // The two can differ after a retry has flipped the page field.
                    if (_dataHelperObject.IsIEDCommandSupported)
                    {
                        bool isDUserValid = false;
                        // A new client is created for each probe and discarded in the finally
                        // block below.
                        FTPClient ftpClient = new FTPClient(_nsoObject);
                        tempUserID = _dummyUserName;
                        try
                        {
                            // Probe login with _dummyUserName and _dummyPassword over a secure FTP
                            // session. Success means the existing session management can be reused
                            // without prompting.
                            if (ftpClient.InitialiseFTPSession(Convert.ToString(_nsoObject.Dso.GetPropertyValue("IP")), Convert.ToInt32(_port), tempUserID, _dummyPassword, SecurityMode.Secure, true))
                            {
                                isDUserValid = true;
                            }
                        }
                        catch (DRAVEVIO.PCM.Communication.ICommunicationManager.ConnectionException e)
                        {
                            // Only a WrongPassword result means the IED is reachable and needs a
                            // login, which leads to the prompt path. Every other connection error
                            // is reported as offline.
                            if (e.ExceptionType == DRAVEVIO.PCM.Communication.ICommunicationManager.ConnectionException.Type.WrongPassword)
                            {
                                Log.Write("Connection Exception happened for DUser: " + e.Message + "\r\n" + e.StackTrace, SeverityLevel.Info);
                                isDUserValid = false;
                            }
                            else
                            {
                                // This exception passes through the finally below, which still
                                // disconnects, and then reaches the catch clauses of the enclosing
                                // try.
                                throw new  IedOfflineException(_langSupport.GetMessages("900888", _cultureName), SeverityLevel.Major);
                            }

                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        finally
                        {
                            // The probe connection is always closed, whether the probe succeeds,
                            // reports a wrong password or throws.
                            if (ftpClient != null)
                            {
                                ftpClient.Disconnect();
                                ftpClient = null;
                            }
                        }

                        // A successful probe opens no new login. The facade reuses a connection
                        // the DataHelper already owns, or a vardata session opened with the
                        // DataHelper's stored credentials.
                        if (isDUserValid)
                        {
                            // Connection order: the CPDA authority connection first, then an
                            // existing vardata connection. Only when neither exists is a new
                            // vardata session opened with the DataHelper's own DSN and
                            // credentials.
                            if (_dataHelperObject.CPDAAuthorityConnection != null)
                            {
                                ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                                beginSessionSuccess = true;
                            }
                            else
                            {
                                if (_dataHelperObject.VardataDBConnection != null)
                                {
                                    ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                    beginSessionSuccess = true;
                                }
                                else
                                {
                                    // The success flag comes from the vardata session call. The
                                    // facade connection is taken from the DataHelper afterwards,
                                    // whatever that call returned.
                                    beginSessionSuccess = _dataHelperObject.BeginSessionForVardataDB(_dataHelperObject.DSNMemdbVersion, iedIPValue, _dataHelperObject.Uid, _dataHelperObject.Pwd, _isIEDCommandSupported, true);
                                    ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                }
                            }

                            // Any transaction still open on the reused connection is cancelled
                            // here. A new one is begun below once the session succeeds.
                            _configWizardFacade.CancelTransaction();
                        }
                        else
                        {
                            // A probe rejected with a wrong password is treated as an access
                            // denial, which leads to the cached-login check or the dialog.
                            isAccessDenied = true;
                        }

                    }
                    else
                    {
                        // Without DataHelper command support, the facade's own session is
                        // restarted with the default or cached credentials held in _uid and _pwd.
                        _configWizardFacade.EndSession();
                        beginSessionSuccess = _configWizardFacade.BeginSession(_dsnMemdbVersion, iedIPValue, _uid, _pwd, _isIEDCommandSupported);
                    }
                }
                catch (AccessdeniedException)
                {
                    // A denial from the first session attempt ends every DataHelper session on
                    // command-supported IEDs before the cached login or dialog is tried.
                    isAccessDenied = true;
                    if (_isIEDCommandSupported)
                    {
                        _dataHelperObject.EndSessionForAllDB();
                        Log.Write("Session management ended", SeverityLevel.Info);
                    }
                }
                catch (Exception)
                {
                    // Any failure other than access denied flips _isIEDCommandSupported and
                    // retries BeginSession once. The flip stays for the rest of this page's life.
                    // If the retry throws, the exception leaves ValidateUser, because the outer
                    // catch handles only AccessdeniedException.
                    Log.Write("Begin Session failed for ODBC Conection, and retrying...", SeverityLevel.Info, _nsoObject.Caption);
                    _isIEDCommandSupported = !_isIEDCommandSupported;
                    if (!_isIEDCommandSupported)
                    {
                        _configWizardFacade.EndSession();
                    }
                    beginSessionSuccess = _configWizardFacade.BeginSession(_dsnMemdbVersion, iedIPValue, _uid, _pwd, _isIEDCommandSupported);

                    Log.Write("Begin Session Success", SeverityLevel.Info, _nsoObject.Caption);
                }

                if (beginSessionSuccess)
                {
                    // The transaction opened here is what the later facade reads in
                    // ScanOrderOptions run under.
                    _configWizardFacade.BeginTransaction();
                    // Even after a successful session, a non-empty stored LoginUserName sends the
                    // flow into the cached-login check below instead of returning. That way the
                    // PasswordCache timeout is applied on every scan.
                    if (_isIEDCommandSupported && _nsoObject.Dso.HasProperty("LoginUserName") && !string.IsNullOrEmpty(Convert.ToString(_nsoObject.Dso.GetPropertyValue("LoginUserName"))))
                    {
                        isAccessDenied = true;
                    }
                    else
                    {
                        // The assignment inside return sets validUser to true before the value is
                        // returned.
                        return validUser = true;
                    }
                }
            }
            catch (AccessdeniedException)
            {
                // This catch receives an access denial from the retry BeginSession in the inner
                // catch or from BeginTransaction, and then continues to the login step.
                isAccessDenied = true;
                if (_isIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    Log.Write("Session management ended", SeverityLevel.Info);
                }
            }

            if (isAccessDenied)
            {
                // The service tool is looked up by name and cast. It is needed only when the
                // dialog is shown.
                iedUMServiceTool = (DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.IIEDUMServiceTool)_nsoObject.Kernel.GetServiceTool("IEDUMServiceTool");


                if (_isIEDCommandSupported)
                {
                    // A cached login is considered only for command-supported IEDs with a
                    // non-empty LoginUserName. In every other case isValidSession stays false and
                    // the dialog is shown.
                    if (!String.IsNullOrEmpty(Convert.ToString(_nsoObject.Dso.GetPropertyValue("LoginUserName"))))
                    {
                        
                        
                        try
                        {
                            // PasswordCache is compared with TotalMilliseconds below, so it is
                            // read as milliseconds. Double.Parse throws FormatException on an
                            // empty or non-numeric value, and only NullReferenceException is
                            // caught here, so that error leaves ValidateUser. Double.Parse and
                            // Convert.ToDateTime below run under the invariant culture that
                            // buttonScanOrderOptions_Click sets whenever the thread had a named
                            // culture.
                            string pwdCacheTimeout = _sharedMethods.GetConnPackAttribute(_iedDescriptionFile, "PasswordCache");
                            if (string.IsNullOrEmpty(Convert.ToString(_nsoObject.Dso.GetPropertyValue("LoginUserName"))))
                            {
                                isValidSession = false;


                                if (!_isIEDCommandSupported)
                                {
                                    _configWizardFacade.EndSession();
                                }
                                if (_dataHelperObject.IsIEDCommandSupported)
                                {
                                    _dataHelperObject.EndSessionForAllDB();
                                    if (_sharedMethods != null)
                                    {
                                        _sharedMethods.ClearSessionManagement(_nsoObject);
                                    }
                                }
                                Log.Write("Session management ended", SeverityLevel.Info);
                            }
                            else
                            {
                                //Checking the IEDInteractionTimeStamp Attribute
                                if (_nsoObject.Dso.HasProperty("IEDInteractionTimeStamp") && Convert.ToString(_nsoObject.Dso.GetPropertyValue("IEDInteractionTimeStamp")) != string.Empty)
                                {
                                    // Example: PasswordCache "600000" is 10 minutes. If the last
                                    // interaction was 11 minutes ago, 660000 > 600000, so the
                                    // cached login is dropped, the sessions are ended and the user
                                    // is prompted. At 9 minutes the stored LoginUserName and
                                    // LoginPwd are reused without a prompt.
                                    TimeSpan difference = System.DateTime.Now.Subtract(Convert.ToDateTime(Convert.ToString(_nsoObject.Dso.GetPropertyValue("IEDInteractionTimeStamp"))));
                                    if (difference.TotalMilliseconds > Double.Parse(pwdCacheTimeout))
                                    {
                                        isValidSession = false;
                                        _configWizardFacade.EndSession();
                                        if (_dataHelperObject.IsIEDCommandSupported)
                                        {
                                            _dataHelperObject.EndSessionForAllDB();
                                            if (_sharedMethods != null)
                                            {
                                                _sharedMethods.ClearSessionManagement(_nsoObject);
                                            }
                                        }
                                        Log.Write("Session management ended", SeverityLevel.Info);
                                    }
                                    else
                                    {
                                        // Reusing the cached login overwrites _uid and _pwd for
                                        // the rest of the page's life, while _defaultUID keeps the
                                        // default user.
                                        isValidSession = true;
                                        result = IEDUMDialogResult.Ok;
                                        if (!string.IsNullOrEmpty(Convert.ToString(_nsoObject.Dso.GetPropertyValue("LoginUserName"))))
                                        {
                                            _uid = Convert.ToString(_nsoObject.Dso.GetPropertyValue("LoginUserName"));
                                        }
                                        if (!string.IsNullOrEmpty(Convert.ToString(_nsoObject.Dso.GetPropertyValue("LoginPwd"))))
                                        {
                                            _pwd = Convert.ToString(_nsoObject.Dso.GetPropertyValue("LoginPwd"));
                                        }
                                    }
                                }
                            }
                        }
                        catch (NullReferenceException nullEx)
                        {
                            // A null property value is only logged. isValidSession then stays
                            // false and the dialog is shown.
                            Log.Write(nullEx.Message + "\r\n" + nullEx.StackTrace, SeverityLevel.Info);
                        }

                    }

                }

                // The dialog is shown only when no cached login is usable. _user is filled by ref
                // and read below.
                if (!isValidSession)
                {
                    result = iedUMServiceTool.GetUser(_nsoObject.Dso.GuidValue, LoginType.NotFilegroup, ref _user, false);
                }

                // Any result other than Ok or Cancel skips both branches, and ValidateUser returns
                // false.
                if (result == IEDUMDialogResult.Ok)
                {
                    try
                    {
                        try
                        {
                            // The cached login reuses a DataHelper connection in the same order as
                            // the probe path: authority connection first, then the existing
                            // vardata connection, then a new vardata session.
                            if (isValidSession)
                            {
                                validUser = true;
                                if (_dataHelperObject.IsIEDCommandSupported)
                                {
                                    if (_dataHelperObject.CPDAAuthorityConnection != null)
                                    {
                                        ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                                        validUser = true;
                                    }
                                    else
                                    {
                                        if (_dataHelperObject.VardataDBConnection != null)
                                        {
                                            ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                            validUser = true;
                                        }
                                        else
                                        {
                                            // This path passes the page's _dsnMemdbVersion and the
                                            // DataHelper's stored credentials to the new vardata
                                            // session.
                                            validUser = _dataHelperObject.BeginSessionForVardataDB(_dsnMemdbVersion, iedIPValue, _dataHelperObject.Uid, _dataHelperObject.Pwd, _isIEDCommandSupported, true);
                                            ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                        }
                                    }

                                    _configWizardFacade.CancelTransaction();
                                }
                                else
                                {
                                    // Without DataHelper command support, the facade session is
                                    // opened with the cached login now held in _uid and _pwd.
                                    validUser = _configWizardFacade.BeginSession(_dsnMemdbVersion, iedIPValue, _uid, _pwd, _isIEDCommandSupported);
                                }
                            }
                            else
                            {
                                // Credentials from the dialog open a new vardata session. The
                                // facade connection is switched only when this succeeds.
                                validUser = _dataHelperObject.BeginSessionForVardataDB(_dsnMemdbVersion, iedIPValue, _user.Name, _user.Password.PasswordValue, _isIEDCommandSupported, true);
                                if (validUser)
                                {
                                    ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                }
                            }
                        }
                        catch (AccessdeniedException)
                        {
                            // A denial of the cached or dialog login leaves validUser false, so
                            // the code below throws 100503 instead of prompting again.
                            validUser = false;
                            if (_isIEDCommandSupported)
                            {
                                _dataHelperObject.EndSessionForAllDB();
                                Log.Write("Session management ended", SeverityLevel.Info);
                            }
                        }
                        catch (Exception)
                        {
                            Log.Write("Begin Session failed for ODBC Conection, and retrying...", SeverityLevel.Info, _nsoObject.Caption);
                            // Like the first attempt, any other failure flips
                            // _isIEDCommandSupported and retries once. A cached login reuses an
                            // existing vardata connection, and dialog credentials open a new one.
                            _isIEDCommandSupported = !_isIEDCommandSupported;
                            if (isValidSession)
                            {
                                validUser = true;
                                if (_dataHelperObject.VardataDBConnection == null)
                                {
                                    validUser = _dataHelperObject.BeginSessionForVardataDB(_dsnMemdbVersion, iedIPValue, _uid, _pwd, _isIEDCommandSupported, true);
                                    ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                }
                                else
                                {
                                    ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                }
                            }
                            else
                            {
                                validUser = _dataHelperObject.BeginSessionForVardataDB(_dsnMemdbVersion, iedIPValue, _user.Name, _user.Password.PasswordValue, _isIEDCommandSupported, true);
                                if (validUser)
                                {
                                    ((CPConfWizardFacade)_configWizardFacade).Connection = _dataHelperObject.VardataDBConnection;
                                }
                            }

                            Log.Write("Begin Session Success", SeverityLevel.Info, _nsoObject.Caption);
                        }
                    }
                    catch (AccessdeniedException)
                    {
                        // This catch handles an access denial raised by the retry inside the catch
                        // block above.
                        validUser = false;
                        if (_isIEDCommandSupported)
                        {
                            _dataHelperObject.EndSessionForAllDB();
                            Log.Write("Session management ended", SeverityLevel.Info);
                        }
                    }
                    // On success the login in use is copied to _currentUid and _currentPwd, which
                    // feed CheckIEDInterfaces. It is also written to LoginUserName and LoginPwd,
                    // where the next scan looks for it within the PasswordCache window.
                    if (validUser)
                    {
                        try
                        {
                            _configWizardFacade.BeginTransaction();
                            // The cached login is recorded as it stands, while dialog credentials
                            // come from _user.
                            if (isValidSession)
                            {
                                _currentUid = _uid;
                                _currentPwd = _pwd;
                            }
                            else
                            {
                                _currentUid = _user.Name;
                                _currentPwd = _user.Password.PasswordValue;
                            }

                            // The Login properties exist only if they were created on a
                            // command-supported path earlier, so on other IEDs nothing is cached.
                            if (_nsoObject.Dso.HasProperty("LoginUserName"))
                            {
                                _nsoObject.Dso.SetPropertyValue("LoginUserName", _currentUid);
                            }
                            if (_nsoObject.Dso.HasProperty("LoginPwd"))
                            {
                                    _nsoObject.Dso.SetPropertyValue("LoginPwd", _currentPwd);
                            }
                            // This is the only success return after an access denial, and it
                            // leaves an open transaction behind.
                            return validUser = true;
                        }
                        catch (Exception)
                        {
                            // If BeginTransaction fails, every session is torn down before
                            // rethrowing, so no half-open session stays on the facade.
                            _configWizardFacade.EndSession();
                            if (_dataHelperObject.IsIEDCommandSupported)
                            {
                                _dataHelperObject.EndSessionForAllDB();
                                if (_sharedMethods != null)
                                {
                                    _sharedMethods.ClearSessionManagement(_nsoObject);
                                }
                            }
                            Log.Write("Session management ended", SeverityLevel.Info);
                            throw;
                        }
                    }
                    else
                    {
                        // Rejected credentials are logged at detailed level with the IED caption,
                        // then thrown as a plain Exception, which the scan handler shows as an
                        // error.
                        Log.Write(_langSupport.GetMessages("100503", _cultureName), SeverityLevel.Detailed, _nsoObject.Caption);
                        throw new Exception(_langSupport.GetMessages("100503", _cultureName));
                    }
                }
                else if (result == IEDUMDialogResult.Cancel)
                {
                    // A cancelled dialog becomes LoginCancelException, which the scan handler
                    // reports as a warning and follows by ending DataHelper sessions.
                    throw new LoginCancelException(_langSupport.GetMessages("900635", _cultureName), SeverityLevel.Detailed);
                }
            }
            // Reached only when a session could not be begun without an access denial, or the
            // dialog gave neither Ok nor Cancel.
            return validUser;

        }

        /// <summary>
        /// Builds "&lt;DSN Name&gt;_&lt;MemDbDriver.Version&gt;" from the Element table. Example:
        /// "X" and "2" give "X_2". If either row is missing, _dsnMemdbVersion keeps its previous
        /// value, which is empty on first use.
        /// </summary>
        string GetMemdbVersion()
        {
            // The DataSet is disposed in the finally block, so the configuration is read fresh on
            // every call. Read exceptions propagate to the Enter handler.
            DataSet connpackConfigFile = new DataSet();
            try
            {
                DataTable table;
                DataRow[] memDBDriverVersion = null;
                DataRow[] memDBDriverName = null;
                string connPackLocation = string.Empty;
                // The connection-pack file location comes from the mediator's navigator object,
                // which is the same object held in _nsoObject.
                connPackLocation = _sharedMethods.GetLocation(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO, CPFileType.ConnPackConfigFile);
                connpackConfigFile = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetConnPackConfig(connPackLocation);
                table = connpackConfigFile.Tables["Element"];
                // The filters match the Name column exactly. The first matching row's Value is
                // used for each.
                memDBDriverVersion = table.Select("Name='MemDbDriver.Version'");
                memDBDriverName = table.Select("Name='DSN Name'");
                if (memDBDriverVersion.Length != 0 && memDBDriverName.Length != 0)
                {
                    string version = memDBDriverVersion[0]["Value"].ToString();
                    string name = memDBDriverName[0]["Value"].ToString();
                    this._dsnMemdbVersion = name + "_" + version;
                }

            }
            finally
            {
                connpackConfigFile.Dispose();
            }

            return _dsnMemdbVersion;

        }

        /// <summary>
        /// Saves the current named culture in _setCulture, then sets the invariant culture, since
        /// new CultureInfo(string.Empty) is the invariant culture.
        /// </summary>
        private void ResetCulture()
        {
            // Called only when the current culture has a non-empty name, so _setCulture never
            // holds the invariant culture. The culture is recreated from its name rather than
            // stored as the same instance.
            _setCulture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(string.Empty);
        }

        /// <summary>
        /// Reads the software and hardware rows over the open session, then the housing and display
        /// rows from the description file. The progress values assume a bar maximum of 100.
        /// </summary>
        bool GetFselFlagFor650()
        {
            // These calls run on the UI thread, so Show and Refresh make the bar visible before
            // the blocking reads start.
            progressBarScanOrderOptions.Show();
            progressBarScanOrderOptions.Refresh();
            progressBarScanOrderOptions.Value = 5;
            // The software and hardware reads go over the session opened in ValidateUser, while
            // the housing and display reads use the description file.
            _swFalgParam = _configWizardFacade.GetSWConfiguration();
            progressBarScanOrderOptions.Value = 30;
            _hwFselParam = _configWizardFacade.GetHWConfiguration();
            progressBarScanOrderOptions.Value = 60;
            _housingFlagParam = _configWizardFacade.GetHousingInformation(_iedDescriptionFile);
            progressBarScanOrderOptions.Value = 80;
            _displayFlagPair = _configWizardFacade.GetDisplayInformation(_iedDescriptionFile);
            progressBarScanOrderOptions.Value = 100;
            // No result is checked, so a read that returns without throwing still counts as
            // success, and any of the four arrays can be null or empty afterwards.
            return true;
        }

        /// <summary>
        /// Publishes the scanned options into ConfigWizardPropertyList. All keys are deleted first,
        /// and AddPropertyToList skips empty values, so an option that is empty after a rescan is
        /// absent from the list rather than stale. It needs the rows from GetFselFlagFor650 to be
        /// filled.
        /// </summary>
        void ParseOrderOptions()
        {
            // flagId is reused for the housing, display and software lookups. displayName collects
            // the display names and later decides whether display filters are built.
            string flagId = string.Empty;
            string displayName = string.Empty;
            // The order-options DataSet must contain the Flag, HousingName, DisplayName, FSEL,
            // HWName and FBName tables. Each lookup below indexes them by name.
            DataSet order = null;
            try
            {
                //Set Properties
                this.DeleteFromPropertyList("HousingOption");
                // Every key this method can publish is removed first, so an earlier scan's values
                // cannot survive a rescan that lacks them.
                this.DeleteFromPropertyList("HardwareOption");
                this.DeleteFromPropertyList("DisplayOption");
                this.DeleteFromPropertyList("FilterInfo");
                this.DeleteFromPropertyList("FilterInfoWithFlagNames");
                this.DeleteFromPropertyList("OrderOption");

                // The order-options file is read on every parse, including the republish on
                // re-entry.
                order = _configWizardFacade.GetOrderOptions(_iedDescriptionFile);

                if (_swFalgParam != null && _swFalgParam.Length != 0)
                {
                    // The software rows come back with ObjAttrOid and ParamValue columns. They are
                    // renamed on the shared DataTable so that all loops can index by "Name" and
                    // "Value". The guard makes a second parse, on re-entry, skip the rename
                    // because the columns already carry the new names.
                    if (_swFalgParam[0].Table.Columns["ObjAttrOid"] != null)
                    {
                        _swFalgParam[0].Table.Columns["ObjAttrOid"].ColumnName = "Name";
                        _swFalgParam[0].Table.Columns["ParamValue"].ColumnName = "Value";
                    }
                }
              
                // The housing rows are joined into one HousingOption string. Each row resolves its
                // flag name to a Flag_Id and keeps the HousingName entries whose Value equals the
                // scanned value.
                if (_housingFlagParam != null)
                {
                    string data = string.Empty;
                    foreach (DataRow value in _housingFlagParam)
                    {
                        // Select(...)[0] throws IndexOutOfRangeException when the flag name is
                        // missing from the Flag table. The catch below logs the error and rethrows
                        // it.
                        flagId =  order.Tables["Flag"].Select("Name='" + value["Name"] + "'")[0]["Flag_Id"].ToString();
                        // Quoted Flag_Id filters compare against the column value, so the
                        // HousingName rows are matched by the id text taken from the Flag table.
                        DataRow[] housingName = order.Tables["HousingName"].Select("Flag_Id='" + flagId + "'");
                        
                        foreach (DataRow name in housingName)
                        {
                            if (name["Value"].ToString() == value["Value"].ToString())
                            {
                                // Example: matches "H1" and "H2" give "H1:H2:", which TrimEnd
                                // turns into "H1:H2".
                                data = data + name["Name"].ToString() + ":";
                            }
                        }
                    }
                    data = data.TrimEnd(':');
                    
                    // An empty result is not stored, so HousingOption stays deleted when no
                    // housing value matched.
                    AddPropertyToList("HousingOption", data);
                }

                if (_displayFlagPair != null)
                {
                    // The display rows follow the same name-to-Flag_Id-to-DisplayName mapping as
                    // housing, joined with ':' into DisplayOption.
                    foreach (DataRow name in _displayFlagPair)
                    {
                        flagId = order.Tables["Flag"].Select("Name='" + name["Name"] + "'")[0]["Flag_Id"].ToString();
                        DataRow[] displayNameRows = order.Tables["DisplayName"].Select("Flag_Id='" + flagId + "'");

                        foreach (DataRow namedisplay in displayNameRows)
                        {
                            if (namedisplay["Value"].ToString() == name["Value"].ToString())
                            {
                                displayName = displayName + namedisplay["Name"].ToString() + ":";
                            }
                        }
                    }
                    displayName = displayName.TrimEnd(':');
                    AddPropertyToList("DisplayOption", displayName);
                }
                // The hardware loop skips the FSEL whose name equals the first display flag, so
                // the display option is counted only through the display branch.
                string nameOfDisplayFlag = string.Empty;
                if (_displayFlagPair != null && _displayFlagPair.Length>0)
                {
                     // Only the first display row's name is used for the hardware skip, even if
                     // several display rows exist.
                     nameOfDisplayFlag = _displayFlagPair[0]["Name"].ToString();
                }

                // filterInfo keys are "<AppID>*<typeId>" and filterInfoWithFlagName keys are
                // "<flagName>*<AppID>*<typeId>". Each maps to distinct instance numbers. Example:
                // InstanceNumber " 1,2,,3 " becomes ["1","2","3"] after Trim and Split with
                // RemoveEmptyEntries, and a later FB with "2,4" under the same key adds only "4".
                Dictionary<string, List<string>> filterInfo = new Dictionary<string, List<string>>();
                Dictionary<string, List<string>> filterInfoWithFlagName = new Dictionary<string, List<string>>();

                // Maps FB name to type id. FBs missing from it are logged and left out of every
                // filter.
                Dictionary<string, string> fbTypeIds = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(_sharedMethods.GetLocation(_nsoObject,CPFileType.IEDDescriptionFile));

                if (_hwFselParam != null)
                {
                    string fselId = string.Empty;
                    string value = string.Empty;

                    // Each hardware row that is not the display flag is resolved to its FSEL_Id.
                    // Every HWName row under that id with the same value adds an entry to
                    // HardwareOption and may add filters.
                    foreach (DataRow fselParam in _hwFselParam)
                    {

                        // Names are compared case-insensitively here, while the table lookups
                        // below use DataTable filter matching.
                        if (!fselParam["Name"].ToString().Equals(nameOfDisplayFlag, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Select(...)[0] throws when the FSEL table has no row of that name.
                            // The catch at the end logs and rethrows it.
                            fselId = order.Tables["FSEL"].Select("Name='" + fselParam["Name"] + "'")[0]["FSEL_Id"].ToString();
                            DataRow[] hwFound = order.Tables["HWName"].Select("FSEL_Id='" + fselId + "'");

                            foreach (DataRow hw in hwFound)
                            {
                                // Example: an FSEL value "2" matches only HWName rows whose Value
                                // is exactly "2". Other rows under the same FSEL_Id are ignored.
                                if (hw["Value"].ToString() == fselParam["Value"].ToString())
                                {
                                    if (fselParam.Table.Columns.Contains("SlotName") && fselParam.Table.Columns.Contains("InstanceNumber"))
                                    {
                                        // A hardware entry is
                                        // "<hwName>*<SlotName>*<InstanceNumber>" when both columns
                                        // exist, otherwise just "<hwName>". Entries are joined
                                        // with ':'.
                                        value = value + hw["Name"].ToString() + "*" + fselParam["SlotName"] + "*" + fselParam["InstanceNumber"] + ":";
                                    }
                                    else
                                    {
                                        value = value + hw["Name"].ToString() + ":";
                                    }

                                    // Only the first HWName row with this name supplies the
                                    // HWName_Id, so FBs linked to a second row with the same name
                                    // are not collected.
                                    DataRow[] hwNameRows = order.Tables["HWName"].Select("Name='" + hw["Name"] + "'");
                                    if (hwNameRows != null && hwNameRows.Length != 0)
                                    {
                                        // Without an HWName_Id column in FBName, hardware
                                        // contributes to HardwareOption but to no filter.
                                        if (order.Tables["FBName"].Columns.Contains("HWName_Id"))
                                        {
                                            // The FBName rows linked to that hardware name are
                                            // merged into both filter dictionaries. The flag-name
                                            // key uses the hardware FSEL name.
                                            DataRow[] result = order.Tables["FBName"].Select("HWName_Id='" + hwNameRows[0]["HWName_Id"] + "'");
                                            foreach (DataRow fb in result)
                                            {
                                                // The FB name must be known in fbTypeIds, because
                                                // its type id forms the second part of every filter
                                                // key.
                                                if (fbTypeIds.ContainsKey(fb["Name"].ToString()))
                                                {
                                                    // The existing list gains only instance numbers it
                                                    // does not yet hold, so the same FB seen under two
                                                    // hardware rows produces no duplicates.
                                                    if (filterInfo.ContainsKey(fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]))
                                                    {
                                                        string[] splitInstaceNUmber = fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                        foreach (string instance in splitInstaceNUmber)
                                                        {
                                                            if (!filterInfo[fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Contains(instance))
                                                                filterInfo[fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Add(instance);
                                                        }

                                                    }
                                                    else
                                                    {
                                                        List<string> paramValue = new List<string>();
                                                        paramValue.AddRange(fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        filterInfo.Add(fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()], paramValue);
                                                    }

                                                    // The flag-name dictionary keeps the same instances
                                                    // split by source flag. Example: FSEL "F1", AppID
                                                    // "A" and type "T" give the key "F1*A*T".
                                                    if (filterInfoWithFlagName.ContainsKey(fselParam["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]))
                                                    {
                                                        string[] splitInstaceNUmber = fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                        foreach (string instance in splitInstaceNUmber)
                                                        {
                                                            if (!filterInfoWithFlagName[fselParam["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Contains(instance))
                                                                filterInfoWithFlagName[fselParam["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Add(instance);
                                                        }


                                                    }
                                                    else
                                                    {
                                                        List<string> paramValue = new List<string>();
                                                        paramValue.AddRange(fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        filterInfoWithFlagName.Add(fselParam["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()], paramValue);
                                                    }
                                                }
                                                else
                                                {
                                                    Log.Write("Function Block " + fb["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Detailed);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Only the trailing ':' is removed, so entries stay colon-joined in match
                    // order.
                    value = value.TrimEnd(':');

                    AddPropertyToList("HardwareOption", value);
                }

                // Filters are published only inside this block. When _swFalgParam is null,
                // FilterInfo, FilterInfoWithFlagNames and OrderOption stay deleted even if
                // hardware filters were collected.
                if (_swFalgParam != null)
                {
                    // Each software flag is resolved through the Flag table to its Flag_Id, and
                    // every FBName row carrying that Flag_Id is merged into both dictionaries
                    // under the software flag's name.
                    foreach (DataRow swFalg in _swFalgParam)
                    {
                        flagId = order.Tables["Flag"].Select("Name='" + swFalg["Name"] + "'")[0]["Flag_Id"].ToString();
                        DataRow[] result = order.Tables["FBName"].Select("Flag_Id='" + flagId + "'");

                        foreach (DataRow fb in result)
                        {
                            if (fbTypeIds.ContainsKey(fb["Name"].ToString()))
                            {
                                if (filterInfo.ContainsKey(fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]))
                                {
                                    string[] splitInstaceNUmber = fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string instance in splitInstaceNUmber)
                                    {
                                        if (!filterInfo[fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Contains(instance))
                                            filterInfo[fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Add(instance);
                                    }

                                }
                                else
                                {
                                    List<string> paramValue = new List<string>();
                                    paramValue.AddRange(fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    filterInfo.Add(fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()], paramValue);
                                }

                                if (filterInfoWithFlagName.ContainsKey(swFalg["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]))
                                {
                                    string[] splitInstaceNUmber = fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string instance in splitInstaceNUmber)
                                    {
                                        if (!filterInfoWithFlagName[swFalg["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Contains(instance))
                                            filterInfoWithFlagName[swFalg["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Add(instance);
                                    }

                                }
                                else
                                {
                                    List<string> paramValue = new List<string>();
                                    paramValue.AddRange(fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    filterInfoWithFlagName.Add(swFalg["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()], paramValue);
                                }
                            }
                            else
                            {
                                Log.Write("Function Block " + fb["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Detailed);
                            }
                        }
                    }
                    // This expects displayName to hold exactly one name. A colon-joined list from
                    // several matching display rows finds no DisplayName row, and [0] throws.
                    // [0][0] takes the first column of that row as the DisplayName_Id, so it
                    // depends on the column order of the DisplayName table.
                    if (displayName != string.Empty)
                    {
                        DataRow[] result = order.Tables["FBName"].Select("DisplayName_Id='" + order.Tables["DisplayName"].Select("Name='" + displayName + "'")[0][0] + "'");
                        foreach (DataRow fb in result)
                        {
                            if (fbTypeIds.ContainsKey(fb["Name"].ToString()))
                            {
                                if (filterInfo.ContainsKey(fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]))
                                {
                                    string[] splitInstaceNUmber = fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string instance in splitInstaceNUmber)
                                    {
                                        if (!filterInfo[fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Contains(instance))
                                            filterInfo[fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Add(instance);
                                    }

                                }
                                else
                                {
                                    List<string> paramValue = new List<string>();
                                    paramValue.AddRange(fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    filterInfo.Add(fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()], paramValue);
                                }

                                // The display FBs are keyed in the flag-name dictionary under the
                                // first display flag's name, whichever display row produced the
                                // match.
                                if (_displayFlagPair != null)
                                {
                                    // _displayFlagPair[0] exists here, because displayName is
                                    // non-empty only when the display loop matched at least one
                                    // row.
                                    if (filterInfoWithFlagName.ContainsKey(_displayFlagPair[0]["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]))
                                    {
                                        string[] splitInstaceNUmber = fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string instance in splitInstaceNUmber)
                                        {
                                            if (!filterInfoWithFlagName[_displayFlagPair[0]["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Contains(instance))
                                                filterInfoWithFlagName[_displayFlagPair[0]["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()]].Add(instance);
                                        }

                                    }
                                    else
                                    {
                                        List<string> paramValue = new List<string>();
                                        paramValue.AddRange(fb["InstanceNumber"].ToString().Trim().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        filterInfoWithFlagName.Add(_displayFlagPair[0]["Name"].ToString() + "*" + fb["AppID"].ToString() + "*" + fbTypeIds[fb["Name"].ToString()], paramValue);
                                    }
                                }
                            }
                            else
                            {
                                Log.Write("Function Block " + fb["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Detailed);
                            }
                        }
                    }
                    // "$" maps to a one-item list with the first display flag value. It replaces
                    // any earlier entry, and the same list instance is stored in both
                    // dictionaries.
                    if (displayName != string.Empty)
                    {
                        if (_displayFlagPair != null)
                        {
                            List<string> paramValue = new List<string>();
                            paramValue.Add(_displayFlagPair[0]["Value"].ToString());
                            if (!filterInfo.ContainsKey("$"))
                                filterInfo.Add("$", paramValue);
                            else
                                filterInfo["$"] = paramValue;

                            if (!filterInfoWithFlagName.ContainsKey("$"))
                                filterInfoWithFlagName.Add("$", paramValue);
                            else
                                filterInfoWithFlagName["$"] = paramValue;
                        }

                    }

                    // The dictionary overload stores only non-empty dictionaries, so FilterInfo
                    // stays deleted when no FB was matched.
                    AddPropertyToList("FilterInfo", filterInfo);

                    AddPropertyToList("FilterInfoWithFlagNames", filterInfoWithFlagName);

                    // OrderOption is always written once this block runs, marking that the options
                    // came from an online scan.
                    AddPropertyToList("OrderOption","Online Order Option selected");

                }
            }
            catch (Exception ex)
            {
                // The error is logged with the IED caption and rethrown. The Enter handler or the
                // scan handler then reports it to the user.
                Log.Write(ex.Message, SeverityLevel.Critical, _iedCaption);
                throw;
            }
        }

        /// <summary>
        /// Null or empty values are not stored, so a key deleted in ParseOrderOptions stays absent.
        /// </summary>
        void AddPropertyToList(string propetyName, string propertyValue)
        {
            // An existing key is overwritten. A new key is added.
            if (!string.IsNullOrEmpty(propertyValue))
            {
                if (!AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }

        /// <summary>
        /// Only a non-empty Dictionary&lt;string, List&lt;string&gt;&gt; is stored. Any other type
        /// throws InvalidCastException.
        /// </summary>
        void AddPropertyToList(string propetyName, object propertyValue)
        {
            // The value is cast before the count is checked, so callers must pass the dictionary
            // type used for FilterInfo.
            if (propertyValue != null && ((Dictionary<string, List<string>>)propertyValue).Count > 0)
            {
                if (!AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }

        /// <summary>
        /// Empty names and absent keys are ignored, so a delete can be repeated without error.
        /// </summary>
        void DeleteFromPropertyList(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propertyName))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Remove(propertyName);
                }
            }
        }

        #region unused Event Calls

        /// <summary>
        /// Wired to the group box Enter event in InitializeComponent. It has no body.
        /// </summary>
        private void groupBoxOnlineMode_Enter(object sender, EventArgs e)
        {

        }

        #endregion unused Event Calls


        #endregion Events

        #region Configuration Wizard Pages events

        /// <summary>
        /// With command support only the transaction is cancelled and the DataHelper sessions stay
        /// open. Otherwise the session is ended as well.
        /// </summary>
        private void wizardControl_CancelClick(object sender, EventArgs e)
        {
            // _configWizardFacade is set on entry before this handler is attached, so the
            // command-supported branch needs no null check.
            if (_isIEDCommandSupported)
            {
                _configWizardFacade.CancelTransaction();
            }
            else
            {
                if (_configWizardFacade != null)
                {
                    _configWizardFacade.CancelTransaction();
                    _configWizardFacade.EndSession();
                }
            }
        }
        #endregion Configuration Wizard events

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The base class handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the status box, label, progress bar and scan button inside two nested group
        /// boxes and applies localized resources to each. It also wires the inherited wizard page's
        /// Enter event and the button's Click event to this page's handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LUT_OrderOptionScanPage));
            this.buttonScanOrderOptions = new System.Windows.Forms.Button();
            this.groupBoxOnlineMode = new System.Windows.Forms.GroupBox();
            this.groupBoxOrderOptionFromIED = new System.Windows.Forms.GroupBox();
            this.textBoxStatus = new System.Windows.Forms.TextBox();
            this.labelStatusText = new System.Windows.Forms.Label();
            this.progressBarScanOrderOptions = new System.Windows.Forms.ProgressBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxOnlineMode.SuspendLayout();
            this.groupBoxOrderOptionFromIED.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            this.associatedCPWizardPage.AccessibleDescription = null;
            this.associatedCPWizardPage.AccessibleName = null;
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.BackgroundImage = null;
            this.associatedCPWizardPage.Controls.Add(this.groupBoxOnlineMode);
            this.associatedCPWizardPage.Font = null;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // buttonScanOrderOptions
            // 
            this.buttonScanOrderOptions.AccessibleDescription = null;
            this.buttonScanOrderOptions.AccessibleName = null;
            resources.ApplyResources(this.buttonScanOrderOptions, "buttonScanOrderOptions");
            this.buttonScanOrderOptions.BackgroundImage = null;
            this.buttonScanOrderOptions.Font = null;
            this.buttonScanOrderOptions.Name = "buttonScanOrderOptions";
            this.buttonScanOrderOptions.UseVisualStyleBackColor = true;
            this.buttonScanOrderOptions.Click += new System.EventHandler(this.buttonScanOrderOptions_Click);
            // 
            // groupBoxOnlineMode
            // 
            this.groupBoxOnlineMode.AccessibleDescription = null;
            this.groupBoxOnlineMode.AccessibleName = null;
            resources.ApplyResources(this.groupBoxOnlineMode, "groupBoxOnlineMode");
            this.groupBoxOnlineMode.BackgroundImage = null;
            this.groupBoxOnlineMode.Controls.Add(this.groupBoxOrderOptionFromIED);
            this.groupBoxOnlineMode.Font = null;
            this.groupBoxOnlineMode.Name = "groupBoxOnlineMode";
            this.groupBoxOnlineMode.TabStop = false;
            this.groupBoxOnlineMode.Enter += new System.EventHandler(this.groupBoxOnlineMode_Enter);
            // 
            // groupBoxOrderOptionFromIED
            // 
            this.groupBoxOrderOptionFromIED.AccessibleDescription = null;
            this.groupBoxOrderOptionFromIED.AccessibleName = null;
            resources.ApplyResources(this.groupBoxOrderOptionFromIED, "groupBoxOrderOptionFromIED");
            this.groupBoxOrderOptionFromIED.BackgroundImage = null;
            this.groupBoxOrderOptionFromIED.Controls.Add(this.textBoxStatus);
            this.groupBoxOrderOptionFromIED.Controls.Add(this.labelStatusText);
            this.groupBoxOrderOptionFromIED.Controls.Add(this.progressBarScanOrderOptions);
            this.groupBoxOrderOptionFromIED.Controls.Add(this.labelStatus);
            this.groupBoxOrderOptionFromIED.Controls.Add(this.buttonScanOrderOptions);
            this.groupBoxOrderOptionFromIED.Font = null;
            this.groupBoxOrderOptionFromIED.Name = "groupBoxOrderOptionFromIED";
            this.groupBoxOrderOptionFromIED.TabStop = false;
            // 
            // textBoxStatus
            // 
            this.textBoxStatus.AccessibleDescription = null;
            this.textBoxStatus.AccessibleName = null;
            resources.ApplyResources(this.textBoxStatus, "textBoxStatus");
            this.textBoxStatus.BackgroundImage = null;
            this.textBoxStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxStatus.Font = null;
            this.textBoxStatus.Name = "textBoxStatus";
            this.textBoxStatus.ReadOnly = true;
            this.textBoxStatus.ShortcutsEnabled = false;
            this.textBoxStatus.TabStop = false;
            // 
            // labelStatusText
            // 
            this.labelStatusText.AccessibleDescription = null;
            this.labelStatusText.AccessibleName = null;
            resources.ApplyResources(this.labelStatusText, "labelStatusText");
            this.labelStatusText.Font = null;
            this.labelStatusText.Name = "labelStatusText";
            // 
            // progressBarScanOrderOptions
            // 
            this.progressBarScanOrderOptions.AccessibleDescription = null;
            this.progressBarScanOrderOptions.AccessibleName = null;
            resources.ApplyResources(this.progressBarScanOrderOptions, "progressBarScanOrderOptions");
            this.progressBarScanOrderOptions.BackgroundImage = null;
            this.progressBarScanOrderOptions.Font = null;
            this.progressBarScanOrderOptions.Name = "progressBarScanOrderOptions";
            // 
            // labelStatus
            // 
            this.labelStatus.AccessibleDescription = null;
            this.labelStatus.AccessibleName = null;
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Font = null;
            this.labelStatus.Name = "labelStatus";
            // 
            // LUT_OrderOptionScanPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "LUT_OrderOptionScanPage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxOnlineMode.ResumeLayout(false);
            this.groupBoxOrderOptionFromIED.ResumeLayout(false);
            this.groupBoxOrderOptionFromIED.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }


    
}
