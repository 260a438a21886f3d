/*
 * Finishes a license update wizard by applying the selected options to the device configuration
 * held on the navigator object's Dso. On entry the page fills read-only summary fields and wires
 * the Finish and Cancel handlers. On Finish it turns filter info kept in the older string form
 * into dictionaries, saves backups in the wizard property list, and applies the new filter info
 * and order code. It then compares the old and new option sets and loads the configuration data
 * server. From there it creates fixed function block instances, reconciles display, housing and
 * hardware modules with the selection, stores the result and starts license validation. The
 * handler runs InitializeCDS first, because it sets _cds, _ied and _typedata for the steps after
 * it; on any exception the backed-up Dso values are written back.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Classes;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.TypeData;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.Tools.ACTInterfaces;
using DRAVEVIO.PCM.Tools.HWModuleMappingInterface;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using Status = Crownwood.DotNetMagic.Controls.Status;

#endregion

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    /// <summary>
    /// Wizard page control whose fields carry state from the Enter handler into the Finish handler
    /// and the hardware helpers it calls; it holds no state of its own until the page is entered.
    /// </summary>
    public class LUT_UpdateCompletePage : CPUserControl
    {
        #region Private Variable

        /// <summary>
        /// Created in the Finish handler just before CreateFixedInstances, whose older
        /// creation-rule branch uses it to look up function block types by name.
        /// </summary>
        private Utilities.Helper.DataHelper _dataHelperObject;
        /// <summary>
        /// Configuration data server assigned by InitializeCDS and then passed to
        /// CreateFixedInstances and StoreCDSChanges; null until Finish loads it.
        /// </summary>
        private IPCMConfigurationDataServer _cds;
        private System.Windows.Forms.TextBox textBoxOrderOption;
        private System.Windows.Forms.TextBox textBoxIPAddress;
        private System.Windows.Forms.TextBox textBoxIEDVersion;
        private System.Windows.Forms.TextBox textBoxIEDType;
        private System.Windows.Forms.Label labelOrderOption;
        private System.Windows.Forms.Label labelIPAddress;
        private System.Windows.Forms.Label labelIEDVersion;
        private System.Windows.Forms.Label labelIEDType;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Navigator object taken from the mediator on Enter; nearly every later step reads or
        /// writes properties on its Dso or asks its Kernel for services.
        /// </summary>
        private IPCMNavigatorStructureObject _nsoObject = null;
        private string _iedCaption = String.Empty;
        private IPCMConfigurationWizardControl _associatedPCMWizardControl = null;
        /// <summary>
        /// Root IED of the loaded configuration, set only when InitializeCDS finds a type system;
        /// all hardware, display and fixed-instance changes act on this object.
        /// </summary>
        private DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IIED _ied = null;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Culture used for every message lookup; it is resolved once, on the first Enter, and
        /// reused afterwards.
        /// </summary>
        private string _cultureName = String.Empty;
        /// <summary>
        /// Type data (display, housing, hardware module and function block types) from the CDS type
        /// system, set together with _ied in InitializeCDS.
        /// </summary>
        private IPCMCDSTypeData _typedata = null;
        private string _uid = String.Empty;
        private string _pwd = String.Empty;
        private string _port = String.Empty;
        /// <summary>
        /// Housing, display and hardware selections copied from the wizard property list on Finish;
        /// an empty display option means the IED should end up with no display.
        /// </summary>
        private string _housingOption = String.Empty;
        private string _displayOption = String.Empty;
        private string _hardwareOption = String.Empty;
        private CommonHelper _sharedMethods = null;
        private ICPConfigWizardFacade _configWizardFacade = null;
        /// <summary>
        /// Dispatcher kept by whichever UpdateHardwareConfiguration overload ran, so that
        /// PerformHardwareMapping can call IsHardwareCompatible; it must be set before mapping
        /// starts.
        /// </summary>
        private IPCMConfigurationDispatcher_v2 _hwtDispatcher = null;
        /// <summary>
        /// Set when the mapping service accepts a hardware mapping; the Finish handler then skips
        /// its own CDS store for a hardware-only change.
        /// </summary>
        private bool _isServiceInvoked = false;
        /// <summary>
        /// Copies of the original modules that were mapped, each paired with its target slot and
        /// type; RemoveReplacedChannelsFromHousingCopy reads it to clear connections in the housing
        /// snapshot.
        /// </summary>
        private Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
            _tempHardwareToBeMapped = null;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Only builds the designer controls; the wizard objects are taken from the mediator later,
        /// when the page is entered.
        /// </summary>
        public LUT_UpdateCompletePage()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs each time the wizard page is entered: resizes the dialog, caches the mediator's
        /// facade, navigator object, wizard control and helper, and turns the page into the last
        /// step.
        /// </summary>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            ((Form)AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog).Size =
                new System.Drawing.Size(440, 450);
            _configWizardFacade = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;
            _nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
            _iedCaption = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption;
            _associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
            _sharedMethods = AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods;

            // Back is disabled and only Finish is offered, so the update can only be completed or
            // cancelled from here.
            _associatedPCMWizardControl.EnableBackButton = Status.No;
            _associatedPCMWizardControl.ShowNextButton = Status.No;
            _associatedPCMWizardControl.ShowFinishButton = Status.Yes;


            // The culture is fetched only while the cached name is still empty, so later visits
            // reuse the first value.
            if (string.IsNullOrEmpty(_cultureName))
            {
                _cultureName = _langSupport.GetCurrentCulture(_nsoObject);
            }


            // Finish and Cancel on the shared wizard control are routed to this page's handlers.
            _associatedPCMWizardControl.FinishClick += associatedPCMWizardControl_FinishClick;
            _associatedPCMWizardControl.CancelClick += wizardControl_CancelClick;

            // Cancle the transaction if any
            _configWizardFacade.CancelTransaction();

            // Each summary field comes from the Dso when the property exists; when it is missing
            // the text box keeps its designer text and Next is disabled instead.
            if (_nsoObject.Dso.HasProperty("IP"))
                textBoxIPAddress.Text = _nsoObject.Dso.GetPropertyValue("IP").ToString();
            else
                _associatedPCMWizardControl.EnableNextButton = Status.No;

            if (_nsoObject.Dso.HasProperty("Name"))
                textBoxIEDType.Text = _nsoObject.Dso.GetPropertyValue("Name").ToString();
            else
                _associatedPCMWizardControl.EnableNextButton = Status.No;


            if (_nsoObject.Dso.HasProperty("TerminalVersion"))
                textBoxIEDVersion.Text = _nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString();
            else
                _associatedPCMWizardControl.EnableNextButton = Status.No;


            // The order option is read from the wizard property list filled by earlier pages, not
            // from the Dso.
            if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("OrderOption"))
                textBoxOrderOption.Text = AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["OrderOption"].ToString();
            else
                _associatedPCMWizardControl.EnableNextButton = Status.No;

            // Help is attached to the wizard control only when the kernel has a help file
            // configured.
            if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != String.Empty)
            {
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(
                    AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile,
                    HelpNavigator.Topic,
                    "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.LICENSEUPDATE.COMPLETE.html");
            }

        }

        /// <summary>
        /// This event handler is called on the click of Finish button.
        /// </summary>
        private void associatedPCMWizardControl_FinishClick(object sender, EventArgs e)
        {
            // Shows a wait cursor for the whole update, reset in the finally block whether or not
            // the update succeeds.
            Cursor.Current = Cursors.WaitCursor;

            // The property list shared by the wizard pages holds both the new selections made on
            // earlier pages and the backups this handler writes, which the catch block uses to
            // restore the Dso.
            var configWizardPropertyList =
                AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList;
            try
            {
                // isCDSChanged records that the data server loaded a type system;
                // isForceCDSSaveRequired makes the CDS be stored even when the hardware is
                // unchanged, and it is set only when the option sets differ.
                bool isCDSChanged = false;
                bool isForceCDSSaveRequired = false;
                Dictionary<string, List<string>> existingOptions = null;
                Dictionary<string, List<string>> existingOptionsWithFlags = null;

                // Cancel and Finish are disabled at once so the user cannot start the update a
                // second time or cancel while it runs.
                _associatedPCMWizardControl.EnableCancelButton = Status.No;
                _associatedPCMWizardControl.EnableFinishButton = Status.No;

                // Cancle the transaction if any
                _configWizardFacade.CancelTransaction();

                Dictionary<string, List<string>> currentOptionsWithFlags = null;
                Dictionary<string, List<string>> currentOptionsWithFlagsWithNames = null;
                Dictionary<string, string> fbTypeInfo = null;

                // Taking options filter info from tool
                currentOptionsWithFlags = (_nsoObject.Dso.GetPropertyValue("FilterInfo") as Dictionary<string, List<string>>);
                // Both filter properties are read with an "as" cast, so a value still held in the
                // older string form comes back as null and triggers the conversion blocks below.
                currentOptionsWithFlagsWithNames = (_nsoObject.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>);

                // Getting SCL path from nso
                string sclXMLFilePath = _sharedMethods.GetLocation(_nsoObject, CPFileType.SCL);

                #region Convert Dictionary to new defined structure with FBTypeIds

                #region Handling current options filter with flags

                // Converts the string form of FilterInfo into a dictionary keyed by option and
                // function block type id. For example, "A*FB1*f1,f2:A*FB1*f2,f3" with FB1 mapped
                // to id 10 yields key "A*10" with flags [f1, f2, f3].
                if (currentOptionsWithFlags == null)
                {
                    currentOptionsWithFlags = new Dictionary<string, List<string>>();
                    //Converting the old structure of current flags into new structure

                    // Getting fbids of respective fb types
                    fbTypeInfo = _configWizardFacade.GetFBTypeIds(sclXMLFilePath);

                    String filterInfo = _nsoObject.Dso.GetPropertyValue("FilterInfo").ToString();

                    if (!String.IsNullOrEmpty(filterInfo))
                    {
                        // Entries are separated by ':' and the fields inside an entry by '*'.
                        foreach (var actualBlob in filterInfo.Split(':'))
                        {
                            string[] blob = actualBlob.Split('*');

                            // Entries with at least three fields are option*fbTypeName*flags; the
                            // flag list is split on ',' with empty parts removed.
                            if (blob.Length >= 3)
                            {
                                if (fbTypeInfo.ContainsKey(blob[1].Trim()))
                                {
                                    // When the option and type id pair is already present, only
                                    // flags not yet in its list are appended, so duplicate entries
                                    // merge.
                                    if (currentOptionsWithFlags.ContainsKey(blob[0].Trim() + "*" + fbTypeInfo[blob[1].Trim()]))
                                    {
                                        var actualFlags = blob[2].Trim().Split(new char[]
                                {
                                    ','
                                }, StringSplitOptions.RemoveEmptyEntries);

                                        foreach (var filter in actualFlags)
                                        {
                                            if (!currentOptionsWithFlags[blob[0].Trim() + "*" + fbTypeInfo[blob[1].Trim()]].Contains(filter))
                                            {
                                                currentOptionsWithFlags[blob[0].Trim() + "*" + fbTypeInfo[blob[1].Trim()]].Add(filter);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var actualFlags = new List<string>();
                                        actualFlags.AddRange(blob[2].Trim().Split(new char[]
                                {
                                    ','
                                }, StringSplitOptions.RemoveEmptyEntries));

                                        currentOptionsWithFlags.Add(blob[0].Trim() + "*" + fbTypeInfo[blob[1].Trim()], actualFlags);
                                    }
                                }
                                else
                                {
                                    Log.Write("Function Block " + blob[1].Trim() + " Type Id is not present in the IED description File",
                                        SeverityLevel.Warning);
                                }
                            }
                            else
                            {
                                //check for options without flags
                                if (blob[0].Contains("$"))
                                {
                                    // Entries with fewer than three fields are kept only when they
                                    // contain '$'; the text between the first and second '$' is
                                    // stored as the single flag under the fixed key "$". For
                                    // example, "x$abc" gives "$" -> [abc].
                                    if (
                                        !String.IsNullOrEmpty(blob[0].Split(new char[]
                            {
                                '$'
                            })[1].ToString()))
                                    {
                                        var actualFlags = new List<string>();
                                        actualFlags.Add(blob[0].Split(new char[]
                                {
                                    '$'
                                })[1].ToString());
                                        currentOptionsWithFlags.Add("$", actualFlags);
                                    }
                                }
                            }
                        }
                    }

                    // Assigning the new structure to nso.dso
                    _nsoObject.Dso.SetPropertyValue("FilterInfo", currentOptionsWithFlags);

                    Log.Write("FilterInfo converted from string to dictionary and assigned into nso.dso", SeverityLevel.Info, _nsoObject.Caption);
                }

                #endregion

                #region Handling current options filter with flags and flag name

                // The same conversion for FilterInfoWithFlagNames, whose entries have four fields:
                // option*flagName*fbTypeName*flags. For example, "A*N*FB1*f1" with FB1 mapped to
                // id 10 becomes key "A*N*10" with [f1].
                if (currentOptionsWithFlagsWithNames == null)
                {
                    currentOptionsWithFlagsWithNames = new Dictionary<string, List<string>>();

                    //Converting the old structure of current flags into new structure
                    if (fbTypeInfo == null)
                    {
                        // Getting fbids of respective fb types
                        fbTypeInfo = _configWizardFacade.GetFBTypeIds(sclXMLFilePath);
                    }
                    String filterInfoWithFlagsNames = _nsoObject.Dso.GetPropertyValue("FilterInfoWithFlagNames").ToString();

                    if (!String.IsNullOrEmpty(filterInfoWithFlagsNames))
                    {
                        foreach (var actualBlob in filterInfoWithFlagsNames.Split(':'))
                        {
                            var blob = actualBlob.Split('*');

                            // Entries with four or more fields are converted; entries with fewer
                            // fall through to the '$' check.
                            if (blob.Length >= 4)
                            {
                                if (fbTypeInfo.ContainsKey(blob[2].Trim()))
                                {
                                    if (
                                        currentOptionsWithFlagsWithNames.ContainsKey(blob[0].Trim() + "*" + blob[1].Trim() +
                                                                                     "*" + fbTypeInfo[blob[2].Trim()]))
                                    {
                                        var actualFlags = blob[3].Trim().Split(new char[]
                                    {
                                        ','
                                    }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (var filter in actualFlags)
                                        {
                                            if (
                                                !currentOptionsWithFlagsWithNames[blob[0].Trim() + "*" + blob[1].Trim() + "*" + fbTypeInfo[blob[2].Trim()]]
                                                    .Contains(filter))
                                            {
                                                currentOptionsWithFlagsWithNames[blob[0].Trim() + "*" + blob[1].Trim() + "*" + fbTypeInfo[blob[2].Trim()]]
                                                    .Add(filter);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var actualFlags = new List<string>();

                                        actualFlags.AddRange(blob[3].Trim().Split(new char[]
                                    {
                                        ','
                                    }, StringSplitOptions.RemoveEmptyEntries));

                                        currentOptionsWithFlagsWithNames.Add(blob[0].Trim() + "*" + blob[1].Trim() + "*" + fbTypeInfo[blob[2].Trim()],
                                                                             actualFlags);
                                    }
                                }
                                else
                                {
                                    Log.Write("Function Block " + blob[2].Trim() + " Type Id is not present in the IED description File",
                                        SeverityLevel.Warning);
                                }
                            }
                            else
                            {
                                //check for options without flags
                                if (blob[0].Contains("$"))
                                {
                                    if (
                                        !String.IsNullOrEmpty(blob[0].Split(new char[]
                            {
                                '$'
                            })[1].ToString()))
                                    {
                                        var withoutOptionsWithFlags = new List<string>();
                                        withoutOptionsWithFlags.Add(blob[0].Split(new char[]
                                {
                                    '$'
                                })[1].ToString());
                                        currentOptionsWithFlagsWithNames.Add("$",
                                                                             withoutOptionsWithFlags);
                                    }
                                }
                            }
                        }
                    }

                    // The rebuilt dictionary is written back before the backups below are taken.
                    _nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames",
                                                    currentOptionsWithFlagsWithNames);

                    Log.Write("FilterInfoWithFlagNames converted from string to dictionary and assigned into nso.dso", SeverityLevel.Info, _nsoObject.Caption);
                }

                #endregion

                #endregion


                // The Dso's current filters are saved as backups before anything is overwritten.
                // The object overload ignores null or empty dictionaries, so an empty filter
                // leaves any earlier backup under that name untouched.
                AddPropertyToList("BackupFilterInfo",
                                  (Dictionary<string, List<string>>)_nsoObject.Dso.GetPropertyValue("FilterInfo"));
                AddPropertyToList("BackupFilterInfoWithFlagNames",
                                  (Dictionary<string, List<string>>)_nsoObject.Dso.GetPropertyValue("FilterInfoWithFlagNames"));

                // existingOptions ends up as the backed-up current filters and
                // existingOptionsWithFlags as the new FilterInfo chosen on earlier pages, and the
                // new FilterInfo is applied to the Dso at the same time.
                if (configWizardPropertyList.ContainsKey("BackupFilterInfo"))
                {
                    existingOptions =
                        configWizardPropertyList["BackupFilterInfo"] as Dictionary<string, List<string>>;
                }
                if (configWizardPropertyList.ContainsKey("FilterInfo"))
                {
                    existingOptionsWithFlags =
                        configWizardPropertyList["FilterInfo"] as Dictionary<string, List<string>>;
                    _nsoObject.Dso.SetPropertyValue("FilterInfo",
                                                    configWizardPropertyList["FilterInfo"] as  Dictionary<string, List<string>>);
                }
                if (configWizardPropertyList.ContainsKey("FilterInfoWithFlagNames"))
                {
                    _nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames",
                                                    configWizardPropertyList["FilterInfoWithFlagNames"] as  Dictionary<string, List<string>>);
                }
                // Hardware selections stay at their previous field values when the property list
                // has no entry for them.
                if (configWizardPropertyList.ContainsKey("HousingOption"))
                {
                    _housingOption = configWizardPropertyList["HousingOption"].ToString();
                }
                if (configWizardPropertyList.ContainsKey("DisplayOption"))
                {
                    _displayOption = configWizardPropertyList["DisplayOption"].ToString();
                }
                if (configWizardPropertyList.ContainsKey("HardwareOption"))
                {
                    _hardwareOption = configWizardPropertyList["HardwareOption"].ToString();
                }
                // The current order code is saved to BackupOrderCode before the new one is
                // written, so the catch block can put it back.
                if (configWizardPropertyList.ContainsKey("OrderCode"))
                {
                    AddPropertyToList("BackupOrderCode", (string)_nsoObject.Dso.GetPropertyValue("OrderCode"));
                    _nsoObject.Dso.SetPropertyValue("OrderCode", configWizardPropertyList["OrderCode"].ToString());
                }

                // A missing backup counts as an empty option set; a missing new selection is
                // treated as identical to the backup, so no change is detected.
                if (existingOptions == null)
                {
                    existingOptions = new Dictionary<string, List<string>>();
                }
                if (existingOptionsWithFlags == null)
                {
                    existingOptionsWithFlags = existingOptions;
                }

                bool isOptionsChanged = false;

                // The sets differ when their counts differ, when a key is missing or when a flag
                // list differs. SequenceEqual is order-sensitive, so {A*10:[f1,f2]} against
                // {A*10:[f2,f1]} counts as changed.
                if (existingOptions.Count == existingOptionsWithFlags.Count)
                {
                    foreach (string blob in existingOptions.Keys)
                    {
                        if (existingOptionsWithFlags.ContainsKey(blob))
                        {
                            if (!existingOptionsWithFlags[blob].SequenceEqual(existingOptions[blob]))
                            {
                                isOptionsChanged = true;
                                break;
                            }
                        }
                        else
                        {
                            isOptionsChanged = true;
                            break;
                        }
                    }
                }
                else
                {
                    isOptionsChanged = true;
                }

                // Snapshot of the housing taken before the hardware is touched; it goes to the
                // license validation tool and may have channels disconnected first.
                CPHousing CPlus5000Housing = null;


                // Taking a CDS copy before making any updates
                if (isOptionsChanged)
                {
                    // Changed options reload the type data before the CDS is read and force a
                    // store later; the no-change branch below still loads the CDS without
                    // reloading.
                    isCDSChanged = InitializeCDS(true);
                    if (isCDSChanged)
                    {
                        isForceCDSSaveRequired = true;
                        new PCMToolMessage(_langSupport.GetMessages("100847", _cultureName), Category.Info, "",
                                           _iedCaption);
                    }
                    else
                    {
                        new PCMToolMessage(_langSupport.GetMessages("100846", _cultureName), Category.Info, "",
                                           _iedCaption);
                    }
                }
                else
                {
                    isCDSChanged = InitializeCDS(false);
                    new PCMToolMessage(_langSupport.GetMessages("100851", _cultureName), Category.Info, "",
                                       _iedCaption);
                }

                // Without a type system none of the configuration objects exist, so the update is
                // abandoned by throwing, which runs the restore in the catch block.
                if (isCDSChanged)
                {
                    // The data helper must exist before CreateFixedInstances, which uses it on its
                    // older creation-rule path.
                    _dataHelperObject = _sharedMethods.InitializeDataHelper(_nsoObject);

                    // Before changing the typedata create fixed instances if not already preset
                    CreateFixedInstances(_ied, _cds);

                    // Keeping the previous housing data
                    CPlus5000Housing = CreateHousingCopy(_ied);

                    // Decides from the current housing, display and modules whether the selection
                    // changes the hardware at all.
                    bool isHardwareChanged = IsHardwareChanged(_ied, _housingOption, _displayOption, _hardwareOption);
                    if (isHardwareChanged)
                    {
                        // The overload taking the navigator object is used only when
                        // IDisplayType_v3 is available; it can replace a display in place, while
                        // the other removes and recreates it.
                        if (_sharedMethods.FindPCMInterface("IDisplayType_v3", "DRAVEVIO.PCM.PCMInterfaces.Data.CDSInterfaces"))
                        {
                            // Change Display, Housing and HW Modules based on the selection
                            UpdateHardwareConfiguration(_nsoObject, _ied, _typedata, _housingOption, _displayOption,
                                _hardwareOption);
                        }
                        else
                        {
                            // Change Display, Housing and HW Modules based on the selection
                            UpdateHardwareConfiguration(_ied, _typedata, _housingOption, _displayOption,
                                _hardwareOption);
                        }

                        new PCMToolMessage(_langSupport.GetMessages("900818", _cultureName), Category.Info, "",
                                                                    _iedCaption);
                    }
                    else
                    {
                        new PCMToolMessage(_langSupport.GetMessages("100852", _cultureName), Category.Info, "",
                                           _iedCaption);
                    }

                    // Storing the changes in the CDS
                    if ((isHardwareChanged && !_isServiceInvoked) || isForceCDSSaveRequired)
                    {
                        StoreCDSChanges(_nsoObject, _cds, _ied);
                    }
                    else
                    {
                        RemoveReplacedChannelsFromHousingCopy(CPlus5000Housing);
                    }
                    
                    // Validation starts when options or hardware changed; the else-if is reached
                    // exactly when neither did and only shows an information box.
                    if (isForceCDSSaveRequired || isHardwareChanged)
                    {
                        StartValidationTool(_nsoObject, CPlus5000Housing);
                    }
                    else if (!isForceCDSSaveRequired && !isHardwareChanged)
                    {
                        MessageBox.Show(_langSupport.GetMessages("900747", _cultureName),
                            _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }

                    // If the IED Command is not supported then end the session
                    if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("isIEDCommandSupported"))
                    {
                        if (!Convert.ToBoolean(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString()))
                        {
                            _configWizardFacade.EndSession();
                            Log.Write("Session management ended", SeverityLevel.Info);
                        }
                    }
                }
                else
                {
                    throw new Exception(_langSupport.GetMessages("900773", _cultureName));
                }
            }
            catch (Exception exception)
            {
                // Restoring the previous settings as there is an exception in the code
                if (configWizardPropertyList.ContainsKey("BackupFilterInfo"))
                {
                    _nsoObject.Dso.SetPropertyValue("FilterInfo",
                                                    configWizardPropertyList["BackupFilterInfo"] as Dictionary<string, List<string>>);
                }
                if (configWizardPropertyList.ContainsKey("BackupFilterInfoWithFlagNames"))
                {
                    _nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames",
                                                    configWizardPropertyList["BackupFilterInfoWithFlagNames"] as Dictionary<string, List<string>>);
                }
                if (configWizardPropertyList.ContainsKey("BackupOrderCode"))
                {
                    _nsoObject.Dso.SetPropertyValue("OrderCode",
                                                    configWizardPropertyList["BackupOrderCode"].ToString());
                }

                // The error is both logged as a tool message and shown in a dialog titled with the
                // shared caption text.
                new PCMToolMessage(exception.Message, Category.Exception);

                MessageBox.Show(exception.Message, _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Creates a module of the given type in the IED's housing at the slot's internal type
        /// name, which must parse as an integer. ModuleIdentifier is "TypeName SlotId", the form
        /// IsHardwareChanged splits on a space. For example, type BIO with variant BIOV in slot "3"
        /// named "X" gives ModuleIdentifier "BIO 3" and Name "BIOV_3".
        /// </summary>
        private void CreateHardwareModule(ISlotConfigurationDescriptor hardwareSlot, IHardwareModuleType hardwareType)
        {
            IHardwareModule hwModule = _ied.Housing.CreateHardwareModule(hardwareType);

            hwModule.SlotIdentifier = System.Convert.ToInt32(hardwareSlot.InternalTypeName);
            hwModule.ModuleIdentifier = hardwareType.Name + " " + hardwareSlot.InternalTypeName;

            if (hardwareSlot.Name == hardwareType.VariantName)
            {
                hwModule.Name = hardwareType.VariantName;
            }
            else
            {
                hwModule.Name = hardwareType.VariantName + "_" + hardwareSlot.InternalTypeName;
            }
        }

        /// <summary>
        /// Builds a detached CPHousing from the live housing: new CPHardwareModule and CPChannel
        /// objects filled from the current values, including each channel's instance lock and
        /// connection state, so later housing changes do not alter the snapshot.
        /// </summary>
        private CPHousing CreateHousingCopy(IIED iied)
        {
            CPHousing housingCopy = new CPHousing();

            // Copying the IEDObject properties in CPHousing
            housingCopy.Name = iied.Housing.Name;
            housingCopy.Comment = iied.Housing.Comment;
            housingCopy.CustomerName = iied.Housing.CustomerName;
            housingCopy.Description = iied.Housing.Description;
            housingCopy.ObjectId = iied.Housing.ObjectId;

            // Copying the HardwareModules in CPHousing
            foreach (IHardwareModule hwmodule in iied.Housing.HardwareModules)
            {
                CPHardwareModule cpHardwareModule = new CPHardwareModule(hwmodule.Name, hwmodule.ObjectId,
                                                                         hwmodule.Housing,
                                                                         hwmodule.SlotIdentifier, hwmodule.ModuleIdentifier,
                                                                         hwmodule.GetTypeDescriptor(), hwmodule.Comment,
                                                                         hwmodule.CustomerName);
                cpHardwareModule.HwModuleType = hwmodule.GetTypeDescriptor();

                // Channels of both directions are copied, and each copy is attached to the copied
                // module rather than the live one.
                foreach (IChannel channel in
                    hwmodule.GetChannels(Direction.BIDIRECTIONAL))
                {
                    IChannel temp_channel = new CPChannel(channel.ObjectId, channel.Name, channel.CustomerName, channel.Description,
                                                        cpHardwareModule, channel.GetTypeDescriptor(),
                                                        ((IConnectableObject)channel).InstanceLock, ((IConnectableObject)channel).IsConnected());
                    cpHardwareModule.AddChannel(temp_channel);
                }

                housingCopy.AddHardwareModule(cpHardwareModule);
            }

            return housingCopy;
        }

        /// <summary>
        /// For each snapshot module matching a mapped module by type name and slot id, gets the
        /// channel mapping from the old type to the target type and marks the connected channels
        /// found in it as not connected. Errors are logged and the housing is returned unchanged.
        /// </summary>
        private CPHousing RemoveReplacedChannelsFromHousingCopy(CPHousing housing)
        {
            try
            {
                // Nothing is done unless a hardware mapping was recorded during the update.
                if (_tempHardwareToBeMapped != null &&
                    _tempHardwareToBeMapped.Count > 0)
                {
                    IPCMMappingDispatcher mappingService =
                        ((IPCMMappingDispatcherBroker)_nsoObject.PCMObjectType).GetMappingDispatcher(_nsoObject);
                    foreach (IHardwareModule hwModule in housing.HardwareModules)
                    {
                        foreach (
                            KeyValuePair
                            <IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> pair in
                            _tempHardwareToBeMapped)
                        {
                            if (hwModule.GetTypeDescriptor().Name.Equals(pair.Key.GetTypeDescriptor().Name) &&
                                hwModule.SlotIdentifier.Equals(pair.Key.SlotIdentifier))
                            {
                                Dictionary<System.Guid, System.Guid> channelMapping =
                                    mappingService.GetChannelMapping(_nsoObject, hwModule.GetTypeDescriptor(),
                                                                     pair.Value.Value);
                                foreach (IChannel channel in
                                    hwModule.GetChannels(Direction.BIDIRECTIONAL))
                                {
                                    // Only channels that are currently connected and whose type id
                                    // appears as a key in the channel mapping are changed; the
                                    // cast to CPChannel relies on the housing having been built by
                                    // CreateHousingCopy.
                                    if (((IConnectableObject)channel).IsConnected())
                                    {
                                        if (channelMapping.ContainsKey(channel.GetTypeDescriptor().TypeObjectId))
                                        {
                                            ((CPChannel) channel).Connected = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(exception, SeverityLevel.Error);
            }
            return housing;
        }

        /// <summary>
        /// Returns true when the housing type, the presence or type of display, or the module set
        /// differs from the selection. The hardware names are a ':' list; plain names match a
        /// module's type, while entries containing '*' are type*slotName*slotId. Each matched name
        /// is cut out of a working copy, and any text left over means modules would be added.
        /// </summary>
        private bool IsHardwareChanged(IIED iied, string housingTypeName,
                                       string displayTypeName, string hardwareTypeNames)
        {
            string hwTypeNames = hardwareTypeNames;

            // The hardware is reported as changed when the housing name differs, when an existing
            // display has another type, or when a display is requested but none exists.
            if ((iied.Housing.GetTypeDescriptor().Name != housingTypeName) ||
                ((iied.LHMIDisplay != null) && (iied.LHMIDisplay.GetTypeDescriptor().Name != displayTypeName)) ||
                ((iied.LHMIDisplay == null) && (displayTypeName != String.Empty)))
            {
                return true;
            }

            foreach (IHardwareModule hwModule in iied.Housing.HardwareModules)
            {
                // ModuleIdentifier has the "TypeName SlotId" form set when modules are created, so
                // index 0 is the type and index 1 is the slot id.
                var hwSelectedTypes = hwModule.ModuleIdentifier.Split(' ');

                // This is a substring test on the remaining list. For example, with "BIO:PSM" and
                // modules "BIO 3" and "PSM 1", removing "BIO" leaves ":PSM", removing "PSM" leaves
                // ":", and the trim below leaves an empty string, so the result is false.
                if (hwTypeNames.Contains(hwSelectedTypes[0]))
                {
                    // Once any entry in the remaining list contains '*', each module needs an
                    // exact type and slot id match against the first and third fields of an entry.
                    if (hwTypeNames.Contains("*"))
                    {
                        bool isFound = false;

                        foreach (string slotComplexType in hardwareTypeNames.Split(':'))
                        {
                            if (slotComplexType.Split('*')[0] == hwSelectedTypes[0] &&
                                slotComplexType.Split('*')[2] == hwSelectedTypes[1])
                            {
                                var indexOfHWType = hwTypeNames.IndexOf(slotComplexType);
                                hwTypeNames = hwTypeNames.Remove(indexOfHWType, slotComplexType.Length);
                                isFound = true;
                                break;
                            }
                        }

                        if (!isFound)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        var indexOfHWType = hwTypeNames.IndexOf(hwSelectedTypes[0]);
                        hwTypeNames = hwTypeNames.Remove(indexOfHWType, hwSelectedTypes[0].Length);
                    }
                }
                else
                {
                    // A module whose type does not occur in the remaining selection is to be
                    // removed, so the hardware counts as changed.
                    return true;
                }
            }

            // Leading and trailing separators are trimmed so that a fully consumed list compares
            // as empty.
            hwTypeNames = hwTypeNames.Trim(':');

            if (hwTypeNames != String.Empty)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the configuration data server from the kernel, reloads its type data when asked,
        /// and on success caches the type data and root IED. It returns false when no type system
        /// is available, and then leaves _typedata and _ied unchanged.
        /// </summary>
        private bool InitializeCDS(bool isReloadTypeData)
        {
            _cds = _nsoObject.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

            if (isReloadTypeData)
            {
                ((IPCMConfigurationDataServer_v2)_cds).ReLoadTypeData(_nsoObject);
            }

            ICDSTypeSystem typeSystem = _cds.GetCDSTypeSystem(_nsoObject);

            if (typeSystem != null)
            {
                _typedata = typeSystem.TypeData;
                _ied = _cds.GetRootIEDObject(_nsoObject);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the display, housing and module selection to the IED. When the dispatcher allows
        /// display changes, a different display is replaced in place and its mapping validated;
        /// otherwise it is removed. A changed housing is either replaced while modules are carried
        /// over or recreated from scratch. An unchanged housing has its modules remapped slot by
        /// slot.
        /// </summary>
        private void UpdateHardwareConfiguration(IPCMNavigatorStructureObject nso,
                                                 IIED iied, IPCMCDSTypeData typedata,
                                                 string housingTypeName, string displayTypeName, string hardwareTypeNames)
        {
            IPCMMappingService_v1 mappingService = null;
            SortedDictionary<int, IHardwareModule> originalHWModulesByPosition = null;
            SortedDictionary<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
                newHWModulesByPosition = null;
            Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> hdwrModMapping = null;
            IPCMConfigurationDispatcher_v3 dispatcher = null;
            dispatcher =
                ((IPCMCDSDispatcherBroker)_nsoObject.PCMObjectType).GetPCMConfigurationDispatcher(_nsoObject) as IPCMConfigurationDispatcher_v3;
            // Stored in the field because PerformHardwareMapping calls IsHardwareCompatible
            // through it.
            _hwtDispatcher = dispatcher;
            IDisplayType_v3 selectedDisplayDescriptor = null;
            bool _isDisplayChanged = false;
            // An in-place replacement keeps the display object and asks the mapping service to
            // validate the configuration against the old display type.
            if (dispatcher.GetDisplayChangeSupported(nso))
            {
                //Change the Display Type
                if (iied.LHMIDisplay != null && iied.LHMIDisplay.GetTypeDescriptor().Name != displayTypeName)
                {
                    foreach (IDisplayType displayDescriptor in typedata.DisplayTypes.Values)
                    {
                        if (displayDescriptor.Name.Equals(displayTypeName))
                        {
                            IDisplayType oldDisplayDescriptor = iied.LHMIDisplay.GetTypeDescriptor();
                            selectedDisplayDescriptor = (IDisplayType_v3)displayDescriptor;
                            ((IIED_v3)iied).ReplaceDisplay(selectedDisplayDescriptor);
                            _isDisplayChanged = true;

                            //Mapping IOs
                            mappingService =
                                (IPCMMappingService_v1)_nsoObject.Kernel.GetServiceTool("MappingSerivce");
                            mappingService.ValidateDisplayConfiguration(nso, oldDisplayDescriptor);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without display change support, a display of another type is removed here and
                // recreated by the block below.
                if (iied.LHMIDisplay != null && iied.LHMIDisplay.GetTypeDescriptor().Name != displayTypeName)
                {
                    // Remove the current display
                    iied.RemoveDisplay();
                }
            }

            // When no in-place replacement happened, a requested display is created if none
            // exists, and an existing display is removed when the selection is empty.
            if (!_isDisplayChanged)
            {
                // Display was not present and it is being asked to be added
                if (displayTypeName != String.Empty && iied.LHMIDisplay == null)
                {
                    foreach (IDisplayType displayDescriptor in typedata.DisplayTypes.Values)
                    {
                        if (displayDescriptor.Name.Equals(displayTypeName))
                        {
                            selectedDisplayDescriptor = (IDisplayType_v3)displayDescriptor;
                            iied.CreateDisplay(displayDescriptor);
                            break;
                        }
                    }
                }
                    //Display was present and the user wants to remove it
                else if (displayTypeName == String.Empty && iied.LHMIDisplay != null)
                {
                    iied.RemoveDisplay();
                }
            }


            //A message if there is no display information
            if (iied.LHMIDisplay == null || (selectedDisplayDescriptor != null && selectedDisplayDescriptor.IsNoDisplay))
            {
                _nsoObject.Dso.SetPropertyValue("DisplayInfoAvailable", false);
                new PCMToolMessage(_langSupport.GetMessages("100459", _cultureName), Category.Warning, "", _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("100456", _cultureName), Category.Warning, "", _iedCaption);
            }
            else
            {
                _nsoObject.Dso.SetPropertyValue("DisplayInfoAvailable", true);
            }


            // Replacing the Housing
            if (!(iied.Housing.GetTypeDescriptor().Name.Equals(housingTypeName, StringComparison.InvariantCultureIgnoreCase)))
            {
                IHousingType housingDescriptor = null;
                foreach (IHousingType housingType in typedata.HousingTypes.Values)
                {
                    if (housingType.Name.Equals(housingTypeName))
                    {
                        housingDescriptor = housingType;
                        break;
                    }
                }

                // With retain support, the modules are recorded by slot position before
                // ReplaceHousing, the selection is resolved against the new housing's slots, and
                // PerformHardwareMapping removes, creates and pairs modules on the new housing.
                if (dispatcher.IsHardwareConfigurationRetainSupported(_nsoObject))
                {
                    // Get the current HW Modules by position
                    originalHWModulesByPosition = IdentifyCurrentHardwareSlots(iied);

                    ((IIED_v2)iied).ReplaceHousing(housingDescriptor);

                    // Get the new HW Modules by position
                    newHWModulesByPosition = IdentifySelectedHardwareSlots(iied, typedata, hardwareTypeNames);

                    hdwrModMapping = PerformHardwareMapping(originalHWModulesByPosition, newHWModulesByPosition);
                    // Only modules that moved or changed type are in the mapping; when it is empty
                    // the mapping service is not called and _isServiceInvoked keeps its value.
                    if (hdwrModMapping.Count > 0)
                    {
                        Log.Write("Hardware configuration mapping", SeverityLevel.Info);

                        // Each mapped original module is recorded as a CPHardwareModule copied
                        // from its values, paired with its target slot and type, for the snapshot
                        // clean-up after the store decision.
                        _tempHardwareToBeMapped = new Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>();
                        foreach (KeyValuePair<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> temp in hdwrModMapping)
                        {
                            CPHardwareModule newHWModule = new CPHardwareModule(temp.Key.Name, temp.Key.ObjectId, temp.Key.Housing,
                                                                                temp.Key.SlotIdentifier, temp.Key.ModuleIdentifier, temp.Key.GetTypeDescriptor(), temp.Key.Comment,
                                                                                temp.Key.CustomerName);
                            newHWModule.HwModuleType = temp.Key.GetTypeDescriptor();
                            _tempHardwareToBeMapped.Add(newHWModule, temp.Value);

                            Log.Write(
                                temp.Key.GetTypeDescriptor().Name + " : " + temp.Key.SlotIdentifier + " >> " + temp.Value.Value.Name + " : " + temp.Value.Key.InternalTypeName, SeverityLevel.Info);
                        }

                        mappingService =
                            (IPCMMappingService_v1)_nsoObject.Kernel.GetServiceTool("MappingSerivce");
                        // A successful mapping sets _isServiceInvoked, which makes the Finish
                        // handler skip its own store when only the hardware changed; a failure is
                        // reported as an information message.
                        if (mappingService.MapHardwareConfiguraion(_nsoObject, hdwrModMapping))
                        {
                            _isServiceInvoked = true;
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900786", _cultureName), Category.Info);
                        }
                    }
                }
                else
                {
                    // Without retain support the housing is removed and created again, and every
                    // selected module is created fresh, so nothing from the old modules is kept.
                    iied.RemoveHousing(iied.Housing);

                    iied.CreateHousing(housingDescriptor);

                    // Get the new HW Modules by position
                    newHWModulesByPosition = IdentifySelectedHardwareSlots(iied, typedata, hardwareTypeNames);

                    foreach (KeyValuePair<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
                        temp in newHWModulesByPosition)
                    {
                        CreateHardwareModule(temp.Value.Key, temp.Value.Value);
                    }
                }
            }
            else
            {
                // Get the current HW Modules by position
                originalHWModulesByPosition = IdentifyCurrentHardwareSlots(iied);

                // Get the new HW Modules by position
                newHWModulesByPosition = IdentifySelectedHardwareSlots(iied, typedata, hardwareTypeNames);

                // The housing is unchanged. With retain support, the mapped modules are handed to
                // the mapping service; PerformHardwareMapping has already removed unmatched old
                // modules and created unmatched new ones.
                if (dispatcher.IsHardwareConfigurationRetainSupported(_nsoObject))
                {
                    hdwrModMapping = PerformHardwareMapping(originalHWModulesByPosition, newHWModulesByPosition);
                    if (hdwrModMapping.Count > 0)
                    {
                        Log.Write("Hardware configuration mapping", SeverityLevel.Info);

                        _tempHardwareToBeMapped = new Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>();
                        foreach (KeyValuePair<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> temp in hdwrModMapping)
                        {
                            CPHardwareModule newHWModule = new CPHardwareModule(temp.Key.Name, temp.Key.ObjectId, temp.Key.Housing,
                                                                                temp.Key.SlotIdentifier, temp.Key.ModuleIdentifier, temp.Key.GetTypeDescriptor(), temp.Key.Comment,
                                                                                temp.Key.CustomerName);
                            newHWModule.HwModuleType = temp.Key.GetTypeDescriptor();
                            _tempHardwareToBeMapped.Add(newHWModule, temp.Value);

                            Log.Write(
                                temp.Key.GetTypeDescriptor().Name + " : " + temp.Key.SlotIdentifier + " >> " + temp.Value.Value.Name + " : " + temp.Value.Key.InternalTypeName, SeverityLevel.Info);
                        }

                        mappingService =
                            (IPCMMappingService_v1)_nsoObject.Kernel.GetServiceTool("MappingSerivce");
                        if (mappingService.MapHardwareConfiguraion(_nsoObject, hdwrModMapping))
                        {
                            _isServiceInvoked = true;
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900786", _cultureName), Category.Info);
                        }
                    }
                }
                else
                {
                    // Without retain support, each mapped module is removed and recreated at its
                    // target slot and type; unmatched modules were already handled inside
                    // PerformHardwareMapping.
                    hdwrModMapping = PerformHardwareMapping(originalHWModulesByPosition, newHWModulesByPosition);
                    foreach (KeyValuePair<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> temp in hdwrModMapping)
                    {
                        iied.Housing.RemoveHardwareModule(temp.Key);

                        CreateHardwareModule(temp.Value.Key, temp.Value.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the overload taking the navigator object, but without in-place display
        /// replacement: a display of another type is always removed and recreated, and the older
        /// mapping service interface is used.
        /// </summary>
        private void UpdateHardwareConfiguration(IIED iied, IPCMCDSTypeData typedata,
                                                 string housingTypeName, string displayTypeName, string hardwareTypeNames)
        {
            IPCMMappingService mappingService = null;
            SortedDictionary<int, IHardwareModule> originalHWModulesByPosition = null;
            SortedDictionary<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
                newHWModulesByPosition = null;
            Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> hdwrModMapping = null;
            // The dispatcher is kept for PerformHardwareMapping, which calls IsHardwareCompatible
            // through it.
            _hwtDispatcher =
                ((IPCMCDSDispatcherBroker)_nsoObject.PCMObjectType).GetPCMConfigurationDispatcher(_nsoObject) as IPCMConfigurationDispatcher_v2;

            // Change the Display Type
            if (iied.LHMIDisplay != null && iied.LHMIDisplay.GetTypeDescriptor().Name != displayTypeName)
            {
                // Remove the current display
                iied.RemoveDisplay();
            }

            // Display was not present and it is being asked to be added
            if (displayTypeName != String.Empty && iied.LHMIDisplay == null)
            {
                foreach (IDisplayType displayDescriptor in typedata.DisplayTypes.Values)
                {
                    if (displayDescriptor.Name.Equals(displayTypeName))
                    {
                        iied.CreateDisplay(displayDescriptor);
                        break;
                    }
                }
            }

            // A message if there is no display information
            if (iied.LHMIDisplay == null)
            {
                _nsoObject.Dso.SetPropertyValue("DisplayInfoAvailable", false);
                new PCMToolMessage(_langSupport.GetMessages("100459", _cultureName), Category.Warning, "", _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("100456", _cultureName), Category.Warning, "", _iedCaption);
            }
            else
            {
                _nsoObject.Dso.SetPropertyValue("DisplayInfoAvailable", true);
            }

            // Replacing the Housing
            if (!(iied.Housing.GetTypeDescriptor().Name.Equals(housingTypeName, StringComparison.InvariantCultureIgnoreCase)))
            {
                IHousingType housingDescriptor = null;
                foreach (IHousingType housingType in typedata.HousingTypes.Values)
                {
                    if (housingType.Name.Equals(housingTypeName))
                    {
                        housingDescriptor = housingType;
                        break;
                    }
                }

                // Same retain logic as the other overload: old positions are recorded before
                // ReplaceHousing and the selection is resolved against the new housing.
                if (_hwtDispatcher.IsHardwareConfigurationRetainSupported(_nsoObject))
                {
                    // Get the current HW Modules by position
                    originalHWModulesByPosition = IdentifyCurrentHardwareSlots(iied);

                    ((IIED_v2)iied).ReplaceHousing(housingDescriptor);

                    // Get the new HW Modules by position
                    newHWModulesByPosition = IdentifySelectedHardwareSlots(iied, typedata, hardwareTypeNames);

                    hdwrModMapping = PerformHardwareMapping(originalHWModulesByPosition, newHWModulesByPosition);
                    if (hdwrModMapping.Count > 0)
                    {
                        Log.Write("Hardware configuration mapping", SeverityLevel.Info);

                        _tempHardwareToBeMapped = new Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>();
                        foreach (KeyValuePair<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> temp in hdwrModMapping)
                        {
                            CPHardwareModule newHWModule = new CPHardwareModule(temp.Key.Name, temp.Key.ObjectId, temp.Key.Housing,
                                                                                temp.Key.SlotIdentifier, temp.Key.ModuleIdentifier, temp.Key.GetTypeDescriptor(), temp.Key.Comment,
                                                                                temp.Key.CustomerName);
                            newHWModule.HwModuleType = temp.Key.GetTypeDescriptor();
                            _tempHardwareToBeMapped.Add(newHWModule, temp.Value);

                            Log.Write(
                                temp.Key.GetTypeDescriptor().Name + " : " + temp.Key.SlotIdentifier + " >> " + temp.Value.Value.Name + " : " + temp.Value.Key.InternalTypeName, SeverityLevel.Info);
                        }

                        mappingService =
                            (IPCMMappingService)_nsoObject.Kernel.GetServiceTool("MappingSerivce");
                        if (mappingService.MapHardwareConfiguraion(_nsoObject, hdwrModMapping))
                        {
                            _isServiceInvoked = true;
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900786", _cultureName), Category.Info);
                        }
                    }
                }
                else
                {
                    // Without retain support the housing is rebuilt and all selected modules are
                    // created.
                    iied.RemoveHousing(iied.Housing);

                    iied.CreateHousing(housingDescriptor);

                    // Get the new HW Modules by position
                    newHWModulesByPosition = IdentifySelectedHardwareSlots(iied, typedata, hardwareTypeNames);

                    foreach (KeyValuePair<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
                        temp in newHWModulesByPosition)
                    {
                        CreateHardwareModule(temp.Value.Key, temp.Value.Value);
                    }
                }
            }
            else
            {
                // Get the current HW Modules by position
                originalHWModulesByPosition = IdentifyCurrentHardwareSlots(iied);

                // Get the new HW Modules by position
                newHWModulesByPosition = IdentifySelectedHardwareSlots(iied, typedata, hardwareTypeNames);

                // Unchanged housing: only mapped modules reach the mapping service; unmatched ones
                // were removed or created by PerformHardwareMapping.
                if (_hwtDispatcher.IsHardwareConfigurationRetainSupported(_nsoObject))
                {
                    hdwrModMapping = PerformHardwareMapping(originalHWModulesByPosition, newHWModulesByPosition);
                    if (hdwrModMapping.Count > 0)
                    {
                        Log.Write("Hardware configuration mapping", SeverityLevel.Info);

                        _tempHardwareToBeMapped = new Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>();
                        foreach (KeyValuePair<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> temp in hdwrModMapping)
                        {
                            CPHardwareModule newHWModule = new CPHardwareModule(temp.Key.Name, temp.Key.ObjectId, temp.Key.Housing,
                                                                                temp.Key.SlotIdentifier, temp.Key.ModuleIdentifier, temp.Key.GetTypeDescriptor(), temp.Key.Comment,
                                                                                temp.Key.CustomerName);
                            newHWModule.HwModuleType = temp.Key.GetTypeDescriptor();
                            _tempHardwareToBeMapped.Add(newHWModule, temp.Value);

                            Log.Write(
                                temp.Key.GetTypeDescriptor().Name + " : " + temp.Key.SlotIdentifier + " >> " + temp.Value.Value.Name + " : " + temp.Value.Key.InternalTypeName, SeverityLevel.Info);
                        }

                        mappingService =
                            (IPCMMappingService)_nsoObject.Kernel.GetServiceTool("MappingSerivce");
                        if (mappingService.MapHardwareConfiguraion(_nsoObject, hdwrModMapping))
                        {
                            _isServiceInvoked = true;
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900786", _cultureName), Category.Info);
                        }
                    }
                }
                else
                {
                    hdwrModMapping = PerformHardwareMapping(originalHWModulesByPosition, newHWModulesByPosition);
                    foreach (KeyValuePair<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> temp in hdwrModMapping)
                    {
                        iied.Housing.RemoveHardwareModule(temp.Key);

                        CreateHardwareModule(temp.Value.Key, temp.Value.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the ':' separated hardware selection into one module type per slot position of
        /// the current housing. Plain names are first reordered by priorities from the resource
        /// file; then each free slot takes the first remaining option whose type fits it, and each
        /// option is used at most once. Entries with '*' must also match the slot's name and
        /// internal type name.
        /// </summary>
        private SortedDictionary<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
            IdentifySelectedHardwareSlots(IIED iied, IPCMCDSTypeData typedata, string hardwareOption)
        {
            string hardwareOption_Actual = hardwareOption;
            SortedDictionary<string, int> _hardwarePriorities = new SortedDictionary<string, int>();
            // The slots are the housing type's valid configurations; their Position becomes the
            // key of the sorted result.
            ISlotConfigurationDescriptor[] slots =
                (ISlotConfigurationDescriptor[])
                iied.Housing.GetTypeDescriptor().ValidHousingConfigurations.ToArray(
                    typeof (ISlotConfigurationDescriptor));
            SortedDictionary<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> identifiedSlots =
                new SortedDictionary<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>();


            // Priority ordering applies only when no entry contains '*'. For example, "B:D:A" with
            // A=1 and B=2 becomes "A:B:D": names grouped by ascending priority, then names without
            // a priority in their original order.
            if (!hardwareOption.Contains("*"))
            {
                try
                {
                    SortedDictionary<int, string> orderedHardwares = new SortedDictionary<int, string>();
                    string resourceFilePath = _sharedMethods.GetLocation(_nsoObject,
                                                                                CPFileType.Resource);
                    DataSet hdwrPrioritiesDataSet = _configWizardFacade.GetInnerXML(resourceFilePath, "VarientList//HardwarePriorities");
                    // Duplicate names in the priority table keep their first priority.
                    foreach (DataRow row in hdwrPrioritiesDataSet.Tables["HardwarePriority"].Rows)
                    {
                        if (!_hardwarePriorities.ContainsKey(row["Name"].ToString()))
                        {
                            _hardwarePriorities.Add(row["Name"].ToString(), Convert.ToInt32(row["Priority"]));
                        }
                    }

                    string priorityLessHardwares = string.Empty;
                    foreach(var hdwr in hardwareOption.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if(_hardwarePriorities.ContainsKey(hdwr))
                        {
                            if(!orderedHardwares.ContainsKey(_hardwarePriorities[hdwr]))
                            {
                                orderedHardwares.Add(_hardwarePriorities[hdwr], hdwr);
                            } else {
                                // Names sharing a priority are kept together in selection order,
                                // joined by ':'.
                                orderedHardwares[_hardwarePriorities[hdwr]] =  orderedHardwares[_hardwarePriorities[hdwr]] + ":" + hdwr;
                            }
                        } 
                        else 
                        {
                            priorityLessHardwares = priorityLessHardwares + hdwr + ":";
                        }
                    }

                    string correctHardwarePriority = string.Empty;
                    foreach (var hdwrName in orderedHardwares)
                    {
                        correctHardwarePriority = correctHardwarePriority + hdwrName.Value + ":";
                    }

                    hardwareOption_Actual = correctHardwarePriority + priorityLessHardwares.TrimEnd(':');
                }
                catch (Exception ex)
                {
                    // If the priority table cannot be read, the selection keeps its original order
                    // and a warning is logged.
                    Log.Write("Cannot find the hardware priority", SeverityLevel.Warning);
                    Log.Write(ex, SeverityLevel.Warning);
                }
            }

            // Slots are processed in array order; the first slot seen at a position claims it, and
            // later slots with the same position are skipped.
            foreach (ISlotConfigurationDescriptor slot in slots)
            {
                if (!identifiedSlots.ContainsKey(slot.Position))
                {
                    bool isFound = false;

                    foreach (string slotComplexType in hardwareOption_Actual.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] slotType = slotComplexType.Split('*');

                        foreach (IHardwareModuleType hardwareType in typedata.HardwareModuleTypes.Values)
                        {
                            if (hardwareType.Name.Equals(slotType[0]))
                            {
                                // A type whose module kind does not fit the slot breaks out of the
                                // type loop, so that option is skipped for this slot but stays
                                // available for later slots.
                                if (slot.HwModuleType == hardwareType.Type)
                                {
                                    // This chunk of code handles DCSIO boards
                                    if (slotComplexType.Contains("*") &&
                                        slot.Name.Equals(slotType[1], StringComparison.InvariantCultureIgnoreCase) &&
                                        slot.InternalTypeName.Equals(slotType[2], StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // An entry with '*' (type*slotName*internalName) is
                                        // assigned only to the slot whose name and internal type
                                        // name both match, ignoring case.
                                        identifiedSlots.Add(slot.Position,
                                            new KeyValuePair
                                            <ISlotConfigurationDescriptor, IHardwareModuleType>(slot, hardwareType));
                                        // The used option is removed from the working list;
                                        // List.Remove drops only the first equal entry, so a name
                                        // listed twice can fill two slots.
                                        List<string> remainingOptions = new List<string>(hardwareOption_Actual.Split(':'));
                                        remainingOptions.Remove(slotComplexType);
                                        hardwareOption_Actual = string.Join(":", remainingOptions.ToArray());
                                        isFound = true;
                                        break;
                                    }

                                    // This chunk of code handles all non-DCSIO boards as their naming convention is not matching
                                    if (!slotComplexType.Contains("*"))
                                    {
                                        // A prioritized plain name does not take this slot while
                                        // any remaining option has a lower priority number. For
                                        // example, with PSM=1 still unassigned, a BIO of priority
                                        // 2 is passed over, and the loop goes on to the next
                                        // option.
                                        bool isBetterSlotToIdentified = false;

                                        // Check if the hardware is prioritized or not
                                        if (_hardwarePriorities.Count > 0)
                                        {
                                            // Check if the candidate hardware is prioritized or not
                                            if (_hardwarePriorities.ContainsKey(slotComplexType))
                                            {
                                                // Check for a better candidate
                                                int currentPriority = _hardwarePriorities[slotComplexType];

                                                foreach (var betterCandidate in hardwareOption_Actual.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
                                                {
                                                    if (_hardwarePriorities.ContainsKey(betterCandidate) && _hardwarePriorities[betterCandidate] < currentPriority)
                                                    {
                                                        isBetterSlotToIdentified = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        // Normal flow, where we identify the first matched hardware obj
                                        if (!isBetterSlotToIdentified)
                                        {
                                            identifiedSlots.Add(slot.Position,
                                                new KeyValuePair
                                                <ISlotConfigurationDescriptor, IHardwareModuleType>(slot, hardwareType));
                                            List<string> remainingOptions = new List<string>(hardwareOption_Actual.Split(':'));
                                            remainingOptions.Remove(slotComplexType);
                                            hardwareOption_Actual = string.Join(":", remainingOptions.ToArray());
                                            isFound = true;                                    
                                        }

                                        // Whether or not it was assigned, the first type whose
                                        // name matches ends the search for this option.
                                        break;
                                    }
                                }
                                else
                                {
                                    // The hardware type mention in HW config is not actually a HWM
                                    break;
                                }
                            }
                        }

                        if (isFound)
                        {
                            break;
                        }
                    }
                }
            }

            return identifiedSlots;
        }

        /// <summary>
        /// Pairs each existing module with the first free slot whose module kind matches and whose
        /// internal type name equals the module's slot id as a string. Modules matching no slot are
        /// left out, so the mapping neither keeps nor removes them.
        /// </summary>
        private SortedDictionary<int, IHardwareModule>
            IdentifyCurrentHardwareSlots(IIED iied)
        {
            SortedDictionary<int, IHardwareModule> identifiedSlots =
                new SortedDictionary<int, IHardwareModule>();

            ISlotConfigurationDescriptor[] slots =
                (ISlotConfigurationDescriptor[])
                iied.Housing.GetTypeDescriptor().ValidHousingConfigurations.ToArray(
                    typeof (ISlotConfigurationDescriptor));

            foreach (IHardwareModule hwModule in iied.Housing.HardwareModules)
            {
                foreach (ISlotConfigurationDescriptor slot in slots)
                {
                    if (!identifiedSlots.ContainsKey(slot.Position))
                    {
                        if ((slot.HwModuleType == hwModule.GetTypeDescriptor().Type) &&
                            (slot.InternalTypeName.Equals(hwModule.SlotIdentifier.ToString())))
                        {
                            identifiedSlots.Add(slot.Position, hwModule);
                            break;
                        }
                    }
                }
            }

            return identifiedSlots;
        }

        /// <summary>
        /// Pairs old modules with the new selection in two passes, then changes the live housing.
        /// The first pass matches by slot id and the second takes any compatible free target.
        /// Unmatched old modules are removed and unmatched targets created, and the returned
        /// mapping lists the moved or retyped modules. It needs _hwtDispatcher and _ied to be set.
        /// </summary>
        private Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
            PerformHardwareMapping(SortedDictionary<int, IHardwareModule> oldHWModulesByPosition,
                                   SortedDictionary<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>
                                       newHWModulesByPosition)
        {
            Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> hdwrModMapping =
                new Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>>();

            List<int> removeCurrentSlotsList = new List<int>();
            List<int> removeNewSlotsList = new List<int>();

            // First map which have same VariantName
            foreach (KeyValuePair<int, IHardwareModule> oldHWModule in oldHWModulesByPosition)
            {
                IHardwareModule currentHardwareModule = oldHWModule.Value;

                foreach (
                    KeyValuePair<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> newHWModule in
                        newHWModulesByPosition)
                {
                    if (!removeNewSlotsList.Contains(newHWModule.Key))
                    {
                        // First pass: an old module looks only at the first free target with its
                        // own slot id; if that target is incompatible the module stays unmatched
                        // for the second pass.
                        if (currentHardwareModule.SlotIdentifier.ToString().Equals(
                            newHWModule.Value.Key.InternalTypeName))
                        {
                            IHardwareModuleType currentHWModuleType = newHWModulesByPosition[newHWModule.Key].Value;
                            ISlotConfigurationDescriptor currentHWModuleSlot = newHWModulesByPosition[newHWModule.Key].Key;

                            if (_hwtDispatcher.IsHardwareCompatible(_nsoObject, 
                                                                    currentHardwareModule,
                                                                    currentHWModuleSlot, 
                                                                    currentHWModuleType))
                            {
                                // A compatible same-slot target with the same type name is claimed
                                // without a mapping entry, because the module can stay as it is.
                                if (!currentHardwareModule.GetTypeDescriptor().Name.Equals(
                                    currentHWModuleType.Name, StringComparison.InvariantCultureIgnoreCase) ||
                                    !currentHardwareModule.SlotIdentifier.ToString().Equals(
                                        currentHWModuleSlot.InternalTypeName))
                                {
                                    hdwrModMapping.Add(currentHardwareModule,
                                        new KeyValuePair
                                        <ISlotConfigurationDescriptor, IHardwareModuleType>(currentHWModuleSlot,
                                            currentHWModuleType));
                                }

                                removeCurrentSlotsList.Add(oldHWModule.Key);
                                removeNewSlotsList.Add(newHWModule.Key);
                            }

                            break;
                        }
                    }
                }
            }

            // Second map which are left out and compatible
            foreach (KeyValuePair<int, IHardwareModule> oldHWModule in oldHWModulesByPosition)
            {
                // Second pass: any free target the dispatcher reports as compatible is taken, in
                // ascending position order, and always goes into the mapping.
                if (!removeCurrentSlotsList.Contains(oldHWModule.Key))
                {
                    IHardwareModule currentHardwareModule = oldHWModule.Value;

                    foreach (
                        KeyValuePair<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> newHWModule
                        in
                            newHWModulesByPosition)
                    {
                        if (!removeNewSlotsList.Contains(newHWModule.Key))
                        {
                            IHardwareModuleType currentHWModuleType = newHWModule.Value.Value;
                            ISlotConfigurationDescriptor currentHWModuleSlot = newHWModule.Value.Key;

                            if (_hwtDispatcher.IsHardwareCompatible(_nsoObject, 
                                                                    currentHardwareModule,
                                                                    currentHWModuleSlot, 
                                                                    currentHWModuleType))
                            {
                                hdwrModMapping.Add(currentHardwareModule,
                                    new KeyValuePair
                                    <ISlotConfigurationDescriptor, IHardwareModuleType>(currentHWModuleSlot,
                                        currentHWModuleType));
                                removeCurrentSlotsList.Add(oldHWModule.Key);
                                removeNewSlotsList.Add(newHWModule.Key);
                                break;
                            }
                        }
                    }
                }
            }

            // Remove the left out HardwareModules
            foreach (KeyValuePair<int, IHardwareModule> oldHWModule in oldHWModulesByPosition)
            {
                // Old modules that found no target are removed from the housing and logged.
                if (!removeCurrentSlotsList.Contains(oldHWModule.Key))
                {
                    Log.Write("Removed " + oldHWModule.Value.GetTypeDescriptor().Name + " : " + oldHWModule.Value.SlotIdentifier, SeverityLevel.Info);
                    _ied.Housing.RemoveHardwareModule(oldHWModule.Value);
                }
            }

            // Add the new HW Modules
            foreach (
                KeyValuePair<int, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> newHWModule in
                    newHWModulesByPosition)
            {
                // Targets left unclaimed get a new module, named and identified the same way as in
                // CreateHardwareModule; the slot's internal type name must parse as an integer.
                if (!removeNewSlotsList.Contains(newHWModule.Key))
                {
                    IHardwareModuleType currentHWModuleType = newHWModule.Value.Value;
                    ISlotConfigurationDescriptor currentHWModuleSlot = newHWModule.Value.Key;
                    IHardwareModule hwModule = _ied.Housing.CreateHardwareModule(currentHWModuleType);

                    hwModule.SlotIdentifier = System.Convert.ToInt32(currentHWModuleSlot.InternalTypeName);
                    hwModule.ModuleIdentifier = currentHWModuleType.Name + " " + currentHWModuleSlot.InternalTypeName;

                    if (currentHWModuleSlot.Name == currentHWModuleType.VariantName)
                    {
                        hwModule.Name = currentHWModuleType.VariantName;
                    }
                    else
                    {
                        hwModule.Name = currentHWModuleType.VariantName + "_" + currentHWModuleSlot.InternalTypeName;
                    }

                    Log.Write("Created " + hwModule.GetTypeDescriptor().Name + " : " + hwModule.SlotIdentifier, SeverityLevel.Info);
                }
            }

            return hdwrModMapping;
        }

        /// <summary>
        /// Creating Fixed Instances in parent Application 
        /// </summary>
        private void CreateFixedInstances(IIED iied, IPCMConfigurationDataServer cds)
        {
            // Ensures an application exists, then walks every creation rule of every function
            // block type. Rules with instance lists create each fixed instance missing from the
            // CDS in every application. Rules without one follow the older path, which removes
            // matching instances instead of creating any.
            IApplication appInstance = null;

            Log.Write("System Function Instantiation started", SeverityLevel.Info, _iedCaption);
            // An IED without applications gets one named "Application", so the creation below has
            // somewhere to place instances.
            if (iied.Applications.Length == 0)
            {
                appInstance = iied.CreateApplication("Application");
            }

            foreach (IFunctionBlockType fbType in cds.GetCDSTypeSystem(_nsoObject).TypeData.FunctionBlockTypes.Values)
            {
                IFBCreationRule[] creationRules = fbType.GetCreationRules();

                foreach (IFBCreationRule creationRule in creationRules)
                {
                    PIDFnInstance[] newPidfnInstances = creationRule.GetPIDInstanceList();
                    if (newPidfnInstances.Length > 0)
                    {
                        foreach (PIDFnInstance pidfnInstance in newPidfnInstances)
                        {
                            if (pidfnInstance.FixedInstance)
                            {
                                // Checking whether it is already there in the typedata if yes just skipping
                                bool isSkipCreation = false;
                                IFunctionBlock[] fbs =
                                    cds.LookupFunctionBlocksOfType(_nsoObject, fbType);
                                if (fbs != null)
                                {
                                    foreach (IFunctionBlock fb in fbs)
                                    {
                                        // An instance counts as present when an existing block of
                                        // the type has the same execution order, instance number
                                        // and type name.
                                        if (fb.ExecutionOrder == pidfnInstance.ExecutionOrder
                                            && fb.InstanceNumber == pidfnInstance.InstanceNumber
                                            && fb.GetTypeDescriptor().Name == fbType.Name)
                                        {
                                            isSkipCreation = true;
                                        }
                                    }
                                }
                                if (!isSkipCreation)
                                {
                                    foreach (IApplication app in iied.Applications)
                                    {
                                        CreateFixedInstanceBlock(app, fbType, creationRule, pidfnInstance);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //For backword compatibility
                        FunctionBlock fbObj =
                            (FunctionBlock)
                            _dataHelperObject.LookUpFunctionBlockTypeFromTypeData(((ICDSTypeDescriptor)fbType).Name);
                        // Older rules list fixed instance numbers as a comma string. Existing
                        // blocks whose type allows zero instances and whose number is in that list
                        // are removed from every POU of the task with the rule's cycle time,
                        // unless they are hidden.
                        foreach (IFBCreationRule tempObj in fbObj.GetCreationRules())
                        {
                            CreationRule creationRuleObj = (CreationRule)tempObj;
                            if (creationRuleObj.FixedInstance != String.Empty)
                            {
                                IFunctionBlock[] fbs =
                                    cds.LookupFunctionBlocksOfType(_nsoObject, fbObj);
                                if (fbs != null)
                                {
                                    string[] fixedInstances = creationRuleObj.FixedInstance.Split(',');

                                    foreach (string fixedInstance in fixedInstances)
                                    {
                                        foreach (IFunctionBlock fb in fbs)
                                        {
                                            // Each listed number goes through Convert.ToInt32,
                                            // which throws on non-numeric text.
                                            if (fb.GetTypeDescriptor().MaxNumberOfInstances == 0
                                                && (fb.InstanceNumber == Convert.ToInt32(fixedInstance)))
                                            {
                                                foreach (IApplication app in iied.Applications)
                                                {
                                                    ITask taskInstance = null;
                                                    foreach (ITask task in app.Tasks)
                                                    {
                                                        if (task.CycleTimeMs == creationRuleObj.CycleTimeMs)
                                                        {
                                                            taskInstance = task;
                                                            break;
                                                        }
                                                    }

                                                    if (taskInstance != null)
                                                    {
                                                        foreach (
                                                            IProgramOrganizationalUnit poi in
                                                                taskInstance.POUs
                                                            )
                                                        {
                                                            // Blocks carrying the Hidden visibility flag are
                                                            // left in place; others are first disconnected from
                                                            // every worksheet and then removed from the POU.
                                                            if ((fb.Visibility & PCMDataVisibility.Hidden) !=
                                                                PCMDataVisibility.Hidden)
                                                            {
                                                                foreach (IWorksheet ws in app.Worksheets)
                                                                {
                                                                    ((IConnectableObject)ws).Disconnect((IConnectableObject)fb);
                                                                }

                                                                poi.RemoveFunctionBlock(fb);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After updating typedata storing the changes into cds
        /// </summary>
        private void StoreCDSChanges(IPCMNavigatorStructureObject nso, IPCMConfigurationDataServer cds,
                                     IIED iied)
        {
            // Stamps the IED's modification time and stores the CDS through a wizard tool. On
            // failure the user is asked Yes/No with the error text: Yes retries until a store
            // succeeds, and No rethrows, which reaches the Finish handler's restore.
            IPCMTool tool = new DRAVEVIO.PCM.CP.ConfigurationWizard.Classes.WizardTool(nso);

            iied.LastModification = DateTime.Now;

            try
            {
                cds.Store(nso, tool);
            }
            catch (Exception excep)
            {
                DialogResult result = MessageBox.Show(excep.Message, nso.Caption, MessageBoxButtons.YesNo);

                while (result == DialogResult.Yes)
                {
                    try
                    {
                        cds.Store(nso, tool);
                        break;
                    }
                    catch (Exception e)
                    {
                        result = MessageBox.Show(e.Message, nso.Caption, MessageBoxButtons.YesNo);

                        if (result == DialogResult.No)
                        {
                            throw e;
                        }
                    }
                }

                if (result == DialogResult.No)
                {
                    throw;
                }
            }

            // Logged only after a successful store.
            Log.Write("FixedInstances Instantiation Done", SeverityLevel.Info, _iedCaption);
        }

        /// <summary>
        /// Finds the application's task with the rule's cycle time, creating it with a "Default"
        /// POU when none exists, then creates the fixed instance in every POU of that task with its
        /// instance number, execution order and the type name as its name.
        /// </summary>
        private void CreateFixedInstanceBlock(IApplication app, IFunctionBlockType fbType, IFBCreationRule creationRule,
                                              PIDFnInstance pidfnInstance)
        {
            ITask taskInstance = null;
            bool isTaskCreation = true;

            foreach (ITask task in app.Tasks)
            {
                if (task.CycleTimeMs == creationRule.CycleTimeMs)
                {
                    isTaskCreation = false;
                    taskInstance = task;
                    break;
                }
            }

            if (isTaskCreation)
            {
                // A new task is named after its cycle time in milliseconds.
                ITask structTaskInstance =
                    app.CreateTask(creationRule.CycleTimeMs.ToString());
                structTaskInstance.CycleTimeMs = creationRule.CycleTimeMs;

                // Adding the POU
                IProgramOrganizationalUnit poi = structTaskInstance.CreatePOU("Default");
                taskInstance = structTaskInstance;
            }

            int appViewDataInAppView = Convert.ToInt32(PCMDataVisibility.Hidden);

            foreach (IProgramOrganizationalUnit poi in taskInstance.POUs)
            {
                IFunctionBlock fbInstance = poi.CreateFunctionBlock(fbType);
                fbInstance.InstanceNumber = pidfnInstance.InstanceNumber;
                fbInstance.ExecutionOrder = pidfnInstance.ExecutionOrder;
                fbInstance.Name = fbType.Name;

                int appVisiblityInParent = Convert.ToInt32(fbType.Visibility);

                // When the type's visibility includes Hidden, that bit is subtracted, so the
                // instance gets the remaining flags. For example, Hidden|X becomes X; types
                // without the Hidden flag keep their visibility.
                if (fbType.Visibility != PCMDataVisibility.None &&
                    ((fbType.Visibility & PCMDataVisibility.Hidden) == PCMDataVisibility.Hidden))
                {
                    appVisiblityInParent = Convert.ToInt32(fbType.Visibility);
                    appVisiblityInParent -= appViewDataInAppView;
                }

                fbInstance.Visibility = (PCMDataVisibility)appVisiblityInParent;
            }
        }

        /// <summary>
        /// Starting hardware Validation Tool
        /// </summary>
        private void StartValidationTool(IPCMNavigatorStructureObject currentNSO, CPHousing existingHousing)
        {
            // Finds the first tool descriptor that implements license validation. A tool is opened
            // and made the navigator's active tool, while a service is used as it is; either then
            // validates the license against the pre-change housing snapshot. Errors are logged and
            // reported but not rethrown, so they never trigger the Finish handler's restore.
            try
            {
                if (currentNSO != null)
                {
                    IPCMTool validationTool = null;
                    foreach (IPCMTool toolDescriptor in currentNSO.Kernel.GetToolDescriptorInstances())
                    {
                        // A validator whose type is neither Tool nor Service is passed over and
                        // the search goes on.
                        if (toolDescriptor is IPCMConfigurationLicenseValidation)
                        {
                            if (toolDescriptor.Type == PCMToolType.Tool)
                            {
                                validationTool = currentNSO.Kernel.OpenTool(toolDescriptor.Name, currentNSO);
                                currentNSO.Kernel.Navigator.ActiveTool = validationTool;
                                break;
                            }
                            if (toolDescriptor.Type == PCMToolType.Service)
                            {
                                validationTool = toolDescriptor;
                                break;
                            }
                        }
                    }

                    if (validationTool != null)
                    {
                        ((IPCMConfigurationLicenseValidation)validationTool).ValidateConfigurationLicense(
                            _nsoObject, existingHousing);
                    }
                    else
                    {
                        // When no validator is found, an error dialog is shown instead.
                        MessageBox.Show(_langSupport.GetMessages("900746", _cultureName),
                                                    _langSupport.GetMessages("900569", _cultureName),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(exception.Message, SeverityLevel.Error, _iedCaption);
                new PCMToolMessage(exception.ToString(), Category.Debug, "", _iedCaption);

                new PCMToolMessage(_langSupport.GetMessages("100853", _cultureName), Category.Exception, "", _iedCaption);
            }
        }

        /// <summary>
        /// Adds or overwrites a string entry in the wizard property list; null or empty values are
        /// ignored, so an earlier backup under the same name stays.
        /// </summary>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            if (!(String.IsNullOrEmpty(propertyValue)))
            {
                if (!(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName)))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName,
                                                                                                 propertyValue);
                }
                else
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] =
                        propertyValue;
                }
            }
        }

        /// <summary>
        /// Same as the string overload for filter dictionaries: null or empty dictionaries are
        /// ignored and leave any earlier entry in place.
        /// </summary>
        private void AddPropertyToList(string propetyName, object propertyValue)
        {
            if ((propertyValue != null) && ((propertyValue as Dictionary<string, List<string>>).Count != 0))
            {
                if (!(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName)))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName,
                                                                                                 propertyValue);
                }
                else
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] =
                        propertyValue;
                }
            }
        }
        /// <summary>
        /// If Command is not suppoeted to cancel the transaction
        /// </summary>
        private void wizardControl_CancelClick(object sender, EventArgs e)
        {
            // Cancel rolls back the transaction only when isIEDCommandSupported is present,
            // non-empty and parses as true; Convert.ToBoolean throws on any other text.
            if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("isIEDCommandSupported"))
            {
                if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString() != String.Empty)
                {
                    if (Convert.ToBoolean(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString()))
                    {
                        // Cancle the transaction if any
                        _configWizardFacade.CancelTransaction();
                    }
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes designer components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the four read-only summary boxes sit in a two-column grid (type,
        /// version, IP address, order option) inside the group box, with text and placement from
        /// resources. The wizard page's Enter event is hooked here, which is what starts the page's
        /// runtime logic.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LUT_UpdateCompletePage));
            this.textBoxOrderOption = new System.Windows.Forms.TextBox();
            this.textBoxIPAddress = new System.Windows.Forms.TextBox();
            this.textBoxIEDVersion = new System.Windows.Forms.TextBox();
            this.textBoxIEDType = new System.Windows.Forms.TextBox();
            this.labelOrderOption = new System.Windows.Forms.Label();
            this.labelIPAddress = new System.Windows.Forms.Label();
            this.labelIEDVersion = new System.Windows.Forms.Label();
            this.labelIEDType = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            this.associatedCPWizardPage.AccessibleDescription = null;
            this.associatedCPWizardPage.AccessibleName = null;
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.BackgroundImage = null;
            this.associatedCPWizardPage.Controls.Add(this.groupBox1);
            this.associatedCPWizardPage.Font = null;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // textBoxOrderOption
            // 
            this.textBoxOrderOption.AccessibleDescription = null;
            this.textBoxOrderOption.AccessibleName = null;
            resources.ApplyResources(this.textBoxOrderOption, "textBoxOrderOption");
            this.textBoxOrderOption.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxOrderOption.BackgroundImage = null;
            this.textBoxOrderOption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxOrderOption.Font = null;
            this.textBoxOrderOption.Name = "textBoxOrderOption";
            this.textBoxOrderOption.ReadOnly = true;
            // 
            // textBoxIPAddress
            // 
            this.textBoxIPAddress.AccessibleDescription = null;
            this.textBoxIPAddress.AccessibleName = null;
            resources.ApplyResources(this.textBoxIPAddress, "textBoxIPAddress");
            this.textBoxIPAddress.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxIPAddress.BackgroundImage = null;
            this.textBoxIPAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIPAddress.Font = null;
            this.textBoxIPAddress.Name = "textBoxIPAddress";
            this.textBoxIPAddress.ReadOnly = true;
            // 
            // textBoxIEDVersion
            // 
            this.textBoxIEDVersion.AccessibleDescription = null;
            this.textBoxIEDVersion.AccessibleName = null;
            resources.ApplyResources(this.textBoxIEDVersion, "textBoxIEDVersion");
            this.textBoxIEDVersion.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxIEDVersion.BackgroundImage = null;
            this.textBoxIEDVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIEDVersion.Font = null;
            this.textBoxIEDVersion.Name = "textBoxIEDVersion";
            this.textBoxIEDVersion.ReadOnly = true;
            // 
            // textBoxIEDType
            // 
            this.textBoxIEDType.AccessibleDescription = null;
            this.textBoxIEDType.AccessibleName = null;
            resources.ApplyResources(this.textBoxIEDType, "textBoxIEDType");
            this.textBoxIEDType.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxIEDType.BackgroundImage = null;
            this.textBoxIEDType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIEDType.Font = null;
            this.textBoxIEDType.Name = "textBoxIEDType";
            this.textBoxIEDType.ReadOnly = true;
            // 
            // labelOrderOption
            // 
            this.labelOrderOption.AccessibleDescription = null;
            this.labelOrderOption.AccessibleName = null;
            resources.ApplyResources(this.labelOrderOption, "labelOrderOption");
            this.labelOrderOption.Font = null;
            this.labelOrderOption.Name = "labelOrderOption";
            // 
            // labelIPAddress
            // 
            this.labelIPAddress.AccessibleDescription = null;
            this.labelIPAddress.AccessibleName = null;
            resources.ApplyResources(this.labelIPAddress, "labelIPAddress");
            this.labelIPAddress.Font = null;
            this.labelIPAddress.Name = "labelIPAddress";
            // 
            // labelIEDVersion
            // 
            this.labelIEDVersion.AccessibleDescription = null;
            this.labelIEDVersion.AccessibleName = null;
            resources.ApplyResources(this.labelIEDVersion, "labelIEDVersion");
            this.labelIEDVersion.Font = null;
            this.labelIEDVersion.Name = "labelIEDVersion";
            // 
            // labelIEDType
            // 
            this.labelIEDType.AccessibleDescription = null;
            this.labelIEDType.AccessibleName = null;
            resources.ApplyResources(this.labelIEDType, "labelIEDType");
            this.labelIEDType.Font = null;
            this.labelIEDType.Name = "labelIEDType";
            // 
            // labelDescription
            // 
            this.labelDescription.AccessibleDescription = null;
            this.labelDescription.AccessibleName = null;
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Font = null;
            this.labelDescription.Name = "labelDescription";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.labelDescription);
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.labelOrderOption, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxOrderOption, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelIPAddress, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelIEDType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxIPAddress, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxIEDType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxIEDVersion, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelIEDVersion, 0, 1);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // LUT_UpdateCompletePage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "LUT_UpdateCompletePage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
