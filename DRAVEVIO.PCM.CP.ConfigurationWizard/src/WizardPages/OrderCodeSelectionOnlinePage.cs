/*
 * Reads a device's order code during a configuration wizard and turns it into wizard properties
 * and function-block filters. On entering the page, it loads the digit titles from the variant
 * list. It also decrypts the stored FTP credentials from the IED description and picks the DSN and
 * driver version that sessions need. Pressing the button opens a session and checks the device's
 * name and version against the project, asking the user for a logon if access is denied. It then
 * splits the device's order code across 16 rows with looked-up descriptions. On leaving, the code
 * is read again and stored, a "+"-joined plus code is built from the filled value boxes, and it is
 * mapped to housing, hardware and display options and to FilterInfo dictionaries on the object.
 * Fields carry state between these steps, so Enter must run before the click and the click before
 * Leave; otherwise the facade, paths, credentials and digit boxes are still empty.
 */
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using Status = Crownwood.DotNetMagic.Controls.Status;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    /// <summary>
    /// This Page is to display OrderCode options in online mode when PCM is used
    /// </summary>
    public class OrderCodeSelectionOnlinePage : CPUserControl
    {
          #region Variable Declaration

        /// <summary>
        /// Resource lookup for digit titles and descriptions. LoadOrderCodeNames builds it from the
        /// resource file's name and folder, and GetFselFlagFor630 replaces it with another
        /// instance, so descriptions set after a click come from that second instance.
        /// </summary>
        private NativeLangSupport fileBasedSupport;
        /// <summary>
        /// Filled from the object only on the first entry while still empty, but GetFselFlagFor630
        /// looks it up again on every read.
        /// </summary>
        private string cultureName = String.Empty;
        /// <summary>
        /// Path of the IED description. Enter and LoadOrderCodeNames both set it, and
        /// MapOrderCodeToTypeData sets it again if it is empty. It feeds the FTP data, name and
        /// version, technical-key, display and order-option reads.
        /// </summary>
        private string iedDescriptionFilePath = String.Empty;
        /// <summary>
        /// Supplies localized messages by id and the current culture of the object.
        /// </summary>
        private NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// Full path returned by GetResourceFile. LoadOrderCodeNames passes its name and folder
        /// separately, and GetFselFlagFor630 passes it whole as the second argument.
        /// </summary>
        private string resourceFile = String.Empty;
        /// <summary>
        /// Helper used here for file locations, decryption and the IED-command check.
        /// LoadOrderCodeNames and GetMemdbVersion use the mediator's SharedMethods for locations
        /// instead.
        /// </summary>
        private CommonHelper sharedMethods = new CommonHelper();
        /// <summary>
        /// Set only from the "IsSessionStarted" wizard property on Enter. When true, the click
        /// skips the logon branch. ValidateUser declares a local of the same name, so its result
        /// never reaches this field.
        /// </summary>
        private bool isSessionOpened = false;
        /// <summary>
        /// Taken from the mediator on every entry. Every data read and session call on this page
        /// goes through it, so no handler works before Enter has run.
        /// </summary>
        private ICPConfigWizardFacade configWizardFacade = null;
        /// <summary>
        /// Path of the variant list. An empty path only skips the title loading. The later lookups
        /// still pass it on.
        /// </summary>
        private string varientListPath = String.Empty;
        /// <summary>
        /// Navigator object of the IED. Its Dso properties (IP, Name, TerminalVersion, OrderCode,
        /// SCLTechnicalKey, FilterInfo) are read and written across the handlers.
        /// </summary>
        private IPCMNavigatorStructureObject nsoObject = null;
        /// <summary>
        /// Rows from GetHWConfiguration, stored each time the order code is read from the device.
        /// </summary>
        private DataRow[] hwFselParam = null;
        /// <summary>
        /// Rows from GetDisplayInformation for the IED description, stored alongside the hardware
        /// rows.
        /// </summary>
        private DataRow[] displayFlagPair = null;
        /// <summary>
        /// Plus codes joined with "+". GenerateOrdercode empties and rebuilds it, and
        /// MapOrderCodeToTypeData splits it again, so it must be built before mapping.
        /// </summary>
        private string plusCode = String.Empty;
        /// <summary>
        /// Caption of the object, passed as the source of messages and log entries.
        /// </summary>
        private string iedCaption = string.Empty;
        /// <summary>
        /// Sets the current culture associated with the Configuration Wizard.
        /// </summary>
        private CultureInfo setCulture;

        /// <summary>
        /// Assembly Information
        /// </summary>
        private string[] assemblyInfo;

        /// <summary>
        /// Subsystem Facade
        /// </summary>
        private ICPSubsystemFacadeFactory cpSubSystemFactory;

        /// <summary>
        /// Configuration type Data Access Facade
        /// </summary>
        private ICPConfigTypeDataFacade cpDAFacade;

        /// <summary>
        /// Decrypted from the FTPInfo row on Enter. After a successful dialog logon it is replaced
        /// by the entered user name. CheckIEDInterfaces and later sessions use it.
        /// </summary>
        private string uid = String.Empty;
        /// <summary>
        /// Decrypted password paired with uid and replaced together with it after a dialog logon.
        /// </summary>
        private string pwd = String.Empty;
        /// <summary>
        /// Filled by reference by the logon dialog in ValidateUser. Its name and password are used
        /// for the second session attempt.
        /// </summary>
        IUser user;
        /// <summary>
        /// Kept as text and converted with Convert.ToInt32 in the click handler. Text that is not a
        /// number throws FormatException there, which the general handler reports after ending the
        /// session.
        /// </summary>
        private string port = string.Empty;
        /// <summary>
        /// Session key in the form "DSN_Version", built by GetMemdbVersion and passed to every
        /// BeginSession call.
        /// </summary>
        private string dsnMemdbVersion = String.Empty;
        /// <summary>
        /// PCM wizard control stored on Enter. The other handlers reach the same control through
        /// the mediator.
        /// </summary>
        private IPCMConfigurationWizardControl associatedPCMWizardControl = null;
        /// <summary>
        /// Starts from CheckIEDCommandsExists on Enter. ValidateUser flips it when BeginSession
        /// fails with an error other than access denied, and each later call uses the flipped
        /// value.
        /// </summary>
        private bool isIEDCommandSupported = false;

        #endregion
        #region Features in the Configuration Wizard Window

        #region Public methods and constructors

        /// <summary>
        /// Creates an instance of the OrderCodeSelectionOnlinePage class.
        /// </summary>
        public OrderCodeSelectionOnlinePage()
        {
            // Must run first, because every control field used by the handlers is created here.
            InitializeComponent();
            // Expected to return at least five entries. All five are passed to the factory
            // selection below, and fewer entries throw IndexOutOfRangeException in the
            // constructor.
            assemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // The factory is chosen from the class and assembly details read above, once per page
            // instance.
            cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(assemblyInfo[0], assemblyInfo[1], assemblyInfo[2], assemblyInfo[3], assemblyInfo[4]);
            // Obtained once at construction from the selected factory.
            cpDAFacade = cpSubSystemFactory.GetConfigurationTYpeDataFacade();
        }

        #endregion

        #region UI Event Handlers and Related Methods
        /// <summary>
        /// Setting panel parameters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DefaultSetting_Enter(object sender, EventArgs e)
        {
            // The dialog is resized on every entry, because this page needs room for 16 digit
            // rows.
            AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog.Size = new System.Drawing.Size(610, 680);
             //Retrieve PCM Control from AssociatedWizardMediator
            associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
            // The facade, object and caption are read again on every entry, so a page reused for
            // another object picks up the new one.
            configWizardFacade = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;
            nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
            iedCaption = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption;

            if (string.IsNullOrEmpty(cultureName))
            {
                // Looked up on the first entry. Later entries keep the culture found then, until
                // GetFselFlagFor630 refreshes it.
                cultureName = langSupport.GetCurrentCulture(nsoObject);
            }
            //Removing the hard coded values of AutoScroll
            if (tablePanelOCSOnPFirst.AutoScroll)
            {
                // Scrolling is switched off so that the table lays out inside the resized dialog.
                tablePanelOCSOnPFirst.AutoScroll = false;
            }
            // The fields are cleared on every entry, so values from an earlier visit never appear
            // until the button is pressed again.
            ClearTextandComboValues();
            if (!buttonOCSOnP.Enabled)
            {
                // Enabled again on each entry, so the device read can be repeated after returning
                // to the page.
                buttonOCSOnP.Enabled = true;
            }
            //Get the Variant List
            varientListPath = sharedMethods.GetLocation(nsoObject, CPFileType.VariantList_XML);        
            // This path feeds GetFTPData on the next line and almost every later lookup on the
            // page.
            iedDescriptionFilePath = sharedMethods.GetLocation(nsoObject, CPFileType.SCL_IED);
            // The returned data set is expected to hold an FTPInfo table, and an absent table
            // throws before any session is tried.
            DataSet ftpDataSet =configWizardFacade.GetFTPData(iedDescriptionFilePath);
            // The IED description is assumed to hold an FTPInfo table with at least one row. Only
            // the first row is used.
            DataRow ftpDataRow = ftpDataSet.Tables["FTPInfo"].Rows[0];
            // Stored credentials are decrypted here and then used for the first logon attempt.
            uid = sharedMethods.Decrypt(ftpDataRow["UserId"].ToString(), "UID");
            pwd = sharedMethods.Decrypt(ftpDataRow["Password"].ToString(), "PWD");
            // The port is kept as text and converted only when the interfaces are checked.
            port = ftpDataRow["Port"].ToString();
            // The DSN and driver version must be read before ValidateUser, because BeginSession
            // uses them.
            dsnMemdbVersion = GetMemdbVersion();
            // The first BeginSession attempt uses this value. ValidateUser may flip it.
            isIEDCommandSupported = sharedMethods.CheckIEDCommandsExists(iedDescriptionFilePath);

            // Next stays disabled until the order code has been read from the device.
            AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.EnableNextButton = Status.Disabled;
            //Session opened or not
            if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("IsSessionStarted"))
            {
                // The stored value is turned to text and parsed, so only "True" or "False" in any
                // case is accepted. Other text throws FormatException from Enter.
                isSessionOpened = Convert.ToBoolean(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["IsSessionStarted"].ToString());
            }
            else
            {
                // Without the session flag, any session left open is ended, so the button opens a
                // new one.
                configWizardFacade.EndSession();
            }
            if (!string.IsNullOrEmpty(varientListPath))
            {
                // With no variant list, the name labels keep the text from the designer resources.
                LoadOrderCodeNames(varientListPath);
            }
            // The help topic is attached only when the kernel names a help file. The topic name is
            // fixed for this page.
            if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
            {
                // Help is registered on the wizard control for each entry, not once per page
                // instance.
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, System.Windows.Forms.HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.LICENSE.html");
            }
        }

        /// <summary>
        /// Loads Ordercode names. if language resource file specified then applied translation for name and description.
        /// </summary>
        /// <param name="varientListFilePath"></param>
        private void LoadOrderCodeNames(string varientListFilePath)
        {
            // Errors are rethrown unchanged, so a failure here ends Enter before the help file is
            // set.
            try
            {
                // The path is read again through the mediator's SharedMethods and overwrites the
                // value Enter stored.
                iedDescriptionFilePath = AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(nsoObject, CPFileType.SCL_IED);
                //Getting the Resource file path from IEDDescriptionFile
                resourceFile = sharedMethods.GetResourceFile(nsoObject);
                //To fetch FirstName and Description
                fileBasedSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Path.GetDirectoryName(resourceFile));
                // The variant list supplies one row per digit or digit pair, keyed by the Digit
                // column.
                DataSet varientCodeDigitList = configWizardFacade.GetInnerXML(varientListPath, "VarientList//CodeDigits");
                //Binding order name
                foreach (DataRow codeDigitListRow in varientCodeDigitList.Tables[0].Rows)
                {
                    // Digit keys are matched as exact text, so the pairs must be written "5,6" and
                    // "7,8" with no spaces.
                    switch (codeDigitListRow["Digit"].ToString())
                    {
                        // Digits 1 to 4 map to labels of the same number. Only the pairs below
                        // shift the numbering.
                        case "1":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_1.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                // Resource text is tried first. An empty result falls back to the
                                // literal title. The same pattern repeats for every digit below.
                                nameOrderCode_1.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                //Added to overcome the issue of missing names
                                if (String.IsNullOrEmpty(nameOrderCode_1.Text))
                                {
                                    nameOrderCode_1.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "2":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_2.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_2.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_2.Text))
                                {
                                    nameOrderCode_2.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "3":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_3.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_3.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_3.Text))
                                {
                                    nameOrderCode_3.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "4":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_4.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_4.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_4.Text))
                                {
                                    nameOrderCode_4.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        // Digits 5 and 6 share nameOrderCode_5. Each later label therefore sits
                        // one or two below its digit number, for example digit 18 uses
                        // nameOrderCode_16.
                        case "5,6":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_5.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_5.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_5.Text))
                                {
                                    nameOrderCode_5.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        // Digits 7 and 8 share nameOrderCode_6, the control after the "5,6" pair.
                        case "7,8":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_6.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_6.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_6.Text))
                                {
                                    nameOrderCode_6.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        // From digit 9 on, each label number is two below the digit number, for
                        // example digit 9 uses nameOrderCode_7.
                        case "9":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_7.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_7.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_7.Text))
                                {
                                    nameOrderCode_7.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "10":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_8.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_8.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_8.Text))
                                {
                                    nameOrderCode_8.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "11":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_9.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_9.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_9.Text))
                                {
                                    nameOrderCode_9.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "12":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_10.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_10.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_10.Text))
                                {
                                    nameOrderCode_10.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "13":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_11.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_11.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_11.Text))
                                {
                                    nameOrderCode_11.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "14":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_12.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_12.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_12.Text))
                                {
                                    nameOrderCode_12.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "15":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_13.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_13.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_13.Text))
                                {
                                    nameOrderCode_13.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "16":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_14.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_14.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_14.Text))
                                {
                                    nameOrderCode_14.Text = codeDigitListRow["Title"].ToString();
                                }
                            }

                            break;

                        case "17":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_15.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_15.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_15.Text))
                                {
                                    nameOrderCode_15.Text = codeDigitListRow["Title"].ToString();
                                }
                            }
                            break;

                        case "18":
                            if (String.IsNullOrEmpty(codeDigitListRow["TitleId"].ToString()))
                            {
                                nameOrderCode_16.Text = codeDigitListRow["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_16.Text = fileBasedSupport.GetResourceString(codeDigitListRow["TitleId"].ToString());
                                if (String.IsNullOrEmpty(nameOrderCode_16.Text))
                                {
                                    nameOrderCode_16.Text = codeDigitListRow["Title"].ToString();
                                }
                            }
                            break;

                        // Rows for any other digit key are ignored.
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown as-is, so the caller sees the original exception and stack.
                throw;
            }
        }

        /// <summary>
        /// Clicking on the button this method will be called to show HWConfiguration as per the Order Code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOCSOnP_Click(object sender, EventArgs e)
        {
            // Both catch blocks below end the session and show the message, whether the failure
            // was a cancelled logon or any other exception.
            try
            {
                // Starts true, so when the logon branch is skipped because "IsSessionOpened" is
                // present, the order code is still read.
                bool isOk = true;
                // Logon is tried only when no session was marked open on entry. The whole branch
                // is skipped if the property list already has "IsSessionOpened".
                if (!isSessionOpened)
                {
                    try
                    {
                        if (!AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("IsSessionOpened"))
                        {
                            string ip = nsoObject.Dso.GetPropertyValue("IP").ToString();
                            if (IsvalidIp(ip))
                            {
                                // Opens the session and begins a transaction. It may ask for
                                // credentials and throws LoginCancelException if the user cancels.
                                if (ValidateUser())
                                {
                                    // Checks the device interfaces with the current uid and pwd,
                                    // which are the dialog's credentials if a dialog logon
                                    // succeeded.
                                    if (AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods.CheckIEDInterfaces(nsoObject, uid, pwd, Convert.ToInt32(port)))
                                    {
                                        // Rows from the IED description. Row 0 holds the version
                                        // and row 1 the name, as used in the comparison below.
                                        DataRow[] baseinfoParam = configWizardFacade.GetIEDNameVersion(iedDescriptionFilePath);
                                        // Row 1 is compared to the project name and row 0 to the
                                        // terminal version. A mismatch in either one ends the
                                        // session and keeps Next disabled.
                                        if ((nsoObject.Dso.GetPropertyValue("Name").ToString() != baseinfoParam[1]["ParamValue"].ToString()) || (nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() != baseinfoParam[0]["ParamValue"].ToString()))
                                        {
                                            // Marks the failure, so the order code is not read on
                                            // this click.
                                            isOk = false;
                                            new PCMToolMessage(langSupport.GetMessages("900554", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.Error, "", iedCaption);
                                            new PCMToolMessage(langSupport.GetMessages("900570", cultureName) + " - " + baseinfoParam[1]["ParamValue"].ToString() + " " + baseinfoParam[0]["ParamValue"].ToString() + langSupport.GetMessages("900571", cultureName) + " - " + nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString(), DRAVEVIO.PCM.Utility.Logging.Category.Error, "", iedCaption);
                                            // Both PCMToolMessage entries above are logged before
                                            // this box is shown. The box uses Information, not
                                            // Error.
                                            MessageBox.Show(langSupport.GetMessages("900572", cultureName), langSupport.GetMessages("900569", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.EnableNextButton = Status.Disabled;
                                            // The session that ValidateUser opened is ended, so
                                            // the next click starts a new logon.
                                            configWizardFacade.EndSession();
                                        }
                                    }
                                    else
                                    {
                                        // A failed interface check is shown in a box and logged.
                                        // isOk false keeps the order code from being read.
                                        isOk = false;
                                        MessageBox.Show(langSupport.GetMessages("800587", cultureName), langSupport.GetMessages("800597", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        new PCMToolMessage(langSupport.GetMessages("800587", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.Error, "", iedCaption);
                                    }
                                }
                                else
                                {
                                    // ValidateUser returned false without throwing, for example
                                    // when the entered credentials were rejected.
                                    isOk = false;
                                    new PCMToolMessage(langSupport.GetMessages("900553", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.Error, "", iedCaption);
                                    MessageBox.Show(langSupport.GetMessages("900553", cultureName), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                // An invalid IP is only logged. No box is shown, and Next stays
                                // disabled.
                                isOk = false;
                                new PCMToolMessage(langSupport.GetMessages("900552", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.Error, "", iedCaption);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Rethrown so that the outer handlers end the session and report the
                        // error.
                        throw;
                    }
                }

                // After a failed logon isOk is false, so the order code is not read and Next stays
                // disabled.
                if (isSessionOpened || isOk)
                {
                    // True only when a non-empty order code was read and spread across the rows.
                    // Otherwise Next stays disabled from Enter.
                    if (GetFselFlagFor630())
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.EnableNextButton = Status.Enabled;
                    }
                }
            }
            catch (LoginCancelException exp)
            {
                // A cancelled logon is logged at Error severity but shown to the user as a
                // warning.
                Log.Write(exp.Message, SeverityLevel.Error, iedCaption);
                configWizardFacade.EndSession();
                new PCMToolException(exp.Message, DRAVEVIO.PCM.Utility.Logging.Category.Warning);
                MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception exp)
            {
                Log.Write(exp.Message, SeverityLevel.Critical, iedCaption);
                // Any other failure ends the session before it is reported, so no half-opened
                // session is left behind.
                configWizardFacade.EndSession();
                new PCMToolException(exp.Message, DRAVEVIO.PCM.Utility.Logging.Category.Error);
                MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the order code from the device when the object has a valid IP, and stores the
        /// hardware and display rows. It fills the 16 rows of digit boxes and descriptions. Returns
        /// true only when a non-empty code was read. Exceptions are rethrown to the click handler,
        /// and the culture is restored on both paths.
        /// </summary>
        private bool GetFselFlagFor630()
        {
            // Stays false when no code was read, including when the IP is missing or invalid.
            bool returnFlag = false;
            string orderCode = string.Empty;
            string ipAddress = string.Empty;
            try
            {
                // The thread culture is switched to the invariant culture while the order code is
                // read. The finally block restores it, provided ResetCulture saved one.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Saves the current culture and switches to the invariant one. When the name
                    // is already empty, nothing is saved.
                    ResetCulture();
                }
                string langResourceFile = String.Empty;
                // Name of the language resource, taken from the "Release.LangResourceFile" entry
                // of the IED description.
                langResourceFile = configWizardFacade.GetFileName(iedDescriptionFilePath, "Release.LangResourceFile");
                // Replaces the instance built by LoadOrderCodeNames. The SetLabelForUserCode calls
                // below use this one for descriptions.
                fileBasedSupport = new NativeLangSupport(langResourceFile, resourceFile);
                // The culture is refreshed on every read, unlike Enter, which only fills it when
                // empty.
                cultureName = langSupport.GetCurrentCulture(nsoObject);
                if (nsoObject.Dso.HasProperty("IP"))
                {
                    ipAddress = nsoObject.Dso.GetPropertyValue("IP").ToString();
                }
                // With no IP property, ipAddress stays empty, fails validation, and the order code
                // is never read, so the method returns false.
                if (IsvalidIp(ipAddress))
                {
                    try
                    {
                        // The variant list supplies the identifier to read. The device then
                        // returns the order code text for it.
                        string orderCodeOid = configWizardFacade.GetOrderCode(varientListPath);
                        orderCode = configWizardFacade.GetOrderCodeFromIED(orderCodeOid);
                        // The hardware and display rows are stored only after the order code read
                        // has returned without throwing.
                        hwFselParam = configWizardFacade.GetHWConfiguration();
                        displayFlagPair = configWizardFacade.GetDisplayInformation(iedDescriptionFilePath);
                    }
                    catch (Exception)
                    {
                        // Rethrown unchanged. The finally block still restores the culture.
                        throw;
                    }
                }
                // The digit layout needs an order code of at least 18 characters. A shorter code
                // throws in Substring and is rethrown to the click handler.
                if (!String.IsNullOrEmpty(orderCode))
                {
                    // Fill Order Code Digit Values
                    textOrderCode_1.Text = orderCode.Substring(0, 1);
                    // Each digit goes both to the flow-panel box and to the table's value box.
                    // GenerateOrdercode later reads only the value boxes.
                    valueOrderCode_1.Text = orderCode.Substring(0, 1);
                    // Digits 1 to 3 are looked up with an empty basic code, matching CodeDetail
                    // rows whose BasicCode is empty.
                    SetLabelForUserCode(descOrderCode_1, "", orderCode.Substring(0, 1), "1");
                    textOrderCode_2.Text = orderCode.Substring(1, 1);
                    valueOrderCode_2.Text = orderCode.Substring(1, 1);
                    SetLabelForUserCode(descOrderCode_2, "", orderCode.Substring(1, 1), "2");
                    textOrderCode_3.Text = orderCode.Substring(2, 1);
                    valueOrderCode_3.Text = orderCode.Substring(2, 1);
                    SetLabelForUserCode(descOrderCode_3, "", orderCode.Substring(2, 1), "3");
                    textOrderCode_4.Text = orderCode.Substring(3, 1);
                    valueOrderCode_4.Text = orderCode.Substring(3, 1);
                    // From digit 4 on, descriptions are looked up with the first three characters
                    // as the basic code. Digits 1 to 3 use an empty basic code.
                    SetLabelForUserCode(descOrderCode_4, orderCode.Substring(0, 3), orderCode.Substring(3, 1), "4");
                    // Worked example with the 18-character code "ABCDEFGHIJKLMNOPQR": the basic
                    // code is "ABC", box 5 gets "EF", box 6 gets "GH", box 7 gets "I", and box 16
                    // gets "R".
                    textOrderCode_5.Text = orderCode.Substring(4, 2);
                    // Digits 5 and 6 share one control and one description row, keyed "5,6".
                    // Digits 7 and 8 work the same way. This is why 18 characters fill 16
                    // controls.
                    valueOrderCode_5.Text = orderCode.Substring(4, 2);
                    SetLabelForUserCode(descOrderCode_5, orderCode.Substring(0, 3), orderCode.Substring(4, 2), "5,6");
                    textOrderCode_6.Text = orderCode.Substring(6, 2);
                    valueOrderCode_6.Text = orderCode.Substring(6, 2);
                    SetLabelForUserCode(descOrderCode_6, orderCode.Substring(0, 3), orderCode.Substring(6, 2), "7,8");
                    textOrderCode_7.Text = orderCode.Substring(8, 1);
                    valueOrderCode_7.Text = orderCode.Substring(8, 1);
                    SetLabelForUserCode(descOrderCode_7, orderCode.Substring(0, 3), orderCode.Substring(8, 1), "9");
                    textOrderCode_8.Text = orderCode.Substring(9, 1);
                    valueOrderCode_8.Text = orderCode.Substring(9, 1);
                    SetLabelForUserCode(descOrderCode_8, orderCode.Substring(0, 3), orderCode.Substring(9, 1), "10");
                    textOrderCode_9.Text = orderCode.Substring(10, 1);
                    valueOrderCode_9.Text = orderCode.Substring(10, 1);
                    SetLabelForUserCode(descOrderCode_9, orderCode.Substring(0, 3), orderCode.Substring(10, 1), "11");
                    textOrderCode_10.Text = orderCode.Substring(11, 1);
                    valueOrderCode_10.Text = orderCode.Substring(11, 1);
                    SetLabelForUserCode(descOrderCode_10, orderCode.Substring(0, 3), orderCode.Substring(11, 1), "12");
                    textOrderCode_11.Text = orderCode.Substring(12, 1);
                    valueOrderCode_11.Text = orderCode.Substring(12, 1);
                    SetLabelForUserCode(descOrderCode_11, orderCode.Substring(0, 3), orderCode.Substring(12, 1), "13");
                    textOrderCode_12.Text = orderCode.Substring(13, 1);
                    valueOrderCode_12.Text = orderCode.Substring(13, 1);
                    SetLabelForUserCode(descOrderCode_12, orderCode.Substring(0, 3), orderCode.Substring(13, 1), "14");
                    textOrderCode_13.Text = orderCode.Substring(14, 1);
                    valueOrderCode_13.Text = orderCode.Substring(14, 1);
                    SetLabelForUserCode(descOrderCode_13, orderCode.Substring(0, 3), orderCode.Substring(14, 1), "15");
                    textOrderCode_14.Text = orderCode.Substring(15, 1);
                    valueOrderCode_14.Text = orderCode.Substring(15, 1);
                    SetLabelForUserCode(descOrderCode_14, orderCode.Substring(0, 3), orderCode.Substring(15, 1), "16");
                    textOrderCode_15.Text = orderCode.Substring(16, 1);
                    valueOrderCode_15.Text = orderCode.Substring(16, 1);
                    SetLabelForUserCode(descOrderCode_15, orderCode.Substring(0, 3), orderCode.Substring(16, 1), "17");
                    textOrderCode_16.Text = orderCode.Substring(17, 1);
                    valueOrderCode_16.Text = orderCode.Substring(17, 1);
                    SetLabelForUserCode(descOrderCode_16, orderCode.Substring(0, 3), orderCode.Substring(17, 1), "18");
                    // Set only after all 16 rows are filled. An exception part way leaves the
                    // earlier rows filled and returns nothing.
                    returnFlag = true;
                }
                else
                    returnFlag = false;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // reset the culture
                if (setCulture != null)
                    Thread.CurrentThread.CurrentCulture = setCulture;
            }
            return returnFlag;
        }

        /// <summary>
        /// Sets label for User Code
        /// </summary>
        /// <param name="userCodeLabel"></param>
        /// <param name="basicCode"></param>
        /// <param name="userCode"></param>
        /// <param name="digit"></param>
        private void SetLabelForUserCode(Label userCodeLabel, string basicCode, string userCode, string digit)
        {
            // The CodeDetails section is read from the variant list again on each call, which is
            // 16 times per order code read.
            DataSet codeDetails = configWizardFacade.GetInnerXML(varientListPath, "VarientList/CodeDetails");
            // The filter is built by joining the raw strings, so a value containing a quote breaks
            // the expression. When no row matches, the label keeps its earlier text and
            // visibility.
            DataRow[] CodeDetailsData = codeDetails.Tables["CodeDetail"].Select("BasicCode='" + basicCode + "' and Code='" + userCode + "'and Digit='" + digit + "'");
            if ((CodeDetailsData != null) && (CodeDetailsData.Length != 0))
            {
                // Only the first matching row is used when several rows share the same basic code,
                // code and digit.
                if (String.IsNullOrEmpty(CodeDetailsData[0]["DescriptionId"].ToString()))
                {
                    userCodeLabel.Text = CodeDetailsData[0]["Description"].ToString();
                }
                else
                {
                    // Resource text is tried first. When the resource lookup returns empty, the
                    // literal description is used.
                    userCodeLabel.Text = fileBasedSupport.GetResourceString(CodeDetailsData[0]["DescriptionId"].ToString());
                    //New Code added to overcome the issue of missing name
                    if (String.IsNullOrEmpty(userCodeLabel.Text))
                    {
                        userCodeLabel.Text = CodeDetailsData[0]["Description"].ToString();
                    }
                }
                // Shown only when a row matched. ClearTextandComboValues empties the text but
                // leaves Visible as it was.
                userCodeLabel.Visible = true;
            }
        }

        /// <summary>
        /// This method resets the culture .
        /// </summary>
        private void ResetCulture()
        {
            // Saves the current culture so that GetFselFlagFor630 can restore it. An empty name
            // here leaves setCulture as it was.
            setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // CultureInfo with an empty name is the invariant culture, so text handling during the
            // device read does not depend on the user's regional settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// This method checks whether the given IP is valid or not
        /// </summary>
        /// <param name="ip">IPAddress to validate</param>
        /// <returns>true if valid, else false</returns>
        private bool IsvalidIp(string ip)
        {
            // The dots are not escaped, so any character may stand between the groups.
            // IPAddress.Parse then rejects what is not a real address, such as a group above 255.
            Regex isIPAdd = new Regex(@"^\d{1,3}.\d{1,3}.\d{1,3}.\d{1,3}$");

            // The pattern requires four groups of one to three digits, so text with letters,
            // spaces or an empty string fails before parsing.
            if (isIPAdd.IsMatch(ip))
            {
                // The parse result is only used to decide validity.
                try { IPAddress CorrectIPAdd = IPAddress.Parse(ip); }
                catch { return false; }
                // Reached only when both the pattern and IPAddress.Parse accepted the text.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// To get OrderCode value when Page is Left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DefaultSetting_Leave(object sender, EventArgs e)
        {
            // Stays empty if the device returns nothing, and then neither OrderCode nor
            // OrderOption is written.
            string finalOrdercode = string.Empty;
            // The order code is read again on leave and is not taken from the text boxes, so the
            // stored OrderOption is the device's current value.
            string orderCodeOid = configWizardFacade.GetOrderCode(varientListPath);
            // This device read happens on every leave, also after Back, and uses whatever session
            // is open at that moment.
            finalOrdercode = configWizardFacade.GetOrderCodeFromIED(orderCodeOid);
            // The property is only written when the object already defines it. The wizard property
            // list always gets the value, unless it is empty.
            if (nsoObject.Dso.HasProperty("OrderCode"))
            {
                // The object's OrderCode takes the value even when it is empty, unlike the wizard
                // property list below.
                nsoObject.Dso.SetPropertyValue("OrderCode", finalOrdercode);
            }
            // Stored in the wizard property list for later pages. An empty code leaves any earlier
            // OrderOption in place.
            AddPropertyToList("OrderOption", finalOrdercode);
            // The plus code is only rebuilt from the digit controls that GetFselFlagFor630 filled.
            // If they are empty, the result keeps whatever plusCode held before.
            plusCode = GenerateOrdercode();
            if (!string.IsNullOrEmpty(plusCode))
            {
                // Mapping uses the plusCode field just set and writes the housing, hardware and
                // display options and the filter dictionaries.
                MapOrderCodeToTypeData();
            }
            //Validation wrt to technical key
            string techKeyIED = string.Empty;
            string techKeyIEDOld = string.Empty;
            string techKeyConnModel = string.Empty;
            string techKeyNSO = string.Empty;
            // The technical-key check runs only for objects that define SCLTechnicalKey.
            if (nsoObject.Dso.HasProperty("SCLTechnicalKey"))
            {
                techKeyNSO = nsoObject.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                // techKeyIEDOld is filled by reference with a second key from the IED description
                // file.
                techKeyIED = configWizardFacade.ReadTechKeyValueFromIED(iedDescriptionFilePath,ref techKeyIEDOld);
                // An empty key from the device skips the whole check.
                if (techKeyIED != string.Empty)
                {
                    // Equal keys need no action and produce no message.
                    if (!techKeyIED.Equals(techKeyNSO))
                    {
                       // A device key equal to that other key is only reported, and the project
                       // key is left unchanged.
                       if (techKeyIED.Equals(techKeyIEDOld))
                        {
                            // Reported at Information level. The key on the object is left as it
                            // was.
                            new PCMToolMessage(langSupport.GetMessages("900636", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.Information, "", iedCaption);
                        }
                        else
                        {
                            string techKeyNSONew = string.Empty;
                            // The value is read back after setting, because the write may not be
                            // accepted. An unchanged value is reported with a different message
                            // from a changed one.
                            nsoObject.Dso.SetPropertyValue("SCLTechnicalKey", techKeyIED);
                            // Reading back shows whether the object accepted the new key.
                            techKeyNSONew = nsoObject.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                            if(techKeyNSONew.Equals(techKeyNSO))
                            {
                                // The key did not change, reported at Information level.
                                new PCMToolMessage(langSupport.GetMessages("900637", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.Information, "", iedCaption);
                            }
                            else
                            {
                                // The key changed, reported at TraceWarning level.
                                new PCMToolMessage(langSupport.GetMessages("900638", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.TraceWarning, "", iedCaption);
                            }

                        }
                    }
                }
            }

        }

        /// <summary>
        /// This method creates the order code(like plus codes) from selection.
        /// </summary>
        private string GenerateOrdercode()
        {
            // Created here so that the finally block always has a data set to dispose, even if the
            // read throws.
            DataSet plusCodeSet = new DataSet();
            try
            {
                // The field is emptied first, so with every value box empty the method returns an
                // empty string and Leave skips mapping.
                plusCode = string.Empty;
                DataRow[] plusCodeRows = null;
                string totalCords = string.Empty;
                // The MappedPlusCodes section gives each OrderCodeMask its PlusCode.
                plusCodeSet = configWizardFacade.GetInnerXML(varientListPath, "VarientList/MappedPlusCodes");
                if (valueOrderCode_1.Text != string.Empty)
                {
                    // The first digit is looked up by its own value at position 1. Every later
                    // digit uses digit 1 as the mask prefix.
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 1, valueOrderCode_1.Text);
                    // The mask must match exactly. For digit 1 it is the unchanged base mask
                    // returned by CreateOrderCode.
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        // The first plus code has no leading "+". Later digits add "+" before each
                        // code.
                        plusCode = plusCodeRows[0]["PlusCode"].ToString();
                    }
                }
                // Worked example: with digit 1 "A" and a base mask "A" followed by 17 "?", digit 4
                // "D" gives the mask "A??D" followed by 14 "?". Its first matching row adds one
                // plus code.
                if (valueOrderCode_4.Text != string.Empty)
                {
                    // The positions given to CreateOrderCode are order-code digit numbers, not
                    // control numbers. For example, control 6 holds digits 7 and 8 and is placed
                    // at position 7.
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 4, valueOrderCode_4.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        plusCode = plusCode + "+" + plusCodeRows[0]["PlusCode"].ToString();
                    }
                }
                //Housing Digits 7 and 8 processed
                if (valueOrderCode_6.Text != string.Empty)
                {
                    // Control 6 holds digits 7 and 8, so its two characters replace mask positions
                    // 7 and 8.
                    totalCords =
                        CreateOrderCode(valueOrderCode_1.Text, 7, valueOrderCode_6.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        // Every matching row is appended for the housing digits, not just the
                        // first. One mask can therefore add several plus codes.
                        foreach (DataRow row in plusCodeRows)
                        {
                            plusCode = plusCode + "+" + row["PlusCode"].ToString();
                        }
                    }
                }
                //Language processed for LHMI (Digit 5)
                if (valueOrderCode_5.Text != string.Empty)
                {
                    // Control 5 holds digits 5 and 6, placed at position 5. It is handled after
                    // the housing digits, so its codes follow theirs in the result.
                    totalCords =
                        CreateOrderCode(valueOrderCode_1.Text, 5, valueOrderCode_5.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        foreach (DataRow row in plusCodeRows)
                        {
                            plusCode = plusCode + "+" + row["PlusCode"].ToString();
                        }
                    }
                }
                // Both one-character boxes must be filled, because their joined text is looked up
                // as a single two-character mask.
                if (valueOrderCode_7.Text != string.Empty && valueOrderCode_8.Text != string.Empty)
                {
                    // Digits 9 and 10 are joined into one two-character code and placed at
                    // position 9, so the mask covers both digits at once.
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 9, valueOrderCode_7.Text + valueOrderCode_8.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        plusCode = plusCode + "+" + plusCodeRows[0]["PlusCode"].ToString();
                    }
                }
                if (valueOrderCode_9.Text != string.Empty)
                {
                    // Control 9 holds digit 11, control 10 digit 12, and so on up to control 14,
                    // which holds digit 16.
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 11, valueOrderCode_9.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        plusCode = plusCode + "+" + plusCodeRows[0]["PlusCode"].ToString();
                    }
                }
                if (valueOrderCode_10.Text != string.Empty)
                {
                    // Only the first matching row is used for digit 12, like digit 11.
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 12, valueOrderCode_10.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        plusCode = plusCode + "+" + plusCodeRows[0]["PlusCode"].ToString();
                    }
                }
                if (valueOrderCode_11.Text != string.Empty)
                {
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 13, valueOrderCode_11.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        plusCode = plusCode + "+" + plusCodeRows[0]["PlusCode"].ToString();
                    }
                }
                if (valueOrderCode_12.Text != string.Empty)
                {
                    // Digit 14 adds every matching row that is not already in the string.
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 14, valueOrderCode_12.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        foreach (DataRow row in plusCodeRows)
                        {
                            // Contains is a substring test on the whole joined string, so a code
                            // that is part of an earlier, longer code is also skipped.
                            if (!plusCode.Contains(row["PlusCode"].ToString()))
                            {
                                plusCode = plusCode + "+" + row["PlusCode"].ToString();
                            }
                        }
                    }
                }
                if (valueOrderCode_13.Text != string.Empty)
                {
                    // Digit 15 follows the same rule as digit 14, adding each matching code not
                    // already present.
                    totalCords =
                        CreateOrderCode(valueOrderCode_1.Text, 15, valueOrderCode_13.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        foreach (DataRow row in plusCodeRows)
                        {
                            if (!plusCode.Contains(row["PlusCode"].ToString()))
                            {
                                plusCode = plusCode + "+" + row["PlusCode"].ToString();
                            }
                        }
                    }
                }
                if (valueOrderCode_14.Text != string.Empty)
                {
                    // Digit 16 is the last one looked up. Digits 17 and 18, held in controls 15
                    // and 16, add no plus codes.
                    totalCords = CreateOrderCode(valueOrderCode_1.Text, 16, valueOrderCode_14.Text);
                    plusCodeRows = plusCodeSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + totalCords + "'");
                    if (plusCodeRows != null && plusCodeRows.Length != 0)
                    {
                        plusCode = plusCode + "+" + plusCodeRows[0]["PlusCode"].ToString();
                    }
                }
                // Removes any trailing separator left when the string is built by appending "+"
                // pieces.
                plusCode = plusCode.TrimEnd(new char[] { '+' });
                // Next is enabled even if no plus code was found. The caller only maps type data
                // when the result is not empty.
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.EnableNextButton = Status.Enabled;
            }
            catch (Exception exp)
            {
                // Errors are reported and swallowed, so the plus code built up to the failing
                // digit is still returned.
                new PCMToolMessage(exp.Message, DRAVEVIO.PCM.Utility.Logging.Category.Error, "", iedCaption);
            }
            finally
            {
                // Disposes the data set from the last read. Each CreateOrderCode call reads and
                // keeps its own copy.
                plusCodeSet.Dispose();
            }
            // Returned from the field, so the caller and MapOrderCodeToTypeData see the same
            // string.
            return plusCode;
        }

        /// <summary>
        /// This method creates a code.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="position"></param>
        /// <param name="code"></param>
        private string CreateOrderCode(string type, int position, string code)
        {
            // Stays empty only on paths that end in the final null return.
            string orderCode = string.Empty;
            // The variant list is read again on every call, once per digit that GenerateOrdercode
            // processes.
            DataSet plusCodeSet = configWizardFacade.GetInnerXML(varientListPath, "VarientList/MappedPlusCodes");
            // Rows are scanned in file order, and the first mask that fits decides the result.
            foreach (DataRow row in plusCodeSet.Tables["MappedPlusCode"].Rows)
            {
                // Only masks that begin with the first order-code digit count. An empty type never
                // matches, so the method then returns null and the caller's Select looks for an
                // empty mask.
                if (type != string.Empty && row["OrderCodeMask"].ToString().StartsWith(type))
                {
                    // For the first digit the mask is returned unchanged, so the lookup matches
                    // the product's base row.
                    if ((position == 1) && (row["OrderCodeMask"].ToString().Contains("?????????????")))
                    {
                        // Position 1 returns the mask untouched and ignores the code, because
                        // digit 1 is already its first character.
                        return row["OrderCodeMask"].ToString();
                    }
                    // Only masks with a run of thirteen "?" are used as templates. A row starting
                    // with the right digit but lacking the run is skipped.
                    if (row["OrderCodeMask"].ToString().Contains("?????????????"))
                    {
                        orderCode = row["OrderCodeMask"].ToString();
                        // Swaps the first code.Length characters of the mask, starting at the
                        // 1-based digit position, for the given code. Example: position 7 with
                        // code "AB" replaces mask indices 6 and 7. The mask must be at least
                        // position-1+code.Length long, or Remove throws.
                        orderCode = orderCode.Remove(position - 1, code.Length);
                        // Insert puts the code back at the same index, so the mask keeps its
                        // length. For example, position 9 with "IJ" turns indices 8 and 9 into "I"
                        // and "J".
                        orderCode = orderCode.Insert(position - 1, code);
                        // The result goes straight into the caller's Select filter as the
                        // OrderCodeMask to match.
                        return orderCode;
                    }
                }
            }
            // Null here reaches the caller's filter as the literal text, so no MappedPlusCode row
            // matches and that digit adds nothing to the plus code.
            return null;
        }

        /// <summary>
        /// Maps the order code to type data
        /// </summary>
        private void MapOrderCodeToTypeData()
        {
            // Receives the id of the variant-list flag found by name in the IED description for
            // each software flag.
            string flagId;
            string configuredFunctionBlockName = string.Empty;
            // Stays null unless a display code is found. The relationship entries for display
            // blocks and the "$" entry depend on it.
            DataRow fselRow = null;
            // Stays empty unless one plus code names a display, which skips both display sections
            // further down.
            string displayName = string.Empty;
            // Created up front so the finally block can dispose it. Each GetInnerXML read below
            // replaces it.
            DataSet dataset = new DataSet();
            try
            {
                XmlDocument varientDoc = new XmlDocument();
                varientDoc.XmlResolver = null;
                // The null resolver keeps the load from fetching external DTDs or entities. A
                // missing or malformed file throws into the catch.
                varientDoc.Load(varientListPath);

                // Split on "+" is done before the null check below, so a null plusCode throws here
                // and goes to the catch. The else branch is only reached through that path, never
                // directly.
                string[] plusCodes = plusCode.Split(new char[] { '+' });

                // Order options from the variant list supply the Software, Flag, Hardware and Fsel
                // tables used below.
                DataSet configOrderOptionSet = configWizardFacade.GetOrderOptions(varientListPath);
                // Order options from the IED description supply the Flag, FBName and DisplayName
                // tables used for function blocks.
                DataSet IEDOrderOptionSet = configWizardFacade.GetOrderOptions(iedDescriptionFilePath);
                if (plusCode != null)
                {
                    string housing = string.Empty;
                    DataRow[] housingrows = null;
                    // The first plus code that names a housing wins. Later matches are ignored.
                    foreach (string code in plusCodes)
                    {
                        // The Housings section is read again for every plus code.
                        dataset = configWizardFacade.GetInnerXML(varientListPath, "VarientList/Housings");
                        housingrows = dataset.Tables["Housing"].Select("Code='" + code + "'");
                        if ((housingrows != null) && (housingrows.Length != 0))
                        {
                            // Only the Name of the first matching row is kept, and the loop stops
                            // there.
                            housing = housingrows[0]["Name"].ToString();
                            break;
                        }
                    }
                    // An empty housing is not stored, so any earlier HousingOption stays in place.
                    AddPropertyToList("HousingOption", housing);
                    string hardware = string.Empty;
                    foreach (string code in plusCodes)
                    {
                        dataset = configWizardFacade.GetInnerXML(varientListPath, "VarientList/Hardwares");
                        // The Hardware table is searched by Code for each plus code in turn.
                        housingrows = dataset.Tables["Hardware"].Select("Code='" + code + "'");
                        if ((housingrows != null) && (housingrows.Length != 0))
                        {
                            // All hardware names that match are kept and joined with ":". The
                            // trailing separator is trimmed afterwards.
                            hardware = hardware + housingrows[0]["Name"].ToString() + ":";
                        }
                    }
                    // Example: matches "H1" and "H2" give "H1:H2:" and then "H1:H2".
                    hardware = hardware.TrimEnd(new char[] { ':' });
                    // An empty hardware string is not stored, so any earlier HardwareOption stays
                    // in place.
                    AddPropertyToList("HardwareOption", hardware);
                    //Display Information now comes from Varient List
                    foreach (string code in plusCodes)
                    {
                        // Display rows are read from the Hardwares section of the variant list.
                        dataset = configWizardFacade.GetInnerXML(varientListPath, "VarientList/Hardwares");
                        // The Display table sits in the Hardwares section. The first plus code
                        // that matches ends the loop.
                        housingrows = dataset.Tables["Display"].Select("Code='" + code + "'");
                        if ((housingrows != null) && (housingrows.Length != 0))
                        {
                            // This display name is also used as the hardware Code in the
                            // variant-list order options on the next line.
                            displayName = housingrows[0]["Name"].ToString();
                            // Each [0] here throws if the display's hardware code or its Fsel row
                            // is missing. The outer catch then reports it, and filters are not
                            // saved.
                            fselRow = configOrderOptionSet.Tables["Fsel"].Select("Hardware_Id='" + configOrderOptionSet.Tables["Hardware"].Select("Code='" + displayName + "'")[0][0].ToString() + "'")[0];
                            break;
                        }
                    }
                    // An empty display name is not stored, so any earlier DisplayOption stays in
                    // place.
                    AddPropertyToList("DisplayOption", displayName);
                }
                else
                {
                    new PCMToolMessage("Cannot create hardware", DRAVEVIO.PCM.Utility.Logging.Category.Error, "",iedCaption );
                }

                //Adding a flag as default at the end of order code
                string tmpOrderCode = plusCode + "+Default";
                // Example: "P1+P2" becomes ["P1", "P2", "Default"], so a Software row with code
                // "Default" adds its flags to every mapping.
                string[] orderCodes = tmpOrderCode.Split(new char[] { '+' });

                // Keyed "AppID*TypeId". Each value lists the instance numbers to keep, without
                // duplicates.
                Dictionary<string, List<string>> filterInfoList = new Dictionary<string, List<string>>();
                // Keyed "FlagName*AppID*TypeId", so the same block is also recorded under each
                // flag that enables it.
                Dictionary<string, List<string>> relationShipList = new Dictionary<string, List<string>>();
                if (iedDescriptionFilePath == string.Empty)
                {
                    // Refilled only if empty, because the type-id lookup below needs the IED
                    // description.
                    iedDescriptionFilePath = sharedMethods.GetLocation(nsoObject, CPFileType.SCL_IED);
                }
                // Maps each function block name to its type id, taken from the IED description.
                // Blocks missing from this map are skipped below.
                Dictionary<string, string> functionBlockTypeIds = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(iedDescriptionFilePath);

                for (int ci = 0; ci < orderCodes.Length; ci++)
                {
                    //Single OrderCode Implementation as it is now being represented as a combination of flags
                    DataRow[] softwareRow = configOrderOptionSet.Tables["Software"].Select("Code='" + orderCodes[ci] + "'");

                    // Codes with no Software row, such as hardware-only plus codes, add nothing.
                    if (softwareRow.Length != 0)
                    {
                        // Only the first Software row with the code is used. Its flags are found
                        // by Software_Id.
                        foreach (DataRow flagRow in configOrderOptionSet.Tables["Flag"].Select("Software_Id='" + softwareRow[0]["Software_Id"].ToString() + "'"))
                        {
                            // Flags are matched by name between the variant list and the IED
                            // description. [0][0] takes the first column, the flag's id, and
                            // throws if the IED has no flag with that name.
                            flagId = IEDOrderOptionSet.Tables["Flag"].Select("Name='" + flagRow["Name"] + "'")[0][0].ToString();
                            // Function blocks are taken from the IED description by the flag id
                            // found above.
                            DataRow[] functionBlockRows = IEDOrderOptionSet.Tables["FBName"].Select("Flag_Id='" + flagId + "'");
                            foreach (DataRow fbRow in functionBlockRows)
                            {
                                // Both maps are updated only for blocks that have a type id.
                                if (functionBlockTypeIds.ContainsKey(fbRow["Name"].ToString()))
                                {
                                    //Handling FilterInfo
                                    if (filterInfoList.ContainsKey(fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]))
                                    {
                                        // Instance numbers are stored as a comma-separated list.
                                        // Empty entries are dropped, so ",1,,2" yields ["1","2"].
                                        string[] instanceDataNumber = fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        // Example: an existing list ["1","2"] and a row with "2,3"
                                        // give ["1","2","3"].
                                        foreach (string instanceNumber in instanceDataNumber)
                                        {
                                            if (!filterInfoList[fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Contains(instanceNumber))
                                            {
                                                filterInfoList[fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Add(instanceNumber);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> tmpList = new List<string>();
                                        tmpList.AddRange(fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        // A new key starts with all the row's instance numbers,
                                        // without removing duplicates within that row.
                                        filterInfoList.Add(fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()], tmpList);

                                    }

                                    //Handling RelationShipList
                                    if (relationShipList.ContainsKey(flagRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]))
                                    {
                                        // The relationship list is merged the same way, but under
                                        // the flag-specific key.
                                        string[] instanceDataNumber = fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string instanceNumber in instanceDataNumber)
                                        {
                                            if (!relationShipList[flagRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Contains(instanceNumber))
                                            {
                                                relationShipList[flagRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Add(instanceNumber);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> tmpList = new List<string>();
                                        tmpList.AddRange(fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        // A new relationship key starts from this row's instance
                                        // numbers.
                                        relationShipList.Add(flagRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()], tmpList);
                                    }
                                }
                                else
                                {
                                    // A block without a type id in the IED description is logged
                                    // and left out of both maps. Mapping is not stopped.
                                    Log.Write("Function Block " + fbRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Error);
                                }
                            }
                        }
                    }
                }
                //Handling for Display FB's
                if (displayName != string.Empty)
                {
                    // [0][0] throws if the display name is absent from the IED's DisplayName
                    // table.
                    DataRow[] functionBlockRows = IEDOrderOptionSet.Tables["FBName"].Select("DisplayName_Id='" + IEDOrderOptionSet.Tables["DisplayName"].Select("Name='" + displayName + "'")[0][0].ToString() + "'");
                    // Display blocks are merged into the same filter map as the flag blocks, so
                    // shared keys gather instances from both.
                    foreach (DataRow fbRow in functionBlockRows)
                    {
                        if (functionBlockTypeIds.ContainsKey(fbRow["Name"].ToString()))
                        {
                            //Handling FilterInfo
                            if (filterInfoList.ContainsKey(fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]))
                            {
                                string[] instanceDataNumber = fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string instanceNumber in instanceDataNumber)
                                {
                                    if (!filterInfoList[fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Contains(instanceNumber))
                                    {
                                        filterInfoList[fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Add(instanceNumber);
                                    }
                                }
                            }
                            else
                            {
                                List<string> tmpList = new List<string>();
                                tmpList.AddRange(fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                filterInfoList.Add(fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()], tmpList);

                            }

                            //Handling RelationShipList
                            if (fselRow != null)
                            {
                                // For display blocks the Fsel row's Name replaces the flag name in
                                // the relationship key.
                                if (relationShipList.ContainsKey(fselRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]))
                                {
                                    string[] instanceDataNumber = fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string instanceNumber in instanceDataNumber)
                                    {
                                        if (!relationShipList[fselRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Contains(instanceNumber))
                                        {
                                            relationShipList[fselRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()]].Add(instanceNumber);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> tmpList = new List<string>();
                                    tmpList.AddRange(fbRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    relationShipList.Add(fselRow["Name"].ToString() + "*" + fbRow["AppID"].ToString() + "*" + functionBlockTypeIds[fbRow["Name"].ToString()], tmpList);
                                }
                            }
                        }
                        else
                        {
                            // As with flag blocks, a missing type id is logged and the block is
                            // skipped.
                            Log.Write("Function Block " + fbRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Error);
                        }
                    }
                }

                if (displayName != string.Empty)
                {
                    if (fselRow != null)
                    {
                        // The "$" entry holds the Fsel value. Both maps share the same list
                        // instance when both are added here.
                        List<string> tmpList = new List<string>();
                        // The Fsel value sits under the "$" key, which no "AppID*TypeId" key can
                        // take.
                        if (!filterInfoList.ContainsKey("$"))
                        {
                            tmpList.Add(fselRow["Value"].ToString());
                            filterInfoList.Add("$", tmpList);
                        }
                        if (!relationShipList.ContainsKey("$"))
                        {
                            relationShipList.Add("$", tmpList);
                        }
                    }
                }

                // The current filters are backed up before being overwritten. The object overload
                // stores these List-valued dictionaries when they are present.
                AddPropertyToList("BackupFilterInfo", (Dictionary<String, List<string>>)nsoObject.Dso.GetPropertyValue("FilterInfo"));
                // A value that is not one of the two dictionary types, including null, is not
                // backed up.
                AddPropertyToList("BackupFilterInfoWithFlagNames", (Dictionary<String, List<string>>)nsoObject.Dso.GetPropertyValue("FilterInfoWithFlagNames"));

                // Filters are written only if every step above succeeded. Any exception leaves the
                // previous FilterInfo in place.
                nsoObject.Dso.SetPropertyValue("FilterInfo", filterInfoList);
                // Both maps are written at the end, after any throwing lookup, so the object gets
                // a complete set or none.
                nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames", relationShipList);

            }
            catch (Exception exp)
            {
                // Reported and swallowed, so Leave continues with the technical-key check.
                new PCMToolMessage(exp.Message, DRAVEVIO.PCM.Utility.Logging.Category.Error, "", iedCaption);
            }
            finally
            {
                // Disposes only the last data set read in the loops.
                dataset.Dispose();
            }
        }

        /// <summary>
        /// this method clears the text boxses and combo boxes
        /// </summary>
        private void ClearTextandComboValues()
        {
            // Both the flow-panel boxes and the table value boxes are emptied, so
            // GenerateOrdercode sees nothing until the button reads the code again.
            textOrderCode_1.Clear();
            textOrderCode_2.Clear();
            textOrderCode_3.Clear();
            textOrderCode_4.Clear();
            textOrderCode_5.Clear();
            textOrderCode_6.Clear();
            textOrderCode_7.Clear();
            textOrderCode_8.Clear();
            textOrderCode_9.Clear();
            textOrderCode_10.Clear();
            textOrderCode_11.Clear();
            textOrderCode_12.Clear();
            textOrderCode_13.Clear();
            textOrderCode_14.Clear();
            textOrderCode_15.Clear();
            textOrderCode_16.Clear();
            valueOrderCode_1.Clear();
            valueOrderCode_2.Clear();
            valueOrderCode_3.Clear();
            valueOrderCode_4.Clear();
            valueOrderCode_5.Clear();
            valueOrderCode_6.Clear();
            valueOrderCode_7.Clear();
            valueOrderCode_8.Clear();
            valueOrderCode_9.Clear();
            valueOrderCode_10.Clear();
            valueOrderCode_11.Clear();
            valueOrderCode_12.Clear();
            valueOrderCode_13.Clear();
            valueOrderCode_14.Clear();
            valueOrderCode_15.Clear();
            valueOrderCode_16.Clear();
            // Descriptions are emptied, but a label that SetLabelForUserCode made visible stays
            // visible with no text.
            descOrderCode_1.Text = string.Empty;
            descOrderCode_2.Text = string.Empty;
            descOrderCode_3.Text = string.Empty;
            descOrderCode_4.Text = string.Empty;
            descOrderCode_5.Text = string.Empty;
            descOrderCode_6.Text = string.Empty;
            descOrderCode_7.Text = string.Empty;
            descOrderCode_8.Text = string.Empty;
            descOrderCode_9.Text = string.Empty;
            descOrderCode_10.Text = string.Empty;
            descOrderCode_11.Text = string.Empty;
            descOrderCode_12.Text = string.Empty;
            descOrderCode_13.Text = string.Empty;
            descOrderCode_14.Text = string.Empty;
            descOrderCode_15.Text = string.Empty;
            descOrderCode_16.Text = string.Empty;
        }

        /// <summary>
        /// This method adds the properties to the common Configuration Wizard property list.
        /// </summary>
        /// <param name="propetyName"></param>
        /// <param name="propertyValue"></param>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            // Empty values are never stored. An earlier value for the same name stays in place.
            if (!String.IsNullOrEmpty(propertyValue))
            {
                // Adds the name on first use and overwrites it after that, so the latest non-empty
                // value wins.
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
        /// The compiler picks this overload for non-string arguments, such as the dictionaries cast
        /// from FilterInfo in MapOrderCodeToTypeData.
        /// </summary>
        private void AddPropertyToList(string propetyName, object propertyValue)
        {
            // Values of any other type, including null, are ignored without notice.
            if (propertyValue != null && (propertyValue is Dictionary<string, string> || propertyValue is Dictionary<string, List<string>>))
            {
                // Same add-or-replace rule as the string overload.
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

        #region Login Code

        /// <summary>
        /// Opens a device session and a transaction. It first uses the stored credentials, then
        /// retries with the IED-command flag flipped, then asks the user through the IEDUM service
        /// if access is denied. Returns true once a transaction has begun. It throws
        /// LoginCancelException on cancel and rethrows other failures after showing them.
        /// </summary>
        private bool ValidateUser()
        {
            bool returnvalue = false;
            // Local flag that hides the field of the same name. The session state found here is
            // only returned through the result.
            bool isSessionOpened = false;
            bool isSessionDenied = false;
            // The same IP is used for every attempt in this method.
            string ip = nsoObject.Dso.GetPropertyValue("IP").ToString();

            try
            {
                try
                {
                    // On AccessdeniedException the user is asked for credentials. On any other
                    // failure the IED-command flag is flipped and the call is tried once more. An
                    // exception on that retry is caught by the outer handler, shown, and rethrown.
                    isSessionOpened = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.BeginSession(dsnMemdbVersion, ip, uid, pwd, isIEDCommandSupported );
                }
                catch (AccessdeniedException)
                {
                    // The stored credentials were refused, so the dialog logon below is tried.
                    isSessionDenied = true;
                }
                catch (Exception)
                {
                    Log.Write("Begin Session failed for ODBC Conection, and retrying...", SeverityLevel.Info, nsoObject.Caption);
                    // The flipped flag stays on the field, so later sessions from this page use
                    // the mode that worked.
                    isIEDCommandSupported = !isIEDCommandSupported;
                    // The retry uses the same stored credentials with the flipped flag.
                    isSessionOpened = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.BeginSession(dsnMemdbVersion, ip, uid, pwd, isIEDCommandSupported);
                    // Logged whenever the retry returns without throwing, even if it returned
                    // false.
                    Log.Write("Begin Session Success", SeverityLevel.Info, nsoObject.Caption);
                }
                // If BeginSession returned false without throwing, no transaction is begun and the
                // method returns false.
                if (isSessionOpened)
                {
                    // A transaction begins only after a session opened. Its failure reaches the
                    // catch below.
                    associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.BeginTransaction();
                    returnvalue = true;
                }
            }
            catch (AccessdeniedException)
            {
                // Catches access denied from the retry, so a refusal on the second attempt also
                // leads to the dialog.
                isSessionDenied = true;
            }
            catch (Exception exp)
            {
                new PCMToolMessage(exp.Message, DRAVEVIO.PCM.Utility.Logging.Category.Exception, "", nsoObject.Caption);
                MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Rethrown after being shown, so the click handler also logs it and ends the
                // session.
                throw;
            }

            // Condition added for OPC and Online Banner
            if (isSessionDenied)
            {
                // The logon dialog comes from the IEDUM service of the kernel.
                IIEDUMServiceTool service = (IIEDUMServiceTool)nsoObject.Kernel.GetServiceTool("IEDUMServiceTool");
                // The user's credentials are asked for only after access is denied with the stored
                // ones.
                IEDUMDialogResult result = service.GetUser(nsoObject.Dso.GuidValue, LoginType.Local, ref user, false);
                // OK means the user entered credentials, which are now in the user field.
                if (result == IEDUMDialogResult.OK)
                {
                    try
                    {
                        try
                        {
                            // The entered name and password are tried with the current IED-command
                            // flag.
                            isSessionOpened = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.BeginSession(dsnMemdbVersion, ip, user.Name, user.Password.PasswordValue, isIEDCommandSupported);
                        }
                        catch (AccessdeniedException)
                        {
                            // Rejected credentials are treated as a session that did not open.
                            isSessionOpened = false;
                        }
                        catch (Exception)
                        {
                            Log.Write("Begin Session failed for ODBC Conection, and retrying...", SeverityLevel.Info, nsoObject.Caption);
                            isIEDCommandSupported = !isIEDCommandSupported;
                            // As in the first attempt, the flag is flipped and kept for later
                            // sessions.
                            isSessionOpened = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.BeginSession(dsnMemdbVersion, ip, user.Name, user.Password.PasswordValue, isIEDCommandSupported);
                            Log.Write("Begin Session Success", SeverityLevel.Info, nsoObject.Caption);

                        }
                    }
                    catch (AccessdeniedException)
                    {
                        // Access denied on the retry with the entered credentials is also treated
                        // as not opened.
                        isSessionOpened = false;
                    }
                    catch (Exception)
                    {
                        // Other failures of the retry are rethrown to the click handler.
                        throw;
                    }
                    if (isSessionOpened)
                    {
                        try
                        {
                            associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.BeginTransaction();
                            // The credentials entered are kept for this page only after a
                            // transaction has begun.
                            uid = user.Name;
                            pwd = user.Password.PasswordValue;
                            // uid and pwd are replaced before returning true, so
                            // CheckIEDInterfaces then uses the entered credentials.
                            returnvalue = true;
                        }
                        catch (Exception exp)
                        {
                            // When BeginTransaction fails after the session opened, the session is
                            // ended before rethrowing, so it is not left open.
                            associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.EndSession();
                            new PCMToolMessage(exp.Message, DRAVEVIO.PCM.Utility.Logging.Category.Exception, "", nsoObject.Caption);
                            MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw;
                        }

                    }
                    else
                    {
                        // The same localized message is logged as a tool message, shown in a box,
                        // and written to the log.
                        new PCMToolMessage(langSupport.GetMessages("100503", cultureName), DRAVEVIO.PCM.Utility.Logging.Category.Warning, "", nsoObject.Caption);
                        MessageBox.Show(langSupport.GetMessages("100503", cultureName), langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Log.Write(langSupport.GetMessages("100503", cultureName), SeverityLevel.Error, nsoObject.Caption);
                        // Rejected credentials return false with no exception. The caller then
                        // reports its own logon-failure message.
                        return false;
                    }
                }
                else if (result == IEDUMDialogResult.Cancel)
                {
                    // Cancel is raised as an exception so that the click handler can end the
                    // session and show a warning.
                    throw new LoginCancelException(langSupport.GetMessages("900635", cultureName), SeverityLevel.Error);
                }
            }
            // Any dialog result other than OK or Cancel falls through and returns false.
            return returnvalue;
        }

        #endregion


        /// <summary>
        /// Get the Memdb version
        /// </summary>
        /// <returns></returns>
        private string GetMemdbVersion()
        {

            // Replaced by the configuration data set in the using statement below.
            DataSet configDataSet = new DataSet(); //Initialising config dataset as empty
            DataTable configurationDataTable = null;
            DataRow[] elementRows = null;
            DataRow[] dsnNameRows = null;
            string configFilePath = string.Empty;
            // The DSN and driver version come from the connection package configuration of the
            // object.
            configFilePath = AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(nsoObject, CPFileType.ConnPack_Configuration);
            // Both names refer to the same data set, which is disposed when the block ends.
            using (DataSet tempDataSet = configDataSet = configWizardFacade.GetConnPackConfig(configFilePath))
            {
                // The Element table holds Name and Value pairs, selected below by exact name.
                configurationDataTable = configDataSet.Tables["Element"];

                // The DSN and driver version entries are picked by process bitness. Both must be
                // present, or the existing dsnMemdbVersion is returned unchanged.
                if (Environment.Is64BitProcess)
                {
                    elementRows = configurationDataTable.Select("Name='64BitMemDbDriver.Version'");
                    dsnNameRows = configurationDataTable.Select("Name='64BitDSN Name'");
                    // Only the process bitness is logged. The rows found do not change the
                    // message.
                    Log.Write("64-Bit ODBC driver is being used for IED communication.",SeverityLevel.Info , nsoObject.Caption);
                }
                else
                {
                    elementRows = configurationDataTable.Select("Name='MemDbDriver.Version'");
                    dsnNameRows = configurationDataTable.Select("Name='DSN Name'");
                    Log.Write("32-Bit ODBC driver is being used for IED communication.", SeverityLevel.Info, nsoObject.Caption);
                }


                // If either entry is missing, the previous dsnMemdbVersion, which is empty on a
                // new page, is returned.
                if (elementRows.Length != 0 && dsnNameRows.Length != 0)
                {
                    // Only the first row of each name is used.
                    string tmpVersion = elementRows[0]["Value"].ToString();
                    string tmpDSN = dsnNameRows[0]["Value"].ToString();

                    // The session key has the form "DSN_Version".
                    dsnMemdbVersion = tmpDSN + "_" + tmpVersion;


                }
                // Returning inside the using block still disposes the configuration data set.
                return dsnMemdbVersion;
            }

        }
        #endregion
        #endregion
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderCodeSelectionOnlinePage));
            this.groupBoxOCSOnPFirst = new System.Windows.Forms.GroupBox();
            this.groupBoxOCSOnPSecond = new System.Windows.Forms.GroupBox();
            this.tablePanelOCSOnPFirst = new System.Windows.Forms.TableLayoutPanel();
            this.descOrderCode_15 = new System.Windows.Forms.Label();
            this.descOrderCode_14 = new System.Windows.Forms.Label();
            this.descOrderCode_13 = new System.Windows.Forms.Label();
            this.descOrderCode_12 = new System.Windows.Forms.Label();
            this.valueOrderCode_14 = new System.Windows.Forms.TextBox();
            this.valueOrderCode_16 = new System.Windows.Forms.TextBox();
            this.descOrderCode_11 = new System.Windows.Forms.Label();
            this.nameOrderCode_14 = new System.Windows.Forms.Label();
            this.descOrderCode_10 = new System.Windows.Forms.Label();
            this.valueOrderCode_13 = new System.Windows.Forms.TextBox();
            this.descOrderCode_9 = new System.Windows.Forms.Label();
            this.nameOrderCode_13 = new System.Windows.Forms.Label();
            this.descOrderCode_8 = new System.Windows.Forms.Label();
            this.valueOrderCode_12 = new System.Windows.Forms.TextBox();
            this.descOrderCode_7 = new System.Windows.Forms.Label();
            this.nameOrderCode_12 = new System.Windows.Forms.Label();
            this.descOrderCode_6 = new System.Windows.Forms.Label();
            this.valueOrderCode_11 = new System.Windows.Forms.TextBox();
            this.descOrderCode_5 = new System.Windows.Forms.Label();
            this.nameOrderCode_11 = new System.Windows.Forms.Label();
            this.descOrderCode_4 = new System.Windows.Forms.Label();
            this.valueOrderCode_10 = new System.Windows.Forms.TextBox();
            this.descOrderCode_3 = new System.Windows.Forms.Label();
            this.nameOrderCode_10 = new System.Windows.Forms.Label();
            this.descOrderCode_2 = new System.Windows.Forms.Label();
            this.descOrderCode_1 = new System.Windows.Forms.Label();
            this.valueOrderCode_9 = new System.Windows.Forms.TextBox();
            this.valueOrderCode_8 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_9 = new System.Windows.Forms.Label();
            this.valueOrderCode_7 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_8 = new System.Windows.Forms.Label();
            this.valueOrderCode_6 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_7 = new System.Windows.Forms.Label();
            this.valueOrderCode_5 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_6 = new System.Windows.Forms.Label();
            this.valueOrderCode_4 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_5 = new System.Windows.Forms.Label();
            this.valueOrderCode_3 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_4 = new System.Windows.Forms.Label();
            this.valueOrderCode_1 = new System.Windows.Forms.TextBox();
            this.valueOrderCode_2 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_3 = new System.Windows.Forms.Label();
            this.nameOrderCode_1 = new System.Windows.Forms.Label();
            this.nameOrderCode_2 = new System.Windows.Forms.Label();
            this.nameOrderCode_15 = new System.Windows.Forms.Label();
            this.nameOrderCode_16 = new System.Windows.Forms.Label();
            this.descOrderCode_16 = new System.Windows.Forms.Label();
            this.valueOrderCode_15 = new System.Windows.Forms.TextBox();
            this.buttonOCSOnP = new System.Windows.Forms.Button();
            this.labelOCSOffPSecond = new System.Windows.Forms.Label();
            this.flowPanelOCSOnPFirst = new System.Windows.Forms.FlowLayoutPanel();
            this.textOrderCode_1 = new System.Windows.Forms.TextBox();
            this.textOrderCode_2 = new System.Windows.Forms.TextBox();
            this.textOrderCode_3 = new System.Windows.Forms.TextBox();
            this.textOrderCode_4 = new System.Windows.Forms.TextBox();
            this.textOrderCode_5 = new System.Windows.Forms.TextBox();
            this.textOrderCode_6 = new System.Windows.Forms.TextBox();
            this.textOrderCode_7 = new System.Windows.Forms.TextBox();
            this.textOrderCode_8 = new System.Windows.Forms.TextBox();
            this.textOrderCode_9 = new System.Windows.Forms.TextBox();
            this.textOrderCode_10 = new System.Windows.Forms.TextBox();
            this.textOrderCode_11 = new System.Windows.Forms.TextBox();
            this.textOrderCode_12 = new System.Windows.Forms.TextBox();
            this.textOrderCode_13 = new System.Windows.Forms.TextBox();
            this.textOrderCode_14 = new System.Windows.Forms.TextBox();
            this.textOrderCode_15 = new System.Windows.Forms.TextBox();
            this.textOrderCode_16 = new System.Windows.Forms.TextBox();
            this.labelOCSOffPFirst = new System.Windows.Forms.Label();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxOCSOnPFirst.SuspendLayout();
            this.groupBoxOCSOnPSecond.SuspendLayout();
            this.tablePanelOCSOnPFirst.SuspendLayout();
            this.flowPanelOCSOnPFirst.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.Controls.Add(this.groupBoxOCSOnPFirst);
            this.associatedCPWizardPage.PageInternalName = PageInternalNameEnum.OrderCodeSelectionOnlinePage;
            this.associatedCPWizardPage.StartFocus = this.associatedCPWizardPage;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.DefaultSetting_Enter);
            this.associatedCPWizardPage.Leave += new System.EventHandler(this.DefaultSetting_Leave);
            // 
            // groupBoxOCSOnPFirst
            // 
            this.groupBoxOCSOnPFirst.Controls.Add(this.groupBoxOCSOnPSecond);
            this.groupBoxOCSOnPFirst.Controls.Add(this.labelOCSOffPSecond);
            this.groupBoxOCSOnPFirst.Controls.Add(this.flowPanelOCSOnPFirst);
            this.groupBoxOCSOnPFirst.Controls.Add(this.labelOCSOffPFirst);
            resources.ApplyResources(this.groupBoxOCSOnPFirst, "groupBoxOCSOnPFirst");
            this.groupBoxOCSOnPFirst.Name = "groupBoxOCSOnPFirst";
            this.groupBoxOCSOnPFirst.TabStop = false;
            // 
            // groupBoxOCSOnPSecond
            // 
            resources.ApplyResources(this.groupBoxOCSOnPSecond, "groupBoxOCSOnPSecond");
            this.groupBoxOCSOnPSecond.Controls.Add(this.tablePanelOCSOnPFirst);
            this.groupBoxOCSOnPSecond.Controls.Add(this.buttonOCSOnP);
            this.groupBoxOCSOnPSecond.Name = "groupBoxOCSOnPSecond";
            this.groupBoxOCSOnPSecond.TabStop = false;
            // 
            // tablePanelOCSOnPFirst
            // 
            resources.ApplyResources(this.tablePanelOCSOnPFirst, "tablePanelOCSOnPFirst");
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_15, 2, 14);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_14, 2, 13);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_13, 2, 12);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_12, 2, 11);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_14, 1, 13);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_16, 1, 15);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_11, 2, 10);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_14, 0, 13);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_10, 2, 9);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_13, 1, 12);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_9, 2, 8);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_13, 0, 12);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_8, 2, 7);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_12, 1, 11);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_7, 2, 6);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_12, 0, 11);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_6, 2, 5);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_11, 1, 10);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_5, 2, 4);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_11, 0, 10);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_4, 2, 3);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_10, 1, 9);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_3, 2, 2);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_10, 0, 9);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_2, 2, 1);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_1, 2, 0);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_9, 1, 8);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_8, 1, 7);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_9, 0, 8);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_7, 1, 6);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_8, 0, 7);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_6, 1, 5);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_7, 0, 6);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_5, 1, 4);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_6, 0, 5);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_4, 1, 3);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_5, 0, 4);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_3, 1, 2);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_4, 0, 3);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_1, 1, 0);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_2, 1, 1);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_3, 0, 2);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_1, 0, 0);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_2, 0, 1);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_15, 0, 14);
            this.tablePanelOCSOnPFirst.Controls.Add(this.nameOrderCode_16, 0, 15);
            this.tablePanelOCSOnPFirst.Controls.Add(this.descOrderCode_16, 2, 15);
            this.tablePanelOCSOnPFirst.Controls.Add(this.valueOrderCode_15, 1, 14);
            this.tablePanelOCSOnPFirst.Name = "tablePanelOCSOnPFirst";
            // 
            // descOrderCode_15
            // 
            resources.ApplyResources(this.descOrderCode_15, "descOrderCode_15");
            this.descOrderCode_15.Name = "descOrderCode_15";
            // 
            // descOrderCode_14
            // 
            resources.ApplyResources(this.descOrderCode_14, "descOrderCode_14");
            this.descOrderCode_14.Name = "descOrderCode_14";
            // 
            // descOrderCode_13
            // 
            resources.ApplyResources(this.descOrderCode_13, "descOrderCode_13");
            this.descOrderCode_13.Name = "descOrderCode_13";
            // 
            // descOrderCode_12
            // 
            resources.ApplyResources(this.descOrderCode_12, "descOrderCode_12");
            this.descOrderCode_12.Name = "descOrderCode_12";
            // 
            // valueOrderCode_14
            // 
            this.valueOrderCode_14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_14, "valueOrderCode_14");
            this.valueOrderCode_14.Name = "valueOrderCode_14";
            this.valueOrderCode_14.ReadOnly = true;
            // 
            // valueOrderCode_16
            // 
            this.valueOrderCode_16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_16, "valueOrderCode_16");
            this.valueOrderCode_16.Name = "valueOrderCode_16";
            this.valueOrderCode_16.ReadOnly = true;
            // 
            // descOrderCode_11
            // 
            resources.ApplyResources(this.descOrderCode_11, "descOrderCode_11");
            this.descOrderCode_11.Name = "descOrderCode_11";
            // 
            // nameOrderCode_14
            // 
            resources.ApplyResources(this.nameOrderCode_14, "nameOrderCode_14");
            this.nameOrderCode_14.Name = "nameOrderCode_14";
            // 
            // descOrderCode_10
            // 
            resources.ApplyResources(this.descOrderCode_10, "descOrderCode_10");
            this.descOrderCode_10.Name = "descOrderCode_10";
            // 
            // valueOrderCode_13
            // 
            this.valueOrderCode_13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_13, "valueOrderCode_13");
            this.valueOrderCode_13.Name = "valueOrderCode_13";
            this.valueOrderCode_13.ReadOnly = true;
            // 
            // descOrderCode_9
            // 
            resources.ApplyResources(this.descOrderCode_9, "descOrderCode_9");
            this.descOrderCode_9.Name = "descOrderCode_9";
            // 
            // nameOrderCode_13
            // 
            resources.ApplyResources(this.nameOrderCode_13, "nameOrderCode_13");
            this.nameOrderCode_13.Name = "nameOrderCode_13";
            // 
            // descOrderCode_8
            // 
            resources.ApplyResources(this.descOrderCode_8, "descOrderCode_8");
            this.descOrderCode_8.Name = "descOrderCode_8";
            // 
            // valueOrderCode_12
            // 
            this.valueOrderCode_12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_12, "valueOrderCode_12");
            this.valueOrderCode_12.Name = "valueOrderCode_12";
            this.valueOrderCode_12.ReadOnly = true;
            // 
            // descOrderCode_7
            // 
            resources.ApplyResources(this.descOrderCode_7, "descOrderCode_7");
            this.descOrderCode_7.Name = "descOrderCode_7";
            // 
            // nameOrderCode_12
            // 
            resources.ApplyResources(this.nameOrderCode_12, "nameOrderCode_12");
            this.nameOrderCode_12.Name = "nameOrderCode_12";
            // 
            // descOrderCode_6
            // 
            resources.ApplyResources(this.descOrderCode_6, "descOrderCode_6");
            this.descOrderCode_6.Name = "descOrderCode_6";
            // 
            // valueOrderCode_11
            // 
            this.valueOrderCode_11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_11, "valueOrderCode_11");
            this.valueOrderCode_11.Name = "valueOrderCode_11";
            this.valueOrderCode_11.ReadOnly = true;
            // 
            // descOrderCode_5
            // 
            resources.ApplyResources(this.descOrderCode_5, "descOrderCode_5");
            this.descOrderCode_5.Name = "descOrderCode_5";
            // 
            // nameOrderCode_11
            // 
            resources.ApplyResources(this.nameOrderCode_11, "nameOrderCode_11");
            this.nameOrderCode_11.Name = "nameOrderCode_11";
            // 
            // descOrderCode_4
            // 
            resources.ApplyResources(this.descOrderCode_4, "descOrderCode_4");
            this.descOrderCode_4.Name = "descOrderCode_4";
            // 
            // valueOrderCode_10
            // 
            this.valueOrderCode_10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_10, "valueOrderCode_10");
            this.valueOrderCode_10.Name = "valueOrderCode_10";
            this.valueOrderCode_10.ReadOnly = true;
            // 
            // descOrderCode_3
            // 
            resources.ApplyResources(this.descOrderCode_3, "descOrderCode_3");
            this.descOrderCode_3.Name = "descOrderCode_3";
            // 
            // nameOrderCode_10
            // 
            resources.ApplyResources(this.nameOrderCode_10, "nameOrderCode_10");
            this.nameOrderCode_10.Name = "nameOrderCode_10";
            // 
            // descOrderCode_2
            // 
            resources.ApplyResources(this.descOrderCode_2, "descOrderCode_2");
            this.descOrderCode_2.Name = "descOrderCode_2";
            // 
            // descOrderCode_1
            // 
            resources.ApplyResources(this.descOrderCode_1, "descOrderCode_1");
            this.descOrderCode_1.Name = "descOrderCode_1";
            // 
            // valueOrderCode_9
            // 
            this.valueOrderCode_9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_9, "valueOrderCode_9");
            this.valueOrderCode_9.Name = "valueOrderCode_9";
            this.valueOrderCode_9.ReadOnly = true;
            // 
            // valueOrderCode_8
            // 
            this.valueOrderCode_8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_8, "valueOrderCode_8");
            this.valueOrderCode_8.Name = "valueOrderCode_8";
            this.valueOrderCode_8.ReadOnly = true;
            // 
            // nameOrderCode_9
            // 
            resources.ApplyResources(this.nameOrderCode_9, "nameOrderCode_9");
            this.nameOrderCode_9.Name = "nameOrderCode_9";
            // 
            // valueOrderCode_7
            // 
            this.valueOrderCode_7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_7, "valueOrderCode_7");
            this.valueOrderCode_7.Name = "valueOrderCode_7";
            this.valueOrderCode_7.ReadOnly = true;
            // 
            // nameOrderCode_8
            // 
            resources.ApplyResources(this.nameOrderCode_8, "nameOrderCode_8");
            this.nameOrderCode_8.Name = "nameOrderCode_8";
            // 
            // valueOrderCode_6
            // 
            this.valueOrderCode_6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_6, "valueOrderCode_6");
            this.valueOrderCode_6.Name = "valueOrderCode_6";
            this.valueOrderCode_6.ReadOnly = true;
            // 
            // nameOrderCode_7
            // 
            resources.ApplyResources(this.nameOrderCode_7, "nameOrderCode_7");
            this.nameOrderCode_7.Name = "nameOrderCode_7";
            // 
            // valueOrderCode_5
            // 
            this.valueOrderCode_5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_5, "valueOrderCode_5");
            this.valueOrderCode_5.Name = "valueOrderCode_5";
            this.valueOrderCode_5.ReadOnly = true;
            // 
            // nameOrderCode_6
            // 
            resources.ApplyResources(this.nameOrderCode_6, "nameOrderCode_6");
            this.nameOrderCode_6.Name = "nameOrderCode_6";
            // 
            // valueOrderCode_4
            // 
            this.valueOrderCode_4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_4, "valueOrderCode_4");
            this.valueOrderCode_4.Name = "valueOrderCode_4";
            this.valueOrderCode_4.ReadOnly = true;
            // 
            // nameOrderCode_5
            // 
            resources.ApplyResources(this.nameOrderCode_5, "nameOrderCode_5");
            this.nameOrderCode_5.Name = "nameOrderCode_5";
            // 
            // valueOrderCode_3
            // 
            this.valueOrderCode_3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_3, "valueOrderCode_3");
            this.valueOrderCode_3.Name = "valueOrderCode_3";
            this.valueOrderCode_3.ReadOnly = true;
            // 
            // nameOrderCode_4
            // 
            resources.ApplyResources(this.nameOrderCode_4, "nameOrderCode_4");
            this.nameOrderCode_4.Name = "nameOrderCode_4";
            // 
            // valueOrderCode_1
            // 
            this.valueOrderCode_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_1, "valueOrderCode_1");
            this.valueOrderCode_1.Name = "valueOrderCode_1";
            this.valueOrderCode_1.ReadOnly = true;
            // 
            // valueOrderCode_2
            // 
            this.valueOrderCode_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_2, "valueOrderCode_2");
            this.valueOrderCode_2.Name = "valueOrderCode_2";
            this.valueOrderCode_2.ReadOnly = true;
            // 
            // nameOrderCode_3
            // 
            resources.ApplyResources(this.nameOrderCode_3, "nameOrderCode_3");
            this.nameOrderCode_3.Name = "nameOrderCode_3";
            // 
            // nameOrderCode_1
            // 
            resources.ApplyResources(this.nameOrderCode_1, "nameOrderCode_1");
            this.nameOrderCode_1.Name = "nameOrderCode_1";
            // 
            // nameOrderCode_2
            // 
            resources.ApplyResources(this.nameOrderCode_2, "nameOrderCode_2");
            this.nameOrderCode_2.Name = "nameOrderCode_2";
            // 
            // nameOrderCode_15
            // 
            resources.ApplyResources(this.nameOrderCode_15, "nameOrderCode_15");
            this.nameOrderCode_15.Name = "nameOrderCode_15";
            // 
            // nameOrderCode_16
            // 
            resources.ApplyResources(this.nameOrderCode_16, "nameOrderCode_16");
            this.nameOrderCode_16.Name = "nameOrderCode_16";
            // 
            // descOrderCode_16
            // 
            resources.ApplyResources(this.descOrderCode_16, "descOrderCode_16");
            this.descOrderCode_16.Name = "descOrderCode_16";
            // 
            // valueOrderCode_15
            // 
            this.valueOrderCode_15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_15, "valueOrderCode_15");
            this.valueOrderCode_15.Name = "valueOrderCode_15";
            this.valueOrderCode_15.ReadOnly = true;
            // 
            // buttonOCSOnP
            // 
            resources.ApplyResources(this.buttonOCSOnP, "buttonOCSOnP");
            this.buttonOCSOnP.Name = "buttonOCSOnP";
            this.buttonOCSOnP.UseVisualStyleBackColor = true;
            this.buttonOCSOnP.Click += new System.EventHandler(this.ButtonOCSOnP_Click);
            // 
            // labelOCSOffPSecond
            // 
            resources.ApplyResources(this.labelOCSOffPSecond, "labelOCSOffPSecond");
            this.labelOCSOffPSecond.Name = "labelOCSOffPSecond";
            // 
            // flowPanelOCSOnPFirst
            // 
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_1);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_2);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_3);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_4);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_5);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_6);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_7);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_8);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_9);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_10);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_11);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_12);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_13);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_14);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_15);
            this.flowPanelOCSOnPFirst.Controls.Add(this.textOrderCode_16);
            resources.ApplyResources(this.flowPanelOCSOnPFirst, "flowPanelOCSOnPFirst");
            this.flowPanelOCSOnPFirst.Name = "flowPanelOCSOnPFirst";
            // 
            // textOrderCode_1
            // 
            this.textOrderCode_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_1, "textOrderCode_1");
            this.textOrderCode_1.Name = "textOrderCode_1";
            this.textOrderCode_1.ReadOnly = true;
            // 
            // textOrderCode_2
            // 
            this.textOrderCode_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_2, "textOrderCode_2");
            this.textOrderCode_2.Name = "textOrderCode_2";
            this.textOrderCode_2.ReadOnly = true;
            // 
            // textOrderCode_3
            // 
            this.textOrderCode_3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_3, "textOrderCode_3");
            this.textOrderCode_3.Name = "textOrderCode_3";
            this.textOrderCode_3.ReadOnly = true;
            // 
            // textOrderCode_4
            // 
            this.textOrderCode_4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_4, "textOrderCode_4");
            this.textOrderCode_4.Name = "textOrderCode_4";
            this.textOrderCode_4.ReadOnly = true;
            // 
            // textOrderCode_5
            // 
            this.textOrderCode_5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_5, "textOrderCode_5");
            this.textOrderCode_5.Name = "textOrderCode_5";
            this.textOrderCode_5.ReadOnly = true;
            // 
            // textOrderCode_6
            // 
            this.textOrderCode_6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_6, "textOrderCode_6");
            this.textOrderCode_6.Name = "textOrderCode_6";
            this.textOrderCode_6.ReadOnly = true;
            // 
            // textOrderCode_7
            // 
            this.textOrderCode_7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_7, "textOrderCode_7");
            this.textOrderCode_7.Name = "textOrderCode_7";
            this.textOrderCode_7.ReadOnly = true;
            // 
            // textOrderCode_8
            // 
            this.textOrderCode_8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_8, "textOrderCode_8");
            this.textOrderCode_8.Name = "textOrderCode_8";
            this.textOrderCode_8.ReadOnly = true;
            // 
            // textOrderCode_9
            // 
            this.textOrderCode_9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_9, "textOrderCode_9");
            this.textOrderCode_9.Name = "textOrderCode_9";
            this.textOrderCode_9.ReadOnly = true;
            // 
            // textOrderCode_10
            // 
            this.textOrderCode_10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_10, "textOrderCode_10");
            this.textOrderCode_10.Name = "textOrderCode_10";
            this.textOrderCode_10.ReadOnly = true;
            // 
            // textOrderCode_11
            // 
            this.textOrderCode_11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_11, "textOrderCode_11");
            this.textOrderCode_11.Name = "textOrderCode_11";
            this.textOrderCode_11.ReadOnly = true;
            // 
            // textOrderCode_12
            // 
            this.textOrderCode_12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_12, "textOrderCode_12");
            this.textOrderCode_12.Name = "textOrderCode_12";
            this.textOrderCode_12.ReadOnly = true;
            // 
            // textOrderCode_13
            // 
            this.textOrderCode_13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_13, "textOrderCode_13");
            this.textOrderCode_13.Name = "textOrderCode_13";
            this.textOrderCode_13.ReadOnly = true;
            // 
            // textOrderCode_14
            // 
            this.textOrderCode_14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_14, "textOrderCode_14");
            this.textOrderCode_14.Name = "textOrderCode_14";
            this.textOrderCode_14.ReadOnly = true;
            // 
            // textOrderCode_15
            // 
            this.textOrderCode_15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_15, "textOrderCode_15");
            this.textOrderCode_15.Name = "textOrderCode_15";
            this.textOrderCode_15.ReadOnly = true;
            // 
            // textOrderCode_16
            // 
            this.textOrderCode_16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textOrderCode_16, "textOrderCode_16");
            this.textOrderCode_16.Name = "textOrderCode_16";
            this.textOrderCode_16.ReadOnly = true;
            // 
            // labelOCSOffPFirst
            // 
            resources.ApplyResources(this.labelOCSOffPFirst, "labelOCSOffPFirst");
            this.labelOCSOffPFirst.Name = "labelOCSOffPFirst";
            // 
            // OrderCodeSelectionOnlinePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Name = "OrderCodeSelectionOnlinePage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxOCSOnPFirst.ResumeLayout(false);
            this.groupBoxOCSOnPFirst.PerformLayout();
            this.groupBoxOCSOnPSecond.ResumeLayout(false);
            this.groupBoxOCSOnPSecond.PerformLayout();
            this.tablePanelOCSOnPFirst.ResumeLayout(false);
            this.tablePanelOCSOnPFirst.PerformLayout();
            this.flowPanelOCSOnPFirst.ResumeLayout(false);
            this.flowPanelOCSOnPFirst.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        private Label labelOCSOffPFirst;
        private FlowLayoutPanel flowPanelOCSOnPFirst;
        private Label labelOCSOffPSecond;
        /// <summary>
        /// textOrderCode_1 to textOrderCode_16 are added to flowPanelOCSOnPFirst in this order, so
        /// the code reads left to right in read-only boxes.
        /// </summary>
        private TextBox textOrderCode_1;
        private TextBox textOrderCode_2;
        private TextBox textOrderCode_3;
        private TextBox textOrderCode_4;
        private TextBox textOrderCode_5;
        private TextBox textOrderCode_6;
        private TextBox textOrderCode_7;
        private TextBox textOrderCode_8;
        private TextBox textOrderCode_9;
        private TextBox textOrderCode_10;
        private TextBox textOrderCode_11;
        private TextBox textOrderCode_12;
        private TextBox textOrderCode_13;
        private TextBox textOrderCode_14;
        private TextBox textOrderCode_15;
        private TextBox textOrderCode_16;
        private GroupBox groupBoxOCSOnPSecond;
        /// <summary>
        /// Its Click runs ButtonOCSOnP_Click, the only path that fills the digit rows.
        /// </summary>
        private Button buttonOCSOnP;
        private GroupBox groupBoxOCSOnPFirst;
        /// <summary>
        /// Sixteen rows, one per control number, with row n-1 holding control n. Column 0 holds the
        /// name labels, column 1 the read-only value boxes, and column 2 the description labels.
        /// </summary>
        private TableLayoutPanel tablePanelOCSOnPFirst;
        /// <summary>
        /// Description labels in column 2, filled by SetLabelForUserCode and emptied on each entry.
        /// </summary>
        private Label descOrderCode_16;
        private Label descOrderCode_15;
        private Label nameOrderCode_16;
        private Label descOrderCode_14;
        private Label descOrderCode_13;
        private Label descOrderCode_12;
        /// <summary>
        /// Read-only value boxes in column 1. GenerateOrdercode builds the plus code from these
        /// boxes, not from the flow-panel boxes.
        /// </summary>
        private TextBox valueOrderCode_14;
        private Label descOrderCode_11;
        private Label nameOrderCode_14;
        private Label descOrderCode_10;
        private TextBox valueOrderCode_13;
        private Label descOrderCode_9;
        private Label nameOrderCode_13;
        private Label descOrderCode_8;
        private TextBox valueOrderCode_12;
        private Label descOrderCode_7;
        private Label nameOrderCode_12;
        private Label descOrderCode_6;
        private TextBox valueOrderCode_11;
        private Label descOrderCode_5;
        private Label nameOrderCode_11;
        private Label descOrderCode_4;
        private TextBox valueOrderCode_10;
        private Label descOrderCode_3;
        private Label nameOrderCode_10;
        private Label descOrderCode_2;
        private Label descOrderCode_1;
        private TextBox valueOrderCode_9;
        private TextBox valueOrderCode_8;
        private Label nameOrderCode_9;
        private TextBox valueOrderCode_7;
        private Label nameOrderCode_8;
        private TextBox valueOrderCode_6;
        private Label nameOrderCode_7;
        private TextBox valueOrderCode_5;
        private Label nameOrderCode_6;
        private TextBox valueOrderCode_4;
        private Label nameOrderCode_5;
        private TextBox valueOrderCode_3;
        private Label nameOrderCode_4;
        private TextBox valueOrderCode_1;
        private TextBox valueOrderCode_2;
        private Label nameOrderCode_3;
        private Label nameOrderCode_1;
        private Label nameOrderCode_2;
        private Label nameOrderCode_15;
        private TextBox valueOrderCode_16;
        private TextBox valueOrderCode_15;
    }
}
