/*
 * Reads the order code from a connected IED and turns it into wizard properties that later steps
 * use. Entering the page loads the digit titles from the variant list. Until a scan has succeeded,
 * it also reloads the stored connection data and credentials from the IED description file. The
 * scan button checks the IP and opens a session, then compares name, version, revision and
 * technical key with the project. It then splits the code read from the IED across sixteen boxes
 * with their descriptions. MapOrderCodeToTypeData derives plus codes from those boxes and writes
 * housing, hardware, display, filter and order-code entries into the mediator's
 * ConfigWizardPropertyList, with fields such as isScanSuccess, onlineOrderCode, resourceFile and
 * the current credentials carrying state between these steps.
 */
namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using DRAVEVIO.PCM.CP.ConfigurationWizard;
    using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.Helper;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Core.Loader;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.PCMConfigurationWizard;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
    using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
    using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.Utility.Logging;
    using Crownwood.DotNetMagic.Controls;

    /// <summary>
    /// Wizard page that reads the order code from the IED online.
    /// </summary>
    public class LUT_OrderCodeOnlinePage : CPUserControl
    {
        /// <summary>
        /// Culture name used for every numbered message on this page. Enter fills it only while it
        /// is empty, and GetFselFlagFor630 reads it again from the NSO during each scan, so
        /// description lookups follow the NSO's current culture.
        /// </summary>
        private string cultureName = string.Empty;        
        /// <summary>
        /// Path of the IED description file. Enter and LoadOrderCodeNames both set it, and
        /// MapOrderCodeToTypeData looks it up again only when it is still empty. The FTP data, name
        /// and version, technical key, display information, flags and function block type ids are
        /// all read from this file.
        /// </summary>
        private string iedDescriptionFile = string.Empty;
        /// <summary>
        /// Resource file path from the shared helper. fileBasedSupport is built from its file name
        /// without extension and its directory, both here in LoadOrderCodeNames and again at the
        /// start of each scan.
        /// </summary>
        private string resourceFile = string.Empty;
        /// <summary>
        /// Variant list path. When it is empty, Enter skips LoadOrderCodeNames. CodeDigits,
        /// CodeDetails, MappedPlusCodes, Housings, Hardwares and the order options are all read
        /// from this file.
        /// </summary>
        private string varientListPath = string.Empty;        
        /// <summary>
        /// Class and assembly details for the subsystem facade. The constructor reads entries 0 to
        /// 4 in order.
        /// </summary>
        private string[] assemblyInfo;      
        /// <summary>
        /// Plus codes joined with '+'. It is rebuilt from empty on each GenerateOrdercode call.
        /// </summary>
        private string plusCode = string.Empty;     
        /// <summary>
        /// Resolves numbered messages in cultureName for box captions, logged texts and exception
        /// texts.
        /// </summary>
        private PCM.CP.CommonResources.NativeLangSupport langSupport = new PCM.CP.CommonResources.NativeLangSupport();
        /// <summary>
        /// Resolves TitleId and DescriptionId keys against the variant list's resource file. It is
        /// null until LoadOrderCodeNames has run, and each scan rebuilds it.
        /// </summary>
        private PCM.CP.CommonResources.NativeLangSupport fileBasedSupport;
        /// <summary>
        /// Shared helper used for file locations, credential decryption, the command support check
        /// and the interaction time stamp.
        /// </summary>
        private PCM.CP.Utilities.Helper.CommonHelper sharedMethods = new DRAVEVIO.PCM.CP.Utilities.Helper.CommonHelper();
        /// <summary>
        /// Facade taken from the mediator on every Enter. It carries the IED session, the
        /// transaction and every read from the variant list and description file, so it stays null
        /// until the page has been entered.
        /// </summary>
        private PCM.CP.Core.SubSystemFacades.Interfaces.ICPConfigWizardFacade configWizardFacade = null;
        /// <summary>
        /// NSO of the IED being configured. Its Dso supplies IP, Name, TerminalVersion,
        /// IEDRevision, IEDNameForConnPack and SCLTechnicalKey, and a dialog login writes into it.
        /// </summary>
        private IPCMNavigatorStructureObject nsoObject = null;   
        /// <summary>
        /// Hardware configuration rows that the facade returns during each scan.
        /// </summary>
        private System.Data.DataRow[] hwFselParam = null;
        /// <summary>
        /// Display information rows read from the IED description file during each scan.
        /// </summary>
        private System.Data.DataRow[] displayFlagPair = null;        
        /// <summary>
        /// NSO caption, used as the context of log entries and messages.
        /// </summary>
        private string iedCaption = string.Empty;    
        /// <summary>
        /// Decrypted stored user from the FTPInfo row. The first BeginSession attempt in
        /// ValidateUser uses this value together with pwd, whatever currentUid holds.
        /// </summary>
        private string uId = string.Empty;
        /// <summary>
        /// Decrypted default credentials from the IED description file. They are used for the first
        /// session attempt.
        /// </summary>
        private string pwd = string.Empty;
        /// <summary>
        /// Port from the FTPInfo row, stored as text.
        /// </summary>
        private string port = string.Empty;
        /// <summary>
        /// Credentials of the last successful session. The login dialog replaces them.
        /// </summary>
        private string currentUid = string.Empty;
        /// <summary>
        /// Pairs with currentUid. Both are passed to CheckIEDInterfaces during the scan.
        /// </summary>
        private string currentPwd = string.Empty;
        /// <summary>
        /// Built by GetMemdbVersion as the DSN name, '_' and the driver version, and passed as the
        /// first argument of every BeginSession call.
        /// </summary>
        private string dSNMemdbVersion = string.Empty;
        /// <summary>
        /// Wizard control whose EnableNextButton gates progress past this page. It is taken from
        /// the mediator on Enter.
        /// </summary>
        private IPCMConfigurationWizardControl associatedPCMWizardControl = null;      
        /// <summary>
        /// Decides whether entering the page reloads connection data or reuses the last scan.
        /// </summary>
        private bool isScanSuccess = false;     
        /// <summary>
        /// Full code read from the IED by the last successful scan. It is stored as both
        /// OrderOption and OrderCode, and a non-empty value lets Enter rebuild the derived
        /// properties.
        /// </summary>
        private string onlineOrderCode = string.Empty;
        /// <summary>
        /// Culture saved before a scan. It is restored when the scan finishes.
        /// </summary>
        private System.Globalization.CultureInfo setCulture;
        /// <summary>
        /// Flipped by ValidateUser when a session attempt fails for reasons other than access
        /// denied or offline.
        /// </summary>
        private bool isIEDCommandSupported = false;
        /// <summary>
        /// Decrypted stored user. It is passed to UpdateIEDInteractionTimeStamp after a dialog
        /// login, when currentUid may already hold another name.
        /// </summary>
        private string defaultUID = string.Empty;
        /// <summary>
        /// Factory chosen in the constructor from assemblyInfo.
        /// </summary>
        private ICPSubsystemFacadeFactory cpSubSystemFactory;
        /// <summary>
        /// Configuration type data facade obtained from cpSubSystemFactory.
        /// </summary>
        private ICPConfigTypeDataFacade cpDAFacade;
        /// <summary>
        /// User filled by the login dialog through a ref argument. Its Name and Password feed the
        /// session attempts made after the dialog.
        /// </summary>
        private IUser user;

        /// <summary>
        /// Designer container. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxOnlineMode;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonScanOrderCode;
        /// <summary>
        /// valueOrderCode_1 to 16 are the read-only boxes in the middle column of
        /// tableLayoutPanel3. GenerateOrdercode builds its masks from these boxes, so their text
        /// must stay as the last scan left it until the next scan clears it.
        /// </summary>
        private System.Windows.Forms.TextBox valueOrderCode_15;
        private System.Windows.Forms.TextBox valueOrderCode_14;
        private System.Windows.Forms.TextBox valueOrderCode_13;
        private System.Windows.Forms.TextBox valueOrderCode_12;
        private System.Windows.Forms.TextBox valueOrderCode_11;
        private System.Windows.Forms.TextBox valueOrderCode_10;
        private System.Windows.Forms.TextBox valueOrderCode_8;
        private System.Windows.Forms.TextBox valueOrderCode_7;
        private System.Windows.Forms.TextBox valueOrderCode_6;
        private System.Windows.Forms.TextBox valueOrderCode_5;
        private System.Windows.Forms.TextBox valueOrderCode_4;
        private System.Windows.Forms.TextBox valueOrderCode_3;
        private System.Windows.Forms.TextBox valueOrderCode_1;
        /// <summary>
        /// descOrderCode_1 to 16 sit in the right column and show the CodeDetail description that
        /// SetLabelForUserCode resolves for each box.
        /// </summary>
        private System.Windows.Forms.Label descOrderCode_15;
        private System.Windows.Forms.Label descOrderCode_14;
        private System.Windows.Forms.Label descOrderCode_13;
        private System.Windows.Forms.Label descOrderCode_12;
        private System.Windows.Forms.Label descOrderCode_11;
        private System.Windows.Forms.Label descOrderCode_10;
        private System.Windows.Forms.Label descOrderCode_9;
        private System.Windows.Forms.Label descOrderCode_8;
        private System.Windows.Forms.Label descOrderCode_7;
        private System.Windows.Forms.Label descOrderCode_6;
        private System.Windows.Forms.Label descOrderCode_5;
        private System.Windows.Forms.Label descOrderCode_4;
        private System.Windows.Forms.Label descOrderCode_3;
        private System.Windows.Forms.Label descOrderCode_1;
        private System.Windows.Forms.Label descOrderCode_2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// nameOrderCode_1 to 16 sit in the left column and show the digit titles that
        /// LoadOrderCodeNames reads from CodeDigits.
        /// </summary>
        private System.Windows.Forms.Label nameOrderCode_15;
        private System.Windows.Forms.Label nameOrderCode_14;
        private System.Windows.Forms.Label nameOrderCode_13;
        private System.Windows.Forms.Label nameOrderCode_12;
        private System.Windows.Forms.Label nameOrderCode_11;
        private System.Windows.Forms.Label nameOrderCode_10;
        private System.Windows.Forms.Label nameOrderCode_9;
        private System.Windows.Forms.Label nameOrderCode_8;
        private System.Windows.Forms.Label nameOrderCode_7;
        private System.Windows.Forms.Label nameOrderCode_6;
        private System.Windows.Forms.Label nameOrderCode_5;
        private System.Windows.Forms.Label nameOrderCode_4;
        private System.Windows.Forms.Label nameOrderCode_3;
        private System.Windows.Forms.Label nameOrderCode_2;
        private System.Windows.Forms.Label nameOrderCode_1;
        private System.Windows.Forms.Label labelOCSOffPSecond;
        private System.Windows.Forms.Label labelOCSOffPFirst;
        private System.Windows.Forms.TextBox valueOrderCode_2;
        private System.Windows.Forms.TextBox valueOrderCode_9;
        private System.Windows.Forms.Label nameOrderCode_16;
        private System.Windows.Forms.TextBox valueOrderCode_16;
        private System.Windows.Forms.Label descOrderCode_16;
        private System.Windows.Forms.FlowLayoutPanel flowPanelOCSOnPFirst;
        /// <summary>
        /// textOrderCode_1 to 16 sit in the flow panel and receive the same characters as the
        /// matching valueOrderCode box.
        /// </summary>
        private System.Windows.Forms.TextBox textOrderCode_1;
        private System.Windows.Forms.TextBox textOrderCode_2;
        private System.Windows.Forms.TextBox textOrderCode_3;
        private System.Windows.Forms.TextBox textOrderCode_4;
        private System.Windows.Forms.TextBox textOrderCode_5;
        private System.Windows.Forms.TextBox textOrderCode_6;
        private System.Windows.Forms.TextBox textOrderCode_7;
        private System.Windows.Forms.TextBox textOrderCode_8;
        private System.Windows.Forms.TextBox textOrderCode_9;
        private System.Windows.Forms.TextBox textOrderCode_10;
        private System.Windows.Forms.TextBox textOrderCode_11;
        private System.Windows.Forms.TextBox textOrderCode_12;
        private System.Windows.Forms.TextBox textOrderCode_13;
        private System.Windows.Forms.TextBox textOrderCode_14;
        private System.Windows.Forms.TextBox textOrderCode_15;
        private System.Windows.Forms.TextBox textOrderCode_16;
        
        /// <summary>
        /// Builds the controls and selects the subsystem facade factory. No IED or wizard data is
        /// touched until the page is entered.
        /// </summary>
        public LUT_OrderCodeOnlinePage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Instantiate factory objects through Subsystemfactory instance              
            assemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // GetClassAndAssemblyDetails must return at least five entries. They are passed on in
            // order.
            cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(
                assemblyInfo[0], assemblyInfo[1], assemblyInfo[2], assemblyInfo[3], assemblyInfo[4]);
            // The configuration type data facade comes from the factory selected just above.
            this.cpDAFacade = cpSubSystemFactory.GetConfigurationTYpeDataFacade();
        }

        #region COMPONENTS

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is created only by the designer, so it can be null here.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. tableLayoutPanel3 places box n in row n-1, with the name label in
        /// column 0, the value box in column 1 and the description label in column 2. Texts, sizes
        /// and positions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LUT_OrderCodeOnlinePage));
            this.groupBoxOnlineMode = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonScanOrderCode = new System.Windows.Forms.Button();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.descOrderCode_15 = new System.Windows.Forms.Label();
            this.descOrderCode_13 = new System.Windows.Forms.Label();
            this.descOrderCode_14 = new System.Windows.Forms.Label();
            this.nameOrderCode_16 = new System.Windows.Forms.Label();
            this.valueOrderCode_15 = new System.Windows.Forms.TextBox();
            this.descOrderCode_12 = new System.Windows.Forms.Label();
            this.nameOrderCode_15 = new System.Windows.Forms.Label();
            this.descOrderCode_11 = new System.Windows.Forms.Label();
            this.valueOrderCode_14 = new System.Windows.Forms.TextBox();
            this.descOrderCode_10 = new System.Windows.Forms.Label();
            this.nameOrderCode_14 = new System.Windows.Forms.Label();
            this.descOrderCode_9 = new System.Windows.Forms.Label();
            this.valueOrderCode_13 = new System.Windows.Forms.TextBox();
            this.descOrderCode_8 = new System.Windows.Forms.Label();
            this.nameOrderCode_13 = new System.Windows.Forms.Label();
            this.valueOrderCode_12 = new System.Windows.Forms.TextBox();
            this.descOrderCode_6 = new System.Windows.Forms.Label();
            this.nameOrderCode_12 = new System.Windows.Forms.Label();
            this.descOrderCode_5 = new System.Windows.Forms.Label();
            this.valueOrderCode_11 = new System.Windows.Forms.TextBox();
            this.descOrderCode_4 = new System.Windows.Forms.Label();
            this.nameOrderCode_11 = new System.Windows.Forms.Label();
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
            this.valueOrderCode_2 = new System.Windows.Forms.TextBox();
            this.valueOrderCode_1 = new System.Windows.Forms.TextBox();
            this.nameOrderCode_3 = new System.Windows.Forms.Label();
            this.nameOrderCode_1 = new System.Windows.Forms.Label();
            this.nameOrderCode_2 = new System.Windows.Forms.Label();
            this.valueOrderCode_10 = new System.Windows.Forms.TextBox();
            this.valueOrderCode_16 = new System.Windows.Forms.TextBox();
            this.descOrderCode_16 = new System.Windows.Forms.Label();
            this.descOrderCode_7 = new System.Windows.Forms.Label();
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
            this.groupBoxOnlineMode.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowPanelOCSOnPFirst.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.Controls.Add(this.groupBoxOnlineMode);
            this.associatedCPWizardPage.StartFocus = this.associatedCPWizardPage;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // groupBoxOnlineMode
            // 
            this.groupBoxOnlineMode.Controls.Add(this.groupBox2);
            this.groupBoxOnlineMode.Controls.Add(this.labelOCSOffPSecond);
            this.groupBoxOnlineMode.Controls.Add(this.flowPanelOCSOnPFirst);
            this.groupBoxOnlineMode.Controls.Add(this.labelOCSOffPFirst);
            resources.ApplyResources(this.groupBoxOnlineMode, "groupBoxOnlineMode");
            this.groupBoxOnlineMode.Name = "groupBoxOnlineMode";
            this.groupBoxOnlineMode.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonScanOrderCode);
            this.groupBox2.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // buttonScanOrderCode
            // 
            resources.ApplyResources(this.buttonScanOrderCode, "buttonScanOrderCode");
            this.buttonScanOrderCode.Name = "buttonScanOrderCode";
            this.buttonScanOrderCode.UseVisualStyleBackColor = true;
            this.buttonScanOrderCode.Click += new System.EventHandler(this.buttonScanOrderCode_Click);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_15, 2, 14);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_13, 2, 12);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_14, 2, 13);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_16, 0, 15);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_15, 1, 14);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_12, 2, 11);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_15, 0, 14);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_11, 2, 10);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_14, 1, 13);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_10, 2, 9);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_14, 0, 13);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_9, 2, 8);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_13, 1, 12);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_8, 2, 7);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_13, 0, 12);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_12, 1, 11);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_6, 2, 5);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_12, 0, 11);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_5, 2, 4);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_11, 1, 10);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_4, 2, 3);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_11, 0, 10);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_3, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_10, 0, 9);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_2, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_1, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_9, 1, 8);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_8, 1, 7);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_9, 0, 8);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_7, 1, 6);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_8, 0, 7);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_6, 1, 5);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_7, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_5, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_6, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_4, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_5, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_3, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_4, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_2, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_1, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_3, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.nameOrderCode_2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_10, 1, 9);
            this.tableLayoutPanel3.Controls.Add(this.valueOrderCode_16, 1, 15);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_16, 2, 15);
            this.tableLayoutPanel3.Controls.Add(this.descOrderCode_7, 2, 6);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // descOrderCode_15
            // 
            resources.ApplyResources(this.descOrderCode_15, "descOrderCode_15");
            this.descOrderCode_15.Name = "descOrderCode_15";
            // 
            // descOrderCode_13
            // 
            resources.ApplyResources(this.descOrderCode_13, "descOrderCode_13");
            this.descOrderCode_13.Name = "descOrderCode_13";
            // 
            // descOrderCode_14
            // 
            resources.ApplyResources(this.descOrderCode_14, "descOrderCode_14");
            this.descOrderCode_14.Name = "descOrderCode_14";
            // 
            // nameOrderCode_16
            // 
            resources.ApplyResources(this.nameOrderCode_16, "nameOrderCode_16");
            this.nameOrderCode_16.Name = "nameOrderCode_16";
            // 
            // valueOrderCode_15
            // 
            this.valueOrderCode_15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_15, "valueOrderCode_15");
            this.valueOrderCode_15.Name = "valueOrderCode_15";
            this.valueOrderCode_15.ReadOnly = true;
            // 
            // descOrderCode_12
            // 
            resources.ApplyResources(this.descOrderCode_12, "descOrderCode_12");
            this.descOrderCode_12.Name = "descOrderCode_12";
            // 
            // nameOrderCode_15
            // 
            resources.ApplyResources(this.nameOrderCode_15, "nameOrderCode_15");
            this.nameOrderCode_15.Name = "nameOrderCode_15";
            // 
            // descOrderCode_11
            // 
            resources.ApplyResources(this.descOrderCode_11, "descOrderCode_11");
            this.descOrderCode_11.Name = "descOrderCode_11";
            // 
            // valueOrderCode_14
            // 
            this.valueOrderCode_14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_14, "valueOrderCode_14");
            this.valueOrderCode_14.Name = "valueOrderCode_14";
            this.valueOrderCode_14.ReadOnly = true;
            // 
            // descOrderCode_10
            // 
            resources.ApplyResources(this.descOrderCode_10, "descOrderCode_10");
            this.descOrderCode_10.Name = "descOrderCode_10";
            // 
            // nameOrderCode_14
            // 
            resources.ApplyResources(this.nameOrderCode_14, "nameOrderCode_14");
            this.nameOrderCode_14.Name = "nameOrderCode_14";
            // 
            // descOrderCode_9
            // 
            resources.ApplyResources(this.descOrderCode_9, "descOrderCode_9");
            this.descOrderCode_9.Name = "descOrderCode_9";
            // 
            // valueOrderCode_13
            // 
            this.valueOrderCode_13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_13, "valueOrderCode_13");
            this.valueOrderCode_13.Name = "valueOrderCode_13";
            this.valueOrderCode_13.ReadOnly = true;
            // 
            // descOrderCode_8
            // 
            resources.ApplyResources(this.descOrderCode_8, "descOrderCode_8");
            this.descOrderCode_8.Name = "descOrderCode_8";
            // 
            // nameOrderCode_13
            // 
            resources.ApplyResources(this.nameOrderCode_13, "nameOrderCode_13");
            this.nameOrderCode_13.Name = "nameOrderCode_13";
            // 
            // valueOrderCode_12
            // 
            this.valueOrderCode_12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_12, "valueOrderCode_12");
            this.valueOrderCode_12.Name = "valueOrderCode_12";
            this.valueOrderCode_12.ReadOnly = true;
            // 
            // descOrderCode_6
            // 
            resources.ApplyResources(this.descOrderCode_6, "descOrderCode_6");
            this.descOrderCode_6.Name = "descOrderCode_6";
            // 
            // nameOrderCode_12
            // 
            resources.ApplyResources(this.nameOrderCode_12, "nameOrderCode_12");
            this.nameOrderCode_12.Name = "nameOrderCode_12";
            // 
            // descOrderCode_5
            // 
            resources.ApplyResources(this.descOrderCode_5, "descOrderCode_5");
            this.descOrderCode_5.Name = "descOrderCode_5";
            // 
            // valueOrderCode_11
            // 
            this.valueOrderCode_11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_11, "valueOrderCode_11");
            this.valueOrderCode_11.Name = "valueOrderCode_11";
            this.valueOrderCode_11.ReadOnly = true;
            // 
            // descOrderCode_4
            // 
            resources.ApplyResources(this.descOrderCode_4, "descOrderCode_4");
            this.descOrderCode_4.Name = "descOrderCode_4";
            // 
            // nameOrderCode_11
            // 
            resources.ApplyResources(this.nameOrderCode_11, "nameOrderCode_11");
            this.nameOrderCode_11.Name = "nameOrderCode_11";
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
            // valueOrderCode_2
            // 
            this.valueOrderCode_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_2, "valueOrderCode_2");
            this.valueOrderCode_2.Name = "valueOrderCode_2";
            this.valueOrderCode_2.ReadOnly = true;
            // 
            // valueOrderCode_1
            // 
            this.valueOrderCode_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_1, "valueOrderCode_1");
            this.valueOrderCode_1.Name = "valueOrderCode_1";
            this.valueOrderCode_1.ReadOnly = true;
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
            // valueOrderCode_10
            // 
            this.valueOrderCode_10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_10, "valueOrderCode_10");
            this.valueOrderCode_10.Name = "valueOrderCode_10";
            this.valueOrderCode_10.ReadOnly = true;
            // 
            // valueOrderCode_16
            // 
            this.valueOrderCode_16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.valueOrderCode_16, "valueOrderCode_16");
            this.valueOrderCode_16.Name = "valueOrderCode_16";
            this.valueOrderCode_16.ReadOnly = true;
            // 
            // descOrderCode_16
            // 
            resources.ApplyResources(this.descOrderCode_16, "descOrderCode_16");
            this.descOrderCode_16.Name = "descOrderCode_16";
            // 
            // descOrderCode_7
            // 
            resources.ApplyResources(this.descOrderCode_7, "descOrderCode_7");
            this.descOrderCode_7.Name = "descOrderCode_7";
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
            // LUT_OrderCodeOnlinePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Name = "LUT_OrderCodeOnlinePage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxOnlineMode.ResumeLayout(false);
            this.groupBoxOnlineMode.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.flowPanelOCSOnPFirst.ResumeLayout(false);
            this.flowPanelOCSOnPFirst.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Runs on each Enter of the wizard page. It refreshes the mediator references and reloads
        /// the digit titles, then either reloads connection data or reuses the last successful
        /// scan.
        /// </summary>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            // The wizard dialog is resized on every entry to this page.
            try
            {
                ((System.Windows.Forms.Form)this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog).Size = new System.Drawing.Size(610, 680);
                // The mediator references are taken again on every entry, before any later step
                // reads them.
                this.associatedPCMWizardControl = this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
                this.configWizardFacade = this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;
                this.nsoObject = this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
                // Caption used as context when this page logs errors.
                iedCaption = this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption;

                // The culture is read from the NSO once and then reused.
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = this.langSupport.GetCurrentCulture(this.nsoObject);
                }

                // Turns off scrolling of the digit table. GetFselFlagFor630 does the same after
                // filling the boxes.
                if (this.tableLayoutPanel3.AutoScroll)
                {
                    this.tableLayoutPanel3.AutoScroll = false;
                }

                // LoadOrderCodeNames runs only when a variant list path exists. It also sets
                // resourceFile, which the scan needs.
                this.varientListPath = this.sharedMethods.GetLocation(this.nsoObject, DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType.VarientList);
                // The description file path is needed below for the FTP data and the command
                // support check, and later by the scan.
                iedDescriptionFile = this.associatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(this.nsoObject, DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType.IEDDescriptionFile);

                if (!string.IsNullOrEmpty(varientListPath))
                {
                    this.LoadOrderCodeNames(this.varientListPath);
                }

                // On first entry, or after a failed scan, the connection data is reloaded and Next
                // stays disabled until a scan succeeds.
                if (!isScanSuccess)
                {
                    // Connection data comes from the FTPInfo table of the IED description file.
                    DataSet ftpData = this.configWizardFacade.GetFTPData(iedDescriptionFile);
                    // Assumes the FTPInfo table has at least one row. Only the first row is used.
                    DataRow ftpInfoRow = ftpData.Tables["FTPInfo"].Rows[0];
                    // The stored user id is decrypted through the shared helper. defaultUID below
                    // receives the same value from a second call.
                    uId = this.sharedMethods.Decrypt(ftpInfoRow["UserId"].ToString(), "UID");
                    // defaultUID keeps the stored user even after a dialog login replaces
                    // currentUid.
                    defaultUID = this.sharedMethods.Decrypt(ftpInfoRow["UserId"].ToString(), "UID");
                    // The stored password is decrypted the same way as the user id.
                    pwd = this.sharedMethods.Decrypt(ftpInfoRow["Password"].ToString(), "PWD");
                    // The defaults are the session credentials until the login dialog supplies
                    // others.
                    currentUid = uId;
                    currentPwd = pwd;                    
                    // Kept as text and converted to an integer only during the scan.
                    port = ftpInfoRow["Port"].ToString();
                    // Built from the connectivity package on each reload. Every BeginSession in
                    // the following scan passes it.
                    dSNMemdbVersion = this.GetMemdbVersion();
                    // Starting value of the command mode, which ValidateUser may flip on retry.
                    isIEDCommandSupported = this.sharedMethods.CheckIEDCommandsExists(iedDescriptionFile);
                    // Next stays off until ScanOrderCode sets isScanSuccess and the click handler
                    // enables it.
                    associatedPCMWizardControl.EnableNextButton = Status.No;
                }
                else
                {
                    // Re-entry after a successful scan rebuilds the derived properties from the
                    // stored code without contacting the IED.
                    if (!string.IsNullOrEmpty(onlineOrderCode))
                    {
                        // GenerateOrdercode reads the value boxes. They still hold the last scan's
                        // digits because only a new scan or a scan failure clears them.
                        this.MapOrderCodeToTypeData();
                    }
                    // Because the FTP data is not reloaded on this path, currentUid and currentPwd
                    // keep their values, including credentials from a dialog login.
                    associatedPCMWizardControl.EnableNextButton = Status.Yes;
                }

                // The help topic is set only when the kernel names a help file.
                if (this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
                {
                    // Points the wizard help at a fixed topic inside the kernel's help file.
                    this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, System.Windows.Forms.HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.LICENSEUPDATE.LICENSE.html");
                }
            }
            catch (Exception exception)
            {
                // Any failure on entry leaves Next disabled and shows the message.
                associatedPCMWizardControl.EnableNextButton = Status.No;
                // The error is logged with the IED caption before the message box appears.
                Log.Write(exception.Message, SeverityLevel.Error, iedCaption);

                PCMToolMessage exceptionMsg = new PCMToolMessage(exception.Message, Category.SystemMessage);
                // The exception text is shown under the 900569 caption, the same caption that
                // every error box on this page uses.
                MessageBox.Show(exception.Message, this.langSupport.GetMessages("900569", this.cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region OCOnlineModeEventHandlers        

        /// <summary>
        /// Sets the digit name labels from the variant list's CodeDigits. Labels shift against
        /// digit text: "5,6" goes to label 5, "7,8" to label 6, then digit n to label n-2, so "18"
        /// goes to label 16. Unknown digit texts are ignored.
        /// </summary>
        private void LoadOrderCodeNames(string varientListFilePath)
        {
            try
            {
                // Sets the description file path again, whatever value the Enter handler gave it.
                iedDescriptionFile = this.associatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(this.nsoObject, DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType.IEDDescriptionFile);
                // This is the only place resourceFile is set. GetFselFlagFor630 rebuilds its
                // resource support from it.
                this.resourceFile = this.sharedMethods.GetResourceFile(this.nsoObject);
                // Built here so that the title lookups below resolve against this IED's resource
                // file.
                this.fileBasedSupport = new PCM.CP.CommonResources.NativeLangSupport(System.IO.Path.GetFileNameWithoutExtension(this.resourceFile), System.IO.Path.GetDirectoryName(this.resourceFile));
                // Reads the CodeDigits rows. Each row names a digit text, an optional TitleId and
                // a fallback Title.
                DataSet ds = this.configWizardFacade.GetInnerXML(this.varientListPath, "VarientList//CodeDigits");

                // Rows are applied in table order, so a later row with the same digit text
                // overwrites the label an earlier row set.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // The digit text is matched exactly, including the comma in the paired digits.
                    switch (row["Digit"].ToString())
                    {
                        case "1":
                            // An empty TitleId takes the plain Title directly, without a resource
                            // lookup.
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_1.Text = row["Title"].ToString();
                            }
                            else
                            {
                                // A TitleId whose resource string is empty falls back to the plain
                                // Title.
                                this.nameOrderCode_1.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_1.Text))
                                {
                                    this.nameOrderCode_1.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "2":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_2.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_2.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_2.Text))
                                {
                                    this.nameOrderCode_2.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "3":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_3.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_3.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_3.Text))
                                {
                                    this.nameOrderCode_3.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "4":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_4.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_4.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_4.Text))
                                {
                                    this.nameOrderCode_4.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        // Digits 5 and 6 share one row and one label.
                        case "5,6":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_5.Text = row["Title"].ToString();
                            }
                            else                            
                            {
                                this.nameOrderCode_5.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_5.Text))
                                {
                                    this.nameOrderCode_5.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        // Digits 7 and 8 share one row and label 6.
                        case "7,8":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_6.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_6.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_6.Text))
                                {
                                    this.nameOrderCode_6.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        // From digit 9 on, each digit lands on the label two numbers lower.
                        case "9":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_7.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_7.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_7.Text))
                                {
                                    this.nameOrderCode_7.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "10":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_8.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_8.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_8.Text))
                                {
                                    this.nameOrderCode_8.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "11":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_9.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_9.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_9.Text))
                                {
                                    this.nameOrderCode_9.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "12":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_10.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_10.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_10.Text))
                                {
                                    this.nameOrderCode_10.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "13":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_11.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_11.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_11.Text))
                                {
                                    this.nameOrderCode_11.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "14":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_12.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_12.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_12.Text))
                                {
                                    this.nameOrderCode_12.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "15":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_13.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_13.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_13.Text))
                                {
                                    this.nameOrderCode_13.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "16":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_14.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_14.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_14.Text))
                                {
                                    this.nameOrderCode_14.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "17":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_15.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_15.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_15.Text))
                                {
                                    this.nameOrderCode_15.Text = row["Title"].ToString();
                                }
                            }

                            break;
                        case "18":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                this.nameOrderCode_16.Text = row["Title"].ToString();
                            }
                            else
                            {
                                this.nameOrderCode_16.Text = this.fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(this.nameOrderCode_16.Text))
                                {
                                    this.nameOrderCode_16.Text = row["Title"].ToString();
                                }
                            }

                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown unchanged to the Enter handler, which shows the message.
                throw;
            }
        }

        /// <summary>
        /// Runs the whole scan on the UI thread. The button and Next stay disabled until it ends.
        /// </summary>
        private void buttonScanOrderCode_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The button is disabled so that a second click cannot start another scan while
                // this one runs.
                this.buttonScanOrderCode.Enabled = false;
                this.associatedPCMWizardControl.EnableNextButton = Status.No;

                // The scan runs under the invariant culture, CultureInfo(""). ResetCulture saves
                // the current culture, and the finally block restores it.
                if (Thread.CurrentThread.CurrentCulture.Name != String.Empty)
                    this.ResetCulture();

                // Clears earlier results so that a failed scan shows no stale digits.
                ClearTextandComboValues();
                // Ends any session left open by a previous scan before ValidateUser opens a new
                // one.
                configWizardFacade.EndSession();

                // ScanOrderCode returns true only after every check has passed and the boxes have
                // been filled. Most failures throw instead and are handled by the catch blocks
                // below.
                if (ScanOrderCode())
                {
                    // Stores the derived properties before Next is enabled.
                    MapOrderCodeToTypeData();
                    this.associatedPCMWizardControl.EnableNextButton = Status.Yes;
                }
                else
                {
                    // A false result comes only from ValidateUser returning false, for example
                    // when the login dialog ends with a result other than granted or cancelled. No
                    // message is shown on this path.
                    this.associatedPCMWizardControl.EnableNextButton = Status.No;
                    isScanSuccess = false;
                }
            }
            catch (TechKeyMismatchException techKeyMatchException)
            {
                // Every failure path clears the boxes, ends the session and disables Next, so no
                // partial result can be carried forward.
                isScanSuccess = false;
                this.associatedPCMWizardControl.EnableNextButton = Status.No;
                this.ClearTextandComboValues();
                Log.Write(techKeyMatchException.Message, SeverityLevel.Error, iedCaption);
                configWizardFacade.EndSession();                
                PCMToolMessage exceptionMsg;
                exceptionMsg = new PCMToolMessage(techKeyMatchException.Message, Category.SystemMessage);
                exceptionMsg = new PCMToolMessage(this.langSupport.GetMessages("900594", this.cultureName), Category.SystemMessage);
                // Shows the key-mismatch text followed by the 900594 text.
                System.Windows.Forms.MessageBox.Show(techKeyMatchException.Message + "\r\n" + this.langSupport.GetMessages("900594", this.cultureName), this.langSupport.GetMessages("900569", this.cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (LoginCancelException loginCancelException)
            {
                isScanSuccess = false;
                this.associatedPCMWizardControl.EnableNextButton = Status.No;
                this.ClearTextandComboValues();
                // A cancelled login is logged as a warning, not an error.
                Log.Write(loginCancelException.Message, SeverityLevel.Warning, iedCaption);
                configWizardFacade.EndSession();
                PCMToolMessage exceptionMsg = new PCMToolMessage(loginCancelException.Message, Category.Information);
                // Shown with a warning icon to match the logged severity.
                MessageBox.Show(loginCancelException.Message, this.langSupport.GetMessages("900569", this.cultureName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception exception)
            {
                // Covers every other failure: the checks in ScanOrderCode, the IED read,
                // MapOrderCodeToTypeData and EndSession.
                isScanSuccess = false;
                this.associatedPCMWizardControl.EnableNextButton = Status.No;
                this.ClearTextandComboValues();
                Log.Write(exception.Message, SeverityLevel.Error, iedCaption);
                configWizardFacade.EndSession();
                PCMToolMessage exceptionMsg = new PCMToolMessage(exception.Message, Category.SystemMessage);
                MessageBox.Show(exception.Message, this.langSupport.GetMessages("900569", this.cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every path, so the button and cursor are always restored.
                this.buttonScanOrderCode.Enabled = true;
                // The finally block also restores the default cursor, even when a message box was
                // shown.
                this.Cursor = System.Windows.Forms.Cursors.Default;
                if (this.setCulture != null)
                {
                    // Puts back the culture saved by ResetCulture.
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }

        /// <summary>
        /// Checks run in this order: IP format, session and login, IED interfaces, name and
        /// version, revision when several part-numbered SCL files exist, then technical key. A
        /// failed check throws. A login that neither succeeds nor is cancelled returns false
        /// without a message.
        /// </summary>
        private bool ScanOrderCode()
        {
            // Stays false unless the technical keys match.
            bool result = false;            
            // GetPropertyValue is called without a HasProperty check, so the Dso must carry "IP".
            string strIP = this.nsoObject.Dso.GetPropertyValue("IP").ToString();
            try
            {
                // An invalid IP throws message 900552 before any session is opened.
                if (this.IsvalidIp(strIP))
                {
                    // When ValidateUser returns false, none of the checks below run and the method
                    // ends with false.
                    if (this.ValidateUser())
                    {
                        // Uses the default or dialog-entered credentials from ValidateUser.
                        // Convert.ToInt32 throws FormatException if the stored port is not
                        // numeric.
                        if(this.associatedCPWizardPage.AssociatedWizardMediator.SharedMethods.CheckIEDInterfaces(this.nsoObject, currentUid, currentPwd, Convert.ToInt32(port)))
                        {
                            // Index 2 holds the name, index 1 the version and index 0 the
                            // revision.
                            DataRow[] parameterValues = this.configWizardFacade.GetIEDNameVersion(iedDescriptionFile);                                                
                            // Ordinal, case-sensitive comparison. The exception text lists the
                            // IED's values followed by the project's values.
                            if (this.nsoObject.Dso.GetPropertyValue("Name").ToString() != parameterValues[2]["ParamValue"].ToString() || this.nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() != parameterValues[1]["ParamValue"].ToString())
                            {
                                this.associatedPCMWizardControl.EnableNextButton = Status.No;
                                PCMToolMessage pcmMessages = new PCMToolMessage(this.langSupport.GetMessages("900554", this.cultureName), Category.SystemMessage, "", this.iedCaption);
                                // The message is text 900570, the IED's name and version, text
                                // 900571, and then the project's name and version. Example: an IED
                                // reporting name N2 and version V1 fails here against a project
                                // set to N1 and V1.
                                throw new Exception(this.langSupport.GetMessages("900570", this.cultureName) + " - " + parameterValues[2]["ParamValue"].ToString() + " " + parameterValues[1]["ParamValue"].ToString() + this.langSupport.GetMessages("900571", this.cultureName) + " - " + this.nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + this.nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString());
                            }

                            // Counts part-numbered SCL files for this IED name and version in the
                            // project's SCL folder.
                            int partNumberedSclFilesCount = 0;
                            // Counts SCL files named
                            // "{IEDNameForConnPack}_{TerminalVersion}*.xml".
                            foreach (string fileName in Directory.GetFiles(this.sharedMethods.GetLocation(this.nsoObject, PCM.CP.Utilities.Helper.CPFileType.SCLFolder), this.nsoObject.Dso.GetPropertyValue("IEDNameForConnPack").ToString() + "_" + this.nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() + "*.xml"))
                            {
                                // A file name with exactly four '_'-separated parts counts, for
                                // example "N_V_R_X.xml".
                                if (Path.GetFileNameWithoutExtension(fileName).Split('_').Length == 4)
                                {
                                    // A file named "N_V.xml" splits into two parts and is not
                                    // counted.
                                    partNumberedSclFilesCount = partNumberedSclFilesCount + 1;
                                }
                            }

                            // The revision is compared only when more than one such file exists
                            // and the Dso has a non-empty IEDRevision.
                            if (partNumberedSclFilesCount > 1)
                            {
                                // The comparison is skipped when the project has no IEDRevision or
                                // an empty one, so the IED's revision is then accepted as it is.
                                if (this.nsoObject.Dso.HasProperty("IEDRevision") && !string.IsNullOrEmpty(this.nsoObject.Dso.GetPropertyValue("IEDRevision").ToString()))
                                {
                                    if (this.nsoObject.Dso.GetPropertyValue("IEDRevision").ToString() != parameterValues[0]["ParamValue"].ToString())
                                    {
                                        PCMToolMessage pcmMessages = new PCMToolMessage(this.langSupport.GetMessages("900570", this.cultureName) + " - " + parameterValues[2]["ParamValue"].ToString() + " " + parameterValues[1]["ParamValue"].ToString() + " " + parameterValues[0]["ParamValue"].ToString() + this.langSupport.GetMessages("900571", this.cultureName) + " - " + this.nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + this.nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() + " " + this.nsoObject.Dso.GetPropertyValue("IEDRevision").ToString(), Category.SystemMessage);
                                        // Same message as the name check, with the revision added
                                        // on both sides.
                                        throw new Exception(this.langSupport.GetMessages("900570", this.cultureName) + " - " + parameterValues[2]["ParamValue"].ToString() + " " + parameterValues[1]["ParamValue"].ToString() + " " + parameterValues[0]["ParamValue"].ToString() + this.langSupport.GetMessages("900571", this.cultureName) + " - " + this.nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + this.nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() + " " + this.nsoObject.Dso.GetPropertyValue("IEDRevision").ToString());
                                    }
                                }
                            }

                            // Check for techkey value                        
                            string sclToCompare = string.Empty;
                            // The project's technical key, read from the Dso.
                            string sclTechKey = this.nsoObject.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                            // The key read from the IED through the facade, which also fills
                            // sclToCompare through the ref argument.
                            string IedTechKey = this.configWizardFacade.ReadTechKeyValueFromIED(this.iedDescriptionFile, ref sclToCompare);

                            // Case-insensitive, so keys differing only in letter case are
                            // accepted.
                            if (sclTechKey.Equals(IedTechKey, StringComparison.InvariantCultureIgnoreCase))
                            {
                                result = true;
                            }
                            else
                            {
                                // Caught in buttonScanOrderCode_Click, which adds a further
                                // message to this text.
                                throw new TechKeyMismatchException(this.langSupport.GetMessages("900699", this.cultureName) + sclTechKey + this.langSupport.GetMessages("900700", this.cultureName) + IedTechKey, SeverityLevel.Error);
                            }
                        }     
                        else
                        {
                            // CheckIEDInterfaces returning false ends the scan with message
                            // 800587.
                            throw new Exception(this.langSupport.GetMessages("800587", this.cultureName));
                        }                   
                    }
                }
                else
                {
                    throw new Exception(langSupport.GetMessages("900552", cultureName));
                }
            }
            catch (Exception)
            {
                // Rethrown unchanged to the click handler, which picks the message by exception
                // type.
                throw;
            }

            // isScanSuccess becomes true only here, after the digits were shown.
            if (result)
            {
                // Filling the boxes lies outside the try block above. Its exceptions, such as the
                // empty-code message, go straight to the click handler.
                if (this.GetFselFlagFor630())
                {
                    this.isScanSuccess = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the order code from the IED and spreads it across the sixteen value boxes, text
        /// boxes and description labels. It returns true once the code has been shown and throws
        /// when the IED returns an empty code, so false never leaves this method.
        /// </summary>
        private bool GetFselFlagFor630()
        {
            bool setFSEls = false;
            string buffIP = string.Empty;
            string tempUserCode = string.Empty;
            string orderCodeOid = string.Empty;
            string tempHardwareCode = string.Empty;

            // resourceFile is assigned only in LoadOrderCodeNames, so that method must have run
            // before a scan.
            this.fileBasedSupport = new PCM.CP.CommonResources.NativeLangSupport(System.IO.Path.GetFileNameWithoutExtension(this.resourceFile), System.IO.Path.GetDirectoryName(this.resourceFile));
            // Re-reads the culture so that the description lookups and the empty-code message
            // follow the NSO's current culture.
            this.cultureName = this.langSupport.GetCurrentCulture(this.nsoObject);

            if (this.nsoObject.Dso.HasProperty("IP"))
            {
                buffIP = this.nsoObject.Dso.GetPropertyValue("IP").ToString();
            }

            // The variant list's order code is handed to the IED read. An empty result throws
            // below and ends the scan.
            orderCodeOid = this.configWizardFacade.GetOrderCode(this.varientListPath);
            tempUserCode = this.configWizardFacade.GetOrderCodeFromIED(orderCodeOid);         
            this.hwFselParam = this.configWizardFacade.GetHWConfiguration();
            this.displayFlagPair = this.configWizardFacade.GetDisplayInformation(iedDescriptionFile);

            // The code read from the IED must be at least 18 characters long. Otherwise Substring
            // throws ArgumentOutOfRangeException. The 16 boxes hold 18 characters because digits
            // 5,6 and 7,8 share one box each.
            if (!string.IsNullOrEmpty(tempUserCode))
            {
                this.textOrderCode_1.Text = tempUserCode.Substring(0, 1);
                this.valueOrderCode_1.Text = tempUserCode.Substring(0, 1);
                // Digits 1 to 3 are looked up with an empty basic code. From digit 4 on, the first
                // three characters act as the basic code.
                this.SetLabelForUserCode(this.descOrderCode_1, string.Empty, tempUserCode.Substring(0, 1), "1");

                this.textOrderCode_2.Text = tempUserCode.Substring(1, 1);
                this.valueOrderCode_2.Text = tempUserCode.Substring(1, 1);
                this.SetLabelForUserCode(this.descOrderCode_2, string.Empty, tempUserCode.Substring(1, 1), "2");

                this.textOrderCode_3.Text = tempUserCode.Substring(2, 1);
                this.valueOrderCode_3.Text = tempUserCode.Substring(2, 1);
                this.SetLabelForUserCode(this.descOrderCode_3, string.Empty, tempUserCode.Substring(2, 1), "3");

                this.textOrderCode_4.Text = tempUserCode.Substring(3, 1);
                this.valueOrderCode_4.Text = tempUserCode.Substring(3, 1);
                // With the example code, digit 4 is looked up with basic code ABC and code D.
                this.SetLabelForUserCode(this.descOrderCode_4, tempUserCode.Substring(0, 3), tempUserCode.Substring(3, 1), "4");

                // Characters at index 4 and 5 form digit "5,6", and index 6 and 7 form digit
                // "7,8". Each later box takes one character, up to index 17 for digit 18.
                this.textOrderCode_5.Text = tempUserCode.Substring(4, 2);
                this.valueOrderCode_5.Text = tempUserCode.Substring(4, 2);
                this.SetLabelForUserCode(this.descOrderCode_5, tempUserCode.Substring(0, 3), tempUserCode.Substring(4, 2), "5,6");

                // Box 6 takes the characters at index 6 and 7, GH in the example.
                this.textOrderCode_6.Text = tempUserCode.Substring(6, 2);
                this.valueOrderCode_6.Text = tempUserCode.Substring(6, 2);
                this.SetLabelForUserCode(this.descOrderCode_6, tempUserCode.Substring(0, 3), tempUserCode.Substring(6, 2), "7,8");

                this.textOrderCode_7.Text = tempUserCode.Substring(8, 1);
                this.valueOrderCode_7.Text = tempUserCode.Substring(8, 1);
                this.SetLabelForUserCode(this.descOrderCode_7, tempUserCode.Substring(0, 3), tempUserCode.Substring(8, 1), "9");

                this.textOrderCode_8.Text = tempUserCode.Substring(9, 1);
                this.valueOrderCode_8.Text = tempUserCode.Substring(9, 1);
                this.SetLabelForUserCode(this.descOrderCode_8, tempUserCode.Substring(0, 3), tempUserCode.Substring(9, 1), "10");

                this.textOrderCode_9.Text = tempUserCode.Substring(10, 1);
                this.valueOrderCode_9.Text = tempUserCode.Substring(10, 1);
                this.SetLabelForUserCode(this.descOrderCode_9, tempUserCode.Substring(0, 3), tempUserCode.Substring(10, 1), "11");

                this.textOrderCode_10.Text = tempUserCode.Substring(11, 1);
                this.valueOrderCode_10.Text = tempUserCode.Substring(11, 1);
                this.SetLabelForUserCode(this.descOrderCode_10, tempUserCode.Substring(0, 3), tempUserCode.Substring(11, 1), "12");

                this.textOrderCode_11.Text = tempUserCode.Substring(12, 1);
                this.valueOrderCode_11.Text = tempUserCode.Substring(12, 1);
                this.SetLabelForUserCode(this.descOrderCode_11, tempUserCode.Substring(0, 3), tempUserCode.Substring(12, 1), "13");

                this.textOrderCode_12.Text = tempUserCode.Substring(13, 1);
                this.valueOrderCode_12.Text = tempUserCode.Substring(13, 1);
                this.SetLabelForUserCode(this.descOrderCode_12, tempUserCode.Substring(0, 3), tempUserCode.Substring(13, 1), "14");

                this.textOrderCode_13.Text = tempUserCode.Substring(14, 1);
                this.valueOrderCode_13.Text = tempUserCode.Substring(14, 1);
                this.SetLabelForUserCode(this.descOrderCode_13, tempUserCode.Substring(0, 3), tempUserCode.Substring(14, 1), "15");

                this.textOrderCode_14.Text = tempUserCode.Substring(15, 1);
                this.valueOrderCode_14.Text = tempUserCode.Substring(15, 1);
                this.SetLabelForUserCode(this.descOrderCode_14, tempUserCode.Substring(0, 3), tempUserCode.Substring(15, 1), "16");

                this.textOrderCode_15.Text = tempUserCode.Substring(16, 1);
                this.valueOrderCode_15.Text = tempUserCode.Substring(16, 1);
                this.SetLabelForUserCode(this.descOrderCode_15, tempUserCode.Substring(0, 3), tempUserCode.Substring(16, 1), "17");

                // Character 17 is the last one placed in a box. Any characters after it still stay
                // in onlineOrderCode.
                this.textOrderCode_16.Text = tempUserCode.Substring(17, 1);
                this.valueOrderCode_16.Text = tempUserCode.Substring(17, 1);
                this.SetLabelForUserCode(this.descOrderCode_16, tempUserCode.Substring(0, 3), tempUserCode.Substring(17, 1), "18");
                // Kept so that re-entering the page can rebuild the derived properties without a
                // new scan.
                this.onlineOrderCode = tempUserCode;

                this.tableLayoutPanel3.AutoScroll = false;
                setFSEls = true;
            }
            else
            {
                // Message 900772 is raised when the IED returns no code.
                throw new Exception(this.langSupport.GetMessages("900772", this.cultureName));
            }

            return setFSEls;
        }

        /// <summary>
        /// Set Label For UserCode
        /// </summary>
        private void SetLabelForUserCode(Label userCodeLabel, string basicCode, string userCode, string digit)
        {            
            // CodeDetails is read from the variant list on every call, so one scan reads it
            // sixteen times.
            DataSet varientListDescription = this.configWizardFacade.GetInnerXML(this.varientListPath, "VarientList/CodeDetails");
            // A row must match basic code, code and digit text, for example Digit='5,6' for the
            // fifth box.
            DataRow[] names = varientListDescription.Tables["CodeDetail"].Select("BasicCode='" + basicCode + "' and Code='" + userCode + "'and Digit='" + digit + "'");
            // When no row matches, the label keeps its current text. ClearTextandComboValues
            // empties all description labels before a scan, so that text is empty.
            if (names != null && names.Length != 0)
            {
                // An empty DescriptionId leaves the label empty.
                if (string.IsNullOrEmpty(names[0]["DescriptionId"].ToString()))
                {
                    userCodeLabel.Text = names[0]["DescriptionId"].ToString();
                }
                else
                {
                    // A non-empty DescriptionId is resolved through the resource file built for
                    // this scan.
                    userCodeLabel.Text = this.fileBasedSupport.GetResourceString(names[0]["DescriptionId"].ToString());
                    // If the resource lookup returns nothing, the raw DescriptionId is shown
                    // instead.
                    if (string.IsNullOrEmpty(userCodeLabel.Text))
                    {
                        userCodeLabel.Text = names[0]["DescriptionId"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Reset Culture
        /// </summary>
        private void ResetCulture()
        {
            // Need to be reset to Invariant culture
            this.setCulture = new System.Globalization.CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // CultureInfo(string.Empty) is the invariant culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(string.Empty);
        }

        /// <summary>
        /// Returns true only for text that matches the four-group pattern and that IPAddress.Parse
        /// also accepts.
        /// </summary>
        private bool IsvalidIp(string ip)
        {
            // Four groups of one to three digits, with one character of any kind between them.
            // IPAddress.Parse below makes the final decision.
            Regex regex = new Regex("^\\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3}$");
            if (regex.IsMatch(ip))
            {
                try
                {
                    IPAddress hostIPAddress = IPAddress.Parse(ip);                                      
                }
                catch
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the '+'-separated plus code by turning each filled value box into a mask and
        /// looking it up in MappedPlusCodes. Box numbers are not digit numbers. Box 5 holds digits
        /// 5,6 and box 6 holds digits 7,8. Boxes 7 and 8 together go in at position 9. Box 9 onward
        /// maps to digit n+2, for example box 14 to position 16. Boxes 15 and 16 are never
        /// consulted.
        /// </summary>
        private string GenerateOrdercode()
        {
            // Created empty so that the finally block can dispose it even when the read below
            // fails.
            DataSet plusOrderInfo = new DataSet();
            try
            {
                DataRow[] name = null;
                string actualOrderCode = string.Empty;
                // Reset so that a repeated call does not add to the codes of an earlier call.
                this.plusCode = string.Empty;
                // MappedPlusCodes rows pair an OrderCodeMask with a PlusCode.
                plusOrderInfo = this.configWizardFacade.GetInnerXML(this.varientListPath, "VarientList/MappedPlusCodes");

                if(this.valueOrderCode_1.Text != string.Empty)
                {
                    // This first lookup replaces plusCode. Every later match is appended after a
                    // '+'.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 1, this.valueOrderCode_1.Text);
                    // The built mask must equal a row's OrderCodeMask exactly. A null mask from
                    // CreateOrderCode matches no row.
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        this.plusCode = name[0]["PlusCode"].ToString();
                    }
                }

                if (this.valueOrderCode_4.Text != string.Empty)
                {
                    // Every mask uses box 1's character as its leading type. Example: box 1 = A
                    // and box 4 = B give the first qualifying A-mask with B at index 3.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 4, this.valueOrderCode_4.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        this.plusCode = this.plusCode + "+" + name[0]["PlusCode"].ToString();
                    }
                }

                // Digits 7,8 are looked up before digits 5,6, so their codes come earlier in the
                // result. Every matching row is appended here, not just the first.
                if (this.valueOrderCode_6.Text != string.Empty)
                {
                    // Box 6 holds digits 7,8, so its two characters go in at position 7, index 6
                    // and 7 of the mask.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 7, this.valueOrderCode_6.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        foreach (DataRow row in name)
                        {
                            this.plusCode = this.plusCode + "+" + row["PlusCode"].ToString();
                        }
                    }
                }

                if (this.valueOrderCode_5.Text != string.Empty)
                {
                    // Box 5 holds digits 5,6, so its two characters go in at position 5.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 5, this.valueOrderCode_5.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        foreach (DataRow row in name)
                        {
                            this.plusCode = this.plusCode + "+" + row["PlusCode"].ToString();
                        }
                    }
                }

                // Digits 9 and 10 count only as a pair. If either box is empty, neither is looked
                // up.
                if (this.valueOrderCode_7.Text != string.Empty && this.valueOrderCode_8.Text != string.Empty)
                {
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 9, this.valueOrderCode_7.Text + this.valueOrderCode_8.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        this.plusCode = this.plusCode + "+" + name[0]["PlusCode"].ToString();
                    }
                }

                if (this.valueOrderCode_9.Text != string.Empty)
                {
                    // Box 9 holds digit 11.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 11, this.valueOrderCode_9.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        this.plusCode = this.plusCode + "+" + name[0]["PlusCode"].ToString();
                    }
                }

                if (this.valueOrderCode_10.Text != string.Empty)
                {
                    // Box 10 holds digit 12.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 12, this.valueOrderCode_10.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        this.plusCode = this.plusCode + "+" + name[0]["PlusCode"].ToString();
                    }
                }

                if (this.valueOrderCode_11.Text != string.Empty)
                {
                    // Box 11 holds digit 13.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 13, this.valueOrderCode_11.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        this.plusCode = this.plusCode + "+" + name[0]["PlusCode"].ToString();
                    }
                }

                if (this.valueOrderCode_12.Text != string.Empty)
                {
                    // Box 12 holds digit 14.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 14, this.valueOrderCode_12.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    // Only codes not already in plusCode are added. Contains is a substring test,
                    // so with "P+QR" already built, a row code "Q" is skipped too.
                    if (name != null && name.Length != 0)
                    {
                        foreach (DataRow pluscodeFromTable in name)
                        {
                            if (!plusCode.Contains(pluscodeFromTable["PlusCode"].ToString()))
                            {
                                this.plusCode = this.plusCode + "+" + pluscodeFromTable["PlusCode"].ToString();
                            }
                        }
                    }
                }

                if (this.valueOrderCode_13.Text != string.Empty)
                {
                    // Box 13 holds digit 15.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 15, this.valueOrderCode_13.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    // Same substring-based de-duplication as for box 12.
                    if (name != null && name.Length != 0)
                    {
                        foreach (DataRow pluscodeFromTable in name)
                        {
                            if (!this.plusCode.Contains(pluscodeFromTable["PlusCode"].ToString()))
                            {
                                this.plusCode = this.plusCode + "+" + pluscodeFromTable["PlusCode"].ToString();
                            }
                        }
                    }
                }

                if (this.valueOrderCode_14.Text != string.Empty)
                {
                    // Box 14 holds digit 16.
                    actualOrderCode = CreateOrderCode(this.valueOrderCode_1.Text, 16, this.valueOrderCode_14.Text);
                    name = plusOrderInfo.Tables["MappedPlusCode"].Select("OrderCodeMask='" + actualOrderCode + "'");
                    if (name != null && name.Length != 0)
                    {
                        this.plusCode = this.plusCode + "+" + name[0]["PlusCode"].ToString();
                    }
                }
                
                // An empty PlusCode cell would otherwise leave a trailing '+'.
                this.plusCode = this.plusCode.TrimEnd('+');
            }
            catch (Exception exception)
            {
                // A failed lookup ends the build early, and the codes collected so far are
                // returned.
                PCMToolMessage pcmMessages = new PCMToolMessage(exception.Message, Category.SystemMessage, "", this.iedCaption);
            }
            finally
            {
                // The table read at the top is disposed even when a lookup failed.
                plusOrderInfo.Dispose();
            }

            // The result is also kept in the plusCode field, which MapOrderCodeToTypeData reads
            // right after this call.
            return this.plusCode;
        }

        /// <summary>
        /// Create OrderCode
        /// </summary>
        private string CreateOrderCode(string type, int position, string code)
        {
            string result = string.Empty;
            // MappedPlusCodes is reloaded from the variant list on every call.
            DataSet ds = this.configWizardFacade.GetInnerXML(this.varientListPath, "VarientList/MappedPlusCodes");
            // Rows are scanned in table order.
            foreach (DataRow row in ds.Tables["MappedPlusCode"].Rows)
            {
                // Only masks that start with the first order-code character and contain a run of
                // thirteen '?' are used. The first such row in MappedPlusCodes decides. An empty
                // type matches nothing.
                if (type != string.Empty && row["OrderCodeMask"].ToString().StartsWith(type))
                {
                    // At position 1 the type is already the mask's prefix, so the matching mask is
                    // returned unchanged.
                    if (position == 1 && row["OrderCodeMask"].ToString().Contains("?????????????"))
                    {
                        return row["OrderCodeMask"].ToString();
                    }

                    if (row["OrderCodeMask"].ToString().Contains("?????????????"))
                    {
                        // Example: the qualifying mask "A" followed by thirteen '?' is the start
                        // for every later position with type A.
                        result = row["OrderCodeMask"].ToString();
                        // Overwrites the mask, starting at the 1-based position, with the code and
                        // keeps the mask's length. Example: "X" followed by thirteen '?', with
                        // position 4 and code "AB", gives "X??AB" followed by nine '?'. Remove
                        // throws if position - 1 + code.Length runs past the end of the mask.
                        result = result.Remove(position - 1, code.Length);
                        result = result.Insert(position - 1, code);
                        return result;
                    }
                }
            }

            // A null result concatenated into the caller's Select filter becomes an empty string,
            // so that box contributes no plus code.
            return null;
        }

        /// <summary>
        /// Method to Map OrderCode to HardwareType Data
        /// </summary>
        private void MapOrderCodeToTypeData()
        {
            // Derives housing, hardware, display and filter properties from the plus codes of the
            // current boxes and the IED description file, then records the IED's code. Any
            // exception from the lookups below propagates to the caller.
            string flagId = string.Empty;
            string tempSclPath = string.Empty;
            DataRow tempRow = null;
            string displayName = string.Empty;

            XmlDocument vaFileToLoad = new XmlDocument();
            // Load throws when the variant list cannot be read as XML, which stops the method
            // before any property has been removed.
            vaFileToLoad.Load(this.varientListPath);
            // The plus codes come from the value boxes, not from onlineOrderCode.
            this.plusCode = this.GenerateOrdercode();
            // Each part is one plus code. An empty part matches no Code row.
            string[] plusCodes = this.plusCode.Split('+');
            // Order options of the variant list. Its Software, Flag, Hardware and Fsel tables are
            // used below.
            DataSet refData = this.configWizardFacade.GetOrderOptions(this.varientListPath);
            // Order options of the IED description file. Its Flag, FBName and DisplayName tables
            // are used below.
            DataSet iedDescriptionData = this.configWizardFacade.GetOrderOptions(this.iedDescriptionFile);
            // Disposed in finally. Each loop below replaces it with a fresh read.
            DataSet hardWareId = new DataSet();
            try
            {
                if (this.plusCode != null)
                {
                    string housingName = string.Empty;
                    DataRow[] names;
                    // AddPropertyToList skips empty strings and empty dictionaries. Entries from
                    // an earlier scan are therefore removed first. Otherwise a code with no
                    // housing or display would keep the previous scan's value.
                    this.DeleteFromPropertyList("HousingOption");
                    this.DeleteFromPropertyList("HardwareOption");
                    this.DeleteFromPropertyList("DisplayOption");
                    this.DeleteFromPropertyList("FilterInfo");
                    this.DeleteFromPropertyList("FilterInfoWithFlagNames");
                    this.DeleteFromPropertyList("OrderOption");
                    this.DeleteFromPropertyList("OrderCode");

                    // Housing Option
                    foreach (string plusCodeVal in plusCodes)
                    {
                        hardWareId = this.configWizardFacade.GetInnerXML(this.varientListPath, "VarientList/Housings");
                        // The first plus code, in order, that has a Housing row decides the
                        // housing.
                        names = hardWareId.Tables["Housing"].Select("Code='" + plusCodeVal + "'");
                        if (names != null && names.Length != 0)
                        {
                            housingName = names[0]["Name"].ToString();
                            break;
                        }
                    }

                    // An empty housing name leaves HousingOption absent after the delete above.
                    this.AddPropertyToList("HousingOption", housingName);

                    // Hardware Option 
                    string hardware = string.Empty;
                    foreach (string plusCodeVal in plusCodes)
                    {
                        hardWareId = this.configWizardFacade.GetInnerXML(this.varientListPath, "VarientList/Hardwares");
                        names = hardWareId.Tables["Hardware"].Select("Code='" + plusCodeVal + "'");
                        if (names != null && names.Length != 0)
                        {
                            // Every matching hardware name is kept, joined with ':', for example
                            // "H1:H2".
                            hardware = hardware + names[0]["Name"].ToString() + ":";
                        }
                    }

                    hardware = hardware.TrimEnd(':');
                    // An empty hardware string leaves HardwareOption absent.
                    this.AddPropertyToList("HardwareOption", hardware);

                    // Display Option
                    foreach (string plusCodeVal in plusCodes)
                    {
                        hardWareId = this.configWizardFacade.GetInnerXML(this.varientListPath, "VarientList/Hardwares");
                        // The Display table is read from the Hardwares section, and only the first
                        // plus code that matches gives the display.
                        names = hardWareId.Tables["Display"].Select("Code='" + plusCodeVal + "'");
                        if (names != null && names.Length != 0)
                        {
                            displayName = names[0]["Name"].ToString();
                            // Finds the Fsel row for the display. Its Hardware_Id is taken from
                            // the Hardware row whose Code equals the display name. Both [0]
                            // indexes assume these rows exist; otherwise an
                            // IndexOutOfRangeException leaves this method.
                            tempRow = refData.Tables["Fsel"].Select("Hardware_Id='" + refData.Tables["Hardware"].Select("Code='" + displayName + "'")[0][0].ToString() + "'")[0];
                            break;
                        }
                    }

                    // displayName stays empty when no plus code matches a Display row. Both
                    // display blocks below are then skipped.
                    this.AddPropertyToList("DisplayOption", displayName);
                }
                else
                {
                    PCMToolMessage pcmMessages = new PCMToolMessage("Cannot create hardware", Category.SystemMessage, "", this.iedCaption);
                }

                // FilterInfo Property 
                string allCodes = this.plusCode + "+Default";
                // Default is always appended, so the flags of the Default software apply to every
                // order code. Example: plusCode P1+P2 gives P1, P2 and Default, and an empty
                // plusCode gives an empty part and Default.
                string[] codes = allCodes.Split('+');
                // Maps "FlagName*AppID*TypeId" to instance numbers.
                Dictionary<string, List<string>> flagTypePairs = new Dictionary<string, List<string>>();
                // Maps "AppID*TypeId" to instance numbers, merged across all flags.
                Dictionary<string, List<string>> flagsAssigned = new Dictionary<string, List<string>>();
                if (this.iedDescriptionFile == string.Empty)
                {
                    this.iedDescriptionFile = this.sharedMethods.GetLocation(this.nsoObject, PCM.CP.Utilities.Helper.CPFileType.IEDDescriptionFile);
                }

                // Maps function block names to type ids. A function block whose name is not in
                // this map is logged and skipped.
                Dictionary<string, string> fbTypes = this.associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(this.iedDescriptionFile);

                for (int index = 0; index < codes.Length; index++)
                {
                    // Only the first Software row for a code is used.
                    DataRow[] name = refData.Tables["Software"].Select("Code='" + codes[index] + "'");
                    if (name.Length != 0)
                    {
                        // Each flag of that software adds its function blocks to both
                        // dictionaries.
                        foreach (DataRow flagRow in refData.Tables["Flag"].Select("Software_Id='" + name[0]["Software_Id"].ToString() + "'"))
                        {
                            // The flag is matched by name in the IED description's Flag table.
                            // [0][0] takes the first column of the first match and assumes one
                            // exists.
                            flagId = iedDescriptionData.Tables["Flag"].Select("Name='" + flagRow["Name"] + "'")[0][0].ToString();
                            // Function blocks tied to this flag in the IED description file.
                            DataRow[] fbNameRows = iedDescriptionData.Tables["FBName"].Select("Flag_Id='" + flagId + "'");

                            foreach (DataRow fbName in fbNameRows)
                            {
                                if (fbTypes.ContainsKey(fbName["Name"].ToString()))
                                {
                                    // flagsAssigned is keyed "AppID*TypeId" and holds the distinct
                                    // instance numbers from the comma-separated InstanceNumber
                                    // cells. Example: "1,2" and then "2,3" for the same key give
                                    // 1, 2, 3.
                                    if (flagsAssigned.ContainsKey(fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]))
                                    {
                                        // To get unique instances
                                        string[] temp = fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string str in temp)
                                        {
                                            if (!flagsAssigned[fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Contains(str))
                                            {
                                                flagsAssigned[fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Add(str);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> instanceNumber1 = new List<string>();
                                        instanceNumber1.AddRange(fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        flagsAssigned.Add(fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()], instanceNumber1);
                                    }

                                    // flagTypePairs uses the same instance merging, but its key
                                    // also leads with the flag name: "FlagName*AppID*TypeId".
                                    if (flagTypePairs.ContainsKey(flagRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]))
                                    {
                                        string[] temp = fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string str in temp)
                                        {
                                            if (!flagTypePairs[flagRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Contains(str))
                                            {
                                                flagTypePairs[flagRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Add(str);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> instanceNumber2 = new List<string>();
                                        instanceNumber2.AddRange(fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        flagTypePairs.Add(flagRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()], instanceNumber2);
                                    }
                                }
                                else
                                {
                                    // A function block with no type id in the IED description file
                                    // is logged and left out of both filters.
                                    Log.Write("Function Block " + fbName["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                }
                            }
                        }
                    }
                }

                // The display's function blocks go into the same dictionaries as the software
                // flags, so their instances merge with any already collected.
                if (displayName != string.Empty)
                {
                    // The display's function blocks come from the DisplayName row named after the
                    // display. [0][0] assumes that row exists.
                    DataRow[] temp = iedDescriptionData.Tables["FBName"].Select("DisplayName_Id='" + iedDescriptionData.Tables["DisplayName"].Select("Name='" + displayName + "'")[0][0].ToString() + "'");
                    foreach (DataRow fbName in temp)
                    {
                        if (fbTypes.ContainsKey(fbName["Name"].ToString()))
                        {
                            if (flagsAssigned.ContainsKey(fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]))
                            {
                                // To get unique instances
                                string[] temp1 = fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string str in temp1)
                                {
                                    if (!flagsAssigned[fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Contains(str))
                                    {
                                        flagsAssigned[fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Add(str);
                                    }
                                }
                            }
                            else
                            {
                                List<string> instanceNumber1 = new List<string>();
                                instanceNumber1.AddRange(fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                flagsAssigned.Add(fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()], instanceNumber1);
                            }

                            // Display entries go into flagTypePairs under the Fsel row's name, and
                            // only when that row was found.
                            if (tempRow != null)
                            {
                                if (flagTypePairs.ContainsKey(tempRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]))
                                {
                                    string[] temp1 = fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string str in temp1)
                                    {
                                        if (!flagTypePairs[tempRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Contains(str))
                                        {
                                            flagTypePairs[tempRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()]].Add(str);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> instanceNumber2 = new List<string>();
                                    instanceNumber2.AddRange(fbName["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    flagTypePairs.Add(tempRow["Name"].ToString() + "*" + fbName["AppID"].ToString() + "*" + fbTypes[fbName["Name"].ToString()], instanceNumber2);
                                }
                            }
                        }
                        else
                        {
                            Log.Write("Function Block " + fbName["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                        }
                    }
                }

                // The "$" entries need both a display name and its Fsel row.
                if (displayName != string.Empty)
                {
                    if (tempRow != null)
                    {
                        // Key "$" carries the Fsel row's Value. It is added once and never merged.
                        if (!flagsAssigned.ContainsKey("$"))
                        {
                            List<string> value = new List<string>();
                            value.Add(tempRow["Value"].ToString());
                            flagsAssigned.Add("$", value);
                        }

                        if (!flagTypePairs.ContainsKey("$"))
                        {
                            List<string> value = new List<string>();
                            value.Add(tempRow["Value"].ToString());
                            flagTypePairs.Add("$", value);
                        }
                    }
                }

                // An empty dictionary is not stored, so the entry deleted above stays absent.
                this.AddPropertyToList("FilterInfo", flagsAssigned);
                // Stored only when at least one function block was collected.
                this.AddPropertyToList("FilterInfoWithFlagNames", flagTypePairs);
                // OrderOption and OrderCode both receive the full code read from the IED.
                this.AddPropertyToList("OrderOption", this.onlineOrderCode);
                this.AddPropertyToList("OrderCode", this.onlineOrderCode);
            }
            finally
            {
                // Only the last DataSet read in the loops is disposed here.
                hardWareId.Dispose();
            }
        }

        /// <summary>
        /// To Clear Text and Combo Values
        /// </summary>
        private void ClearTextandComboValues()
        {
            // Called before each scan and on every scan failure, so the boxes never show digits
            // from an earlier scan.
            this.textOrderCode_1.Clear();
            this.textOrderCode_2.Clear();
            this.textOrderCode_3.Clear();
            this.textOrderCode_4.Clear();
            this.textOrderCode_5.Clear();
            this.textOrderCode_6.Clear();
            this.textOrderCode_7.Clear();
            this.textOrderCode_8.Clear();
            this.textOrderCode_9.Clear();
            this.textOrderCode_10.Clear();
            this.textOrderCode_11.Clear();
            this.textOrderCode_12.Clear();
            this.textOrderCode_13.Clear();
            this.textOrderCode_14.Clear();
            this.textOrderCode_15.Clear();
            this.textOrderCode_16.Clear();

            // Emptying the value boxes also empties what GenerateOrdercode would read.
            this.valueOrderCode_1.Clear();
            this.valueOrderCode_2.Clear();
            this.valueOrderCode_3.Clear();
            this.valueOrderCode_4.Clear();
            this.valueOrderCode_5.Clear();
            this.valueOrderCode_6.Clear();
            this.valueOrderCode_7.Clear();
            this.valueOrderCode_8.Clear();
            this.valueOrderCode_9.Clear();
            this.valueOrderCode_10.Clear();
            this.valueOrderCode_11.Clear();
            this.valueOrderCode_12.Clear();
            this.valueOrderCode_13.Clear();
            this.valueOrderCode_14.Clear();
            this.valueOrderCode_15.Clear();
            this.valueOrderCode_16.Clear();

            // Description labels are reset too. Name labels keep their titles.
            this.descOrderCode_1.Text = string.Empty;
            this.descOrderCode_2.Text = string.Empty;
            this.descOrderCode_3.Text = string.Empty;
            this.descOrderCode_4.Text = string.Empty;
            this.descOrderCode_5.Text = string.Empty;
            this.descOrderCode_6.Text = string.Empty;
            this.descOrderCode_7.Text = string.Empty;
            this.descOrderCode_8.Text = string.Empty;
            this.descOrderCode_9.Text = string.Empty;
            this.descOrderCode_10.Text = string.Empty;
            this.descOrderCode_11.Text = string.Empty;
            this.descOrderCode_12.Text = string.Empty;
            this.descOrderCode_13.Text = string.Empty;
            this.descOrderCode_14.Text = string.Empty;
            this.descOrderCode_15.Text = string.Empty;
            this.descOrderCode_16.Text = string.Empty;
        }

        #endregion

        /// <summary>
        /// Adds or replaces a text entry in the mediator's ConfigWizardPropertyList, which later
        /// wizard steps read.
        /// </summary>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            // An empty value neither overwrites nor removes an existing entry.
            if (!string.IsNullOrEmpty(propertyValue))
            {
                if (!this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }

        /// <summary>
        /// Overload for the filter dictionaries. A string argument binds to the string overload at
        /// compile time, so only the dictionaries reach this one.
        /// </summary>
        private void AddPropertyToList(string propetyName, object propertyValue)
        {
            if (propertyValue != null)
            {
                // The value must be a Dictionary<string, List<string>>. Any other type makes the
                // cast return null and Count throw. An empty dictionary is not stored.
                if ((propertyValue as Dictionary<string, List<string>>).Count != 0)
                {
                    if (!this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                    {
                        this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                    }
                    else
                    {
                        this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                    }
                }
            }
        }

        /// <summary>
        /// Validate User
        /// </summary>
        /// <returns>bool</returns>
        private bool ValidateUser()
        {
            // Opens an IED session and begins a transaction, first with the stored default
            // credentials and then through the login dialog. Returns true only when a transaction
            // was begun.
            if (this.configWizardFacade == null)
            {
                // Without a facade there is no session to open, so no login is attempted.
                return false;
            }

            bool result = false;

            // Enable the Begin and End session in the remote DB.
            bool beginSession = false;

            // set to true when the begin session fails with default credentials in tools/IED
            bool isSetUser = false;

            // IP Address of the Remote DB.
            string strIP = string.Empty;

            // Get the IP Address for DB Connection
            strIP = this.nsoObject.Dso.GetPropertyValue("IP").ToString();

            // Open the Remote DB with the connection string constructed from IP Address and default login credentials.
            try
            {
                try
                {
                    // The first attempt always uses the decrypted defaults uId and pwd, not
                    // currentUid.
                    beginSession = this.configWizardFacade.BeginSession(this.dSNMemdbVersion, strIP, this.uId, pwd, this.isIEDCommandSupported);
                }
                catch (AccessdeniedException)
                {
                    // Access denied here leads to the login dialog below instead of an error.
                    isSetUser = true;
                }
                catch (IedOfflineException)
                {
                    // An offline IED propagates at once, with no retry and no login prompt.
                    throw;
                }
                catch (Exception)
                {
                    // Logged as information, because the retry below may still succeed.
                    Log.Write("Begin Session failed for ODBC Conection, and retrying...", SeverityLevel.Information, this.nsoObject.Caption);
                    // Any other failure flips the command mode and retries once. The flipped value
                    // stays in the field for all later sessions. Access denied on the retry is
                    // caught by the outer handler and also leads to the dialog.
                    this.isIEDCommandSupported = !this.isIEDCommandSupported;
                    beginSession = this.configWizardFacade.BeginSession(this.dSNMemdbVersion, strIP, this.uId, pwd, this.isIEDCommandSupported);
                    Log.Write("Begin Session Success", SeverityLevel.Information, this.nsoObject.Caption);
                }

                // BeginSession returning false without an exception gives false, and no login
                // prompt appears.
                if (beginSession)
                {
                    // Begin the Transaction with the IED.  
                    // By this all the changes made will be temporarily stored and actual commit will happen only at the final Download to IED.
                    this.configWizardFacade.BeginTransaction();
                    // The transaction is begun only after a session exists.
                    result = true;
                }
            }
            catch (AccessdeniedException accessDeniedEx)
            {
                // An access-denied result from the retry inside the first catch block lands here.
                isSetUser = true;
            }

            // The login dialog appears only after access was denied with the stored credentials.
            if (isSetUser)
            {
                IIEDUMServiceTool tool;
                // The login dialog comes from the kernel's IEDUM service tool.
                tool = (IIEDUMServiceTool)this.nsoObject.Kernel.GetServiceTool("IEDUMServiceTool");

                // Login Form for username and password
                IEDUMDialogResult dialogResult = tool.GetUser(this.nsoObject.Dso.GuidValue, LoginType.ServerDownload, ref this.user, false);
                // Only a granted login leads to a second session attempt.
                if (dialogResult.Equals(IEDUMDialogResult.UserAccessGranted))
                {
                    // Open the Remote DB with the connection string constructed from IP Address and user entered credentials.
                    try
                    {
                        try
                        {
                            // Second attempt with the dialog's user and password, using the
                            // command mode as it stands after any earlier flip.
                            beginSession = this.configWizardFacade.BeginSession(this.dSNMemdbVersion, strIP, this.user.Name, this.user.Password.PasswordValue, this.isIEDCommandSupported);
                        }
                        catch (AccessdeniedException accessDeniedEx)
                        {
                            // Access denied with the dialog credentials ends in the 100503 message
                            // below.
                            beginSession = false;
                        }
                        catch (Exception)
                        {
                            Log.Write("Begin Session failed for ODBC Conection, and retrying...", SeverityLevel.Information, this.nsoObject.Caption);
                            // Same single retry with the command mode flipped, now using the
                            // dialog's credentials.
                            this.isIEDCommandSupported = !this.isIEDCommandSupported;
                            beginSession = this.configWizardFacade.BeginSession(this.dSNMemdbVersion, strIP, this.user.Name, this.user.Password.PasswordValue, this.isIEDCommandSupported);
                            Log.Write("Begin Session Success", SeverityLevel.Information, this.nsoObject.Caption);
                        }
                    }
                    catch (AccessdeniedException)
                    {
                        // An access-denied result from the retry in the inner catch block is
                        // treated the same way.
                        beginSession = false;
                    }

                    // On success the dialog's credentials become the current ones and are written
                    // to the Dso.
                    if (beginSession)
                    {
                        try
                        {
                            // Begin the Transaction with the IED.  
                            // By this all the changes made will be temporarily stored and actual commit will happen only at the final Download to IED.
                            this.configWizardFacade.BeginTransaction();

                            // From here on, CheckIEDInterfaces in ScanOrderCode uses the
                            // credentials entered in the dialog.
                            this.currentUid = this.user.Name;
                            this.currentPwd = this.user.Password.PasswordValue;
                            // The credentials are written to the Dso only where it defines these
                            // properties.
                            if (this.nsoObject.Dso.HasProperty("LoginUserName"))
                            {
                                this.nsoObject.Dso.SetPropertyValue("LoginUserName", this.currentUid);
                            }

                            if (this.nsoObject.Dso.HasProperty("LoginPwd"))
                            {
                                this.nsoObject.Dso.SetPropertyValue("LoginPwd", this.currentPwd);
                            }

                            // Passes defaultUID, which still holds the stored default even after
                            // currentUid was replaced.
                            this.sharedMethods.UpdateIEDInteractionTimeStamp(this.nsoObject, this.isIEDCommandSupported, this.defaultUID, "900867");                           
                            result = true;
                        }
                        catch (Exception commitException)
                        {
                            // The session is ended before rethrowing, so a failed transaction
                            // start leaves no open session.
                            this.configWizardFacade.EndSession();
                            throw;
                        }
                    }
                    else
                    {
                        // A second refusal raises an exception with the 100503 text, which the
                        // click handler shows.
                        Log.Write(this.langSupport.GetMessages("100503", this.cultureName), SeverityLevel.Warning, this.nsoObject.Caption);
                        // The exception leaves ValidateUser and ScanOrderCode unchanged and is
                        // shown by the click handler's general catch.
                        throw new Exception(this.langSupport.GetMessages("100503", this.cultureName));
                    }
                }
                else if (dialogResult.Equals(IEDUMDialogResult.UserCancelled))
                {
                    // The click handler shows this as a warning rather than an error.
                    throw new LoginCancelException(this.langSupport.GetMessages("900635", this.cultureName), SeverityLevel.Warning);
                }
            }

            // Any other dialog result returns false and shows no message.
            return result;
        }

        /// <summary>
        /// Get Memdb Software and DSN Version
        /// </summary>
        /// <returns>Software and DSN Version</returns>
        private string GetMemdbVersion()
        {
            // Fetching Version details for Memdb and DSN
            DataSet ds = new DataSet();
            // Builds "DSN_driverVersion" from the connectivity package, for example DSN "D" and
            // driver version "1.0" give "D_1.0". The element names used depend on the process
            // bitness.
            DataTable elementTable;
            DataRow[] memDbVersion = null;
            DataRow[] dsnNameRows = null;
            string connectivityPackPath = string.Empty;

            // The connectivity package path comes from the mediator's helper for this NSO.
            connectivityPackPath = this.associatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(this.nsoObject, DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType.ConnectivityPackage);
            // The DataSet from the connectivity package is disposed when the block ends.
            using (DataSet elementPath = ds = this.configWizardFacade.GetConnPackConfig(connectivityPackPath))
            {
                // The version and DSN rows both come from the Element table.
                elementTable = ds.Tables["Element"];

                // A 64-bit process reads the 64-bit driver version and DSN entries. A 32-bit
                // process reads the plain ones.
                if (System.Environment.Is64BitProcess)
                {
                    memDbVersion = elementTable.Select("Name='64BitMemDbDriver.Version'");
                    dsnNameRows = elementTable.Select("Name='64BitDSN Name'");
                    Log.Write("64-Bit ODBC driver is being used for IED communication.", SeverityLevel.Information, this.nsoObject.Caption);
                }
                else
                {                    
                    memDbVersion = elementTable.Select("Name='MemDbDriver.Version'");
                    dsnNameRows = elementTable.Select("Name='DSN Name'");
                    Log.Write("32-Bit ODBC driver is being used for IED communication.", SeverityLevel.Information, this.nsoObject.Caption);
                }

                // If either element is missing, the field keeps its earlier value, which is empty
                // on first use.
                if (memDbVersion.Length != 0 && dsnNameRows.Length != 0)
                {
                    // Only the first matching row of each element is used.
                    string driverVersion = memDbVersion[0]["Value"].ToString();
                    string dsn = dsnNameRows[0]["Value"].ToString();
                    this.dSNMemdbVersion = dsn + "_" + driverVersion;
                }

                return dSNMemdbVersion;
            }
        }

        /// <summary>
        /// Removes an entry from the mediator's ConfigWizardPropertyList. MapOrderCodeToTypeData
        /// calls it before rebuilding its properties.
        /// </summary>
        private void DeleteFromPropertyList(string propertyName)
        {
            // Removing a name that is not present is a no-op.
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propertyName))
                {
                    this.associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Remove(propertyName);
                }
            }
        }
    }
}
