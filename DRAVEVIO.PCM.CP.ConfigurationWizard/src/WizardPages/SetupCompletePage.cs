/*
 * Runs the last page of an IED configuration wizard. On entering, it fills a read-only summary
 * (type, version, IP, order option) from the navigator object's data object and the wizard's
 * shared property list. On Finish it takes these steps in order: import the SCL description with
 * the IP patched in, copy description, serial number, family and series onto the data object,
 * connect to the configuration data server, rebuild housing, display and hardware modules from the
 * chosen options, add fixed optional slots and fixed function-block instances, store everything,
 * and hand database credentials and the DSN/driver string to the shared data helper. Fields set in
 * the Enter handler (nsoObject, wizard control, facade, culture) and by InitializeCDS (cds, ied,
 * typedata) are shared by the later steps, so Enter must run before Finish and InitializeCDS
 * before the hardware and instance steps. Cancel ends sessions and drops the data helper's
 * connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Classes;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Data.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.SCLHandlerCommon;
using DRAVEVIO.PCM.Tools.ACTInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using SCLCDSProject = DRAVEVIO.PCM.PCMInterfaces.Data.SCLDSInterfaces.ISCLDSProject;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    /// <summary>
    /// Wizard page control whose work happens in two event handlers: the page's Enter event and the
    /// wizard control's Finish and Cancel clicks. Every other method is a step called from the
    /// Finish handler.
    /// </summary>
    public class SetupCompletePage : CPUserControl
    {
        #region Private Members

        /// <summary>
        /// Looks up localized message texts by numeric id and culture name; every user message on
        /// this page goes through it.
        /// </summary>
        private NativeLangSupport langSupport = new NativeLangSupport();

        /// <summary>
        /// Facade built by the constructor from the subsystem factory; it reads single properties
        /// and file names out of the IED description file. It is a separate object from
        /// configWizardFacade.
        /// </summary>
        private ICPConfigWizardFacade cpConfigWizardFacade = null;

        private IPCMNavigatorStructureObject nsoObject = null;

        private IPCMConfigurationWizardControl associatedPCMWizardControl = null;

        /// <summary>
        /// Facade taken from the wizard mediator on each page entry; it drives transactions and
        /// sessions and reads FTP and connectivity-pack data.
        /// </summary>
        private ICPConfigWizardFacade configWizardFacade = null;

        /// <summary>
        /// Factory chosen from the five assembly details read in the constructor; it supplies both
        /// facades this class creates itself.
        /// </summary>
        private DRAVEVIO.PCM.CP.Core.Interfaces.ICPSubsystemFacadeFactory cpSubSystemFactory;
        private DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces.ICPConfigTypeDataFacade cpDAFacade;

        /// <summary>
        /// Type data of the IED. InitializeCDS sets it from the data server's type system, and
        /// InitializeDataHelper may replace it with data from the type-data broker.
        /// </summary>
        private DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSTypeData typedata = null;

        /// <summary>
        /// Colon-separated list of module entries from the property list. If any entry contains
        /// '*', the entries are read as "name*slotName*slotId"; otherwise they are plain module
        /// names.
        /// </summary>
        private string hardwareOption = string.Empty;

        /// <summary>
        /// Housing type name from the property list; an empty value means no housing is created.
        /// </summary>
        private string housingOption = string.Empty;

        /// <summary>
        /// Display type name from the property list; an empty value means no display is created.
        /// </summary>
        private string displayOption = string.Empty;

        /// <summary>
        /// DSN name and driver version joined as "dsn_version", filled by MemdbVersion; it keeps
        /// its old value when the rows are missing.
        /// </summary>
        private string dsnMemdbVersion = string.Empty;

        /// <summary>
        /// Becomes true only after an SCL import succeeds, so pressing Finish again does not import
        /// the same file twice.
        /// </summary>
        private bool isSClImportDone = false;

        /// <summary>
        /// Culture used for all localized messages; it is resolved from the navigator object the
        /// first time the page is entered and then kept.
        /// </summary>
        private string cultureName = string.Empty;

        /// <summary>
        /// Class and assembly details of the subsystem facade; the constructor reads indexes 0 to
        /// 4, so it needs at least five entries.
        /// </summary>
        private string[] assemblyInfo;

        /// <summary>
        /// Shared data helper for this IED, looked up by the "rootGuid$dsoGuid" key. Finish writes
        /// the user, password and FTP port into it, and Cancel ends its sessions.
        /// </summary>
        private DataHelper dataHelperObject;

        /// <summary>
        /// Configuration data server set by InitializeCDS; CreateFixedInstances uses it to read
        /// type data and to store the result.
        /// </summary>
        private IPCMConfigurationDataServer cds;

        /// <summary>
        /// Root IED object from the data server. Housing, display, modules and applications are
        /// created on it.
        /// </summary>
        private IIED ied;
        
        /// <summary>
        /// Path of the core-data description file, read again both before the SCL import and before
        /// the FTP data is fetched.
        /// </summary>
        private string iedDescriptionFilePath = string.Empty;

        private CommonHelper sharedMethods = new CommonHelper();

        /// <summary>
        /// Tool object passed to the data server's Store call as the origin of the stored change.
        /// </summary>
        private IPCMTool toolWizard;

        private string iedCaption = string.Empty;

        /// <summary>
        /// Localizer service fetched on Finish; its v2 interface, if present, is used to set the
        /// IED culture.
        /// </summary>
        private IIEDConfigurationLocalization configLocalizer = null;
        #endregion Private Members

        #region WizPages Constructor
        /// <summary>
        /// Builds the controls, then resolves the subsystem facade factory and the two facades that
        /// do not depend on the wizard mediator, which is only available once the page is entered.
        /// </summary>
        public SetupCompletePage()
        {
            InitializeComponent();
            this.assemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            this.cpSubSystemFactory = new SubSystemFacade().
                SelectSubSystemFacadeFactory(this.assemblyInfo[0],
                                                     this.assemblyInfo[1],
                                                     this.assemblyInfo[2],
                                                     this.assemblyInfo[3],
                                                     this.assemblyInfo[4]);
            // Type-data facade from the factory; the code shown here does not read it again.
            this.cpDAFacade = this.cpSubSystemFactory.GetConfigurationTYpeDataFacade();
            cpConfigWizardFacade = this.cpSubSystemFactory.GetConfigWizardFacade();
        }
        #endregion WizPages Constructor

        #region Component Designer generated code
        private Label labelSCPSecond;
        private System.Windows.Forms.TextBox textBoxSCPType;
        private Label labelSCPOrder;
        private Label labelSCPIP;
        private Label labelSCPVersion;
        private Label labelSCPType;
        private System.Windows.Forms.TextBox textBoxSCPOrder;
        private System.Windows.Forms.TextBox textBoxSCPIP;
        private System.Windows.Forms.TextBox textBoxSCPVersion;
        private Label labelSCPFirst;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;


        /// <summary>
        /// Designer layout: two labels above a four-row table, each row a label with a read-only
        /// single-border text box for type, version, IP and order option. It also wires the page's
        /// Enter event to associatedCPWizardPage_Enter.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupCompletePage));
            this.labelSCPFirst = new System.Windows.Forms.Label();
            this.labelSCPSecond = new System.Windows.Forms.Label();
            this.labelSCPType = new System.Windows.Forms.Label();
            this.labelSCPVersion = new System.Windows.Forms.Label();
            this.labelSCPIP = new System.Windows.Forms.Label();
            this.labelSCPOrder = new System.Windows.Forms.Label();
            this.textBoxSCPType = new System.Windows.Forms.TextBox();
            this.textBoxSCPVersion = new System.Windows.Forms.TextBox();
            this.textBoxSCPIP = new System.Windows.Forms.TextBox();
            this.textBoxSCPOrder = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.associatedCPWizardPage.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.AccessibleDescription = null;
            this.associatedCPWizardPage.AccessibleName = null;
            this.associatedCPWizardPage.BackgroundImage = null;
            this.associatedCPWizardPage.Controls.Add(this.tableLayoutPanel1);
            this.associatedCPWizardPage.Controls.Add(this.labelSCPSecond);
            this.associatedCPWizardPage.Controls.Add(this.labelSCPFirst);
            this.associatedCPWizardPage.Font = null;
            this.associatedCPWizardPage.PageInternalName = PageInternalNameEnum.SetupCompletePage;
            this.associatedCPWizardPage.Enter += new EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // labelSCPFirst
            // 
            resources.ApplyResources(this.labelSCPFirst, "labelSCPFirst");
            this.labelSCPFirst.AccessibleDescription = null;
            this.labelSCPFirst.AccessibleName = null;
            this.labelSCPFirst.Font = null;
            this.labelSCPFirst.Name = "labelSCPFirst";
            // 
            // labelSCPSecond
            // 
            resources.ApplyResources(this.labelSCPSecond, "labelSCPSecond");
            this.labelSCPSecond.AccessibleDescription = null;
            this.labelSCPSecond.AccessibleName = null;
            this.labelSCPSecond.Font = null;
            this.labelSCPSecond.Name = "labelSCPSecond";
            // 
            // labelSCPType
            // 
            resources.ApplyResources(this.labelSCPType, "labelSCPType");
            this.labelSCPType.AccessibleDescription = null;
            this.labelSCPType.AccessibleName = null;
            this.labelSCPType.Font = null;
            this.labelSCPType.Name = "labelSCPType";
            // 
            // labelSCPVersion
            // 
            resources.ApplyResources(this.labelSCPVersion, "labelSCPVersion");
            this.labelSCPVersion.AccessibleDescription = null;
            this.labelSCPVersion.AccessibleName = null;
            this.labelSCPVersion.Font = null;
            this.labelSCPVersion.Name = "labelSCPVersion";
            // 
            // labelSCPIP
            // 
            resources.ApplyResources(this.labelSCPIP, "labelSCPIP");
            this.labelSCPIP.AccessibleDescription = null;
            this.labelSCPIP.AccessibleName = null;
            this.labelSCPIP.Font = null;
            this.labelSCPIP.Name = "labelSCPIP";
            // 
            // labelSCPOrder
            // 
            resources.ApplyResources(this.labelSCPOrder, "labelSCPOrder");
            this.labelSCPOrder.AccessibleDescription = null;
            this.labelSCPOrder.AccessibleName = null;
            this.labelSCPOrder.Font = null;
            this.labelSCPOrder.Name = "labelSCPOrder";
            // 
            // textBoxSCPType
            // 
            resources.ApplyResources(this.textBoxSCPType, "textBoxSCPType");
            this.textBoxSCPType.AccessibleDescription = null;
            this.textBoxSCPType.AccessibleName = null;
            this.textBoxSCPType.BackgroundImage = null;
            this.textBoxSCPType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSCPType.Font = null;
            this.textBoxSCPType.Name = "textBoxSCPType";
            this.textBoxSCPType.ReadOnly = true;
            // 
            // textBoxSCPVersion
            // 
            resources.ApplyResources(this.textBoxSCPVersion, "textBoxSCPVersion");
            this.textBoxSCPVersion.AccessibleDescription = null;
            this.textBoxSCPVersion.AccessibleName = null;
            this.textBoxSCPVersion.BackgroundImage = null;
            this.textBoxSCPVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSCPVersion.Font = null;
            this.textBoxSCPVersion.Name = "textBoxSCPVersion";
            this.textBoxSCPVersion.ReadOnly = true;
            // 
            // textBoxSCPIP
            // 
            resources.ApplyResources(this.textBoxSCPIP, "textBoxSCPIP");
            this.textBoxSCPIP.AccessibleDescription = null;
            this.textBoxSCPIP.AccessibleName = null;
            this.textBoxSCPIP.BackgroundImage = null;
            this.textBoxSCPIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSCPIP.Font = null;
            this.textBoxSCPIP.Name = "textBoxSCPIP";
            this.textBoxSCPIP.ReadOnly = true;
            // 
            // textBoxSCPOrder
            // 
            resources.ApplyResources(this.textBoxSCPOrder, "textBoxSCPOrder");
            this.textBoxSCPOrder.AccessibleDescription = null;
            this.textBoxSCPOrder.AccessibleName = null;
            this.textBoxSCPOrder.BackgroundImage = null;
            this.textBoxSCPOrder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSCPOrder.Font = null;
            this.textBoxSCPOrder.Name = "textBoxSCPOrder";
            this.textBoxSCPOrder.ReadOnly = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.textBoxSCPType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelSCPOrder, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSCPOrder, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelSCPType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSCPIP, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelSCPIP, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSCPVersion, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelSCPVersion, 0, 1);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SetupCompletePage
            // 
            resources.ApplyResources(this, "$this");
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "SetupCompletePage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Private Methods

        //----------------------------------------------------------------------------
        /// <summary>
        /// Shows the summary of the configured IED when the page is entered.
        /// </summary>
        /// <param name="sender">The wizard page.</param>
        /// <param name="e">Event arguments.</param>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            // Collects the mediator's facade, navigator object and wizard control here rather than
            // in the constructor; the Finish and Cancel handlers depend on these fields.
            this.configWizardFacade = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;

            this.nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
            this.iedCaption = this.nsoObject.Caption;
            this.associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;

            IPCMConfigurationWizardControl tempControl = this.associatedPCMWizardControl;
            // Finish and Cancel are handled on the shared wizard control, so this page reacts to
            // those buttons once it has been entered.
            tempControl.FinishClick += this.wizardControl_FinishClick;
            tempControl.CancelClick += this.wizardControl_CancelClick;

            // The culture is looked up only the first time; later entries reuse the cached name.
            if (string.IsNullOrEmpty(cultureName))
            {
                cultureName = this.langSupport.GetCurrentCulture(this.nsoObject);
            }

            this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog.Size = new System.Drawing.Size(440, 450);

            // Cancels any open transaction before showing the summary. Back and Next are hidden
            // and Finish is shown, so the user can only finish or cancel from here.
            configWizardFacade.CancelTransaction();
            this.associatedPCMWizardControl.EnableBackButton = Crownwood.DotNetMagic.Controls.Status.Hide;
            this.associatedPCMWizardControl.ShowNextButton = Crownwood.DotNetMagic.Controls.Status.Hide;
            this.associatedPCMWizardControl.ShowFinishButton = Crownwood.DotNetMagic.Controls.Status.Show;            

            // Each summary value that cannot be found leaves its text box unchanged and sets Next
            // to Hide.
            if (nsoObject.Dso.HasProperty("IP"))
            {
                this.textBoxSCPIP.Text = nsoObject.Dso.GetPropertyValue("IP").ToString();
            }
            else
            {
                associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Hide;
            }

            //Display Type
            if (nsoObject.Dso.HasProperty("Name"))
            {
                this.textBoxSCPType.Text = nsoObject.Dso.GetPropertyValue("Name").ToString();
            }
            else
            {
                associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Hide;
            }

            //Version
            if (nsoObject.Dso.HasProperty("TerminalVersion") && nsoObject.Dso.HasProperty("IEDRevision"))
            {
                if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("ProductVersion"))
                {
                    this.textBoxSCPVersion.Text = this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["ProductVersion"].ToString();
                }
            }
            else
            {
                associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Hide;
            }

            //Order
            if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("OrderOption"))
            {
                this.textBoxSCPOrder.Text = this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["OrderOption"].ToString();
            }
            else
            {
                associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Hide;
            }

            // Points the wizard's help at this page's topic, but only when the kernel has a help
            // file name.
            if (this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
            {
                this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.COMPLETE.html");
            }           
        }

        /// <summary>
        /// Runs the whole configuration build. The first failure at any step is caught once here:
        /// it is logged, a localized error message is shown, and the IED object is deleted from the
        /// open structure windows. The cursor is reset in every case.
        /// </summary>
        private void wizardControl_FinishClick(object sender, EventArgs e)
        {
            string dBUser = string.Empty;
            string dBPassword = string.Empty;
            string fTPPort = string.Empty;
            try
            {
                // Finish and Cancel are set to Hide first, so the buttons cannot be used again
                // while the long build runs.
                associatedPCMWizardControl.EnableFinishButton = Crownwood.DotNetMagic.Controls.Status.Hide;
                associatedPCMWizardControl.EnableCancelButton = Crownwood.DotNetMagic.Controls.Status.Hide;

                // The import runs again only if no earlier import succeeded. An import failure is
                // reported inside ImportSCLFIle and does not stop this handler.
                if (!isSClImportDone)
                {
                    ImportSCLFIle();
                }

                configLocalizer = nsoObject.Kernel.GetServiceTool("Localizer") as IIEDConfigurationLocalization;

                // Looks for the v2 localizer interface by name, ignoring case; the culture is set
                // only when the service implements it.
                var v2Type = configLocalizer.GetType().GetInterface("IIEDConfigurationLocalization_v2", true);
                if (v2Type != null && v2Type.Name.Equals("IIEDConfigurationLocalization_v2", StringComparison.InvariantCultureIgnoreCase))
                {
                    //1.4 IED culture V2 changes
                    SetCurrentIEDCulture();
                }

                // Cancels the transaction again before the property changes and the data-server
                // work below.
                configWizardFacade.CancelTransaction();

                // The session is ended only when the flag exists and parses as false. Text that is
                // not a boolean makes Convert.ToBoolean throw, and the catch below handles it.
                if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("isIEDCommandSupported"))
                {
                    if (!(Convert.ToBoolean(this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString())))
                    {
                        configWizardFacade.EndSession();
                        Log.Write("Session management ended", SeverityLevel.Debug);
                    }
                }

                //logiefille get attribute for the "Description"
                var miniICDFile = this.sharedMethods.GetLocation(this.nsoObject, CPFileType.CoreData);
                var resourceFile = this.sharedMethods.GetResourceFile(this.nsoObject);
                var resourceLoc = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Path.GetDirectoryName(resourceFile));
                // Looks up the description text by its string id in the IED's resource file. If
                // there is no localized text, the raw description from the file is stored instead.
                if (nsoObject.Dso.HasProperty("Description"))
                {
                    var description = this.cpConfigWizardFacade.GetProperty(miniICDFile, "Description");
                    var descriptionId = this.cpConfigWizardFacade.GetProperty(miniICDFile, "DescStrId");
                    var resourceString = resourceLoc.GetResourceString(descriptionId);
                    if (string.IsNullOrEmpty(resourceString))
                    {
                        resourceString = description;
                    }

                    nsoObject.Dso.SetPropertyValue("Description", resourceString);
                }

                // The serial number is copied only when the data object has the property and the
                // property list holds a non-empty value.
                if (nsoObject.Dso.HasProperty("IEDSerialNumber"))
                {
                    // Fix for a non-fixed selection from the Product Browser.
                    if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("IEDSerialNumber"))
                    {
                        var iedserialNumber = this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["IEDSerialNumber"].ToString();
                        if (!string.IsNullOrEmpty(iedserialNumber))
                        {
                            nsoObject.Dso.SetPropertyValue("IEDSerialNumber", iedserialNumber);
                        }
                    }
                }

                //logiefille get attribute for the "Family"
                if (nsoObject.Dso.HasProperty("Family"))
                {
                    var family = this.cpConfigWizardFacade.GetProperty(miniICDFile, "Family");
                    nsoObject.Dso.SetPropertyValue("Family", family);
                }

                //logiefille get attribute for the "IEDSeries"
                if (nsoObject.Dso.HasProperty("IEDSeries"))
                {
                    var series = this.cpConfigWizardFacade.GetProperty(miniICDFile, "Series");
                    nsoObject.Dso.SetPropertyValue("IEDSeries", series);
                }

                // The wait cursor stays on through the data-server work below; the finally block
                // puts it back.
                Cursor.Current = Cursors.WaitCursor;
                associatedPCMWizardControl.EnableFinishButton = Crownwood.DotNetMagic.Controls.Status.Hide;

                // Opens the data server without reloading type data. A missing type system leads
                // to the throw in the else branch, which the catch of this same method handles.
                if (InitializeCDS(false))
                {
                    // Copies the three option strings into fields, because CreateHardware and its
                    // helpers read them there. A missing key keeps the previous or empty value,
                    // which skips that part.
                    if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("HousingOption"))
                    {
                        this.housingOption = this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["HousingOption"].ToString();
                    }

                    if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("DisplayOption"))
                    {
                        this.displayOption = this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["DisplayOption"].ToString();
                    }

                    if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("HardwareOption"))
                    {
                        this.hardwareOption = this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["HardwareOption"].ToString();
                    }

                    // Hardware from the options must exist before CreateFixedHWSlotFromRule runs,
                    // since that step skips slots whose id is already used by a created module.
                    this.CreateHardware();
                    this.CreateFixedHWSlotFromRule();

                    // The data helper is resolved here because the credentials and port are
                    // written into it a few lines below.
                    this.InitializeDataHelper();
                    this.CreateFixedInstances();

                    this.iedDescriptionFilePath = this.sharedMethods.GetLocation(this.nsoObject, CPFileType.CoreData);
                    DataSet connectivityPackDataSet = this.configWizardFacade.GetFTPData(this.iedDescriptionFilePath);
                    // Only the first FTPInfo row is used. If the table or the row is missing, an
                    // exception is thrown and the catch handles it.
                    DataRow ftpinfoRow = connectivityPackDataSet.Tables["FTPInfo"].Rows[0];
                    // The user id and password are stored encrypted in the description file and
                    // decrypted before they go to the data helper.
                    dBUser = this.sharedMethods.Decrypt(ftpinfoRow["UserId"].ToString(), "UID");
                    dBPassword = this.sharedMethods.Decrypt(ftpinfoRow["Password"].ToString(), "PWD");
                    fTPPort = ftpinfoRow["Port"].ToString();

                    this.dsnMemdbVersion = MemdbVersion();
                    this.dataHelperObject.Uid = dBUser;
                    this.dataHelperObject.Pwd = dBPassword;
                    // The port must be numeric text; anything else throws and is handled by the
                    // catch.
                    this.dataHelperObject.FTPPort = Convert.ToInt32(fTPPort);

                }
                else
                {
                    throw new Exception(this.langSupport.GetMessages("900775", this.cultureName));
                }
            }
            catch (Exception exe)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(exe.Message, SeverityLevel.Error, this.nsoObject.Caption);
                new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(this.langSupport.GetMessages("900775", this.cultureName),
                        DRAVEVIO.PCM.Utility.Logging.Category.Exception,
                        string.Empty,
                        this.nsoObject.Caption);

                // On any failure the half-configured object is removed from the open structure
                // windows, so the user does not keep a partly built IED open.
                this.nsoObject.Kernel.Navigator.GetStructure(DataStructureType.OpenStructureWindows).DeleteObject(this.nsoObject);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Get Memdb version
        /// </summary>
        /// <returns>ReturnsdsnMemdbVersion</returns>
        private string MemdbVersion()
        {
            DataSet dataSet = new DataSet();
            try
            {
                DataRow[] memdbDriverVersion = null;
                DataRow[] memdbDsnName = null;
                string connectivityFilePath = string.Empty;
                connectivityFilePath = this.AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(this.nsoObject, CPFileType.ConnPackConfigFile);

                dataSet = this.configWizardFacade.GetConnPackConfig(connectivityFilePath);
                DataTable dataTable = dataSet.Tables["Element"];
                // Selects rows by the exact Name column; only the first matching row of each name
                // is used.
                if (System.Environment.Is64BitProcess)
                {
                    memdbDriverVersion = dataTable.Select("Name='64BitMemDbDriver.Version'");
                    memdbDsnName = dataTable.Select("Name='64BitDSN Name'");
                    Log.Write("64-Bit ODBC driver is being used for IED communication.", SeverityLevel.Debug, this.nsoObject.Caption);
                }
                else
                {
                    memdbDriverVersion = dataTable.Select("Name='MemDbDriver.Version'");
                    memdbDsnName = dataTable.Select("Name='DSN Name'");
                    Log.Write("32-Bit ODBC driver is being used for IED communication.", SeverityLevel.Debug, this.nsoObject.Caption);
                }

                if (memdbDriverVersion.Length != 0 && memdbDsnName.Length != 0)
                {
                    string memdbDriverVersionValue = memdbDriverVersion[0]["Value"].ToString();
                    string memdbDsnNameValue = memdbDsnName[0]["Value"].ToString();
                    this.dsnMemdbVersion = memdbDsnNameValue + "_" + memdbDriverVersionValue;
                }
            }
            finally
            {
                dataSet.Dispose();
            }

            return this.dsnMemdbVersion;
        }

        /// <summary>
        /// Copies the IED's MiniICD file from the symbol folder to a temp folder, writes the
        /// wizard's IP into the copy and imports it through the SCL data server. The original file
        /// is never changed, and the temp folder is deleted afterwards in every case.
        /// </summary>
        private void ImportSCLFIle()
        {
            string ip = string.Empty;
            string outputICDFilePath = string.Empty;
            string miniICDFile = string.Empty;
            string tempFolder = string.Empty;

            if (this.nsoObject.Dso.HasProperty("IP"))
            {
                ip = this.nsoObject.Dso.GetPropertyValue("IP").ToString();
            }

            ////Get Locaiton from nso.Dso
            IPCMSCLDSExportImport sclService = (IPCMSCLDSExportImport)this.nsoObject.Kernel.GetServiceTool("SCLDataServer");

            if (sclService == null)
            {
                MessageBox.Show(this.langSupport.GetMessages("100205", this.cultureName));
                return;
            }

            SCLImportOptions options;

            try
            {
                ////Setting iedDescriptionFileLocation
                this.iedDescriptionFilePath = this.sharedMethods.GetLocation(this.nsoObject, CPFileType.CoreData);
                
                string iedFileName = string.Empty;

                ////Setting miniICDfile
                iedFileName = this.cpConfigWizardFacade.GetFileName(this.iedDescriptionFilePath, "Release.MiniICDFile");
                var iedRootPath = this.sharedMethods.GetLocation(this.nsoObject, CPFileType.Symbol);
                outputICDFilePath = iedRootPath + Path.DirectorySeparatorChar + iedFileName;
                options = new SCLImportOptions((enumImportType)1, (enumTechKeyDesignation)1, (enumObjectTypeHandling)0, string.Empty, false, false);
                ////Copy the IED Description File to Temp folder

                tempFolder = this.sharedMethods.GetTempFolder();
                miniICDFile = tempFolder + Path.DirectorySeparatorChar + iedFileName;
                // Overwrites any older copy in the temp folder. Setting the attributes to Normal
                // clears flags such as read-only that came with the source file, so the IP patch
                // can save the copy.
                File.Copy(outputICDFilePath, miniICDFile, true);
                File.SetAttributes(miniICDFile, FileAttributes.Normal);

                if (!string.IsNullOrEmpty(miniICDFile))
                {
                    // Without an IP on the data object, the copy is imported unchanged.
                    if (!string.IsNullOrEmpty(ip))
                    {
                        this.FindNodeAndReplaceIP(miniICDFile, ip);
                    }

                    sclService.ImportSCL(this.nsoObject, miniICDFile, options);
                }

                // Set only after a successful import. On failure the error is logged (in en-US,
                // with the inner exception) and shown in the user's culture, but not rethrown, so
                // Finish goes on.
                this.isSClImportDone = true;
            }
            catch (Exception exe)
            {
                Log.Write(exe.Message, SeverityLevel.Error, this.nsoObject.Caption);
                Log.Write(this.langSupport.GetMessages("100206", "en-US") + exe.InnerException, SeverityLevel.Error, this.nsoObject.Caption);
                new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(this.langSupport.GetMessages("100206", this.cultureName),
                        DRAVEVIO.PCM.Utility.Logging.Category.Information,
                        string.Empty,
                        this.nsoObject.Caption);
            }
            finally
            {
                this.sharedMethods.DeleteTempFolder(tempFolder);
            }
        }

        /// <summary>
        /// Replaces the XML node IP address
        /// </summary>
        /// <param name="miniicd">Mini ICD file</param>
        /// <param name="ipadr">IP address</param>
        /// <returns>Retun True, if the IP address is replaced successfully</returns>
        private bool FindNodeAndReplaceIP(string miniicd, string ipadr)
        {
            bool success = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(miniicd);
                XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
                // XPath 1.0 cannot match elements in a default namespace without a prefix, so the
                // SCL namespace is bound to the prefix DefaultNS for the query below.
                ns.AddNamespace("DefaultNS", "http://www.iec.ch/61850/2003/SCL");

                XmlNode node = xmlDoc.DocumentElement.SelectSingleNode("//DefaultNS:Communication/DefaultNS:SubNetwork/DefaultNS:ConnectedAP/DefaultNS:Address/DefaultNS:P[@type='IP']", ns);
                if (node != null)
                {
                    node.InnerText = ipadr;
                }

                xmlDoc.Save(miniicd);
                success = true;
            }
            catch (Exception exe)
            {
                Log.Write(exe.Message, SeverityLevel.Error, this.nsoObject.Caption);
                new DRAVEVIO.PCM.Utility.Exceptions.PCMToolException(exe.Message,
                    DRAVEVIO.PCM.Utility.Logging.Category.Exception);
            }

            return success;
        }

        /// <summary>
        /// Fetches the data server, its type system for this IED, the type data and the root IED
        /// object, and subscribes ResyncControlMethod to the server's resync event. The result is
        /// false when no type system exists, and cds, typedata and ied are then left as they were.
        /// Type data is reloaded through the v2 interface only when asked; Finish passes false.
        /// </summary>
        private bool InitializeCDS(bool isReloadTypeData)
        {
            bool bSuccess = false;

            if (isReloadTypeData)
            {
                IPCMConfigurationDataServer_v2 cds_v2 = this.nsoObject.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer_v2;
                cds_v2.ReLoadTypeData(this.nsoObject);
            }

            this.cds = this.nsoObject.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
            ICDSTypeSystem cdsts = this.cds.GetCDSTypeSystem(this.nsoObject);
            if(cdsts != null)
            {
                this.typedata = cdsts.TypeData;
                this.ied = this.cds.GetRootIEDObject(this.nsoObject);

                // A new subscription is added on every successful call.
                this.cds.CDSResyncControlsEvent += this.ResyncControlMethod;
                bSuccess = true;
            }

            return bSuccess;
        }
               

        /// <summary>
        /// Rebuilds the IED's physical setup from the options. It first removes existing modules,
        /// housing and display. It then creates the housing and display whose type names match the
        /// options exactly, warns when there is no display or no housing, and creates modules by
        /// one of two option formats. Exceptions are logged and rethrown to Finish.
        /// </summary>
        private bool CreateHardware()
        {
            bool bStatus = false;

            try
            {
                // Clearing first means pressing Finish again rebuilds the setup from the current
                // options rather than adding to an old setup.
                if (this.ied.Housing != null)
                {
                    foreach (IHardwareModule hwTemp in this.ied.Housing.HardwareModules)
                    {
                        this.ied.Housing.RemoveHardwareModule(hwTemp);
                    }

                    this.ied.RemoveHousing(this.ied.Housing);
                }

                if (this.ied.LHMIDisplay != null)
                {
                    this.ied.RemoveDisplay();
                }

                // Takes the first housing type whose name equals the option, case-sensitively. An
                // unmatched name leaves the IED without a housing, which leads to the warning
                // further down.
                if (this.housingOption != string.Empty && this.ied.Housing == null)
                {
                    foreach (IHousingType housingType in this.typedata.HousingTypes.Values)
                    {
                        if (housingType.Name.Equals(this.housingOption))
                        {
                            this.ied.CreateHousing(housingType);
                            break;
                        }
                    }
                }

                if (this.displayOption != string.Empty && this.ied.LHMIDisplay == null)
                {
                    foreach (IDisplayType displayType in this.typedata.DisplayTypes.Values)
                    {
                        if (displayType.Name.Equals(this.displayOption))
                        {
                            this.ied.CreateDisplay(displayType);
                            break;
                        }
                    }
                }

                // The "no display" check runs only when the v3 display type interface can be
                // found; otherwise only a missing display counts.
                bool isNoDisplay = false;
                if (this.sharedMethods.FindPCMInterface("IDisplayType_v3", "DRAVEVIO.PCM.PCMInterfaces.Data.CDSInterfaces"))
                {
                    isNoDisplay = this.GetNoDisplayStatus(true);
                }

                // The non-short-circuit | evaluates both operands; GetNoDisplayStatus handles a
                // null display itself. Either case marks display information as unavailable and
                // shows two warnings.
                if (this.ied.LHMIDisplay == null | isNoDisplay)
                {
                    this.nsoObject.Dso.SetPropertyValue("DisplayInfoAvailable", false);
                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(
                        this.langSupport.GetMessages("100459", this.cultureName),
                        DRAVEVIO.PCM.Utility.Logging.Category.Warning,
                        string.Empty,
                        this.nsoObject.Caption);

                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(
                        this.langSupport.GetMessages("100456", this.cultureName),
                        DRAVEVIO.PCM.Utility.Logging.Category.Warning,
                        string.Empty,
                        this.nsoObject.Caption);
                }

                if (this.ied.Housing != null)
                {
                    if (this.hardwareOption != string.Empty)
                    {
                        // A '*' anywhere in the option string switches all entries to the
                        // "name*slotName*slotId" format.
                        if (this.hardwareOption.Contains("*"))
                        {
                            this.CreateHWModuleHavingSlotNo(this.ied.Housing, this.typedata);
                        }
                        else
                        {
                            this.CreateHWModuleNotHavingSlotNo(this.ied.Housing, this.typedata);
                        }
                    }
                    else
                    {
                        Log.Write("Hardware Modules will not be created", SeverityLevel.Debug, this.nsoObject.Caption);
                    }
                }
                else
                {
                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(
                        this.langSupport.GetMessages("100458", this.cultureName),
                        DRAVEVIO.PCM.Utility.Logging.Category.Warning,
                        string.Empty,
                        this.nsoObject.Caption);
                }

                bStatus = true;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, this.nsoObject.Caption);
                throw;
            }

            return bStatus;
        }

        /// <summary>
        /// Create hardware without slotNo
        /// </summary>
        /// <param name="currentHousing">IHousing</param>
        /// <param name="typeData">IPCMCDSTypeData</param>
        private void CreateHWModuleNotHavingSlotNo(IHousing currentHousing, IPCMCDSTypeData typeData)
        {
            SortedDictionary<int, string> hardwareModulesListPerPos = new SortedDictionary<int, string>();
            ISlotConfigurationDescriptor[] hardwareSlots = (ISlotConfigurationDescriptor[])currentHousing.GetTypeDescriptor().ValidHousingConfigurations.ToArray(typeof(ISlotConfigurationDescriptor));

            // we look in the hardware option list, all the possible hw module and store it in the dictionary
            foreach (ISlotConfigurationDescriptor slot in hardwareSlots)
            {
                foreach (IHardwareModuleType hardwareModuleType in typeData.HardwareModuleTypes.Values)
                {
                    if (slot.HwModuleType.Equals(hardwareModuleType.Type))
                    {
                        // The option string is split and compared entry by entry, so only exact,
                        // case-sensitive module names count.
                        if (Array.IndexOf(this.hardwareOption.Split(':'), hardwareModuleType.Name) >= 0)
                        {
                            if (!hardwareModulesListPerPos.ContainsKey(slot.Position))
                            {
                                hardwareModulesListPerPos.Add(slot.Position, hardwareModuleType.Name + "," + slot.Name + "," + slot.InternalTypeName);
                            }
                            else
                            {
                                // A second fitting module type at the same position is appended,
                                // e.g. "A,S1,3" becomes "A,S1,3:B,S1,3".
                                hardwareModulesListPerPos[slot.Position] = hardwareModulesListPerPos[slot.Position] + ":" + hardwareModuleType.Name + "," + slot.Name + "," + slot.InternalTypeName;
                            }
                        }
                    }
                }
            }

            Hashtable priorityHWModulelist = new Hashtable();

            try
            {
                string iedDescriptionFile = this.sharedMethods.GetLocation(nsoObject, CPFileType.VarientList);
                // Reads Name/Priority pairs from the variant list. A missing list or a duplicate
                // name is only logged; the pairs read before the error are kept.
                DataSet dsModulePriorityList = this.configWizardFacade.GetInnerXML(iedDescriptionFile, "VarientList//HardwarePriorities");
                foreach (DataRow dr in dsModulePriorityList.Tables["HardwarePriority"].Rows)
                {
                    priorityHWModulelist.Add(dr["Name"], dr["Priority"]);
                }
            }
            catch (Exception exe)
            {
                Log.Write("Cannot find the hardware priority", SeverityLevel.Info);
                Log.Write(exe, SeverityLevel.Info);
            }

            SortedDictionary<int, string> slotHardwareModules = new SortedDictionary<int, string>();
            foreach (int position in hardwareModulesListPerPos.Keys)
            {
                string hardwareInfo = hardwareModulesListPerPos[position];
                // Only positions with more than one candidate are reordered; a single candidate is
                // kept as it is.
                if (hardwareInfo.Split(':').Length > 1)
                {
                    ////temp list to store the values sorted according to the priority
                    SortedList<int, string> priorityHWModulelistPerPosition = new SortedList<int, string>();

                    ////temp list to store the modules not having the priorty specified
                    string noPriorityHwModulePerPositoin = string.Empty;

                    foreach (string hwInfo in hardwareInfo.Split(':'))
                    {
                        string[] actualHardwareinfo = hwInfo.Split(',');
                        string hwName = actualHardwareinfo[0];
                        string hwLongName = actualHardwareinfo[1];
                        string internalTypeName = actualHardwareinfo[2];

                        ////check if the priorityHWModulelist "case sensitive" contains the specific module earlier retrived from the option.
                        if (priorityHWModulelist.ContainsKey(hwName))
                        {
                            // The SortedList orders candidates by ascending priority number. Two
                            // candidates with the same priority at one position make Add throw,
                            // and the exception ends the Finish step.
                            priorityHWModulelistPerPosition.Add(Convert.ToInt32(priorityHWModulelist[hwName]), hwInfo);
                        }
                        else
                        {
                            ////if the specified hw module is not available in the priorityHWModulelist.
                            noPriorityHwModulePerPositoin = noPriorityHwModulePerPositoin + hwInfo + ":";
                        }
                    }

                    hardwareInfo = string.Empty;
                    foreach (KeyValuePair<int, string> kvp in priorityHWModulelistPerPosition)
                    {
                        hardwareInfo = hardwareInfo + kvp.Value + ":";
                    }

                    // Candidates without a priority keep their original order after all
                    // prioritized ones. For example, with B at priority 1, A without priority and
                    // C at priority 2, "A:B:C" becomes "B:C:A".
                    hardwareInfo = hardwareInfo + noPriorityHwModulePerPositoin;
                    hardwareInfo = hardwareInfo.TrimEnd(':');
                }

                ////adding the hardware info including the priority to the dictionary, if the hw info is not available make it as string.empty;
                slotHardwareModules.Add(position, hardwareInfo);
            }

            // Working copy of the options. Each module placed removes one occurrence of its name,
            // so an option listed twice can fill two positions.
            string hardwareOptions = this.hardwareOption;
            
            //// for one slot position we have to take the module with highest priority of all available.
            foreach (int position in slotHardwareModules.Keys)
            {
                foreach (string hwDetails in slotHardwareModules[position].ToString().Split(':'))
                {
                    bool success = false;
                    string[] actualHardwareinfo = hwDetails.Split(',');
                    string hwName = actualHardwareinfo[0];
                    string hwLongName = actualHardwareinfo[1];
                    string internalTypeName = actualHardwareinfo[2];

                    // The option string is compared entry by entry, so a short module name does
                    // not match inside a longer one in the option string.
                    if (Array.IndexOf(hardwareOptions.Split(':'), hwName) >= 0)    
                    {
                        foreach (IHardwareModuleType hardwareModuleType in typeData.HardwareModuleTypes.Values)
                        {
                            if (hwName.Equals(hardwareModuleType.Name))
                            {
                                IHardwareModule newhardware = currentHousing.CreateHardwareModule(hardwareModuleType);
                                // The slot id is the slot's internal type name, which must be
                                // numeric text or Convert throws.
                                newhardware.SlotIdentifier = Convert.ToInt32(internalTypeName);

                                // Fix for module names that were not case sensitive.
                                newhardware.ModuleIdentifier = hardwareModuleType.Name + " " + internalTypeName;
                                // The module keeps the plain variant name only when the slot name
                                // equals it; otherwise the slot id is appended, e.g. variant "X"
                                // in slot 5 becomes "X_5".
                                if (hwLongName == hardwareModuleType.VariantName)
                                {
                                    newhardware.Name = hardwareModuleType.VariantName;
                                }
                                else
                                {
                                    newhardware.Name = hardwareModuleType.VariantName + "_" + internalTypeName;
                                }

                                List<string> remainingOptions = new List<string>(hardwareOptions.Split(':'));
                                remainingOptions.Remove(hwName);
                                hardwareOptions = string.Join(":", remainingOptions.ToArray());
                                success = true;
                                break;
                            }
                        }

                        if (success)
                        {
                            break;
                        }
                    }

                    // At most one module is created per position; the first candidate still
                    // available wins.
                    if (success)
                    {
                        break;
                    }
                }
            }            

            string notAvailableHW = string.Empty;
            // Whatever is left in the options could not be placed. The names are joined with
            // commas, shown as an error message and logged.
            foreach (string name in hardwareOptions.Split(new Char[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                notAvailableHW = notAvailableHW + name + ",";
            }

            notAvailableHW = notAvailableHW.Trim(',');
            if (notAvailableHW != string.Empty)
            {
                new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(notAvailableHW + " " + this.langSupport.GetMessages("900766", this.cultureName),
                       DRAVEVIO.PCM.Utility.Logging.Category.Exception);

                Log.Write((notAvailableHW + " hardware(s) cannot be created!. No proper slots available"), SeverityLevel.Error, this.nsoObject.Caption);
            }
        }

        /// <summary>
        ///  Create hardware having slotNo
        /// </summary>
        /// <param name="currentHousing">IHousing</param>
        /// <param name="typeData">IPCMCDSTypeData</param>
        private void CreateHWModuleHavingSlotNo(IHousing currentHousing, IPCMCDSTypeData typeData)
        {
            foreach (string option in this.hardwareOption.Split(':'))
            {
                IHardwareModuleType newType = null;
                string[] hwTypeinfo = option.Split('*');
                foreach (IHardwareModuleType hardwareModuleType in typeData.HardwareModuleTypes.Values)
                {
                    if (hardwareModuleType.Name == hwTypeinfo[0])
                    {
                        newType = hardwareModuleType;
                        break;
                    }
                }

                if (newType != null)
                {
                    IHardwareModule newhardware = currentHousing.CreateHardwareModule(newType);
                    newhardware.SlotIdentifier = Convert.ToInt32(hwTypeinfo[2]);
                    newhardware.ModuleIdentifier = newType.Name + " " + hwTypeinfo[2];

                    if (hwTypeinfo[1] == newType.VariantName)
                    {
                        newhardware.Name = newType.VariantName;
                    }
                    else
                    {
                        newhardware.Name = newType.VariantName + "_" + hwTypeinfo[2];
                    }
                }
            }
        }

        /// <summary>
        /// Creates the fixed hardware.
        /// </summary>
        /// <returns>Returns the status of fixed module creatiion</returns>
        private bool CreateFixedHWSlotFromRule()
        {
            bool success = true;
            Hashtable hwNames = new Hashtable();

            if (this.ied.Housing != null)
            {
                ISlotConfigurationDescriptor[] hardwareSlots = (ISlotConfigurationDescriptor[])this.ied.Housing.GetTypeDescriptor().ValidHousingConfigurations.ToArray(typeof(ISlotConfigurationDescriptor));
                for (int index = 0; index < hardwareSlots.Length; index++)
                {
                    // Reset for each slot, so a slot found occupied does not block the slots after
                    // it.
                    success = true;
                    if (hardwareSlots[index].HasFixedPosition && hardwareSlots[index].IsOptional)
                    {
                        foreach (IHardwareModuleType hardwareModuleType in this.typedata.HardwareModuleTypes.Values)
                        {
                            if (hardwareModuleType.Type.Equals(hardwareSlots[index].HwModuleType))
                            {
                                foreach (IHardwareModule hardwareModuleCreatedExisting in this.ied.Housing.HardwareModules)
                                {
                                    ////check if already created
                                    if (hardwareModuleCreatedExisting.SlotIdentifier == Convert.ToInt32(hardwareSlots[index].InternalTypeName))
                                    {
                                        success = false;
                                        break;
                                    }
                                }

                                if (success)
                                {
                                    IHardwareModule hardware = this.ied.Housing.CreateHardwareModule(hardwareModuleType);
                                    hardware.SlotIdentifier = Convert.ToInt32(hardwareSlots[index].InternalTypeName);

                                    hardware.ModuleIdentifier = hardwareModuleType.Name + " " + hardwareSlots[index].InternalTypeName;
                                    if (hardwareSlots[index].Name == hardwareModuleType.VariantName)
                                    {
                                        hardware.Name = hardwareModuleType.VariantName;
                                    }
                                    else
                                    {
                                        hardware.Name = hardwareModuleType.VariantName + "_" + hardwareSlots[index].InternalTypeName;
                                    }

                                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(
                                        hardware.Name + " (" + hardwareModuleType.Name + ") " + this.langSupport.GetMessages("100462", this.cultureName),
                                        DRAVEVIO.PCM.Utility.Logging.Category.Information,
                                        string.Empty,
                                        this.nsoObject.Caption);
                                }

                                // Only the first matching module type is considered for a slot,
                                // whether or not a module was created.
                                break;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the shared data helper under the key "projectRootGuid$dsoGuid" in the object
        /// type's data-object table. If there is no entry, or its type data is not loaded, the type
        /// data is loaded through the broker and the table is read again. If the entry is still
        /// absent, dataHelperObject stays null and the credential assignment in Finish throws.
        /// </summary>
        private void InitializeDataHelper()
        {
            Hashtable hashTable;
            string nsoDsoGUID = nsoObject.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + nsoObject.Dso.GuidValue.ToString();

            hashTable = (Hashtable)((ICPObjectType)nsoObject.PCMObjectType).GetDataObjectList();            

            dataHelperObject = (DataHelper)hashTable[nsoDsoGUID];

            if (dataHelperObject == null)
            {
                typedata = ((IPCMCDSTypeDataBroker)nsoObject.PCMObjectType).GetCDSTypeData(nsoObject);
                typedata.InitializeTypeData(nsoObject);
                dataHelperObject = (DataHelper)hashTable[nsoDsoGUID];
            }
            else if (!dataHelperObject.IsTypeDataLoaded)
            {
                typedata = ((IPCMCDSTypeDataBroker)nsoObject.PCMObjectType).GetCDSTypeData(nsoObject);
                typedata.InitializeTypeData(nsoObject);
                dataHelperObject = (DataHelper)hashTable[nsoDsoGUID];
            }
        }

        /// <summary>
        /// Creates an "Application" when the IED has none. It then walks every creation rule of
        /// every function block type and instantiates each PID instance flagged as fixed, skipping
        /// combinations already in the list as judged by BlockDetail. Blocks are created only when
        /// the application was created by this call; otherwise the combinations are only recorded.
        /// Afterwards it stamps the modification time, stores the IED with a user-driven retry, and
        /// marks the configuration finished.
        /// </summary>
        private void CreateFixedInstances()
        {
            IApplication app = null;
            List<BlockDetail> instantiatedFixedPIDFNBlocks = new List<BlockDetail>();
            try
            {
                Log.Write("System Function Instantiation started", SeverityLevel.Debug, this.nsoObject.Caption);
                if (this.ied.Applications.Length == 0)
                {
                    app = this.ied.CreateApplication("Application");
                }

                // Type data is read from the data server's type system here, not from the typedata
                // field that InitializeDataHelper may have replaced.
                foreach (IFunctionBlockType fbType in this.cds.GetCDSTypeSystem(this.nsoObject).TypeData.FunctionBlockTypes.Values)
                {
                    IFBCreationRule[] creationRules = fbType.GetCreationRules();
                    foreach (IFBCreationRule fbCreationRule in creationRules)
                    {
                        ////Fixed instances for templates
                        PIDFnInstance[] pidfnInstances = fbCreationRule.GetPIDInstanceList();
                        if (pidfnInstances.Length != 0)
                        {
                            foreach (PIDFnInstance currentPIDInstance in pidfnInstances)
                            {
                                if (currentPIDInstance.FixedInstance)
                                {
                                    if (!instantiatedFixedPIDFNBlocks.Contains(new BlockDetail(fbType, fbCreationRule, currentPIDInstance)))
                                    {
                                        if (app != null)
                                        {
                                            this.CreateFixedInstanceBlock(app, fbType, fbCreationRule, currentPIDInstance);
                                        }

                                        instantiatedFixedPIDFNBlocks.Add(new BlockDetail(fbType, fbCreationRule, currentPIDInstance));
                                    }
                                }
                            }
                        }
                    }
                }

                this.toolWizard = new WizardTool(this.nsoObject);
                this.ied.LastModification = DateTime.Now;
                try
                {
                    this.cds.Store(this.nsoObject, this.toolWizard);
                }
                catch (Exception exe)
                {
                    // A failed store asks the user whether to retry. Yes repeats the store until
                    // it succeeds or the user answers No. No on the first prompt rethrows the
                    // first failure, and No after a retry rethrows that retry's failure. Either
                    // way the exception reaches Finish.
                    DialogResult dialogRes = MessageBox.Show(exe.Message, this.nsoObject.Caption, MessageBoxButtons.YesNo);
                    while (dialogRes == DialogResult.Yes)
                    {
                        try
                        {
                            this.cds.Store(this.nsoObject, this.toolWizard);
                            break;
                        }
                        catch (Exception ex)
                        {
                            dialogRes = MessageBox.Show(ex.Message, this.nsoObject.Caption, MessageBoxButtons.YesNo);
                            if (dialogRes == DialogResult.No)
                            {
                                throw;
                            }
                        }
                    }

                    if (dialogRes == DialogResult.No)
                    {
                        throw;
                    }
                }

                Log.Write("System Function Instantiation completed", SeverityLevel.Debug, this.nsoObject.Caption);

                ////Set the ConfigurationFinished property       
                if (this.nsoObject.Dso.HasProperty("ConfigurationFinished"))
                {
                    // Set only after a successful store, so a failed store never marks the
                    // configuration finished.
                    this.nsoObject.Dso.SetPropertyValue("ConfigurationFinished", Convert.ToBoolean("true"));
                }
                Log.Write("FixedInstances Instantiation Done", SeverityLevel.Debug, this.nsoObject.Caption);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Places one fixed block into the application. It reuses the task whose cycle time equals
        /// the rule's cycle time, or creates one named after that cycle time with a single
        /// "Default" POU. It then creates the block in every POU of that task, with the instance
        /// number, execution order and type name from the instance and type.
        /// </summary>
        private void CreateFixedInstanceBlock(IApplication app, IFunctionBlockType fbType, IFBCreationRule creationRule, PIDFnInstance pidfnInstance)
        {
            ITask currenttask = null;
            bool createnewtask = true;
            try
            {
                foreach (ITask currentTaskItem in app.Tasks)
                {
                    if (currentTaskItem.CycleTimeMs == creationRule.CycleTimeMs)
                    {
                        createnewtask = false;
                        currenttask = currentTaskItem;
                        break;
                    }
                }

                ////we won't have more than 1 task conataining the same cycletime
                if (createnewtask)
                {
                    ITask newTask = app.CreateTask(creationRule.CycleTimeMs.ToString());
                    newTask.CycleTimeMs = creationRule.CycleTimeMs;
                    IProgramOrganizationalUnit newPou = newTask.CreatePOU("Default");
                    currenttask = newTask;
                }

                int checkvisibility = Convert.ToInt32(PCMDataVisibility.Read);

                foreach (IProgramOrganizationalUnit singlePou in currenttask.POUs)
                {                    
                    IFunctionBlock newfb = singlePou.CreateFunctionBlock(fbType);
                    newfb.InstanceNumber = pidfnInstance.InstanceNumber;
                    newfb.ExecutionOrder = pidfnInstance.ExecutionOrder;
                    newfb.Name = fbType.Name;

                    int fixedFBVisibility = Convert.ToInt32(fbType.Visibility);
                    // For a defined visibility that includes the Read flag, subtracting Read's
                    // value clears exactly that bit, e.g. Read|Write becomes Write. Undefined
                    // visibility, or one without Read, is copied unchanged.
                    if (fbType.Visibility != PCMDataVisibility.Undefined)
                    {
                        if ((fbType.Visibility & PCMDataVisibility.Read) == PCMDataVisibility.Read)
                        {
                            fixedFBVisibility = Convert.ToInt32(fbType.Visibility);
                            fixedFBVisibility = fixedFBVisibility - checkvisibility;
                        }
                    }

                    newfb.Visibility = (PCMDataVisibility)fixedFBVisibility;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Handler for the data server's resync event, subscribed in InitializeCDS; it takes no
        /// action.
        /// </summary>
        private void ResyncControlMethod(IPCMTool tool, Guid rootObjectId)
        {
        }

        /// <summary>
        /// Adds or overwrites a key in the wizard's shared property list; null or empty values are
        /// ignored and leave an existing entry as it is.
        /// </summary>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            if (!string.IsNullOrEmpty(propertyValue))
            {
                if (!this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }

        /// <summary>
        /// Returns true only when the check is enabled, a display exists and its type descriptor
        /// reports IsNoDisplay. The cast needs the descriptor to implement IDisplayType_v3, which
        /// the caller checks before calling.
        /// </summary>
        private bool GetNoDisplayStatus(bool isDisplayTypev3available)
        {
            if (isDisplayTypev3available)
            {
                if (this.ied.LHMIDisplay != null)
                {
                    if (((IDisplayType_v3)this.ied.LHMIDisplay.GetTypeDescriptor()).IsNoDisplay)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Called only after Finish has confirmed that the localizer implements the v2 interface,
        /// so the cast holds.
        /// </summary>
        private void SetCurrentIEDCulture()
        {
            PCMCultureInfo culterInfo = ((IIEDConfigurationLocalization_v2)this.configLocalizer).SetCurrentIEDConfigurationCulture(this.nsoObject);
        }        

        /// <summary>
        /// Acts only when the isIEDCommandSupported flag exists and is non-empty. If it is true,
        /// the handler cancels the transaction, looks up the shared data helper again, ends its
        /// database sessions and drops its authority connection references. If it is false, it
        /// cancels the transaction and ends the facade session. Text that is not a boolean makes
        /// Convert.ToBoolean throw from this handler.
        /// </summary>
        private void wizardControl_CancelClick(object sender, EventArgs e)
        {
            if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("isIEDCommandSupported"))
            {
                if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString() != string.Empty)
                {
                    if (Convert.ToBoolean(this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString()))
                    {
                        this.configWizardFacade.CancelTransaction();

                        if (this.nsoObject != null)
                        {
                            // Same key format as in InitializeDataHelper, so Cancel finds the same
                            // helper even if Finish never ran.
                            string nsoDsoGUID = this.nsoObject.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + this.nsoObject.Dso.GuidValue.ToString();
                            Hashtable hashTable = (Hashtable)((ICPObjectType)this.nsoObject.PCMObjectType).GetDataObjectList();
                            this.dataHelperObject = (DataHelper)hashTable[nsoDsoGUID];
                        }

                        if (this.dataHelperObject != null && this.dataHelperObject.VardataDBConnection != null)
                        {
                            this.dataHelperObject.EndSessionForAllDB();
                            if (this.dataHelperObject.CPDAAuthorityConnection != null)
                            {
                                // The connection references are cleared on the authority object
                                // before the helper's own reference to it is dropped.
                                this.dataHelperObject.CPDAAuthorityConnection.Connection = null;
                                this.dataHelperObject.CPDAAuthorityConnection.ConnectionODBC = null;
                                this.dataHelperObject.CPDAAuthorityConnection = null;
                            }
                        }
                    }
                    else
                    {
                        if (this.configWizardFacade != null)
                        {
                            this.configWizardFacade.CancelTransaction();
                            this.configWizardFacade.EndSession();
                        }
                    }
                }
            }
        }

       
        #endregion Private Methods
    }
}
