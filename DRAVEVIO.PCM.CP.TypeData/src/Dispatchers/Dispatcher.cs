/*
 * Builds the type data for one IED and exposes it through the interface properties.
 * InitializeTypeData reads the IED description file, and the XML definition files beside it,
 * through a type-data facade. It turns them into function block, hardware module, channel, signal,
 * display, housing, variable and enumeration type objects and keeps them in fields. The private
 * readers must run in a fixed order, because later ones look up objects built by earlier ones.
 * Most of those lookups go through a DataHelper shared per project root and IED object via a
 * hashtable held by the navigator's object type. Easy GOOSE scratch state is filled while one
 * function block's signals and SCL data are read, then cleared before the next block.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.Threading;
using System.Data;
using System.Drawing;
using System.Xml;
using System.Text.RegularExpressions;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Utilities.Helper;

using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.TypeData.Enums;
using DRAVEVIO.PCM.CP.TypeData.EnumStructure;

using AFLat = DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces.IEC61850DataType;
using Assembly = System.Reflection.Assembly;
using System.Diagnostics;

namespace DRAVEVIO.PCM.CP.TypeData.Dispatchers
{
    /// <summary>
    ///     <para>Controls the execution of the system functions called by the DLL.</para>
    ///     <para>This class controls the implementation of the IPCMCDSTypeData interface.</para>
    /// </summary>
    public class Dispatcher : IPCMCDSTypeData_v6
    {

        #region Private Variable Declarations
        /// <summary>
        /// Copied from the IsRestart value of the connection-pack configuration by IsRestartFlag
        /// during InitializeTypeData. It is exposed unchanged through IsRestart and stays false
        /// until initialization reaches that step.
        /// </summary>
        private bool _isRestart;
        /// <summary>
        /// Lookup table rebuilt by GetFunctionBlocks, with one row per function block, then
        /// extended by GetHardWareBlocks with one row per associated block. Its columns are fnName,
        /// funcOid, instNumb (the PCMInstanceNumber info) and IEDInstanceNumb (the InstanceNumber
        /// info). Each info value is a chain of cycleTime:list+ pieces.
        /// </summary>
        private DataTable _dtFunOids;
        /// <summary>
        /// Scratch row reused for every row added to _dtFunOids. It is filled and added at once, so
        /// no value carries over from one addition to the next.
        /// </summary>
        private DataRow _drFunOidDetails;
        /// <summary>
        /// Filled through the out parameters of BasicConfiguraion during InitializeTypeData. It
        /// reaches the DataHelper only when that helper has not been loaded before.
        /// </summary>
        private BasicFunction[] _basicFunctions;
        private BasicConnection[] _basicConnections;
        /// <summary>
        /// Set in InitializeTypeData to the helper registered for this project root and IED object,
        /// or to a new one. GetFunctionBlocks, GetHardWareBlocks, GetDisplayTypes and
        /// GetDisplayNodeTypes read and write through it, so it must be assigned before any of them
        /// runs.
        /// </summary>
        private DataHelper _dataHelperObject = null;
        private NativeLangSupport _langSupport = null;
        /// <summary>
        /// Class and assembly details used only by the constructor. The constructor reads positions
        /// 0 to 4, so the array must hold at least five entries.
        /// </summary>
        private String[] _assemblyInfo;
        private ICPSubsystemFacadeFactory _cpSubSystemFactory;
        /// <summary>
        /// Facade through which every XML and configuration file in this class is read. The
        /// constructor sets it, so each reader can run once the object exists.
        /// </summary>
        private ICPConfigTypeDataFacade _cpDAFacade;
        /// <summary>
        /// Culture saved by ResetCulture and restored in the finally block of InitializeTypeData.
        /// It stays null when the thread first enters already under the invariant culture, whose
        /// name is empty.
        /// </summary>
        private CultureInfo _setCulture;
        /// <summary>
        /// Resource lookup built from the resource file named by the navigator object. Every
        /// localized name, description and category is fetched through it, and the code falls back
        /// to the raw XML text whenever the lookup returns an empty string.
        /// </summary>
        private NativeLangSupport _fileBasedSupport = null;
        /// <summary>
        /// Exact column count an LN row must have before GetSCL61850Type reads its FuncRef column.
        /// Rows with any other count leave FuncRef unset.
        /// </summary>
        const int _lncolumns = 9;
        /// <summary>
        /// Helper for file locations, the resource file, feature checks and interface checks. It is
        /// created at the start of InitializeTypeData, and BasicConfiguraion uses it without
        /// creating it, so BasicConfiguraion must not be called on a fresh object before
        /// initialization.
        /// </summary>
        CommonHelper _sharedMethods;
        /// <summary>
        /// Terminal versions for which GetFunctionBlocks overrides the visibility and structure
        /// path of the block named DOSLAN1. The list is created in InitializeTypeData and compared
        /// with terminalVer by exact string match.
        /// </summary>
        List<string> SupportedIEDVersions;
        #endregion

        #region Private Constants

        /// <summary>
        /// Folder of the type definition files: the IED folder plus \TypeDefinitions. Function
        /// block definitions, variable and node type hashes, and most fixed-name enum files are
        /// read from here.
        /// </summary>
        private string _typeDefPath = String.Empty;
        /// <summary>
        /// Full path of the function type enum file. The file name comes from the
        /// Release.FunctionTypesFile entry of the IED description, and the file sits in the
        /// TypeEnums folder rather than in TypeDefinitions.
        /// </summary>
        private string _functionTypeEnumPath = String.Empty;
        /// <summary>
        /// Full path of the hardware module type enum file, taken from Release.HWModuleTypes in the
        /// IED description and placed under TypeEnums.
        /// </summary>
        private string _hardwareTypeEnumPath = String.Empty;
        /// <summary>
        /// Full path of the display type enum file, taken from Release.DisplayTypes in the IED
        /// description and placed under TypeEnums.
        /// </summary>
        private string _displayTypeEnumPath = String.Empty;
        private string _symbolTypeEnumPath = String.Empty;
        /// <summary>
        /// Display unit conversion data from GetDisplayUnits. It is handed to the DataHelper on
        /// that helper's first load.
        /// </summary>
        DataSet _displayUnits = null;

        #endregion

        #region Private Variable Properties
        /// <summary>
        /// Path of the IED description file found through the navigator object. When it is empty,
        /// InitializeTypeData throws a localized PCMToolException instead of loading any type data.
        /// </summary>
        private string _iedDescriptionFilePath = string.Empty;
        /// <summary>
        /// Connection-pack configuration file. IsRestartFlag reads its Debug table and MemdbVersion
        /// reads its Element table.
        /// </summary>
        private String _configFileName = String.Empty;
        private String _iedFolderPath = string.Empty;
        private String _basicConfFilePath = string.Empty;
        /// <summary>
        /// Always equal to the IED folder. It serves as the folder of the attribute group file in
        /// GetDisplayNodeTypes and of the mini ICD file in GetAccessPoint.
        /// </summary>
        private String _sclFilePath = string.Empty;
        /// <summary>
        /// Raw comma list of instance numbers from the last BasicFunction row read by
        /// BasicConfiguraion. It is reset to null at the start of each call.
        /// </summary>
        private string _instanceNumbers = String.Empty;
        /// <summary>
        /// Raw comma list of execution orders from the last BasicFunction row, paired by position
        /// with _instanceNumbers. It is reset to null at the start of each BasicConfiguraion call.
        /// </summary>
        private string _executionOrders = String.Empty;
        /// <summary>
        /// FTP settings read from the IED description. InitializeTypeData takes the Port of the
        /// first FTPInfo row when that table exists.
        /// </summary>
        private DataSet _ftpDetails = new DataSet();
        /// <summary>
        /// Root IED folder from which every other path in this class is built: type definitions,
        /// type enums, hardware definition bitmaps and font paths.
        /// </summary>
        private string _cpBaseLocation = string.Empty;
        private String _cultureName = String.Empty;
        /// <summary>
        /// TerminalVersion property of the navigator object when it exists. Otherwise it keeps its
        /// earlier value, empty on the first call, which matches no entry of SupportedIEDVersions.
        /// </summary>
        String terminalVer = string.Empty;

        /// <summary>
        /// Caption passed with the log messages written by MemdbVersion.
        /// </summary>
        private string _iedCaption = String.Empty;
        /// <summary>
        /// Compared case-insensitively with SPA in CreateSignalType. That comparison decides
        /// whether Allowed61850ValTypes is read as one integer or as a comma list.
        /// </summary>
        String iedCommType = String.Empty;
        private DataSet dsFunctionTypes = null;
        /// <summary>
        /// For each function block with GOOSE-qualified inputs, maps each input signal to the
        /// output signals that the block's Relation table ties to it. It is created only when easy
        /// GOOSE is supported; otherwise it stays null and the GetGOOSEReceiveSignals property
        /// returns null.
        /// </summary>
        private Dictionary<IFunctionBlockType, Dictionary<ISignalType, List<ISignalType>>> _getGOOSEReceiveSignals = null;
        /// <summary>
        /// Map from signal type id to Signal for the block being read. It is recreated before each
        /// block's signals are read and set to null after the block. CreateSignalType adds to it
        /// only for blocks already marked in gooseFunctionTypeIdsHashtable.
        /// </summary>
        private Hashtable _typeIdAndISignalObject = null;
        /// <summary>
        /// First comma field of every Signal ShortAddr that GetSCL61850Type saw for the current
        /// block. GetFunctionBlocks matches these against output InternalTypeName values and then
        /// resets the list to null.
        /// </summary>
        private List<string> _sclMappingOidInShortAddr = null;
        private string sclRefFile = string.Empty;
        /// <summary>
        /// Set of function block type ids that have at least one visible input with a GOOSE
        /// qualifier. CreateSignalType fills it and GetFunctionBlocks clears it after each block,
        /// so it never holds more than the current block.
        /// </summary>
        private Hashtable gooseFunctionTypeIdsHashtable = new Hashtable();
        /// <summary>
        /// Easy GOOSE tool feature flag. It is read in InitializeTypeData before GetFunctionBlocks,
        /// because that method and CreateSignalType branch on it.
        /// </summary>
        private bool isEasyGooseSupported = false;
        #endregion

        #region Public Variable Properties
        protected ITypeEnumList _analogInputTypeEnums;
        protected ITypeEnumList _channelTypeEnums;
        protected ITypeEnumList _connectionTypeEnums;
        protected ITypeEnumList _dataTypeEnums;
        protected ITypeEnumList _deviceTypeEnums;
        protected ITypeEnumList _colourTypeEnums;
        protected ITypeEnumList _displayNodeTypeEnums;
        protected ITypeEnumList _displayPageTypeEnums;
        protected ITypeEnumList _fontSizeEnums;
        protected ITypeEnumList _functionCatEnums;
        protected ITypeEnumList _functionTypeEnums;
        protected ITypeEnumList _hwModuleTypeEnums;
        protected ITypeEnumList _labelPositionTypeEnums;
        protected ITypeEnumList _ledModeEnums;
        protected ITypeEnumList _signalTypeEnums;
        protected ITypeEnumList _transformerTypeEnums;
        protected ITypeEnumList _displayTypeEnums;
        protected ITypeEnumList _variableTypeEnums;
        protected ITypeEnumList _unitTypeEnums;
        protected ITypeEnumList _housingTypeEnums;
        protected ITypeEnumList _hwModuleGroupEnums;
        protected ITypeEnumList _displayFontTypeEnums;
        protected ITypeEnumList _quantityTypeEnums;
        protected Hashtable _functionBlockTypes;
        protected Hashtable _hardwareModuleTypes;
        protected Hashtable _variableTypes;
        protected Hashtable _displayTypes;
        protected Hashtable _housingTypes;
        /// <summary>
        /// Read from the ExecutionOrderCapability column of the first DeviceType row by
        /// GetIEDTypeDescriptor.
        /// </summary>
        protected int _executionOrderCapability;
        /// <summary>
        /// Read from the device type row when that row has the column. Otherwise it is
        /// ExtendedIEDExecutionCapability.None converted to int.
        /// </summary>
        protected int _extendedExecutionOrderCapability;
        protected IIEDType _iedTypeDescriptor;
        protected Hashtable _displayNodeTypes;
        /// <summary>
        /// Shared by all function blocks and never cleared. GetUserDefinedNameTypes adds each type
        /// id once, so the first definition seen wins and later duplicates are ignored. Because the
        /// table persists on the object, a second InitializeTypeData keeps the entries from the
        /// first.
        /// </summary>
        protected Hashtable _userDefinedNameTypes = new Hashtable();
        protected ITypeEnumList _channelSymbolTypeEnums;
        #endregion

        #region Constructor
        /// <summary>
        ///     <para>Constructor method for the Dispatcher class.</para>
        /// </summary>
        public Dispatcher()
        {
            // Details of the subsystem facade class and assembly. They are indexed by position in
            // the next line.
            _assemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // Chooses the facade factory from the five details. The type-data facade obtained from
            // it serves every reader in this class, so the object is ready for InitializeTypeData
            // right after construction.
            _cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(_assemblyInfo[0], _assemblyInfo[1], _assemblyInfo[2], _assemblyInfo[3], _assemblyInfo[4]);
            _cpDAFacade = _cpSubSystemFactory.GetConfigurationTYpeDataFacade();
        }
        #endregion

        #region IPCMCDSTypeData Members

        /// <summary>
        ///     <para>Initalizes the CDS Type Data dispatcher.</para>
        ///     <para>This method is called when the CDS Type Data subsystem is first opened.</para>
        /// </summary>
        /// <param name="nso">
        ///     <para>The current navigator structure object. The object has a dso property containing the settings for the type data supplier.</para>
        /// </param>
        /// <returns>
        ///     <para>True when the type data was successfully initialized, else false.</para>
        /// </returns>
        public virtual bool InitializeTypeData(IPCMNavigatorStructureObject nso)
        {
            // Every failure path below throws. The status therefore becomes true whenever the
            // method returns normally.
            bool status = false;
            String resourceFile = String.Empty;
            _langSupport = new NativeLangSupport();
            // Recreated on each call. GetFunctionBlocks compares terminalVer against these
            // entries.
            SupportedIEDVersions = new List<string> { "1.0", "1.1.0", "1.2.0", "1.3.0" };
            if (nso.Dso.HasProperty("TerminalVersion"))
                terminalVer = nso.Dso.GetPropertyValue("TerminalVersion").ToString();

            _sharedMethods = new CommonHelper();
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != String.Empty)
                {
                    ResetCulture();
                }

                // Get Location of Basic Conf File
                _cpBaseLocation = _sharedMethods.GetLocation(nso, CPFileType.IEDFolder);
                // The SCL, basic configuration and IED folders are all the same IED folder; only
                // the type definitions live in a subfolder.
                _sclFilePath = _cpBaseLocation;
                _typeDefPath = _cpBaseLocation + "\\TypeDefinitions";
                _basicConfFilePath = _cpBaseLocation;
                _iedFolderPath = _cpBaseLocation;
                // Get Location of IED Description File
                _iedDescriptionFilePath = _sharedMethods.GetLocation(nso, CPFileType.IEDDescription);
                // An empty description path means no IED description was found for this navigator
                // object. The else branch reports that with the IED name and terminal version.
                if (_iedDescriptionFilePath != string.Empty)
                {
                    // Get FunctionTypes enum filepath
                    _functionTypeEnumPath = _cpBaseLocation + "\\" + "TypeEnums" + "\\" + _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.FunctionTypesFile");

                    // Get HardwareTypes enum filepath
                    _hardwareTypeEnumPath = _cpBaseLocation + "\\" + "TypeEnums" + "\\" + _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.HWModuleTypes");

                    // Get DisplayTypes enum filepath
                    _displayTypeEnumPath = _cpBaseLocation + "\\" + "TypeEnums" + "\\" + _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.DisplayTypes");

                    // Resource file whose name, without extension, and folder build the file-based
                    // localization used for all type names and descriptions.
                    resourceFile = _sharedMethods.GetResourceFile(nso);

                    _fileBasedSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Path.GetDirectoryName(resourceFile));
                    // Culture name used to pick localized error messages from _langSupport.
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                    // Get Configuration file name
                    _configFileName = _sharedMethods.GetLocation(nso, CPFileType.ConfigFile);

                    // Register properties for IPCMNavigatorStructureObject
                    if(!nso.Dso.HasProperty("IEDSerialNumber"))
                    {
                        DRAVEVIO.PCM.Data.PropertySpec spec = new DRAVEVIO.PCM.Data.PropertySpec("IEDSerialNumber", typeof(System.String));
                        nso.Dso.CreatePropertySpec(spec);
                        nso.Dso.SetPropertyValue("IEDSerialNumber", String.Empty);
                    }

                    #region ToCheckFilterCollectionIsExistsInNSO
                    // FilterInfo may already hold a dictionary converted by an earlier
                    // initialization. The as-casts yield null when the property still holds the
                    // raw string, and that string is then parsed below.
                    Dictionary<string, List<string>> inFilterInfo = null, filterInfoWithFlagNames = null;
                    Dictionary<string, string> fbTypeIds = null;
                    inFilterInfo = nso.Dso.GetPropertyValue("FilterInfo") as Dictionary<string, List<string>>;
                    filterInfoWithFlagNames = nso.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>;
                    if (inFilterInfo == null)
                    {
                        inFilterInfo = new Dictionary<string, List<string>>();
                        fbTypeIds = _cpDAFacade.GetFBTypeIds(this._iedDescriptionFilePath);
                        // The raw format is entries separated by ':', each entry being
                        // prefix*FunctionBlockName*item,item. For example, "P*FB1*a,b", with FB1
                        // mapped to type id T, becomes key "P*T" with list [a, b]. The block name
                        // is replaced by its type id from the IED description.
                        var filterInfo = nso.Dso.GetPropertyValue("FilterInfo").ToString();
                        if(!String.IsNullOrEmpty(filterInfo))
                        {
                            foreach (var info in filterInfo.Split(':'))
                            {
                                var filters = info.Split('*');
                                // Entries with three or more '*' parts are keyed by prefix and
                                // type id. Any fourth part is ignored here.
                                if(filters.Length >= 3)
                                {
                                    if (fbTypeIds.ContainsKey(filters[1].Trim()))
                                    {
                                        // Items for an existing key are merged without duplicates.
                                        // "P*FB1*a" followed by "P*FB1*a,c" gives [a, c]. Empty
                                        // items between commas are dropped by RemoveEmptyEntries.
                                        if (inFilterInfo.ContainsKey(filters[0].Trim() + "*" + fbTypeIds[filters[1].Trim()]))
                                        {
                                            var filtersData = filters[2].Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            foreach (var filtersItem in filtersData)
                                            {
                                                if (!inFilterInfo[filters[0].Trim() + "*" + fbTypeIds[filters[1].Trim()]].Contains(filtersItem))
                                                    inFilterInfo[filters[0].Trim() + "*" + fbTypeIds[filters[1].Trim()]].Add(filtersItem);
                                            }
                                        }
                                        else
                                        {
                                            var filtersData = new List<string>();
                                            filtersData.AddRange(filters[2].Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                            inFilterInfo.Add(filters[0].Trim() + "*" + fbTypeIds[filters[1].Trim()], filtersData);
                                        }
                                    }
                                    else
                                    {
                                        // An entry naming a block missing from the IED description
                                        // is skipped with a warning. It does not stop
                                        // initialization.
                                        Log.Write("Function Block " + filters[1].Trim() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                    }
                                }
                                else
                                {
                                    // An entry with fewer than three parts that contains '$'
                                    // stores the text after the first '$' under the key "$". A
                                    // trailing '$' gives an empty part and adds nothing. Because
                                    // Dictionary.Add throws on an existing key, a second such
                                    // entry in the same string throws.
                                    if(filters[0].Contains("$"))
                                    { 
                                        if (!String.IsNullOrEmpty(filters[0].Split('$')[1].ToString()))
                                        {
                                            List<string> filterData = new List<string>();
                                            filterData.Add(filters[0].Split('$')[1].ToString());
                                            inFilterInfo.Add("$", filterData);
                                        }
                                    }
                                }                                
                            }
                        } 
                        // The facade gets the parsed filters. The dictionary is written back to
                        // the navigator object, so the next initialization on it takes the else
                        // branch and skips the parsing.
                        _cpDAFacade.FilterInformation = inFilterInfo;
                        nso.Dso.SetPropertyValue("FilterInfo", inFilterInfo);
                        Log.Write("FilterInfo converted from string to dictionary and assigned into nso.dso", SeverityLevel.Debug, nso.Caption);
                    }
                    else
                    {
                        // Already converted earlier, so it goes to the facade unchanged.
                        _cpDAFacade.FilterInformation = inFilterInfo;
                    }

                    // Same conversion for flag-named filters, but with four parts,
                    // prefix*flag*FunctionBlockName*items, keyed as prefix*flag*typeId. This
                    // dictionary is only stored on the navigator object; it is not given to the
                    // facade.
                    if (filterInfoWithFlagNames == null)
                    {
                        filterInfoWithFlagNames = new Dictionary<string, List<string>>();
                        // Reuses the type id map if the FilterInfo branch has already loaded it,
                        // so the description is read once at most here.
                        if (fbTypeIds == null)
                        {
                            fbTypeIds = _cpDAFacade.GetFBTypeIds(this._iedDescriptionFilePath);
                        }
                        var filterInfo = nso.Dso.GetPropertyValue("FilterInfoWithFlagNames").ToString();
                        if (!String.IsNullOrEmpty(filterInfo))
                        {
                            foreach (var info in filterInfo.Split(':'))
                            {
                                var filters = info.Split('*');
                                // Entries need at least four '*' parts; shorter entries are
                                // considered only for the '$' form below.
                                if (filters.Length >= 4)
                                {
                                    if (fbTypeIds.ContainsKey(filters[2].Trim()))
                                    {
                                        if (filterInfoWithFlagNames.ContainsKey(filters[0].Trim() + "*" + filters[1].Trim() + "*" + fbTypeIds[filters[2].Trim()]))
                                        {
                                            var filtersData = filters[3].Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            foreach (var filtersItem in filtersData)
                                            {
                                                if (!filterInfoWithFlagNames[filters[0].Trim() + "*" + filters[1].Trim() + "*" + fbTypeIds[filters[2].Trim()]].Contains(filtersItem))
                                                    filterInfoWithFlagNames[filters[0].Trim() + "*" + filters[1].Trim() + "*" + fbTypeIds[filters[2].Trim()]].Add(filtersItem);
                                            }
                                        }
                                        else
                                        {
                                            var filtersData = new List<string>();
                                            filtersData.AddRange(filters[3].Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                            filterInfoWithFlagNames.Add(filters[0].Trim() + "*" + filters[1].Trim() + "*" + fbTypeIds[filters[2].Trim()], filtersData);
                                        }
                                    }
                                    else
                                    {
                                        Log.Write("Function Block " + filters[2].Trim() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                    }
                                }
                                else 
                                {
                                    // As for FilterInfo, the text after the first '$' goes under
                                    // the key "$", and Dictionary.Add throws if a second such
                                    // entry appears.
                                    if (filters[0].Contains("$"))
                                    { 
                                        if (!String.IsNullOrEmpty(filters[0].Split('$')[1].ToString()))
                                        {
                                            List<string> filterData = new List<string>();
                                            filterData.Add(filters[0].Split('$')[1].ToString());
                                            filterInfoWithFlagNames.Add("$", filterData);
                                        }
                                    }
                                }
                            }
                        } 
                        nso.Dso.SetPropertyValue("FilterInfoWithFlagNames", filterInfoWithFlagNames);
                        Log.Write("FilterInfoWithFlagNames converted from string to dictionary and assigned into nso.dso", SeverityLevel.Debug, nso.Caption);
                    }
                    #endregion

                    ((ICPObjectType)nso.PCMObjectType).InitializeGlobalNSO(nso);

                    bool isCPsloaded = ((ICPObjectType)nso.PCMObjectType).LoadCPServices(new bool[2] { false, true });

                    // DataHelper objects are shared through this table under the key
                    // rootGuid$dsoGuid. Every dispatcher for the same project root and IED object
                    // therefore works on one helper.
                    Hashtable props = (Hashtable)((ICPObjectType)nso.PCMObjectType).GetDataObjectList();
                    string hashKey = nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + nso.Dso.GuidValue.ToString();
                    DataHelper dataHelperObj = (DataHelper)props[hashKey];
                    if (dataHelperObj != null)
                    {
                        _dataHelperObject = dataHelperObj;
                    }
                    else
                    {
                        // No registered helper exists for this key. A new one is used and is
                        // registered under the key further down.
                        Log.Write("Initializing A Custom DataHelper Object From InitializeTypeData Method, The AuthorityService Might not Have Been Initialized Properly For this DataHelper Object.", SeverityLevel.Warning, nso.Caption);
                        _dataHelperObject = new DataHelper();
                    }

                    // The interface check runs once per helper. A failed check aborts
                    // initialization with a localized error message, and the catch block logs and
                    // rethrows it.
                    if (!_dataHelperObject.IsCheckPCMInterfaces)
                    {
                        if (_sharedMethods.CheckPCMInterfaces(nso))
                        {
                            _dataHelperObject.IsCheckPCMInterfaces = true;
                        }
                        else
                        {
                            throw new Exception(_langSupport.GetMessages("800585", _cultureName));
                        }
                    }

                    #region Check Tool features
                    // Must be known before GetFunctionBlocks, which creates the GOOSE receive map
                    // and marks signals only when this flag is set.
                    isEasyGooseSupported = _sharedMethods.GetToolFeatureCapability(nso, Tool.ConfigurationManager, Feature.EasyGOOSE);
                    #endregion

                    // The order of these calls matters. GetFunctionBlocks builds _dtFunOids and
                    // gives the helper its block tables, and GetDisplayTypes and GetHardWareBlocks
                    // then look blocks up through the helper. GetHousingType reads
                    // HardwareModuleTypes, so it must follow GetHardWareBlocks.
                    // GetIEDTypeDescriptor also sets both execution order capabilities.
                    GetIEDTypeDescriptor();
                    _functionBlockTypes = GetFunctionBlocks(nso);
                    _analogInputTypeEnums = GetAnalogInputTypeEnums();
                    _channelTypeEnums = GetChannelTypeEnums();
                    _channelSymbolTypeEnums = GetChannelSymbolTypeEnums();
                    _connectionTypeEnums = GetConnectionTypeEnums();
                    _dataTypeEnums = GetDataTypeEnums();
                    _deviceTypeEnums = GetDeviceTypeEnums();
                    _colourTypeEnums = GetColourTypeEnums();
                    _displayNodeTypeEnums = GetDisplayNodeTypeEnums();
                    _displayPageTypeEnums = GetDisplayPageTypeEnums();
                    _displayTypes = GetDisplayTypes();
                    _fontSizeEnums = GetFontSizeEnums();
                    _functionCatEnums = GetFunctionCatEnums();
                    _functionTypeEnums = GetFunctionTypeEnums();
                    _hwModuleTypeEnums = GetHwModuleTypeEnums();
                    _labelPositionTypeEnums = GetLabelPositionTypeEnums();
                    _ledModeEnums = GetLedModeEnums();
                    _signalTypeEnums = GetSignalTypeEnums();
                    _transformerTypeEnums = GetTransformerTypeEnums();
                    _displayTypeEnums = GetDisplayTypeEnums();
                    _hardwareModuleTypes = GetHardWareBlocks(nso);
                    _variableTypeEnums = GetVariableTypeEnums();
                    _variableTypes = GetVariableTypes();
                    _unitTypeEnums = GetUnitTypeEnums();
                    _housingTypeEnums = GetHousingTypeEnum();
                    _hwModuleGroupEnums = GetHWModuleGroupEnums();
                    _displayFontTypeEnums = GetDisplayFontTypeEnums();
                    _quantityTypeEnums = GetQuantityTypeEnums();
                    // Needs _hardwareModuleTypes from GetHardWareBlocks above, since housings list
                    // the modules they support.
                    _housingTypes = GetHousingType();
                    _isRestart = IsRestartFlag();
                    _displayUnits = GetDisplayUnits();
                    _ftpDetails = _cpDAFacade.GetFTPInforrmation(_iedDescriptionFilePath);

                    // Application list from the IED description, stored on the helper on its first
                    // load.
                    APPList list = (APPList)_cpDAFacade.GetAppList(_iedDescriptionFilePath);

                    // Fills _basicFunctions and _basicConnections through out parameters. The
                    // returned status is not checked, because any failure throws.
                    BasicConfiguraion(nso, out _basicFunctions, out _basicConnections);
                    if (_dataHelperObject != null)
                    {
                        // Only the first initialization for a helper fills it. Later dispatchers
                        // sharing the helper keep its data, although they still rebuild their own
                        // type objects above.
                        if (!_dataHelperObject.IsTypeDataLoaded)
                        {
                            // _dtFunOids was rebuilt by GetFunctionBlocks and extended by
                            // GetHardWareBlocks. GetDisplayNodeTypes reads it back through this
                            // helper property.
                            _dataHelperObject.SetLookUpDataTable = _dtFunOids;
                            _dataHelperObject.UnitTypes = _unitTypeEnums;
                            _dataHelperObject.DataTypes = _dataTypeEnums;
                            _dataHelperObject.QuantityTypes = _quantityTypeEnums;
                            _dataHelperObject.SetAppListDetails = list;
                            _dataHelperObject.SetHousingTypes = _housingTypes;
                            _dataHelperObject.BasicFunctions = _basicFunctions;
                            _dataHelperObject.BasicConnections = _basicConnections;
                            // Three entries in this order: IED name, terminal version, terminal
                            // revision.
                            _dataHelperObject.IEDNameAndVersion = GetIEDNameAndVersion(_iedDescriptionFilePath);
                            _dataHelperObject.IEDIPAddress = string.Empty;
                            _dataHelperObject.IsTypeDataLoaded = true;
                            _dataHelperObject.CMTSupportedProtoCols = GetSupportedProtocolsForCMT();
                            _dataHelperObject.SCLAccessPoint = GetAccessPoint(_sclFilePath);

                            _dataHelperObject.DSNMemdbVersion = MemdbVersion();
                            // The port is taken from the first FTPInfo row. A missing table leaves
                            // the helper's FTPPort as it was.
                            if (_ftpDetails.Tables.Contains("FTPInfo"))
                            {
                                _dataHelperObject.FTPPort = Convert.ToInt32(_ftpDetails.Tables["FTPInfo"].Rows[0]["Port"]);
                            }

                            _dataHelperObject.DisplayUnits = _displayUnits;
                            _dataHelperObject.HardwareModuleTypes = _hardwareModuleTypes;

                            if (dataHelperObj != null)
                            {
                                _dataHelperObject.AuthorityHandlingService = dataHelperObj.AuthorityHandlingService;
                                _dataHelperObject.ChangeSemanticsService = dataHelperObj.ChangeSemanticsService;
                                
                            }

                            // The following capability flags are all read from the IED description
                            // file, except IsCFBCapableIED, which comes from the tool feature
                            // check.
                            _dataHelperObject.IsCSASupported = _sharedMethods.CheckCSANodeExists(_iedDescriptionFilePath);

                            _dataHelperObject.IsIEDCommandSupported = _sharedMethods.CheckIEDCommandsExists(_iedDescriptionFilePath);

                            _dataHelperObject.IsCFBCapableIED =
                                _sharedMethods.GetToolFeatureCapability(nso, Tool.ConfigurationManager, Feature.CFBRestart);

                            _dataHelperObject.IsEasyGooseSupported = isEasyGooseSupported;

                            _dataHelperObject.IsIEDSerialNumReadSupported = _sharedMethods.CheckIEDSerialNumReadSupported(_iedDescriptionFilePath);

                            _dataHelperObject.IsIEDFirmwareVersionReadSupported = _sharedMethods.CheckIEDFirmwareVersionReadSupported(_iedDescriptionFilePath);

                            // The password cache and the interaction timestamp property are set up
                            // only for IEDs that support commands.
                            if (_dataHelperObject.IsIEDCommandSupported)
                            {
                                _dataHelperObject.PasswordCache = _sharedMethods.GetConnPackAttribute(_iedDescriptionFilePath, "PasswordCache");

                                #region To Check IEDInteractionTimeStamp
                                // Adds an empty IEDInteractionTimeStamp property only when the
                                // navigator object lacks it, so existing timestamps survive.
                                if (!nso.Dso.HasProperty("IEDInteractionTimeStamp"))
                                {
                                    DRAVEVIO.PCM.Data.PropertySpec spec = new DRAVEVIO.PCM.Data.PropertySpec("IEDInteractionTimeStamp", typeof(System.String));
                                    nso.Dso.CreatePropertySpec(spec);
                                    nso.Dso.SetPropertyValue("IEDInteractionTimeStamp", String.Empty);
                                }
                                #endregion To Check IEDInteractionTimeStamp

                            }

                            // Removing and then adding registers this helper under the key and
                            // replaces any earlier entry. This also stores a helper created above
                            // when none was registered.
                            props.Remove(hashKey);
                            if (!props.Contains(hashKey))
                                props.Add(hashKey, _dataHelperObject);
                        }
                    }
                    // Built last because it reads the lookup table stored on the helper above and
                    // looks up blocks and their signals through the helper.
                    _displayNodeTypes = GetDisplayNodeTypes();
                    Log.Write("TypeData Initialized Successfully", SeverityLevel.Debug, nso.Caption);
                    status = true;
                }
                else
                {
                    // The message is built from three localized parts, the IED name taken up to
                    // the first '_' of IEDNameForConnPack, and the terminal version.
                    throw new PCMToolException(_langSupport.GetMessages("900811", _cultureName) + " " + nso.Dso.GetPropertyValue("IEDNameForConnPack").ToString().Split('_')[0].ToString() + " " + _langSupport.GetMessages("900812", _cultureName) + " " + nso.Dso.GetPropertyValue("TerminalVersion").ToString() + " " + _langSupport.GetMessages("900813", _cultureName), Category.System);
                }
            }
            catch (Exception ex)
            {
                // Logged with the navigator caption, then rethrown unchanged so callers see the
                // original exception.
                Log.Write(ex, SeverityLevel.Error, nso.Caption);
                throw;
            }
            finally
            {
                // Restores the culture saved by ResetCulture whether loading succeeded or threw.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }

        /// <summary>
        /// To get symbol Guid 
        /// </summary>
        /// <param name="fbt"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public Guid GetSymbolGuid(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType fbt, DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.ACTSymbolStandard s)
        {
            // Scans the function type enums for the element whose Index equals the block's Type.
            // The first match wins, and Guid.Empty is returned when nothing matches. This needs
            // InitializeTypeData to have filled _functionTypeEnums.
            foreach (EnumElement element in this._functionTypeEnums.Enums)
            {
                if (element.Index == fbt.Type)
                    return element.Id;
            }
            return new System.Guid();
        }

        /// <summary>
        ///     <para>Translation of AFL datatypes into IEC61850 datatypes is not supported.</para>
        /// </summary>
        /// <param name="AFLDatatype">
        ///     <para>AFLDatatype value</para>
        /// </param>
        /// <returns>
        ///     <para>Always null.</para>
        /// </returns>
        public IEC61850DataType[] TranslateAFLDatatypeTo61850(int AFLDatatype)
        {
            return null;
        }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the ANALOGINPUT_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the ANALOGINPUT_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList AnalogInputTypeEnums { get { return _analogInputTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the CHANNEL_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the CHANNEL_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList ChannelTypeEnums { get { return _channelTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the COLOUR_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the COLOUR_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList ColourTypeEnums { get { return _colourTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the CONNECTION_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the CONNECTION_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList ConnectionTypeEnums { get { return _connectionTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the DATA_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the DATA_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList DataTypeEnums { get { return _dataTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the DEVICE_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the DEVICE_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList DeviceTypeEnums { get { return _deviceTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the DISPLAYNODE_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the DISPLAYNODE_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList DisplayNodeTypeEnums { get { return _displayNodeTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the PAGE_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the PAGE_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList DisplayPageTypeEnums { get { return _displayPageTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The Hashtable containing the DISPLAY_TYPE objects for each display type defined
        ///         in the IED description file.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the DISPLAY_TYPE combo boxes in the bay manager and the display node wizard type page.</para>
        /// </remarks>
        public Hashtable DisplayTypes { get { return _displayTypes; } }
        
        /// <summary>
        ///     <para>
        ///         The list of enumerations for the FONTSIZE_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the FONTSIZE_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList FontSizeEnums { get { return _fontSizeEnums; } }

        /// <summary>
        ///     <para>
        ///         The Hashtable containing the FUNCTION_BLOCK_TYPE objects for each function block type defined
        ///         in the IED description file.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the FUNCTION_BLOCK_TYPE combo boxes in the bay manager and the modify display node wizard types page.</para>
        /// </remarks>
        public Hashtable FunctionBlockTypes { get { return _functionBlockTypes; } }

        /// <summary>
        ///     <para>
        ///         The Hashtable containing the HARDWARE_MODULE_TYPE objects for each hardware module type defined
        ///         in the IED description file.
        ///     </para>
        ///     <para>
        ///         The HARDWARE_MODULE_TYPE object contains the collection of CHANNEL_TYPE objects which define the channel types for the hardware module.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to build the hardware trees in the hardware view.</para>
        /// </remarks>
        public Hashtable HardwareModuleTypes { get { return _hardwareModuleTypes; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the FUNCTION_CATEGORY enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the FUNCTION_CATEGORY combo box.</para>
        /// </remarks>
        public ITypeEnumList FunctionCatEnums{ get { return _functionCatEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the FUNCTION_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the FUNCTION_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList FunctionTypeEnums { get { return _functionTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the HW_MODULE_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the HW_MODULE_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList HwModuleTypeEnums { get { return _hwModuleTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the LABEL_POSITION enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the LABEL_POSITION combo box.</para>
        /// </remarks>
        public ITypeEnumList LabelPositionTypeEnums{ get { return _labelPositionTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the LED_MODE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the LED_MODE combo box.</para>
        /// </remarks>
        public ITypeEnumList LEDModeEnums { get { return _ledModeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the SIGNAL_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the SIGNAL_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList SignalTypeEnums{ get { return _signalTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the TRANSFORMER_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the TRANSFORMER_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList TransformerTypeEnums { get { return _transformerTypeEnums; } }
       
        /// <summary>
        ///     <para>
        ///         The list of enumerations for the DisplayType enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the DisplayType combo box.</para>
        /// </remarks>
        public ITypeEnumList DisplayTypeEnums { get { return _displayTypeEnums; } }
        
        /// <summary>
        ///     <para>
        ///         The list of enumerations for the VARIABLE_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the VARIABLE_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList VariableTypeEnums { get { return _variableTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the UNIT_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the UNIT_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList UnitTypeEnums { get { return _unitTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The Hashtable containing the VARIABLE_TYPE objects for each variable type defined
        ///         in the IED description file.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the VARIABLE_TYPE combo boxes in the variable and group manager and the function block wizard type page.</para>
        /// </remarks>
        public Hashtable VariableTypes { get { return _variableTypes; } }

        /// <summary>
        ///     <para>
        ///         The Hashtable containing the DISPLAYNODE_TYPE objects for each display node type defined
        ///         in the IED description file.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the DISPLAYNODE_TYPE combo boxes in the bay manager and the modify display node wizard type page.</para>
        /// </remarks>
        public Hashtable DisplayNodeTypes { get { return _displayNodeTypes; } }

        /// <summary>
        /// The Hashtable containing the HOUSING_TYPE objects for each housing type
        /// defined in the IED description file
        /// </summary>
        /// <remarks>
        /// <br/>This attribute is required by the CET to populate the
        /// HOUSING_TYPE in the Controller Node Wizard
        /// </remarks>
        public Hashtable HousingTypes { get { return _housingTypes; } }

        /// <summary>
        /// The List of Enumerations for the HOUSING_TYPE enumeration   
        /// </summary>
        /// <remarks>
        /// <br/>This attribute is required by the CET to populate the
        /// HOUSING_TYPE in the Controller Node Wizard
        /// </remarks>
        public ITypeEnumList HousingTypeEnums { get { return _housingTypeEnums; } }

        /// <summary>
        /// The execution order capability of the IED 
        /// </summary>
        /// <remarks>
        /// <br/>This attribute is required by the CET to specify the execution
        /// order capability of the IED
        /// </remarks>
        public int ExecutionOrderCapability { get { return _executionOrderCapability; } }

        /// <summary>
        ///     <para>
        ///         The complete tree structure IED_TYPE,
        ///         describing all types used within this IED.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate such things as the DevicePictureDialog and the StartupSplashScreen.</para>
        /// </remarks>
        public IIEDType IEDTypeDescriptor { get { return _iedTypeDescriptor; } }
     
        /// <summary> Flag enabling IED restart functionality </summary>
        /// <remarks> This attribute is required by the CET to populate the IED restart functionality </remarks>
        public bool IsRestart { get { return _isRestart; } }
        
        /// <summary>
        ///     <para>
        ///         The list of enumerations for the HW_MODULE_GROUP enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the HW_MODULE_GROUP combo box.</para>
        /// </remarks>
        public ITypeEnumList HwModuleGroupEnums { get { return _hwModuleGroupEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the DISPLAYFONT_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the DISPLAYFONT_TYPE combo box.</para>
        /// </remarks>
        public ITypeEnumList DisplayFontTypeEnums { get { return _displayFontTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the QUANTITY enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the QUANTITY enumeration box.</para>
        /// </remarks>
        public ITypeEnumList QuantityTypeEnums { get { return _quantityTypeEnums; } }

        /// <summary>
        ///     <para>
        ///         The LookupTable that contains mappings between Functions attributes
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the CDs for the LookupTable</para>
        /// </remarks>
        public DataTable LookupTable { get { return _dtFunOids; } }

        /// <summary>
        ///     <para>
        ///         The Hashtable containing the user defined name objects for each variable type defined
        ///         in the IED description file.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the User defined name type combo boxes in the function block wizard type page.</para>
        /// </remarks>
        public Hashtable UserDefinedNameTypes { get { return _userDefinedNameTypes; } }

        /// <summary>
        /// Gets or Sets ExtendedExecutionOrderCapability
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to specify extendedexecutionordercapability</para>
        /// </remarks>
        public int ExtendedExecutionOrderCapability { get { return _extendedExecutionOrderCapability; } }

        /// <summary>
        ///     <para>
        ///         The list of enumerations for the CHANNEL_SYMBOL_TYPE enumeration,
        ///         or null if the enumeration list is not supported.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>This attribute is required by the CET to populate the CHANNEL_SYMBOL_TYPE enumeration box.</para>
        /// </remarks>
        public ITypeEnumList ChannelSymbolTypeEnums { get { return _channelSymbolTypeEnums; } }

        /// <summary>
        /// To Load Basic Configuration
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="basicFunctions"></param>
        /// <param name="basicConnections"></param>
        /// <returns></returns>
        public bool BasicConfiguraion(IPCMNavigatorStructureObject nso, out BasicFunction[] basicFunctions, out BasicConnection[] basicConnections)
        {
            // Parses the basic configuration named by the IED description into flat arrays. Each
            // instance of each basic function becomes its own BasicFunction, and each connection
            // row becomes a BasicConnection.
            DataRow row;
            double cycleTime;
            bool status = false;
            basicFunctions = null;
            basicConnections = null;
            int instanceNumber;
            int executionOrder;
            BasicConnection basicConnection;
            BasicFunction basicFun;
            string name = string.Empty;
            string typeId = string.Empty;
            string fileName = string.Empty;
            string sourceSignal = string.Empty;
            string targetSignal = string.Empty;
            string appId = string.Empty;
            string[] instanceNumbers = null;
            string[] executionOrders = null;
            DataSet set = new DataSet();

            int count;
            List<BasicFunction> basicFuns = new List<BasicFunction>();
            List<BasicConnection> basicConns = new List<BasicConnection>();

            // Reset so that after the call these fields describe only this call's last
            // BasicFunction row.
            _instanceNumbers = null;
            _executionOrders = null;

            try
            {
                // Get Location of Basic Conf File
                _cpBaseLocation = _sharedMethods.GetLocation(nso, CPFileType.IEDFolder);
                _sclFilePath = _cpBaseLocation;
                _typeDefPath = _cpBaseLocation + "\\TypeDefinitions";
                _basicConfFilePath = _cpBaseLocation;
                _iedFolderPath = _cpBaseLocation;
                // Get Location of IED Description File
                _iedDescriptionFilePath = _sharedMethods.GetLocation(nso, CPFileType.IEDDescription);
                // Get FunctionTypes enum filepath
                _functionTypeEnumPath = _cpBaseLocation + "\\" + "TypeEnums" + "\\" + _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.FunctionTypesFile");

                // Get HardwareTypes enum filepath
                _hardwareTypeEnumPath = _cpBaseLocation + "\\" + "TypeEnums" + "\\" + _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.HWModuleTypes");

                // Get DisplayTypes enum filepath
                _displayTypeEnumPath = _cpBaseLocation + "\\" + "TypeEnums" + "\\" + _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.DisplayTypes");
                fileName = _iedDescriptionFilePath;
                // The description file points to the actual basic configuration file.
                // GetBasicConfigurations follows that reference.
                set = GetBasicConfigurations(_basicConfFilePath, fileName);

                // Each BasicFunction row lists instance numbers and execution orders as parallel
                // comma lists. Position k of one pairs with position k of the other. For example,
                // InstanceNumber "1,2" with ExecutionOrder "10,20" yields two objects, (1,10) and
                // (2,20), sharing name, type id, app id and cycle time.
                for (int index = 0; index < set.Tables["BasicFunction"].Rows.Count; index++)
                {
                    row = set.Tables["BasicFunction"].Rows[index];
                    name = row["Name"].ToString();
                    _instanceNumbers = row["InstanceNumber"].ToString();
                    _executionOrders = row["ExecutionOrder"].ToString();
                    instanceNumbers = _instanceNumbers.Split(',');
                    executionOrders = _executionOrders.Split(',');
                    appId = row["AppID"].ToString();
                    typeId = row["TypeId"].ToString();
                    // CycleTime is parsed with the current culture, which InitializeTypeData sets
                    // to invariant while it runs.
                    cycleTime = Convert.ToDouble(row["CycleTime"]);
                    for (count = 0; count < instanceNumbers.Length; count++)
                    {
                        // An execution order list shorter than the instance list throws
                        // IndexOutOfRangeException. A non-numeric entry, including an empty one
                        // from a stray comma, throws FormatException.
                        instanceNumber = int.Parse(instanceNumbers[count]);
                        executionOrder = int.Parse(executionOrders[count]);
                        basicFun = new BasicFunction(typeId, name, instanceNumber, executionOrder, appId, cycleTime);
                        basicFuns.Add(basicFun);
                    }
                }
                basicFunctions = basicFuns.ToArray();
                // Each BasicConnection row supplies the source and target signal text as stored,
                // without validation.
                for (int i = 0; i < set.Tables["BasicConnection"].Rows.Count; i++)
                {
                    row = set.Tables["BasicConnection"].Rows[i];
                    sourceSignal = row["Source"].ToString();
                    targetSignal = row["Target"].ToString();
                    basicConnection = new BasicConnection(sourceSignal, targetSignal);
                    basicConns.Add(basicConnection);
                }
                basicConnections = basicConns.ToArray();
                status = true;
            }
            catch (Exception)
            {
                // Rethrown as is, so the out parameters may be left null or only partly assigned.
                throw;
            }
            return status;
        }

        /// <summary>
        /// To Get IED Version
        /// </summary>
        /// <param name="fileName"></param>
        public DataSet GetIEDVersion(string fileName)
        {
            // Reads the IEDVersion element of the given description file through the facade.
            using (DataSet set = _cpDAFacade.GetElements(fileName, "IEDVersion"))
            {
                return set;
            }
        }
         #endregion

        #region Private Methods

        #region Get Functions - Functions

        /// <summary>
        /// To Get Function Blocks
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        private Hashtable GetFunctionBlocks(IPCMNavigatorStructureObject nso)
        {
            // Builds one FunctionBlock per entry of the IED description's block list, keyed by
            // type id. Along the way it fills the lookup table, the helper's name and Guid tables,
            // the LN type file map, and the easy GOOSE data.
            Hashtable functions = new Hashtable();
            Hashtable htLNTypeFile = new Hashtable();
            Hashtable functionBlockTypes = new Hashtable();
            Hashtable functionBlockTypesWithGuid = new Hashtable();
            Hashtable IEDDetails = new Hashtable();
            FBList fbList;
            DataSet dsFunctionBlockDetails;
            FBDetail details = new FBDetail();
            List<PIDFnInstance> pidFnInstances;
            DataRow dRow;
            string displayName = String.Empty;
            string desc = String.Empty;
            Guid typeId = Guid.Empty;
            string funOid = String.Empty;
            bool isNameEditable = false;
            FunctionBlock fn = null;
            bool isTimeDriven = false;
            double cycleTime = 0.0;
            int MaxInstances = 0;
            string appID = String.Empty;
            CreationRule creationRule = null;
            string FixedInstances = string.Empty;
            string instNumbers = String.Empty;
            string instNumbersInfo = string.Empty;
            string execOrder = String.Empty;
            string PCMInstantNumbers = String.Empty;
            string PCMInstantNumbersInfo = string.Empty;
            PIDFnInstance pidFnInstance;
            string[] instNoArr = null;
            string[] execOrderArr = null;
            Dictionary<Guid, Dictionary<Guid, string>> FBTypeIdAndAssociatedSCLParameterTypeIds 
                        = new Dictionary<Guid, Dictionary<Guid, string>>();
            Dictionary<Guid,string> FBTypeIdAndAssociatedAPName = new Dictionary<Guid,string>();
            // The lookup table is rebuilt on each call, so it reflects only this load.
            // GetHardWareBlocks appends hardware rows to it afterwards.
            _dtFunOids = new DataTable("FName");
            _dtFunOids.Columns.Add("fnName");
            _dtFunOids.Columns.Add("funcOid");
            _dtFunOids.Columns.Add("instNumb");
            _dtFunOids.Columns.Add("IEDInstanceNumb");

            fbList = (FBList)_cpDAFacade.GetFBList(_iedDescriptionFilePath);
            Log.Write("Loaded all FunctionBlocks List from Xml", SeverityLevel.Debug);

            Log.Write("Loaded all the FunctionBlock Signal Details from the Xml files", SeverityLevel.Debug);

            // The receive-signal map exists only when easy GOOSE is supported. Each qualifying
            // block later adds one entry to it.
            if (isEasyGooseSupported)
            {
                _getGOOSEReceiveSignals =
                    new Dictionary<IFunctionBlockType, Dictionary<ISignalType, List<ISignalType>>>();
            }
            // Signals come from each block's definition file in the TypeDefinitions folder, which
            // the facade finds by the block name.
            for (int index = 0; index < fbList.FunctionBlocksCollection.Count; index++)
            {
                details = fbList.FunctionBlocksCollection[index];

                dsFunctionBlockDetails = _cpDAFacade.GetFBDefinition(_typeDefPath, details.Name);

                // Uses the localized display name when a string id exists and resolves; otherwise
                // the raw name. The description and the category below follow the same pattern and
                // log a debug message when the lookup fails.
                if (string.IsNullOrEmpty(details.NameStrId))
                {
                    displayName = details.Name;
                }
                else
                {
                    displayName = _fileBasedSupport.GetResourceString(details.NameStrId);
                    if (string.IsNullOrEmpty(displayName))
                    {
                        Log.Write("Failed to find localized string for String ID : " + details.NameStrId.ToString(), SeverityLevel.Debug);
                        displayName = details.Name;
                    }
                }
                if (string.IsNullOrEmpty(details.DescStrId))
                {
                    desc = details.Description;
                }
                else
                {
                    desc = _fileBasedSupport.GetResourceString(details.DescStrId);
                    if (string.IsNullOrEmpty(desc))
                    {
                        Log.Write("Failed to find localized string for String ID : " + details.DescStrId.ToString(), SeverityLevel.Debug);
                        desc = details.Description;
                    }
                }
                // TypeId must be a valid Guid string; otherwise the Guid constructor throws and
                // initialization stops.
                typeId = new Guid(details.TypeId.ToString());
                funOid = details.FuncOID;
                isNameEditable = details.IsNameEditable;

                fn = new FunctionBlock(this, typeId, displayName, desc, funOid, isNameEditable);

                if (string.IsNullOrEmpty(details.CategoryStrId))
                {
                    fn.CategoryName = details.Category;
                }
                else
                {
                    fn.CategoryName = _fileBasedSupport.GetResourceString(details.CategoryStrId);
                    if (string.IsNullOrEmpty(fn.CategoryName))
                    {
                        Log.Write("Failed to find localized string for String ID : " + details.CategoryStrId.ToString(), SeverityLevel.Debug);
                        fn.CategoryName = details.Category;
                    }
                }
                fn.MaxNumberOfInstances = details.MaxNoOfInstances;
                fn.Type = details.Type;
                fn.Version = details.FBVersion;
                fn.HasParameters = details.HasParameters;
                fn.FbDefFileName = details.FileName;
                fn.Visibility = (PCMDataVisibility)Convert.ToInt32(details.Visibility);
                fn.LogicType = (LogicType)Convert.ToInt32(details.LogicalType);
                fn.IsSystemFunction = details.IsSystemFunction;
                fn.StructurePath = details.StructurePath;
                fn.FilterId = details.FilterId;
                
                fn.FNUserDefinedNameOID = details.INameOID;
                
                fn.ANSIName = details.SymANSIName;
                fn.IECName = details.SymIECName;

                List<CreationRule> creationrules = new List<CreationRule>();

                // For the listed terminal versions, the block named DOSLAN1, compared
                // case-insensitively, gets a fixed visibility and structure path in place of the
                // values from the description.
                if (SupportedIEDVersions.Contains(terminalVer) && string.Compare(fn.Name, "DOSLAN1", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    fn.Visibility = (PCMDataVisibility)Convert.ToInt32("9");
                    fn.StructurePath = "209187{3}{130}";
                }

                // Reset per block, so each lookup row carries only its own block's instance info.
                instNumbersInfo = string.Empty;
                PCMInstantNumbersInfo = string.Empty;
                // Each CreationRule row is one cycle time. Its instance info is appended as
                // cycleTime:list+, so rows at cycle 5 with "1,2" and at cycle 10 with "3" give
                // "5:1,2+10:3+". The cycle time is printed with the current culture, which
                // InitializeTypeData has set to invariant.
                for (int i = 0; i < details.CreationRuleDs.Tables["CreationRule"].Rows.Count; i++)
                {
                    pidFnInstances = new List<PIDFnInstance>();
                    dRow = details.CreationRuleDs.Tables["CreationRule"].Rows[i];
                    // IsTimeDriven is stored as a number and converted through int to bool, so "0"
                    // is false and any other integer is true.
                    isTimeDriven = Convert.ToBoolean(Convert.ToInt32(dRow["IsTimeDriven"]));
                    cycleTime = Convert.ToDouble(dRow["CycleTime"]);
                    MaxInstances = Convert.ToInt32(dRow["MaxInstances"]);
                    appID = dRow["AppID"].ToString();
                    creationRule = new CreationRule(isTimeDriven, cycleTime, MaxInstances, appID);
                    instNumbers = dRow["InstanceNumber"].ToString();
                    PCMInstantNumbers = dRow["PCMInstanceNumber"].ToString();
                    execOrder = dRow["ExecutionOrder"].ToString();
                    //Added below code to support FixedInstances
                    if (dRow.Table.Columns.Contains("FixedInstances"))  
                    {
                        FixedInstances = dRow["FixedInstances"].ToString();
                    }
                    else
                    {
                        FixedInstances = "";
                    }
                    creationRule.FixedInstance = FixedInstances;
                    // Three cases follow. MaxInstances 0 adds the rule with no instances. Matching
                    // IED and PCM lists take instances from the IED list. Differing lists take
                    // them from the PCMInstanceNumber list and also record how the two numberings
                    // pair up.
                    if (MaxInstances == 0)
                    {
                        instNumbersInfo = instNumbersInfo + cycleTime.ToString() + ":" + instNumbers + "+";
                        PCMInstantNumbersInfo = PCMInstantNumbersInfo + cycleTime.ToString() + ":" + PCMInstantNumbers + "+";
                        creationRule.AddElement(pidFnInstances.ToArray());
                        if (!creationrules.Contains(creationRule))
                        {
                            fn.AddCreationRule(creationRule);
                            creationrules.Add(creationRule);
                        }
                    }
                    else
                    {
                        if (instNumbers == PCMInstantNumbers)
                        {
                            instNumbersInfo = instNumbersInfo + cycleTime.ToString() + ":" + instNumbers + "+";
                            PCMInstantNumbersInfo = PCMInstantNumbersInfo + cycleTime.ToString() + ":" + PCMInstantNumbers + "+";
                            // Instance and execution order lists pair by position. A shorter
                            // execution order list throws IndexOutOfRangeException.
                            instNoArr = instNumbers.Split(',');
                            execOrderArr = execOrder.Split(',');
                            for (int Cnt = 0; Cnt < instNoArr.Length; Cnt++)
                            {
                                pidFnInstance = new PIDFnInstance();
                                pidFnInstance.InstanceNumber = int.Parse(instNoArr[Cnt]);
                                pidFnInstance.ExecutionOrder = int.Parse(execOrderArr[Cnt]);
                                // An instance is fixed when its text equals one of the
                                // FixedInstances entries exactly. "2" matches "1,2" but not "1,
                                // 2", because the entries are not trimmed.
                                string[] FixedInstancesArr = FixedInstances.Split(',');
                                foreach(string FxInst in FixedInstancesArr)
                                {
                                    //check if instNoArr contains the fixed instances
                                    if(instNoArr[Cnt]==FxInst)
                                    {
                                        pidFnInstance.FixedInstance = true;
                                        break;
                                    }
                                }
                                pidFnInstances.Add(pidFnInstance);
                            }
                            creationRule.AddElement(pidFnInstances.ToArray());
                            if (!creationrules.Contains(creationRule))
                            {
                                fn.AddCreationRule(creationRule);
                                creationrules.Add(creationRule);
                            }
                        }
                        else
                        {
                            instNumbersInfo = instNumbersInfo + cycleTime.ToString() + ":" + instNumbers + "+";
                            PCMInstantNumbersInfo = PCMInstantNumbersInfo + cycleTime.ToString() + ":" + PCMInstantNumbers + "+";
                            // Here the instances use the PCMInstanceNumber numbering, still paired
                            // by position with the execution orders.
                            instNoArr = PCMInstantNumbers.Split(',');
                            execOrderArr = execOrder.Split(',');
                            for (int Cnt = 0; Cnt < instNoArr.Length; Cnt++)
                            {
                                pidFnInstance = new PIDFnInstance();
                                pidFnInstance.InstanceNumber = int.Parse(instNoArr[Cnt]);
                                pidFnInstance.ExecutionOrder = int.Parse(execOrderArr[Cnt]);
                                string[] FixedInstancesArr = FixedInstances.Split(',');
                                foreach (string FxInst in FixedInstancesArr)
                                {
                                    //check if instNoArr contains the fixed instances
                                    if (instNoArr[Cnt] == FxInst)
                                    {
                                        pidFnInstance.FixedInstance = true;
                                        break;
                                    }
                                }
                                pidFnInstances.Add(pidFnInstance);
                                // Position Cnt of the IED list and of the PCM list name the same
                                // instance in two numberings. The IED list must therefore be at
                                // least as long as the PCM list.
                                string InstNo = instNumbers.Split(',')[Cnt].ToString();
                                string PCMInstNo = PCMInstantNumbers.Split(',')[Cnt].ToString();

                                // For example, app id A, function OID F, display name N, IED
                                // instance 1 and PCM instance 3 give the keys A.F.1 and A.N.3.
                                // They are passed to the helper together with the partner numbers
                                // 3 and 1.
                                string SCLinstNumbersKey = appID + "." + funOid + "." + InstNo;
                                string SCLPCMInstNumbersKey = appID + "." + displayName + "." + PCMInstNo;

                                _dataHelperObject.AddAbstractBlockInstanceNumbers(SCLinstNumbersKey, PCMInstNo, SCLPCMInstNumbersKey, InstNo);
                            }
                            creationRule.AddElement(pidFnInstances.ToArray());
                            if (!creationrules.Contains(creationRule))
                            {
                                fn.AddCreationRule(creationRule);
                                creationrules.Add(creationRule);
                            }
                            instNumbers = PCMInstantNumbers;
                        }
                    }
                    creationRule.AddElement(pidFnInstances.ToArray());
                    if (!creationrules.Contains(creationRule))
                    {
                        fn.AddCreationRule(creationRule);
                        creationrules.Add(creationRule);
                    }
                }

                // Fresh per block. CreateSignalType fills it for blocks marked as GOOSE receivers,
                // and it is set to null again at the end of the block.
                if (isEasyGooseSupported)
                {
                    _typeIdAndISignalObject = new Hashtable();
                }

                // Reading inputs before outputs matters for easy GOOSE. The input pass marks the
                // block when it has a GOOSE-qualified input, and only after that does the output
                // pass record output signals in _typeIdAndISignalObject for the Relation step
                // below.
                CreateSignalType(dsFunctionBlockDetails, "Input", Direction.Input, fn);
                CreateSignalType(dsFunctionBlockDetails, "Output", Direction.Output, fn);
                // User-defined name types are collected into the shared _userDefinedNameTypes
                // table, first definition winning.
                GetUserDefinedNameTypes(dsFunctionBlockDetails);
                // Hashtable.Add throws on an existing key, so type ids and display names must be
                // unique across all blocks in the description.
                functions.Add(typeId, fn);
                functionBlockTypes.Add(displayName, fn);
                functionBlockTypesWithGuid.Add(typeId, fn);

                // Only blocks marked as GOOSE receivers get an entry. An empty dependency map is
                // still added when the block has no usable Relation rows.
                if (isEasyGooseSupported && 
                    gooseFunctionTypeIdsHashtable.Count > 0 && 
                    gooseFunctionTypeIdsHashtable.ContainsKey(typeId))
                {
                    var gooseSignalDependency = new Dictionary<ISignalType, List<ISignalType>>();
                    if(dsFunctionBlockDetails.Tables.Contains("Relation"))
                    {
                        var rows = dsFunctionBlockDetails.Tables["Relation"].Select();
                        if (rows != null && rows.Length > 0)
                        {
                            foreach (var row in rows)
                            {
                                // A relation row is used only when both signal type ids were
                                // recorded for this block. Outputs are grouped per input, so rows
                                // (I1,O1) and (I1,O2) give I1 -> [O1, O2].
                                if(_typeIdAndISignalObject.ContainsKey(new Guid(row["InputTypeId"].ToString())) && 
                                    _typeIdAndISignalObject.ContainsKey(new Guid(row["OutputTypeId"].ToString())))
                                {
                                    if(gooseSignalDependency.ContainsKey((ISignalType)_typeIdAndISignalObject[new Guid(row["InputTypeId"].ToString())]))
                                    {
                                        gooseSignalDependency[(ISignalType)_typeIdAndISignalObject[new Guid(row["InputTypeId"].ToString())]]
                                            .Add((ISignalType)_typeIdAndISignalObject[new Guid(row["OutputTypeId"].ToString())]);
                                    }
                                    else
                                    {                                        
                                        gooseSignalDependency.Add((ISignalType)_typeIdAndISignalObject[new Guid(row["InputTypeId"].ToString())], 
                                                                  new List<ISignalType>() 
                                                                    { 
                                                                        (ISignalType)_typeIdAndISignalObject[new Guid(row["OutputTypeId"].ToString())]
                                                                    });
                                    }
                                }
                            }
                        }
                    }
                    _getGOOSEReceiveSignals.Add(fn, gooseSignalDependency);
                }

                // Lookup row keyed by the block's display name. Its instNumb holds the PCM info
                // and IEDInstanceNumb the IED info built above.
                _drFunOidDetails = _dtFunOids.NewRow();
                _drFunOidDetails["fnName"] = displayName;
                _drFunOidDetails["funcOid"] = funOid;
                _drFunOidDetails["instNumb"] = PCMInstantNumbersInfo;
                _drFunOidDetails["IEDInstanceNumb"] = instNumbersInfo;
                _dtFunOids.Rows.Add(_drFunOidDetails);

                // Blocks without SCL61850Info get no IEC 61850 structure, and
                // _sclMappingOidInShortAddr stays null for them.
                if (dsFunctionBlockDetails.Tables.Contains("SCL61850Info"))
                {
                    GetSCL61850Type(dsFunctionBlockDetails, fn, htLNTypeFile);
                }
                // Marks an output signal as easy GOOSE capable when its InternalTypeName appears
                // among the ShortAddr mapping OIDs that GetSCL61850Type collected for this block.
                if (isEasyGooseSupported && _sclMappingOidInShortAddr != null && _sclMappingOidInShortAddr.Count > 0)
                {
                    foreach (Signal item in fn.GetSignalTypeDescriptors(Direction.Output))
                    {
                        if (_sclMappingOidInShortAddr.Contains(item.InternalTypeName))
                        {
                            item.IsSignalSupportEasyGOOSE = true;
                        }
                    }
                }

                // Clears all per-block GOOSE scratch state, so the next block starts empty.
                _sclMappingOidInShortAddr = null;
                _typeIdAndISignalObject = null;
                gooseFunctionTypeIdsHashtable.Clear();
            }

            // The LN type to file map gathered from every block's SCL data is handed to the helper
            // in one piece after the loop.
            _dataHelperObject.LNTypeFileList = htLNTypeFile;
            _dataHelperObject.FBTypeIdAndAssociatedSCLParameterTypeIds = FBTypeIdAndAssociatedSCLParameterTypeIds;
            _dataHelperObject.FBTypeIdAndAssociatedAPName = FBTypeIdAndAssociatedAPName;

            Log.Write("Loaded all FunctionBlocks Successfully", SeverityLevel.Debug);
            // Name-keyed and Guid-keyed block tables that later readers use for lookups through
            // the helper.
            _dataHelperObject.SetFunctionBlockTypes = functionBlockTypes; ;
            _dataHelperObject.SetFunctionBlockTypesWithGuid = functionBlockTypesWithGuid;
            return functions;
        }

        string GetGooseMappingFileReference(string typeId)
        {
            var mappingReference = String.Empty;
            var rows = dsFunctionTypes.Tables["FunctionType"].Select("TypeId='" + typeId + "'");
            if (rows != null && rows.Length > 0)
            {
                var functionType_id = rows[0]["FunctionType_Id"].ToString();
                var result = dsFunctionTypes.Tables["FunctionTypeAspects"].Select("FunctionType_Id='" + functionType_id + "'");
                if(result != null && result.Length > 0)
                {
                    var functionTypeAspects_Id = result[0]["FunctionTypeAspects_Id"].ToString();
                    if(dsFunctionTypes.Tables.Contains("EasyGooseMapping"))
                    {
                        var gooseMapping = dsFunctionTypes.Tables["EasyGooseMapping"].Select("FunctionTypeAspects_Id='" + functionTypeAspects_Id + "'");
                        if (gooseMapping != null && gooseMapping.Length > 0)
                        {
                            mappingReference = gooseMapping[0]["FileReference"].ToString();
                        }
                    }
                }
            }
            return mappingReference;
        }

        /// <summary>
        /// To Create Signal Type
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="signalNodeType"></param>
        /// <param name="direction"></param>
        /// <param name="fnBlockType"></param>
        void CreateSignalType(DataSet ds, string signalNodeType, Direction direction, FunctionBlock fnBlockType)
        {
            // Adds one Signal per row of the definition's Input or Output table to the block.
            // Optional columns fall back to defaults, and easy GOOSE marking happens as the rows
            // are read.
            string displayName = String.Empty;
            Guid typeId = Guid.Empty;
            string desc = String.Empty;
            string attribID = String.Empty;
            bool isUsrDefNamesEditable = false;
            Guid userDefinedNameRef = Guid.Empty;
            string[] allowedInputDataTypes;
            string[] allowedInput61850DataTypes;
            int temp;
            AFLat afat;
            DataRow r;
            Signal signal = null;
            try
            {
                // When the definition has no table for this direction, no signals are added.
                if (ds.Tables[signalNodeType] != null)
                {
                    // The Enum table may be missing. Enum ids are then skipped instead of failing.
                    DataTable enumTable = ds.Tables["Enum"];
                    for (int siCount = 0; siCount < ds.Tables[signalNodeType].Rows.Count; siCount++)
                    {
                        FBEnumStruct eStruct = default(FBEnumStruct);
                        r = ds.Tables[signalNodeType].Rows[siCount];
                        typeId = new Guid(r["TypeId"].ToString());
                        string nameStrId = r["NameStrId"].ToString();
                        if (string.IsNullOrEmpty(nameStrId))
                        {
                            displayName = r["Name"].ToString();
                        }
                        else
                        {
                            displayName = _fileBasedSupport.GetResourceString(nameStrId);
                            if (string.IsNullOrEmpty(displayName))
                            {
                                Log.Write("Failed to find localized string for String ID : " + nameStrId.ToString(), SeverityLevel.Debug);
                                displayName = r["Name"].ToString();
                            }
                        }
                        string descStrId = r["DescStrId"].ToString();
                        if (string.IsNullOrEmpty(descStrId))
                        {
                            desc = r["Desc"].ToString();
                        }
                        else
                        {
                            desc = _fileBasedSupport.GetResourceString(descStrId);
                            if (string.IsNullOrEmpty(desc))
                            {
                                Log.Write("Failed to find localized string for String ID : " + descStrId.ToString(), SeverityLevel.Debug);
                                desc = r["Desc"].ToString();
                            }
                        }
                        attribID = r["AttribOID"].ToString();
                        // A non-empty UsrDefNameGUID links the signal to a user-defined name type
                        // and makes its name editable. It must be a valid Guid string.
                        string canBeNamedValue = r["UsrDefNameGUID"].ToString();
                        if (string.IsNullOrEmpty(canBeNamedValue))
                        {
                            userDefinedNameRef = Guid.Empty;
                            isUsrDefNamesEditable = false;
                        }
                        else
                        {
                            userDefinedNameRef = new Guid(canBeNamedValue);
                            isUsrDefNamesEditable = true;
                        }

                        signal = new Signal(this, typeId, displayName, desc, attribID, isUsrDefNamesEditable);
                        signal.DisplayOrder = Convert.ToInt32(r["DisplayOrder"]);
                        signal.DataType = Convert.ToInt32(r["ValType"]);
                        signal.Direction = direction;
                        signal.UnitType = Convert.ToInt32(r["UnitType"]);
                        signal.DefaultValue = r["DefaultValue"].ToString();
                        signal.Visibility = (PCMDataVisibility)Convert.ToInt32(r["Visibility"]);
                        // FormatCaption keeps the raw Desc text even when a localized description
                        // was found above.
                        signal.FormatCaption = r["Desc"].ToString();
                        signal.UserDefinedNameRef = userDefinedNameRef;
                        // Data type 1 gives the Unit quantity; every other data type gives State.
                        if (signal.DataType == 1)
                        {
                            signal.Quantity = Quantity.Unit;
                        }
                        else
                        {
                            signal.Quantity = Quantity.State;
                        }
                        if (ds.Tables[signalNodeType].Columns.Contains("IsMandatory"))
                        {
                            // Only the exact text "1" makes the connection mandatory. A missing
                            // column also means not mandatory.
                            if (r["IsMandatory"].ToString() == "1")
                            {
                                signal.IsConnectionMandatory = true;
                            }
                            else
                            {
                                signal.IsConnectionMandatory = false;
                            }
                        }
                        else
                        {
                            signal.IsConnectionMandatory = false;
                        }
                        signal.ForceAttribOID = r["ForceAttribOID"].ToString();
                        // The signal is forceable exactly when it has a ForceAttribOID.
                        if (String.IsNullOrEmpty(signal.ForceAttribOID))
                        {
                            signal.IsForceable = false;
                        }
                        else
                        {
                            signal.IsForceable = true;
                        }
                        if(ds.Tables[signalNodeType].Columns.Contains("ForceValueOID"))
                        {
                            // Each comma entry is added as it stands, empty ones included. Without
                            // the column a single empty entry is added, so the list is never left
                            // without entries.
                            string[] forceValueOIDs = r["ForceValueOID"].ToString().Split(',');
                            for (int idx = 0; idx < forceValueOIDs.Length; idx++)
                            {
                                signal.AddForceValueOIDs(forceValueOIDs[idx]);
                            }
                        }
                        else
                        {
                            signal.AddForceValueOIDs(String.Empty);
                        }

                        if (ds.Tables[signalNodeType].Columns.Contains("ForceAppl"))
                        {
                            signal.ForceAppl = r["ForceAppl"].ToString();
                        }
                        else
                        {
                            signal.ForceAppl = String.Empty;
                        }
                        
                        if (ds.Tables[signalNodeType].Columns.Contains("GooseInputDMCDQual"))
                        {
                            signal.GooseInput = r["GooseInputDMCDQual"].ToString();
                        }
                        else
                        {
                            signal.GooseInput = String.Empty;
                        }
                        // Empty entries, including a wholly empty field, are skipped. Every other
                        // entry must parse as an integer.
                        allowedInputDataTypes = r["AllowedValTypes"].ToString().Split(',');
                        for (int idx = 0; idx < allowedInputDataTypes.Length; idx++)
                        {
                            if(!String.IsNullOrEmpty(allowedInputDataTypes[idx]))
                                signal.AddAllowedInputDataTypes(Convert.ToInt32(allowedInputDataTypes[idx]));
                        }

						if (ds.Tables[signalNodeType].Columns.Contains("QuantityOID"))
						{
							signal.QuantityOID = r["QuantityOID"].ToString();
						}
						else
						{
							signal.QuantityOID = string.Empty;
						}

                        // An absent column or an empty value gives grid visibility 0.
                        if (ds.Tables[signalNodeType].Columns.Contains("SMTGridType"))
                        {
                            if (!string.IsNullOrEmpty(r["SMTGridType"].ToString()))
                                signal.GridVisibility = Convert.ToInt32(r["SMTGridType"]);
                            else
                                signal.GridVisibility = 0;
                        }
                        else
                        {
                            signal.GridVisibility = 0;
                        }

                        // Check for USRDEFNAME attribute OID exists for the signal 
                        if (ds.Tables[signalNodeType].Columns.Contains("CMTAttribOID"))
                        {
                            signal.CMTAttrOID = r["CMTAttribOID"].ToString();
                        }
                        else
                        {
                            signal.CMTAttrOID = String.Empty;
                        }

                        if (ds.Tables[signalNodeType].Columns.Contains("Allowed61850ValTypes"))
                        {
                            // Both an absent column and an empty value add the value -1 cast to
                            // the IEC 61850 data type enum.
                            if (string.IsNullOrEmpty(r["Allowed61850ValTypes"].ToString()))
                            {
                                signal.AddAllowed61850InputDataTypes(((AFLat)(-1)));
                            }
                            else
                            {
                                // When the communication type is SPA, the field is read as a
                                // single integer, not as a comma list.
                                if (iedCommType.Equals("SPA", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    temp = int.Parse(r["Allowed61850ValTypes"].ToString());
                                    afat = (AFLat)temp;
                                    signal.AddAllowed61850InputDataTypes(afat);
                                }
                                else
                                {
                                    bool iscodedEnumAdded = false;
                                    bool isenumAdded = false;

                                    // Each non-empty entry is added as its integer cast. When 4
                                    // appears without 12, 12 is appended afterwards, so "4" gives
                                    // [4, 12], while "4,12" and "7" are added unchanged.
                                    allowedInput61850DataTypes = r["Allowed61850ValTypes"].ToString().Split(',');
                                    foreach (string s in allowedInput61850DataTypes)
                                    {
                                        if (!string.IsNullOrEmpty(s))
                                        {
                                            temp = int.Parse(s);
                                            if (temp == 4)
                                            {
                                                iscodedEnumAdded = true;
                                            }
                                            if (temp == 12)
                                            {
                                                isenumAdded = true;
                                            }
                                            afat = (AFLat)temp;
                                            signal.AddAllowed61850InputDataTypes(afat);
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    //if CodedEnum is found add Enum to the List
                                    if (iscodedEnumAdded && !isenumAdded)
                                    {
                                        temp = 12;
                                        afat = (AFLat)temp;
                                        signal.AddAllowed61850InputDataTypes(afat);
                                    }
                                }
                                
                            }
                        }
                        else
                        {
                            signal.AddAllowed61850InputDataTypes(((AFLat)(-1)));
                        }

                        //register FBEnumName and FBEnumValue
                        if (ds.Tables[signalNodeType].Columns.Contains("EnumId") && r["EnumId"].ToString() != "")
                        {
                            // Each comma-separated enum id is looked up in the definition's Enum
                            // table and stored under its Value. The first matching row is used,
                            // and an id with no row throws IndexOutOfRangeException.
                            string[] enumIDs = r["EnumId"].ToString().Split(',');
                            foreach (string enumID in enumIDs)
                            {
                                if (enumTable != null && !string.IsNullOrEmpty(enumID))
                                {
                                    DataRow[] enumRow = enumTable.Select("EnumId='" + enumID + "'");
                                    string enumId = enumRow[0]["EnumId"].ToString();
                                    string enumStrId = enumRow[0]["EnumStrId"].ToString();
                                    string displayEnumName = enumRow[0]["Name"].ToString();
                                    string displayEnumValue = enumRow[0]["Value"].ToString();

                                    eStruct = new FBEnumStruct(enumId, enumStrId, displayEnumName, displayEnumValue);
                                    signal.AddFBEnumList(displayEnumValue, eStruct);
                                }
                            }
                        }
                        // The signal is added to the block before the GOOSE checks, so unmarked
                        // signals are part of the block as well.
                        fnBlockType.Addsignal(signal);


                        #region EasyGOOSE implementation
                        if (isEasyGooseSupported &&
                            direction == Direction.Input)
                        {
                            // An input qualifies when it has a GooseInputDMCDQual value and bit 0
                            // of its visibility is set; visibility 5 qualifies, 4 does not. The
                            // first qualifying input marks the whole block.
                            if (ds.Tables[signalNodeType].Columns.Contains("GooseInputDMCDQual") &&
                                !String.IsNullOrEmpty(r["GooseInputDMCDQual"].ToString()) &&
                                ((int)signal.Visibility & 1) == 1)
                            {
                                if (!gooseFunctionTypeIdsHashtable.ContainsKey(fnBlockType.TypeObjectId))
                                {
                                    gooseFunctionTypeIdsHashtable.Add(fnBlockType.TypeObjectId, true);
                                }
                                signal.IsSignalSupportEasyGOOSE = true;
                            }
                        }
                        // Records the signal for the Relation step only once its block is marked.
                        // Duplicate type ids keep the first signal.
                        if (gooseFunctionTypeIdsHashtable.ContainsKey(fnBlockType.TypeObjectId) &&
                            _typeIdAndISignalObject != null &&
                            !_typeIdAndISignalObject.ContainsKey(signal.TypeObjectId))
                        {
                            _typeIdAndISignalObject.Add(signal.TypeObjectId, signal);
                        }
                        #endregion EasyGOOSE implementation
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To Get User Defined Name Types
        /// </summary>
        /// <param name="fnBlockDetails"></param>
        private void GetUserDefinedNameTypes(DataSet fnBlockDetails)
        {
            Guid typeId = Guid.Empty;
            string displayName = String.Empty;
            string desc = String.Empty;
            string nameStrId = String.Empty;
            string descStrId = String.Empty;
            string usrDefName = String.Empty;
            bool isPropEditable = false;
            UserDefinedNameType type = null;

            // Definitions without a UsrDefName table contribute nothing.
            if (fnBlockDetails.Tables["UsrDefName"] != null)
            {
                foreach (DataRow tableRow in fnBlockDetails.Tables["UsrDefName"].Rows)
                {
                    typeId = new Guid(tableRow["TypeId"].ToString());
                    // Type ids already present from an earlier block are skipped, so the first
                    // definition of each type wins.
                    if (!_userDefinedNameTypes.ContainsKey(typeId))
                    {
                        nameStrId = tableRow["NameStrId"].ToString();
                        if (string.IsNullOrEmpty(nameStrId))
                        {
                            displayName = tableRow["Name"].ToString();
                        }
                        else
                        {
                            displayName = _fileBasedSupport.GetResourceString(nameStrId);
                            if (string.IsNullOrEmpty(displayName))
                            {
                                Log.Write("Failed to find localized string for String ID : " + nameStrId.ToString(), SeverityLevel.Debug);
                                displayName = tableRow["Name"].ToString();
                            }
                        }
                        descStrId = tableRow["DescStrId"].ToString();
                        if (string.IsNullOrEmpty(descStrId))
                        {
                            desc = tableRow["Desc"].ToString();
                        }
                        else
                        {
                            desc = _fileBasedSupport.GetResourceString(descStrId);
                            if (string.IsNullOrEmpty(desc))
                            {
                                Log.Write("Failed to find localized string for String ID : " + descStrId.ToString(), SeverityLevel.Debug);
                                desc = tableRow["Desc"].ToString();
                            }
                        }
                        // The user-defined name starts as the resolved display name. Editing is
                        // always off here, because isPropEditable is never changed.
                        usrDefName = displayName;

                        type = new UserDefinedNameType(this, typeId, displayName, desc, usrDefName, isPropEditable);
                        type.AttribOID = tableRow["AttribOID"].ToString();
                        type.DefaultValue = tableRow["DefaultValue"].ToString();
                        _userDefinedNameTypes.Add(typeId, type);
                    }
                }
            }
        }

        #endregion

        #region Get Functions - Hardware Modules

        /// <summary>
        /// Builds one HardwareModule per HardwareModule row of the IED description. Each module
        /// gets bitmaps, associated function blocks with their own signals and creation rules, and
        /// input, output and force channels taken from those blocks' definitions.
        /// </summary>
        private Hashtable GetHardWareBlocks(IPCMNavigatorStructureObject nso)
        {
            DataSet completeFileSet, ds;
            DataSet FileSet = null;
            FBList FBListfile;
            Hashtable fbDefinitions;
            Hashtable cardTypes = new Hashtable();
            DataRow row;
            Guid typeId = Guid.Empty;
            string displayName = String.Empty;
            string description = String.Empty;
            string internalTypeName = String.Empty;
            bool isNameEditable = false;
            HardwareModule hwb = null;
            string associatedFunctionBlocks = string.Empty;
            string attrDefPath = string.Empty;
            string FBViewBitMapPath = string.Empty;
            string AIBitMapPath = string.Empty;
            string AOBitMapPath = string.Empty;
            string gooseBitMapPath = string.Empty;
            string BIBitMapPath = string.Empty;
            string BOBitMapPath = string.Empty;
            System.Drawing.Bitmap gooseBitmap;
            System.Drawing.Bitmap AIBitmap;
            System.Drawing.Bitmap AOBitmap;
            System.Drawing.Bitmap BIBitmap;
            System.Drawing.Bitmap BOBitmap;
            FunctionBlock fnBlock = null;
            string name = string.Empty;
            string desc = string.Empty;
            string funOid = string.Empty;
            string[] arrFBs = null;
            List<PIDFnInstance> pidFnInstances;
            DataRow dRow;
            bool isTimeDriven = false;
            double cycleTime = 0.0;
            int MaxInstances = 0;
            string appID = String.Empty;
            CreationRule creationRule = null;
            string[] instNoArr = null;
            string[] execOrderArr = null;
            string instNumbers = string.Empty;
            string instNumbersInfo = string.Empty;
            string PCMInstantNumbers = String.Empty;
            string PCMInstantNumbersInfo = String.Empty;
            string execOrder = String.Empty;
            PIDFnInstance pidFnInstance;
            string FixedInstances = string.Empty;
            FBDetail fbDetail = new FBDetail();
            Hashtable hwBlockTypes = new Hashtable();
            Hashtable hwBlockTypesWithGuid = new Hashtable();
            List<IFunctionBlockType> associatedFbBlocks = null;
            try
            {
                FBListfile = (FBList)_cpDAFacade.GetHWList(_iedDescriptionFilePath);
                Log.Write("Loaded all Hardware Blocks List from Xml", SeverityLevel.Debug);

                // All definitions in the TypeDefinitions folder, keyed by block name and later
                // indexed as fbDefinitions[fbName].
                fbDefinitions = _cpDAFacade.GetFBDefinition(_typeDefPath);
                Log.Write("Loaded all the Hardware Blocks Definitions from Xml", SeverityLevel.Debug);

                using (completeFileSet = _cpDAFacade.GetHWBlocks(_iedDescriptionFilePath))
                {
                    FileSet = _cpDAFacade.GetAssociatedBlocks(_iedDescriptionFilePath);
                    // The module loop runs inside the using block of the hardware dataset, so
                    // every row is read before that dataset is disposed.
                    for (int index = 0; index < completeFileSet.Tables["HardwareModule"].Rows.Count; index++)
                    {
                        row = completeFileSet.Tables["HardwareModule"].Rows[index];
                        typeId = new Guid(row["TypeId"].ToString());
                        displayName = row["Name"].ToString();
                        description = row["Description"].ToString();
                        //load state resource string if exist
                        if (row.Table.Columns.Contains("DescStrId"))
                        {
                            description = _fileBasedSupport.GetResourceString(row["DescStrId"].ToString());
                            if (string.IsNullOrEmpty(description))
                            {
                                description = row["Description"].ToString();
                            }
                        }
                        internalTypeName = row["InternalTypeName"].ToString();
                        isNameEditable = Convert.ToBoolean(row["IsNameEditable"]);

                        // Finds the module's entry in the associated-blocks file by display name.
                        // Its HWName_Id then selects the block names through the FBName table.
                        DataRow[] hwNames = FileSet.Tables["HWName"].Select("Name='" + displayName + "'");
                        if (hwNames!=null && hwNames.Length>0)
                        {
                            associatedFbBlocks = new List<IFunctionBlockType>();
                            if ((FileSet.Tables.Contains("FBName") && FileSet.Tables["FBName"].Columns.Contains("HWName_Id")))
                            {
                                DataRow[] fbNames = FileSet.Tables["FBName"].Select("HWName_Id='" + hwNames[0]["HWName_Id"] + "'");
                                foreach (DataRow fbName in fbNames)
                                {
                                    // Looks up blocks already built by GetFunctionBlocks through
                                    // the helper. Names the helper cannot resolve are skipped.
                                    IFunctionBlockType fbType = (IFunctionBlockType)_dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fbName["Name"].ToString());
                                    if (fbType != null)
                                    {
                                        associatedFbBlocks.Add(fbType);
                                    }
                                }
                            }
                        }

                        // Builds the version 3 module, which carries the associated block list,
                        // only when that interface is present. Otherwise a plain module is built.
                        if (_sharedMethods.FindPCMInterface("IHardwareModuleType_v3", "DRAVEVIO.PCM.PCMInterfaces.Data.CDSInterfaces"))
                        {
                            hwb = GetHardwareModulev3(nso, this, typeId, displayName, description, internalTypeName, isNameEditable, associatedFbBlocks); 
                        }
                        else
                        {
                            hwb = GetHardwareModule(nso, this, typeId, displayName, description, internalTypeName, isNameEditable);
                        }
                        hwb.SlotsRequired = Convert.ToInt32(row["SlotsRequired"]);
                        hwb.Type = Convert.ToInt32(row["CardType"].ToString());
                        hwb.Version = row["Version"].ToString();

                        // Group and CardType are numeric text. The group is cast to the module
                        // group enum.
                        hwb.Group = (HWModuleGroup)(Convert.ToInt32(row["Group"].ToString()));

                        hwb.VariantName = row["VarientName"].ToString();

                        // Set only when the column exists and is non-empty, and it must then parse
                        // as a boolean.
                        if (row.Table.Columns.Contains("IsContiguousCheckRequired"))
                        {
                            if (!string.IsNullOrEmpty(row["IsContiguousCheckRequired"].ToString()))
                            {
                                hwb.IsContiguousCheckRequired = Convert.ToBoolean(row["IsContiguousCheckRequired"].ToString());
                            }
                        }

                        // Bitmap paths are relative to the HardwareDefinitions folder. A missing
                        // file gives a blank 16x16 bitmap, so every module receives a non-null
                        // image for each of its five bitmaps.
                        gooseBitMapPath = _cpBaseLocation + "\\" + "HardwareDefinitions" + "\\" + row["GooseBitMap"].ToString();
                        if (System.IO.File.Exists(gooseBitMapPath))
                        {
                            gooseBitmap = new Bitmap(gooseBitMapPath);
                        }
                        else
                        {
                            gooseBitmap = new Bitmap(16, 16);
                        }
                        hwb.HwModuleBitmapGoose = gooseBitmap;
                        
                        AIBitMapPath = _cpBaseLocation + "\\" + "HardwareDefinitions" + "\\" + row["AIBitMap"].ToString();

                        if (System.IO.File.Exists(AIBitMapPath))
                        {
                            AIBitmap = new Bitmap(AIBitMapPath);
                        }
                        else
                        {
                            AIBitmap = new Bitmap(16, 16);
                        }
                        hwb.HwModuleBitmapAnalogInputs = AIBitmap;
                        
                        AOBitMapPath = _cpBaseLocation + "\\" + "HardwareDefinitions" + "\\" + row["AOBitMap"].ToString();

                        if (System.IO.File.Exists(AOBitMapPath))
                        {
                            AOBitmap = new Bitmap(AOBitMapPath);
                        }
                        else
                        {
                            AOBitmap = new Bitmap(16, 16);
                        }
                        hwb.HwModuleBitmapAnalogOutputs = AOBitmap;

                        BIBitMapPath = _cpBaseLocation + "\\" + "HardwareDefinitions" + "\\" + row["BIBitMap"].ToString();

                        if (System.IO.File.Exists(BIBitMapPath))
                        {
                            BIBitmap = new Bitmap(BIBitMapPath);
                        }
                        else
                        {
                            BIBitmap = new Bitmap(16, 16);
                        }
                        hwb.HwModuleBitmapBinaryInputs = BIBitmap;

                        BOBitMapPath = _cpBaseLocation + "\\" + "HardwareDefinitions" + "\\" + row["BOBitMap"].ToString();

                        if (System.IO.File.Exists(BOBitMapPath))
                        {
                            BOBitmap = new Bitmap(BOBitMapPath);
                        }
                        else
                        {
                            BOBitmap = new Bitmap(16, 16);
                        }
                        hwb.HwModuleBitmapBinaryOutputs = BOBitmap;

                        // Comma list of block names. Each name is matched exactly against the
                        // block list, and empty entries are skipped.
                        associatedFunctionBlocks = row["AssociatedFunctionBlock"].ToString();

                        arrFBs = associatedFunctionBlocks.Split(',');

                        foreach (String fbName in arrFBs)
                        {
                            if (!String.IsNullOrEmpty(fbName))
                            {
                                for (int FBindex = 0; FBindex < FBListfile.FunctionBlocksCollection.Count;
                                    FBindex++)
                                {
                                    fbDetail = FBListfile.FunctionBlocksCollection[FBindex];
                                    if (fbDetail.Name.Equals(fbName))
                                    {
                                        if (string.IsNullOrEmpty(fbDetail.NameStrId))
                                        {
                                            name = fbDetail.Name;
                                        }
                                        else
                                        {
                                            name = _fileBasedSupport.GetResourceString(fbDetail.NameStrId);
                                            if (string.IsNullOrEmpty(name))
                                            {
                                                Log.Write("Failed to find localized string for String ID : " + fbDetail.NameStrId.ToString(), SeverityLevel.Debug);
                                                name = fbDetail.Name;
                                            }
                                        }
                                        if (string.IsNullOrEmpty(fbDetail.DescStrId))
                                        {
                                            desc = fbDetail.Description;
                                        }
                                        else
                                        {
                                            desc = _fileBasedSupport.GetResourceString(fbDetail.DescStrId);
                                            if (string.IsNullOrEmpty(desc))
                                            {
                                                Log.Write("Failed to find localized string for String ID : " + fbDetail.DescStrId.ToString(), SeverityLevel.Debug);
                                                desc = fbDetail.Description;
                                            }
                                        }
                                        // A new FunctionBlock, separate from the one in
                                        // FunctionBlockTypes, so the module holds its own copy
                                        // with its own signals and rules.
                                        fnBlock = new FunctionBlock(this, new Guid(fbDetail.TypeId), name, desc, fbDetail.FuncOID, fbDetail.IsNameEditable);
                                        if (string.IsNullOrEmpty(fbDetail.CategoryStrId))
                                        {
                                            fnBlock.CategoryName = fbDetail.Category;
                                        }
                                        else
                                        {
                                            fnBlock.CategoryName = _fileBasedSupport.GetResourceString(fbDetail.CategoryStrId);
                                            if (string.IsNullOrEmpty(fnBlock.CategoryName))
                                            {
                                                Log.Write("Failed to find localized string for String ID : " + fbDetail.CategoryStrId.ToString(), SeverityLevel.Debug);
                                                fnBlock.CategoryName = fbDetail.Category;
                                            }
                                        }
                                        fnBlock.Visibility = (PCMDataVisibility)Convert.ToInt32(fbDetail.Visibility);
                                        fnBlock.LogicType = (LogicType)Convert.ToInt32(fbDetail.LogicalType);
                                        fnBlock.IsSystemFunction = fbDetail.IsSystemFunction;
                                        fnBlock.StructurePath = fbDetail.StructurePath;
                                        fnBlock.FilterId = fbDetail.FilterId;
                                        fnBlock.FbDefFileName = fbDetail.FileName;
                                        fnBlock.IECName = fbDetail.SymIECName;
                                        fnBlock.ANSIName = fbDetail.SymANSIName;
                                        fnBlock.FNUserDefinedNameOID = fbDetail.INameOID;
                                        funOid = fbDetail.FuncOID;
                                        PCMInstantNumbersInfo = string.Empty;
                                        instNumbersInfo = string.Empty;
                                        // Unlike GetFunctionBlocks, instances always come from the
                                        // IED InstanceNumber list. The same CreationRule object
                                        // goes to both the module and its block.
                                        for (int i = 0; i < fbDetail.CreationRuleDs.Tables["CreationRule"].Rows.Count; i++)
                                        {
                                            pidFnInstances = new List<PIDFnInstance>();
                                            dRow = fbDetail.CreationRuleDs.Tables["CreationRule"].Rows[i];
                                            isTimeDriven = Convert.ToBoolean(Convert.ToInt32(dRow["IsTimeDriven"]));
                                            cycleTime = Convert.ToDouble(dRow["CycleTime"]);
                                            MaxInstances = Convert.ToInt32(dRow["MaxInstances"]);
                                            appID = dRow["AppID"].ToString();
                                            creationRule = new CreationRule(isTimeDriven, cycleTime, MaxInstances, appID);

                                            //Added below code to support FixedInstances
                                            if (dRow.Table.Columns.Contains("FixedInstances"))  
                                            {
                                                FixedInstances = dRow["FixedInstances"].ToString();
                                            }
                                            else
                                            {
                                                FixedInstances = "";
                                            }
                                            instNumbers = dRow["InstanceNumber"].ToString();
                                            PCMInstantNumbers = dRow["PCMInstanceNumber"].ToString();
                                            execOrder = dRow["ExecutionOrder"].ToString();
                                            // Info strings use the cycleTime:list+ form,
                                            // accumulated per block across its creation rule rows.
                                            instNumbersInfo = instNumbersInfo + cycleTime.ToString() + ":" + instNumbers + "+";
                                            PCMInstantNumbersInfo = PCMInstantNumbersInfo + cycleTime.ToString() + ":" + PCMInstantNumbers + "+";
                                            instNoArr = instNumbers.Split(',');
                                            execOrderArr = execOrder.Split(',');
                                            for (int Cnt = 0; Cnt < instNoArr.Length; Cnt++)
                                            {
                                                pidFnInstance = new PIDFnInstance();
                                                pidFnInstance.InstanceNumber = int.Parse(instNoArr[Cnt]);
                                                pidFnInstance.ExecutionOrder = int.Parse(execOrderArr[Cnt]);
                                                string[] FixedInstancesArr = FixedInstances.Split(',');
                                                foreach (string FxInst in FixedInstancesArr)
                                                {
                                                    //check if instNoArr contains the fixed instances
                                                    if (instNoArr[Cnt] == FxInst)
                                                    {
                                                        pidFnInstance.FixedInstance = true;
                                                        break;
                                                    }
                                                }
                                                pidFnInstances.Add(pidFnInstance);
                                            }
                                            creationRule.AddElement(pidFnInstances.ToArray());
                                            hwb.AddCreationRule(creationRule);
                                            fnBlock.AddCreationRule(creationRule);
                                        }

                                        // The block's definition dataset supplies both the block's
                                        // signals and the module's channels.
                                        ds = ((DataSet)fbDefinitions[fbName]);
                                        CreateSignalType(ds, "Input", Direction.Input, fnBlock);
                                        CreateSignalType(ds, "Output", Direction.Output, fnBlock);

                                        hwb.AddAssociatedFbBlock(fnBlock);

                                        // The block's function OID is stored on each channel as
                                        // its associated function OID.
                                        CreateChannelType(ds, "Input", Direction.Input, hwb, funOid);
                                        CreateChannelType(ds, "Output", Direction.Output, hwb, funOid);

                                        // This lookup row uses the module's display name, not the
                                        // block's, together with the block's function OID and
                                        // instance info.
                                        _drFunOidDetails = _dtFunOids.NewRow();
                                        _drFunOidDetails["fnName"] = displayName;
                                        _drFunOidDetails["funcOid"] = funOid;
                                        _drFunOidDetails["instNumb"] = PCMInstantNumbersInfo;
                                        _drFunOidDetails["IEDInstanceNumb"] = instNumbersInfo;
                                        _dtFunOids.Rows.Add(_drFunOidDetails);

                                        // Type ids of both Parameter and Setting rows are added to
                                        // the same list on the module.
                                        if (ds.Tables.Contains("Parameter"))
                                        {
                                            foreach (DataRow paraData in ds.Tables["Parameter"].Rows)
                                            {
                                                hwb.AddAssociatedBlocksParameterTypeIds(paraData["TypeId"].ToString());
                                            }
                                        }

                                        if (ds.Tables.Contains("Setting"))
                                        {
                                            foreach (DataRow settingData in ds.Tables["Setting"].Rows)
                                            {
                                                hwb.AddAssociatedBlocksParameterTypeIds(settingData["TypeId"].ToString());
                                            }
                                        }

                                        //here to store this hwb AssociatedFBName with function Oid
                                        _dataHelperObject.StoreHwAssFunBlockAndFuncOIDs(fbName, funOid);

                                        // Stops at the first block in the list with this name.
                                        break;
                                    }
                                }
                            }
                        }
                        // Hashtable.Add throws on an existing key, so module type ids and display
                        // names must be unique.
                        cardTypes.Add(typeId, hwb);
                        hwBlockTypes.Add(displayName, hwb);
                        hwBlockTypesWithGuid.Add(typeId, hwb);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            Log.Write("Loaded all Hardware Blocks Successfully", SeverityLevel.Debug);

            _dataHelperObject.SetHardwareBlockTypes = hwBlockTypes;
            _dataHelperObject.SetHardwareBlockTypesWithGuid = hwBlockTypesWithGuid;
            return cardTypes;
        }

        /// <summary>
        /// Turns each row of a definition's Input or Output table into a Channel on the module.
        /// Direction and visibility decide whether it becomes an input, output or force output
        /// channel.
        /// </summary>
        private void CreateChannelType(DataSet ds, string channelNodeType, Direction direction, HardwareModule hwModuleType, String associatedFnOID)
        {

            Guid typeId = Guid.Empty;
            String displayName = String.Empty.ToString();
            String description = String.Empty.ToString();
            string attribID = String.Empty;
            string descStrId = string.Empty;
            string nameStrId = string.Empty;
            bool isUsrDefNamesEditable = false;
            string usrDefNameGUID = String.Empty;
            Channel channel = null;
            int hwChannelNr;
            string[] allowedInputDataTypes;
            string userDefinedNameAttrOID = string.Empty;
            DataRow r;
            DataTable enumTable;

            try
            {
                if (ds.Tables[channelNodeType] != null)
                {
                    enumTable = ds.Tables["Enum"];
                    for (int rCount = 0; rCount < ds.Tables[channelNodeType].Rows.Count; rCount++)
                    {
                        FBEnumStruct eStruct = default(FBEnumStruct);
                        r = ds.Tables[channelNodeType].Rows[rCount];
                        typeId = new Guid(r["TypeId"].ToString());
                        nameStrId = r["NameStrId"].ToString();
                        if (string.IsNullOrEmpty(nameStrId))
                        {
                            displayName = r["Name"].ToString();
                        }
                        else
                        {
                            displayName = _fileBasedSupport.GetResourceString(nameStrId);
                            if (string.IsNullOrEmpty(displayName))
                            {
                                Log.Write("Failed to find localized string for String ID : " + nameStrId.ToString(), SeverityLevel.Debug);
                                displayName = r["Name"].ToString();
                            }
                        }
                        descStrId = r["DescStrId"].ToString();
                        if (string.IsNullOrEmpty(descStrId))
                        {
                            description = r["Desc"].ToString();
                        }
                        else
                        {
                            description = _fileBasedSupport.GetResourceString(descStrId);
                            if (string.IsNullOrEmpty(description))
                            {
                                Log.Write("Failed to find localized string for String ID : " + descStrId.ToString(), SeverityLevel.Debug);
                                description = r["Desc"].ToString();
                            }
                        }
                        attribID = r["AttribOID"].ToString();
                        usrDefNameGUID = r["UsrDefNameGUID"].ToString();
                        if (string.IsNullOrEmpty(usrDefNameGUID))
                        {
                            isUsrDefNamesEditable = false;
                            userDefinedNameAttrOID = String.Empty;
                        }
                        else
                        {
                            isUsrDefNamesEditable = true;
                            // The referenced UsrDefName row must exist in the same definition;
                            // otherwise indexing [0] throws. Its AttribOID becomes the channel's
                            // user-defined name attribute.
                            userDefinedNameAttrOID = ds.Tables["UsrDefName"].Select("TypeId='" + usrDefNameGUID + "'")[0]["AttribOID"].ToString();
                        }
                        channel = new Channel(this, typeId, displayName, description, attribID, isUsrDefNamesEditable);
                        hwChannelNr = Convert.ToInt32(r["DisplayOrder"]);
                        channel.HwChannelNr = hwChannelNr;
                        channel.ConnectionType = Convert.ToInt32(r["ConnectionType"]);
                        channel.TransformerType = Convert.ToInt32(r["TransformerType"]);
                        channel.DataType = Convert.ToInt32(r["ValType"]);
                        channel.Direction = direction;
                        // Data type 1 gives the Unit quantity; every other data type gives State.
                        if (channel.DataType == 1)
                        {
                            channel.Quantity = Quantity.Unit;
                        }
                        else
                        {
                            channel.Quantity = Quantity.State;
                        }
                        String forceAttribOid = r["ForceAttribOID"].ToString();
                        if (String.IsNullOrEmpty(forceAttribOid))
                        {
                            channel.IsForceable = false;
                        }
                        else
                        {
                            channel.IsForceable = true;
                        }
                        // Every entry must be an integer. Unlike CreateSignalType, empty entries
                        // are not skipped, so an empty AllowedValTypes throws FormatException.
                        allowedInputDataTypes = r["AllowedValTypes"].ToString().Split(',');
                        foreach (string s in allowedInputDataTypes)
                        {
                            channel.AddAllowedInputDataTypes(Convert.ToInt32(s));
                        }
                        // An absent column or empty value gives symbol type 0.
                        if (r.Table.Columns.Contains("SymbolType"))
                        {
                            if (!string.IsNullOrEmpty(r["SymbolType"].ToString()))
                                channel.SymbolType = Convert.ToInt32(r["SymbolType"]);
                            else
                                channel.SymbolType = 0;
                        }
                        else
                        {
                            channel.SymbolType = 0;
                        }

                        channel.UnitType = Convert.ToInt32(r["UnitType"]);
                        channel.DefaultValue = r["DefaultValue"].ToString();
                        channel.Visibility = (PCMDataVisibility)Convert.ToInt32(r["Visibility"]);
                        channel.ForceAttribOID = forceAttribOid;
                        channel.UserDefinedNameAttrOID = userDefinedNameAttrOID;
                        channel.AssociatedFuncOID = associatedFnOID;
                        if (ds.Tables[channelNodeType].Columns.Contains("ForceValueOID"))
                        {
                            // Without the column the list is null, not empty.
                            channel.ForceValueOIDs = r["ForceValueOID"].ToString().Split(',');
                        }
                        else
                        {
                            channel.ForceValueOIDs = null;
                        }
                        if (ds.Tables[channelNodeType].Columns.Contains("ForceAppl"))
                        {
                            channel.ForceApplication = r["ForceAppl"].ToString();
                        }
                        else
                        {
                            channel.ForceApplication = String.Empty;
                        }
						if (ds.Tables[channelNodeType].Columns.Contains("QuantityOID"))
						{
							channel.QuantityOID = r["QuantityOID"].ToString();
						}
						else
						{
							channel.QuantityOID = string.Empty;
						}
                       
                        // Check for USRDEFNAME attribute OID exists for the signal 
                        if (ds.Tables[channelNodeType].Columns.Contains("CMTAttribOID"))
                        {
                            channel.CMTAttrOID = r["CMTAttribOID"].ToString();
                        }
                        else
                        {
                            channel.CMTAttrOID = String.Empty;
                        }
                         
                        //register FBEnumName and FBEnumValue
                        if (ds.Tables[channelNodeType].Columns.Contains("EnumId") && r["EnumId"].ToString() != "")
                        {
                            string[] enumIDs = r["EnumId"].ToString().Split(',');
                            foreach (string enumID in enumIDs)
                            {
                                if (enumTable != null && !string.IsNullOrEmpty(enumID))
                                {
                                    DataRow[] enumRow = enumTable.Select("EnumId='" + enumID + "'");
                                    string enumId = enumRow[0]["EnumId"].ToString();
                                    string enumStrId = enumRow[0]["EnumStrId"].ToString();
                                    string displayEnumName = enumRow[0]["Name"].ToString();
                                    string displayEnumValue = enumRow[0]["Value"].ToString();

                                    eStruct = new FBEnumStruct(enumId, enumStrId, displayEnumName, displayEnumValue);
                                    channel.AddFBEnumList(displayEnumValue, eStruct);
                                }
                            }
                        }
                        // Visible channels cross over: a block output becomes a module input
                        // channel, and a block input becomes a module output channel. Everything
                        // else, including any channel whose visibility bit 0 is clear, becomes a
                        // force output channel.
                        if ((direction == Direction.Output) && (((int)channel.Visibility & (int)AdditionalFunctionalitySettings.ConfigurationModule & (int)Visibility.Visibile) != (int)AdditionalFunctionalitySettings.ConfigurationModule) &&
                            (((int)channel.Visibility >> 0 & 1) == 1))
                        {
                            hwModuleType.AddInputChannel(channel);
                        }
                        else if ((direction == Direction.Input) && (((int)channel.Visibility & (int)AdditionalFunctionalitySettings.ConfigurationModule & (int)Visibility.Visibile) != (int)AdditionalFunctionalitySettings.ConfigurationModule) &&
                            (((int)channel.Visibility >> 0 & 1) == 1))
                        {
                            hwModuleType.AddOutputChannel(channel);
                        }
                        else
                        {
                            hwModuleType.AddForceOutputChannel(channel);
                        }
                    }
                }
            }

            finally
            {
                // Drops the local reference to the Enum table whether or not an exception
                // occurred.
                enumTable = null;
            }
        }

        #endregion

        #region Get Functions - Variable
        /// <summary>
        /// Reads VariableTypesHash.xml from the type definition folder into VariableType objects
        /// keyed by type id.
        /// </summary>
        private Hashtable GetVariableTypes()
        {
            Hashtable variables = new Hashtable();
            DataSet ds;
            Guid typeId = Guid.Empty;
            String displayName = String.Empty.ToString();
            String desc = String.Empty.ToString();
            bool isNameEditable = false;
            string internalTypeName = string.Empty;
            VariableType variableType = null;

            using (ds = _cpDAFacade.GetVariableTypes(_typeDefPath + @"\" + "VariableTypesHash.xml"))
            {
                for (int index = 0; index < ds.Tables["Variable"].Rows.Count; index++)
                {
                    DataRow row = ds.Tables["Variable"].Rows[index];
                    typeId = new Guid(row["TypeId"].ToString());
                    displayName = row["Name"].ToString();
                    desc = row["Description"].ToString();
                    // The internal type name equals the display name, and Type is always 0.
                    internalTypeName = displayName;

                    variableType = new VariableType(this, typeId, displayName, desc, internalTypeName, isNameEditable);
                    variableType.DataType = Convert.ToInt32(row["DataType"]);
                    variableType.UnitType = Convert.ToInt32(row["UnitType"]);
                    variableType.Type = 0;

                    variables.Add(typeId, variableType);

                }
                return variables;
            }
        }
        #endregion

        #region Get Functions - Display Nodes
        /// <summary>
        /// Builds display node types from the node type hash file. It links each node type to the
        /// function blocks it names and to those blocks' signals listed for it in the attribute
        /// group file.
        /// </summary>
        private Hashtable GetDisplayNodeTypes()
        {
            DataSet displayNodeTypesDS;
            DataTable table;
            Hashtable displayNodeTypes = new Hashtable();
            Guid typeId = Guid.Empty;
            String displayName = String.Empty.ToString();
            String desc = String.Empty.ToString();
            bool isNameEditable = false;
            string internalTypeName = string.Empty;
            DisplayNodeType displayType = null;
            string fnBlocksList = string.Empty;
            string[] fnBlocksArray = null;
            string assAttributeGrpFilePath = string.Empty;
            DataRow[] foundFnBlocks;
            IFunctionBlockType fnBlock;
            string assAttributeGrpFile = String.Empty;
            string nodeTypeHashFile = String.Empty;
            DataSet signalTypesFromAttributeGroup;
            DataSet ds;

            // Both file names come from Release entries of the IED description. The attribute
            // group file is read from the IED folder and the node type hash from TypeDefinitions.
            nodeTypeHashFile = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.NodeTypeHashFile");
            assAttributeGrpFile = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.AttributeGroupFile");

            //get the signal types from the attribute group file
            using (signalTypesFromAttributeGroup = _cpDAFacade.GetSignalTypesFromAttrGrpXML(_sclFilePath + @"\" + assAttributeGrpFile))
            {
                using (ds = displayNodeTypesDS = _cpDAFacade.GetDisplayNodeTypes(_typeDefPath + @"\" + nodeTypeHashFile))
                {
                    // Reads back the lookup table stored on the helper during initialization, so
                    // block names can be matched by fnName.
                    table = _dataHelperObject.SetLookUpDataTable;
                    for (int index = 0; index < displayNodeTypesDS.Tables["NodeType"].Rows.Count; index++)
                    {

                        DataRow row = displayNodeTypesDS.Tables["NodeType"].Rows[index];
                        typeId = new Guid(row["TypeId"].ToString());
                        displayName = row["Name"].ToString();
                        desc = row["Description"].ToString();
                        internalTypeName = displayName;

                        displayType = new DisplayNodeType(this, typeId, displayName, desc, internalTypeName, isNameEditable);
                        displayType.Type = (LHMINodeType)Convert.ToInt32(row["type"]);

                        // Comma list of block names; each name is matched against the lookup
                        // table's fnName column.
                        fnBlocksList = row["FBNames"].ToString();
                        fnBlocksArray = fnBlocksList.Split(',');
                        for (int count = 0; count < fnBlocksArray.Length; count++)
                        {
                            // Every matching lookup row adds its block again, so a name that also
                            // appears in a hardware row is looked up for each of those rows.
                            foundFnBlocks = table.Select("fnName='" + fnBlocksArray[count] + "'");
                            for (int fnBlockCount = 0; fnBlockCount < foundFnBlocks.Length; fnBlockCount++)
                            {
                                fnBlock = (IFunctionBlockType)_dataHelperObject.LookUpFunctionBlockTypeFromTypeData(foundFnBlocks[fnBlockCount]["fnName"].ToString());
                                displayType.AddFunctionBlockTypes(fnBlock);

                                //using the attribute group info
                                DataRow[] foundSignals = signalTypesFromAttributeGroup.Tables["AttributeGroup"].Select(" NodeType='" + row["type"].ToString() + "'");
                                foreach (DataRow attRow in foundSignals)
                                {
                                    foreach (ISignalType sigType in fnBlock.SignalTypeDescriptors)
                                    {
                                        if (((ICDSTypeDescriptor)sigType).TypeObjectId.ToString().Equals(attRow["SignalTypeId"].ToString()))
                                        {
                                            displayType.AddConncectableSignalTypes(sigType);
                                        }
                                    }
                                }
                            }
                        }
                        displayNodeTypes.Add(typeId, displayType);
                    }
                    return displayNodeTypes;
                }
            }

        }

        #endregion
        #region Get Functions - IED Type Descriptor 
        /// <summary>
        ///     <para>Gets the IED Type Descriptor.</para>
        /// </summary>
        /// <remarks>
        ///     <para>Gets the IED Type Descriptor.</para>
        /// </remarks>
        private void GetIEDTypeDescriptor()
        {
            Bitmap iedBitmap;
            String iedBitmapPath;
            DataSet ds;
            DeviceType devType = null;
            String displayName = String.Empty;
            String desc = String.Empty;
            Guid typeId = Guid.Empty;
            string internalTypeName = String.Empty;
            bool isNameEditable = false;

            using (ds = _cpDAFacade.GetIEDDescriptor(_iedDescriptionFilePath))
            {
                // Only the first DeviceType row is read. A description without one throws.
                DataRow row = ds.Tables["DeviceType"].Rows[0];
                typeId = new Guid(row["DeviceTypeId"].ToString());
                displayName = row["Name"].ToString();
                desc = row["Description"].ToString();
                internalTypeName = displayName;
                devType = new DeviceType(this, typeId, displayName, desc, internalTypeName, isNameEditable);
                devType.Type = Convert.ToInt32(row["Type"]);
                // A missing IED bitmap gives a blank 16x16 bitmap, so IedBitmap is never null.
                iedBitmapPath = _cpBaseLocation + "\\" + "HardwareDefinitions" + "\\" + row["IedBitmap"].ToString();
                if (System.IO.File.Exists(iedBitmapPath))
                {
                    iedBitmap = new Bitmap(iedBitmapPath);
                }
                else
                {
                    iedBitmap = new Bitmap(16, 16);
                }
                devType.IedBitmap = iedBitmap;

                _executionOrderCapability = Convert.ToInt32(row["ExecutionOrderCapability"]);
                if (row.Table.Columns.Contains("ExtendedExecutionOrderCapability"))
                    _extendedExecutionOrderCapability = Convert.ToInt32(row["ExtendedExecutionOrderCapability"]);
                else
                    _extendedExecutionOrderCapability = Convert.ToInt32(ExtendedIEDExecutionCapability.None);
                _iedTypeDescriptor = devType;
            }
        }
        #endregion

        #region Get Functions - Display Types
        private Hashtable GetDisplayTypes()
        {
            Guid typeID = Guid.Empty;
            String displayName = String.Empty.ToString();
            String desc = String.Empty.ToString();
            bool isNameEditable = false;
            string internalTypeName = string.Empty;
            Bitmap displayTypeBitmap = null;
            DisplayType displayType = null;
            Hashtable displayTypes;
            ArrayList displayTypeDetailsList;
            DataTable fontDataSet;
            DisplayTypeDetails displayTypeDetails;
            string fontName = string.Empty;
            Guid fontTypeID = Guid.Empty;
            string fontTypeName = String.Empty;
            isNameEditable = false;
            string fontInternalTypeName = string.Empty;
            DisplayFontType displayFontType = null;
            string displayTypeBitmapPath = string.Empty;
            DataTable typeData;
             
            // Each entry describes one display type, including its fonts, associated blocks and
            // dimensions.
            displayTypeDetailsList = _cpDAFacade.GetDisplayTypeDetails(_iedDescriptionFilePath);
            displayTypes = new Hashtable();

            for (int count = 0; count < displayTypeDetailsList.Count; count++)
            {
                displayTypeDetails = (DisplayTypeDetails)displayTypeDetailsList[count];
                fontDataSet = displayTypeDetails.DisplayFontTypes.Tables["DisplayFontType"];

                typeID = new Guid(displayTypeDetails.TypeObjectId);
                displayName = displayTypeDetails.Name;
                desc = displayTypeDetails.Description;

                // The description is resolved from DescStrId for every entry, falling back to the
                // raw description when the lookup returns empty.
                desc = _fileBasedSupport.GetResourceString(displayTypeDetails.DescStrId);

                if (string.IsNullOrEmpty(desc))
                {
                    desc = displayTypeDetails.Description;
                }

                internalTypeName = displayTypeDetails.Name;
                // The version 3 display type carries associated blocks and the no-display flag.
                // Blocks the helper cannot resolve are skipped, and a no-display type gets an
                // empty list.
                if (_sharedMethods.FindPCMInterface("IDisplayType_v3", "DRAVEVIO.PCM.PCMInterfaces.Data.CDSInterfaces"))
                {
                    List<IFunctionBlockType> associatedFbBlocks = null;
                    typeData = displayTypeDetails.AssociatedFunctions.Tables["FBName"];
                    associatedFbBlocks = new List<IFunctionBlockType>();
                    
                    if (!displayTypeDetails.IsNoDisplay)
                    {
                        for (int i = 0; i < typeData.Rows.Count; i++)
                        {
                            IFunctionBlockType fbType = (IFunctionBlockType)_dataHelperObject.LookUpFunctionBlockTypeFromTypeData(typeData.Rows[i]["Name"].ToString());
                            if (fbType != null)
                            {
                                associatedFbBlocks.Add(fbType);
                            }
                        }
                    }
                    displayType = GetDisplayTypev3(this, typeID, displayName, desc, internalTypeName, isNameEditable, associatedFbBlocks, displayTypeDetails.IsNoDisplay);
                }
                else
                {                  
                    displayType = GetDisplayType(this, typeID, displayName, desc, internalTypeName, isNameEditable);
                }
                 
                // Dimensions, character limits and fonts apply only to real displays. A no-display
                // type keeps its defaults.
                if (!displayTypeDetails.IsNoDisplay)
                {
                    displayType.NoOfLEDs = displayTypeDetails.NoOfLEDs;
                    displayType.CharacterHeight = displayTypeDetails.CharacterHeight;
                    displayType.CharacterWidth = displayTypeDetails.CharacterWidth;
                    displayType.DisplayHeight = displayTypeDetails.DisplayHeight;
                    displayType.DisplayWidth = displayTypeDetails.DisplayWidth;
                    displayType.DisplayXOffset = displayTypeDetails.DisplayXOffset;
                    displayType.DisplayYOffset = displayTypeDetails.DisplayYOffset;
                    displayType.MeasCharHeight = displayTypeDetails.MeasCharHeight;
                    displayType.MeasCharWidth = displayTypeDetails.MeasCharWidth;
                    displayType.MeasMaxChars = displayTypeDetails.MeasMaxChars;
                    displayType.MeasNameMaxChars = displayTypeDetails.MeasNameMaxChars;
                    displayType.MeasUnitMaxChars = displayTypeDetails.MeasUnitMaxChars;
                    displayType.MeasValueMaxChars = displayTypeDetails.MeasValueMaxChars;
                    displayType.SymbolSize = displayTypeDetails.SymbolSize;
                    displayType.TextMaxChars = displayTypeDetails.TextMaxChars;
                    // The font folder is relative to the IED folder.
                    displayType.LHMIFontsPath = _cpBaseLocation + "\\" + displayTypeDetails.LHMIFontsPath;

                    if (fontDataSet != null)
                    {
                        // Each DisplayFontType row becomes a font type on the display, with its
                        // FontID and Type parsed as integers.
                        for (int fontDataSetCount = 0; fontDataSetCount < fontDataSet.Rows.Count; fontDataSetCount++)
                        {
                            fontTypeID = new Guid(fontDataSet.Rows[fontDataSetCount]["TypeID"].ToString());
                            fontTypeName = fontDataSet.Rows[fontDataSetCount]["Name"].ToString();
                            desc = fontDataSet.Rows[fontDataSetCount]["Description"].ToString();
                            fontInternalTypeName = fontTypeName;

                            displayFontType = new DisplayFontType(this, fontTypeID, fontTypeName, desc, fontInternalTypeName, isNameEditable);
                            displayFontType.FontID = Convert.ToInt32(fontDataSet.Rows[fontDataSetCount]["FontID"].ToString());
                            displayFontType.FileName = fontDataSet.Rows[fontDataSetCount]["FileName"].ToString();
                            displayFontType.Type = (LHMIFontType)Convert.ToInt32(fontDataSet.Rows[fontDataSetCount]["Type"]);
                            displayType.AddDisplayFontType(displayFontType);
                        }
                    }
                }

                displayType.Type = displayTypeDetails.Type;

                // The display bitmap path is relative to HardwareDefinitions. A missing file gives
                // a blank 16x16 bitmap.
                displayTypeBitmapPath = _cpBaseLocation + "\\" + "HardwareDefinitions" + "\\" + displayTypeDetails.DisplayBitMapFileName;

                if (System.IO.File.Exists(displayTypeBitmapPath))
                {
                    displayTypeBitmap = new Bitmap(displayTypeBitmapPath);
                }
                else
                {
                    displayTypeBitmap = new Bitmap(16, 16);
                }
                displayType.DisplayTypeBitmap = displayTypeBitmap;
                displayTypes.Add(typeID, displayType);
            }
            return displayTypes;
        }
        #endregion

        #region Get Functions - Housing Type
        /// <summary>
        /// Builds housing types with their bitmaps, slot layout and supported hardware modules. It
        /// must run after GetHardWareBlocks, because it reads HardwareModuleTypes.
        /// </summary>
        private Hashtable GetHousingType()
        {
            DataTable table;
            HousingType housingType;
            ArrayList housingTypeDetailsList;
            HousingDetails housingTypeDetails;
            Hashtable housingTypes = new Hashtable();
            Guid typeID = Guid.Empty;
            String displayName = String.Empty.ToString();
            String desc = String.Empty.ToString();
            bool isNameEditable = false;
            string internalTypeName = string.Empty;

            try
            {
                // The base location is passed so the facade can build the bitmap paths. Those
                // paths are checked with File.Exists as given.
                housingTypeDetailsList = _cpDAFacade.GetHousingVariants(_iedDescriptionFilePath, this._cpBaseLocation);
                for (int count = 0; count < housingTypeDetailsList.Count; count++)
                {
                    housingTypeDetails = (HousingDetails)housingTypeDetailsList[count];
                    string descriptionString = _fileBasedSupport.GetResourceString(housingTypeDetails.DescStrId);
                    if (string.IsNullOrEmpty(descriptionString))
                    {
                        descriptionString = housingTypeDetails.Description;
                    }
                    housingType = new HousingType(this, new Guid(housingTypeDetails.TypeObjectId), housingTypeDetails.Name, descriptionString, housingTypeDetails.InternalTypeName, housingTypeDetails.IsNameEditable);
                    housingType.NumberOfSlots = housingTypeDetails.CardSpaces;
                    housingType.IsContiguous = housingTypeDetails.Contiguous;
                    housingType.Type = housingTypeDetails.Type;

                    // Missing front or rear bitmaps become blank 16x16 bitmaps.
                    if (File.Exists(housingTypeDetails.FrontBitmap))
                    {
                        housingType.FrontBitmap = new Bitmap(housingTypeDetails.FrontBitmap);
                    }
                    else
                    {
                        housingType.FrontBitmap = new Bitmap(16, 16);
                    }
                    if (File.Exists(housingTypeDetails.RearBitmap))
                    {
                        housingType.RearBitmap = new Bitmap(housingTypeDetails.RearBitmap);
                    }
                    else
                    {
                        housingType.RearBitmap = new Bitmap(16, 16);
                    }

                    // Each Slot row becomes one slot descriptor. Group, type, position, optional
                    // and fixed-position flags are read from it.
                    table = housingTypeDetails.SlotRules.Tables["Slot"];
                    for (int tableCount = 0; tableCount < table.Rows.Count; tableCount++)
                    {
                        typeID = new Guid(table.Rows[tableCount]["TypeId"].ToString());
                        displayName = table.Rows[tableCount]["Name"].ToString();
                        desc = table.Rows[tableCount]["Description"].ToString();
                        if (table.Rows[tableCount].Table.Columns.Contains("DescStrId"))
                        {
                            desc = _fileBasedSupport.GetResourceString(table.Rows[tableCount]["DescStrId"].ToString());
                            if (string.IsNullOrEmpty(desc))
                            {
                                desc = table.Rows[tableCount]["Description"].ToString();
                            }
                        }
                        internalTypeName = table.Rows[tableCount]["InternalTypeName"].ToString();
                        isNameEditable = Convert.ToBoolean(table.Rows[tableCount]["IsNameEditable"]);
                        SlotConfigurationDescriptor backplaneChild;
                        backplaneChild = new SlotConfigurationDescriptor(this, typeID, displayName, desc, internalTypeName, isNameEditable);
                        backplaneChild.HwModuleGroup = Convert.ToInt32(table.Rows[tableCount]["CardGroup"]);
                        backplaneChild.HwModuleType = Convert.ToInt32(table.Rows[tableCount]["CardType"]);
                        backplaneChild.Position = Convert.ToInt32(table.Rows[tableCount]["Position"]);
                        backplaneChild.IsOptional = Convert.ToBoolean(table.Rows[tableCount]["Optional"]);
                        backplaneChild.HasFixedPosition = Convert.ToBoolean(table.Rows[tableCount]["FixedPosition"]);

                        housingType.AddHousingConfiguration(backplaneChild);
                    }

                    // Supported hardware entries are compared as text with each module's Type. An
                    // entry "12" adds every module whose Type is 12, so several modules can match
                    // one entry.
                    for (int idx = 0; idx < housingTypeDetails.SupportedHardware.Length; idx++)
                    {
                        foreach (HardwareModule hwModule in HardwareModuleTypes.Values)
                        {
                            if (hwModule.Type.ToString() == housingTypeDetails.SupportedHardware[idx])
                            {
                                housingType.AddModuleType(hwModule);
                            }
                        }
                    }
                    housingTypes.Add(new System.Guid(housingTypeDetails.TypeObjectId), housingType);
                }

            }
            catch (Exception)
            {
                throw;
            }

            return housingTypes;
        }
        #endregion

        #region Get Restart Flag
        /// <summary>
        ///     <para> Gets the IED restart flag </para>
        /// </summary>
        /// <remarks>
        ///     <para>Gets the IED starte flag </para>
        /// </remarks>
        private bool IsRestartFlag()
        {
            using (DataSet ds = _cpDAFacade.GetConnPackConfig(_configFileName))
            {
                // Reads the first Debug row. IsRestart must be numeric text: "1" gives true, "0"
                // gives false, and "true" throws FormatException.
                DataRow row = ds.Tables["Debug"].Rows[0];
                return Convert.ToBoolean(Convert.ToInt16(row["IsRestart"].ToString()));
            }
        }
        #endregion

        #region Get TypeEnum objects

        private ITypeEnumList GetAnalogInputTypeEnums()
        {
            // Fixed-name enum files such as this one are read from TypeDefinitions. Their names do
            // not come from the IED description.
            return GetTypeEnums(_typeDefPath + @"\" + "AnalogInputTypes.xml");
        }

        private ITypeEnumList GetChannelTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "ChannelTypes.xml");
        }

        private ITypeEnumList GetChannelSymbolTypeEnums()
        {
            string fileName = string.Empty;
            string fileToBeRead = string.Empty;
            try
            {
                // The file name comes from the IED description and the file is read from
                // TypeEnums.
                fileName = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.HwChannelSymbolTypesFile");
                fileToBeRead = _cpBaseLocation + @"\" + "TypeEnums" + @"\" + fileName;
                return GetTypeEnums(fileToBeRead);
            }
            catch (System.IndexOutOfRangeException)
            {
                // An IndexOutOfRangeException falls back to a single DEFAULT element whose Id is a
                // new random Guid, so that Id differs on every call.
                return GetDefaultTypeEnum();
            }
        }
     
        private ITypeEnumList GetConnectionTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "ConnectionTypes.xml");
        }

        private ITypeEnumList GetDataTypeEnums()
        {
            // The file name comes from the IED description, but this file is read from
            // TypeDefinitions, not TypeEnums.
            string fileName = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.DataTypesFile");
            return GetTypeEnums(_typeDefPath + @"\" + fileName);
        }

        private ITypeEnumList GetDeviceTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "DeviceTypes.xml");
        }

        private ITypeEnumList GetColourTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "ColourTypes.xml");
        }

        private ITypeEnumList GetDisplayNodeTypeEnums()
        {
            string fileName = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.NodeTypesFile");
            return GetTypeEnums(_typeDefPath + @"\" + fileName);
        }

        private ITypeEnumList GetDisplayPageTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "PageTypes.xml");
        }

        private ITypeEnumList GetFontSizeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "FontSizeTypes.xml");
        }

        private ITypeEnumList GetFunctionCatEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "FunctionCategoryTypes.xml");
        }

        private ITypeEnumList GetFunctionTypeEnums()
        {
            // Uses the path computed in InitializeTypeData under TypeEnums.
            return GetTypeEnums(_functionTypeEnumPath);
        }

        private ITypeEnumList GetHwModuleTypeEnums()
        {
            return GetTypeEnums(_hardwareTypeEnumPath);
        }

        private ITypeEnumList GetLabelPositionTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "LabelPositions.xml");
        }

        private ITypeEnumList GetLedModeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "LEDTypes.xml");
        }

        private ITypeEnumList GetSignalTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "SignalTypes.xml");
        }

        private ITypeEnumList GetTransformerTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "TransformerTypes.xml");
        }
       
        private ITypeEnumList GetDisplayTypeEnums()
        {
            return GetTypeEnums(_displayTypeEnumPath);
        }
        
        private ITypeEnumList GetVariableTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "VariableTypes.xml");
        }

        private ITypeEnumList GetUnitTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "UnitTypes.xml");
        }
        /// <summary>
        /// Gets the HousingType TypeEnums
        /// </summary>
        /// <returns></returns>
        private ITypeEnumList GetHousingTypeEnum()
        {
            string fileName = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.HousingTypeEnumsFile");
            return GetTypeEnums(_typeDefPath + @"\" + fileName);
        }
 
        private ITypeEnumList GetHWModuleGroupEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "HWModuleGroupEnums.xml");
        }
        /// <summary>
        /// Gets the DisplayFontType TypeEnums
        /// </summary>
        /// <returns></returns>
        private ITypeEnumList GetDisplayFontTypeEnums()
        {
            return GetTypeEnums(_typeDefPath + @"\" + "DisplayFontTypeEnums.xml");
        }

        private ITypeEnumList GetQuantityTypeEnums()
        {

            // Quantity enums use different columns from GetTypeEnums: Value becomes the Index and
            // Name becomes the Value, and no Id is set. The file sits directly in the IED folder.
            EnumElement enumElement = new EnumElement();
            TypeEnum quantityTypeEnums = new TypeEnum();
            DataRow row;
            string fileName = string.Empty;
            fileName = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.QuantityUnitMapping");
            using (DataSet _enumEle = _cpDAFacade.GetEnumListDetails(_cpBaseLocation + @"\" + fileName))
            {
                for (int enumEleCount = 0; enumEleCount < _enumEle.Tables["EnumNode"].Rows.Count; enumEleCount++)
                {
                    row = _enumEle.Tables["EnumNode"].Rows[enumEleCount];
                    enumElement.Index = Convert.ToInt32(row["Value"]);
                    enumElement.Value = row["Name"].ToString();
                    quantityTypeEnums.AddElement(enumElement);
                }
            }
            return quantityTypeEnums;
        }

        private TypeEnum GetTypeEnums(string filePath)
        {
            // Reads the EnumNode rows of the file. TypeId must be a Guid string and Index an
            // integer, and Value is kept as text.
            TypeEnum typeEnums = new TypeEnum();
            using (DataSet _enumEle = _cpDAFacade.GetEnumListDetails(filePath))
            {
                EnumElement eleTypeEnums = new EnumElement();
                for (int EnumEleCount = 0; EnumEleCount < _enumEle.Tables["EnumNode"].Rows.Count; EnumEleCount++)
                {
                    DataRow row = _enumEle.Tables["EnumNode"].Rows[EnumEleCount];
                    eleTypeEnums.Id = new Guid(row["TypeId"].ToString());
                    eleTypeEnums.Index = Convert.ToInt32(row["Index"]);
                    eleTypeEnums.Value = row["Value"].ToString();
                    typeEnums.AddElement(eleTypeEnums);
                }
                return typeEnums;
            }
        }
        private TypeEnum GetDefaultTypeEnum()
        {
            // Single-element fallback list: index 0, value DEFAULT, and a fresh random Id.
            TypeEnum typeEnums = new TypeEnum();
            EnumElement eleTypeEnums = new EnumElement();
            eleTypeEnums.Id = Guid.NewGuid();
            eleTypeEnums.Index = 0;
            eleTypeEnums.Value = "DEFAULT";
            typeEnums.AddElement(eleTypeEnums);
            return typeEnums;
        }

        /// <summary>
        /// To Get Display Units
        /// </summary>
        /// <returns></returns>
        private DataSet GetDisplayUnits()
        {
            string fileName = string.Empty;

            // The file name comes from Release.DisplayUnitConversion and the file is read from
            // TypeEnums with the enum reader.
            fileName = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.DisplayUnitConversion");
            using (DataSet displayUnitDS = _cpDAFacade.GetEnumListDetails(this._cpBaseLocation + @"\" + "TypeEnums" + @"\" + fileName))
            {
                return displayUnitDS;
            }
        }

        #endregion
        private DataSet GetBasicConfigurations(string basicConfFilePath, string fileName)
        {
            DataSet dsBasicConfig = new DataSet();

            // The BasicConf element names the configuration file. Its first FileName row gives a
            // name relative to the basic configuration folder.
            dsBasicConfig = _cpDAFacade.GetElements(fileName, "BasicConf");

            fileName = dsBasicConfig.Tables["FileName"].Rows[0]["Name"].ToString();

            fileName = basicConfFilePath + @"\" + fileName;

            // The dataset that the facade reads from that file becomes the result, replacing the
            // reference dataset.
            dsBasicConfig = _cpDAFacade.GetBasicConfiguration(fileName);

            return dsBasicConfig;
        }

        #region Get IEDNameAndVersion

        private string[] GetIEDNameAndVersion(string fileName)
        {
            // Taken from the first IED row of the IEDVersion element, in the order name, terminal
            // version, revision.
            string[] nameAndVersion = new string[3];

            using (DataSet iedVersion = _cpDAFacade.GetElements(fileName, "IEDVersion"))
            {
                nameAndVersion[0] = iedVersion.Tables["IED"].Rows[0]["Name"].ToString();
                nameAndVersion[1] = iedVersion.Tables["IED"].Rows[0]["TerminalVersion"].ToString();
                nameAndVersion[2] = iedVersion.Tables["IED"].Rows[0]["TerminalRevision"].ToString();
                return nameAndVersion;
            }

        }
        #endregion

        /// <summary>
        /// Converts one block's SCL61850 definition tables into logical devices, logical nodes, DO
        /// and DA signals and the LD0 datasets. It also records LN type files in the shared map and
        /// the ShortAddr mapping OIDs for easy GOOSE.
        /// </summary>
        private void GetSCL61850Type(DataSet ds61850, FunctionBlock funcBlockType, 
            Hashtable _htLNTypeFiles)
        {
            List<DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LDevice> lDevices =
                new List<DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LDevice>();
            Hashtable hashLogicalNodes = new Hashtable();
            Dictionary<string, string> hshPrimitiveDataAttribute = null;
            Dictionary<string, List<Dictionary<string, string>>> hshPrimitiveDataAttributeMapping
                    = new Dictionary<string, List<Dictionary<string, string>>>();
            try
            {
                // Logical devices are child rows of the first SCL61850LNTypes row, reached through
                // the SCL61850LNTypes_LDevice relation.
                DataRow[] ldrows = ds61850.Tables["SCL61850LNTypes"].Rows[0].GetChildRows("SCL61850LNTypes_LDevice");
                // A fresh list per call, filled from every Signal ShortAddr of this block.
                _sclMappingOidInShortAddr = new List<string>();
                foreach (DataRow ldrow in ldrows)
                {
                    DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LDevice lDevice 
                        = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LDevice();
                    lDevice.Inst = ldrow["Inst"].ToString();
                    lDevice.LN0Type = ldrow["LN0Type"].ToString();

                    lDevice.LN0TypeFile = ldrow["LN0TypeFile"].ToString();

                    // The LN type file map is shared across blocks, and the first file registered
                    // for a type wins.
                    if (!_htLNTypeFiles.ContainsKey(lDevice.LN0Type))
                    {
                        _htLNTypeFiles.Add(lDevice.LN0Type, lDevice.LN0TypeFile);
                    }

                    if (ds61850.Tables.Contains("LN"))
                    {
                        DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LogicalNode logicalNode 
                            = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LogicalNode();
                        //Logic Node is not a mandatory Element
                        foreach(DataRow lnrow in  ldrow.GetChildRows("LDevice_LN"))
                        {
                            logicalNode = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LogicalNode();

                            // The LN index ties this node to its DODescription and Signal rows
                            // through the leading number of their Path.
                            string lnType = lnrow["LNType"].ToString();
                            int index = Convert.ToInt32(lnrow["Index"]);

                            logicalNode.LNIndex = Convert.ToInt32(lnrow["Index"]);
                            logicalNode.LNType = lnType;
                            logicalNode.LNPrefix = lnrow["LNPrefix"].ToString();
                            logicalNode.LNInst = lnrow["LNInst"].ToString();

                            logicalNode.LNDesc = lnrow["Desc"].ToString();
                            logicalNode.LNClass = lnrow["LNClass"].ToString();
                            //Can not check with column name because we are adding columns 
                            //programatically for versioning.
                            int clCount = lnrow.ItemArray.GetLength(0);

                            // FuncRef is read only when the row has exactly _lncolumns columns and
                            // a non-empty value.
                            if(clCount==_lncolumns)
                            {
                                if (!lnrow.IsNull("FuncRef"))
                                {
                                    if (lnrow["FuncRef"].ToString() != string.Empty)
                                        logicalNode.FuncRef = lnrow["FuncRef"].ToString();
                                }
                            }

                            if (!_htLNTypeFiles.ContainsKey(lnType))
                            {
                                _htLNTypeFiles.Add(lnType, lnrow["FileName"].ToString());
                            }

                            //Filter DODescription
                            string filter = "Path like '" + index + ".%'";

                            if (ds61850.Tables.Contains("DODescription"))
                            {
                                DataRow[] doDescriptionrows = ds61850.Tables["DODescription"].Select(filter);
                                foreach (DataRow dodrow in doDescriptionrows)
                                {
                                    DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.DODASignal dodaSignal = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.DODASignal();

                                    dodaSignal.ElementType = "DOInstance";

                                    foreach (DataColumn dodCol in dodrow.Table.Columns)
                                    {
                                        switch (dodCol.Caption)
                                        {
                                            case "Path":
                                                string Path = dodrow[dodCol.Caption].ToString();
                                                string rmvStr = index + ".";
                                                // Removes the first occurrence of the index prefix,
                                                // so "3.Beh.stVal" becomes "Beh.stVal".
                                                Path = Path.Remove(Path.IndexOf(rmvStr), rmvStr.Length);
                                                dodaSignal.Path = Path;
                                                break;
                                            case "Desc":
                                                dodaSignal.Desc = dodrow[dodCol.Caption].ToString();
                                                break;
                                        }
                                    }
                                    logicalNode.AddDODASignalList(dodaSignal);
                                }
                            }

                            //Filter Signal
                            if (ds61850.Tables.Contains("Signal"))
                            {
                                DataRow[] signalrows = ds61850.Tables["Signal"].Select(filter);
                                foreach (DataRow sgnlrow in signalrows)
                                {
                                    string mappingConstOID = string.Empty;
                                    DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.DODASignal dodaSignal1 = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.DODASignal();
                                    dodaSignal1.ElementType = "DAInstance";

                                    foreach (DataColumn dodtblCol in sgnlrow.Table.Columns)
                                    {
                                        switch (dodtblCol.Caption)
                                        {
                                            case "ShortAddr":
                                                dodaSignal1.SAddress = sgnlrow[dodtblCol.Caption].ToString();
                                                // The mapping OID is the first comma field of
                                                // ShortAddr, so "OID1,x" gives "OID1". It is
                                                // recorded once for the easy GOOSE check in
                                                // GetFunctionBlocks.
                                                mappingConstOID = sgnlrow[dodtblCol.Caption].ToString().Split(',')[0];
                                                if (!_sclMappingOidInShortAddr.Contains(mappingConstOID))
                                                {
                                                    _sclMappingOidInShortAddr.Add(mappingConstOID);
                                                }
                                                break;
                                            case "Path":
                                                String path = sgnlrow[dodtblCol.Caption].ToString();
                                                String removeStr = index + ".";
                                                path = path.Remove(path.IndexOf(removeStr), removeStr.Length);
                                                dodaSignal1.Path = path;
                                                break;
                                            case "Desc":
                                                dodaSignal1.Desc = sgnlrow[dodtblCol.Caption].ToString();
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                    string ldid = lDevice.Inst;
                                    string LNPrefix = logicalNode.LNPrefix;
                                    string LNClass = logicalNode.LNClass;
                                    string LNInst = logicalNode.LNInst;
                                    string path1 = dodaSignal1.Path;
                                    // One attribute dictionary per DA signal, holding the LD
                                    // instance, LN prefix, class, instance and the stripped path,
                                    // grouped in a list under its mapping OID.
                                    hshPrimitiveDataAttribute = new Dictionary<string, string>();

                                    //DA instance, add parameterTypeId supportList
                                    hshPrimitiveDataAttribute.Add("LD", ldid);
                                    hshPrimitiveDataAttribute.Add("LNPrefix", LNPrefix);
                                    hshPrimitiveDataAttribute.Add("LNClass", LNClass);
                                    hshPrimitiveDataAttribute.Add("LNInst", LNInst);
                                    hshPrimitiveDataAttribute.Add("Path", path1);
                                    // Signals sharing a mapping OID accumulate in one list, so two
                                    // DA rows with "OID1" give a list of two dictionaries.
                                    if (hshPrimitiveDataAttributeMapping.ContainsKey(mappingConstOID))
                                    {
                                        hshPrimitiveDataAttributeMapping[mappingConstOID].Add(hshPrimitiveDataAttribute);
                                    }
                                    else
                                    {
                                        hshPrimitiveDataAttributeMapping.Add(mappingConstOID, new List<Dictionary<string, string>>() { hshPrimitiveDataAttribute });
                                    }

                                    logicalNode.AddDODASignalList(dodaSignal1);
                                }
                            }
                            lDevice.AddLNs(logicalNode);
                            // Logical nodes are keyed by index, and the first node with a given
                            // index is kept.
                            if(!hashLogicalNodes.ContainsKey(index))
                                hashLogicalNodes.Add(index, logicalNode);

                        }
                        
                    }
                    lDevices.Add(lDevice);
                }

                funcBlockType.LogicalNodeHash = hashLogicalNodes;
                
                funcBlockType.LDevice = lDevices;

                
                DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LD0 ld0 = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.LD0();
                //LD0 is not a mandatory Node
                if (ds61850.Tables.Contains("DataSet"))
                {
                    // The LD0 name comes from the first LDevice child of the first SCL61850Info
                    // row.
                    ld0.Name = ds61850.Tables["SCL61850Info"].Rows[0].GetChildRows("SCL61850Info_LDevice")[0]["Name"].ToString();

                    //I assume that LD0 will have only one node
                    DataRowCollection dsdatarows = ds61850.Tables["DataSet"].Rows;
                    for (int i = 0; i < dsdatarows.Count; i++)
                    {
                        DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.DataSets dataSets = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.DataSets();
                        DataRow d = dsdatarows[i];
                        dataSets.dsName = d["Name"].ToString();

                        // Each FCDA child row gives the LN index, DO name, DA name and functional
                        // constraint of one dataset member.
                        foreach (DataRow fcdrow in d.GetChildRows("DataSet_FCDA"))
                        {
                            DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.FCDA FCDA = new DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type.FCDA();
                            foreach (DataColumn fcdacol in fcdrow.Table.Columns)
                            {
                                switch (fcdacol.Caption)
                                {
                                    case "Index":
                                        FCDA.lnIndex = Convert.ToInt32(fcdrow[fcdacol.Caption].ToString());
                                        break;
                                    case "DOName":
                                        FCDA.doName = fcdrow[fcdacol.Caption].ToString();
                                        break;
                                    case "DAName":
                                        FCDA.daName = fcdrow[fcdacol.Caption].ToString();
                                        break;
                                    case "FC":
                                        FCDA.fc = fcdrow[fcdacol.Caption].ToString();
                                        break;
                                }
                            }
                            dataSets.AddFCDA(FCDA);
                        }
                        ld0.AddDataSets(dataSets);
                    }
                }
                funcBlockType.LD0 = ld0;

                funcBlockType.PrimitiveDataAttributes = hshPrimitiveDataAttributeMapping;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
            finally
            {
                lDevices = null;
                hashLogicalNodes = null;
            }
        }

        
        /// <summary>
        /// To Get Supported Protocols For CMT
        /// </summary>
        /// <returns></returns>
        private CMTSupportedProtocols GetSupportedProtocolsForCMT()
        {
            string[] protocols;

            using (DataSet CMTset = _cpDAFacade.GetElements(_iedDescriptionFilePath, "CMT"))
            {

                // Without a Protocol table an empty protocol object is returned.
                if (CMTset.Tables["Protocol"] != null)
                {
                    DataRowCollection protoCols = CMTset.Tables["Protocol"].Rows;

                    // Protocol values are copied in row order into an array of the same length.
                    protocols = new string[protoCols.Count];

                    for (int pit = 0; pit < protoCols.Count; pit++)
                    {
                        DataRow row = protoCols[pit];
                        protocols.SetValue(row["Value"].ToString(), pit);
                    }

                    CMTSupportedProtocols proObj = new CMTSupportedProtocols();
                    if (CMTset.Tables.Contains("Masters"))
                    {
                        foreach (DataRow row in CMTset.Tables["Master"].Rows)
                        {
                            CMTMaster master;
                            master.Index = row["Inst"].ToString();
                            master.Name = row["Name"].ToString();
                            proObj.AddMaster(master);
                        }
                    }
                    proObj.ProtoCols = protocols;
                    return proObj;
                }
                else
                {
                    return new CMTSupportedProtocols();
                }
            }
        }
        /// <summary>
        /// To Get Access Point
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string GetAccessPoint(string fileName)
        {
            string _apName = string.Empty;
            // The mini ICD file name comes from Release.MiniICDFile, and the access point is read
            // from that file inside the given folder.
            string _iedMiniCDSpecFileName = _cpDAFacade.GetFileName(_iedDescriptionFilePath, "Release.MiniICDFile");
            _apName = _cpDAFacade.GetAccessPoint(fileName + @"\" + _iedMiniCDSpecFileName);
            return _apName;
        }

        /// <summary>
        /// The culture should be set to empty string so as to handle InvariantCulture string/number conversions
        /// </summary>
        /// 
        private void ResetCulture()
        {
            // Saves the current culture by name and switches the thread to the invariant culture,
            // whose name is empty. InitializeTypeData restores the saved culture in its finally
            // block.
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(String.Empty);
        }
        /// <summary>
        /// To Get Structure Path Value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string GetStructurePathValue(string value)
        {
            string strLocalizedValue = string.Empty;
            string strFullPath = string.Empty;
            string[] strPathValues;
            string strPath = string.Empty;
            strFullPath = value;
            strPathValues = strFullPath.Split(Path.DirectorySeparatorChar);
            for (int index = 0; index < strPathValues.Length; index++)
            {
                strPath = strPathValues[index].Split('{')[0];
                strLocalizedValue = _fileBasedSupport.GetResourceString(strPath);
                if (!string.IsNullOrEmpty(strFullPath))
                {
                    Log.Write("Failed to find localized string for String ID : " + strPath.ToString(), SeverityLevel.Debug);
                    strFullPath = strFullPath.Replace(strPath, strLocalizedValue);
                }
            }
            return strFullPath;
        }
        /// <summary>
        /// To Get Memdb Version
        /// </summary>
        /// <returns></returns>
        private string MemdbVersion()
        {
            String Memdbversion = String.Empty;
            DataSet configDS = new DataSet();
            DataTable dt;
            DataRow[] driverVersion =null;
            DataRow[] ODBCNameVersion = null;
            configDS = _cpDAFacade.GetConnPackConfig(_configFileName);
            dt = configDS.Tables["Element"];

            // Coded to handle both x64 and x86 memdb driver and ODBC name.
            if (System.Environment.Is64BitProcess)
            {
                driverVersion = dt.Select("Name='64BitMemDbDriver.Version'");
                ODBCNameVersion = dt.Select("Name='64BitDSN Name'");
                Log.Write("64-Bit ODBC driver is being used for IED communication.",
                    SeverityLevel.Debug, this._iedCaption);
            }            
            else
            {
                driverVersion = dt.Select("Name='MemDbDriver.Version'");
                ODBCNameVersion = dt.Select("Name='DSN Name'");
                Log.Write("32-Bit ODBC driver is being used for IED communication.",
                    SeverityLevel.Debug, this._iedCaption);
            }

            // The result is DSN name, underscore, driver version; "Dsn" and "2.1" give "Dsn_2.1".
            // If either element is missing, the result is empty.
            if (driverVersion.Length > 0 && ODBCNameVersion.Length > 0)
            {
                string driverVersionstr = driverVersion[0]["Value"].ToString();
                string ODBCNamestr = ODBCNameVersion[0]["Value"].ToString();

                Memdbversion = ODBCNamestr + "_" + driverVersionstr;

                return Memdbversion;
            }
            else
            {
                return Memdbversion;
            }
        }

        /// <summary>
        /// To Get Hardaware Module
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="cdsTypeData"></param>
        /// <param name="typeId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="internalTypeName"></param>
        /// <param name="isNameEditable"></param>
        /// <returns></returns>
        private HardwareModule GetHardwareModule(IPCMNavigatorStructureObject nso, IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
        {
            // Plain module without associated blocks, used when the version 3 hardware interface
            // is absent.
            return new HardwareModule(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable);
        }

        /// <summary>
        /// To Get Hardaware Module V3
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="cdsTypeData"></param>
        /// <param name="typeId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="internalTypeName"></param>
        /// <param name="isNameEditable"></param>
        ///  <param name="associatedFunctions"></param>
        /// <returns></returns>
        private HardwareModule GetHardwareModulev3(IPCMNavigatorStructureObject nso, IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable, List<IFunctionBlockType> associatedFunctions)
        {
            // Version 3 module carrying the associated block list resolved in GetHardWareBlocks.
            return new HardwareModulev3(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable, associatedFunctions);
        }
        /// <summary>
        /// To Get Display Type
        /// </summary>
        /// <param name="cdsTypeData"></param>
        /// <param name="typeId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="internalTypeName"></param>
        /// <param name="isNameEditable"></param>
        /// <returns></returns>
        private DisplayType GetDisplayType(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
        {
            // Plain display type, used when the version 3 display interface is absent.
            return new DisplayType(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable);
        }

        /// <summary>
        /// To Get Display Type V3
        /// </summary>
        /// <param name="cdsTypeData"></param>
        /// <param name="typeId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="internalTypeName"></param>
        /// <param name="isNameEditable"></param>
        /// <param name="associatedFunctions"></param>
        /// <returns></returns>        
        private DisplayType GetDisplayTypev3(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable, List<IFunctionBlockType> associatedFunctions, bool isNoDisplay)
        {
            // Version 3 display type carrying the associated blocks and the no-display flag.
            return new DisplayTypev3(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable, associatedFunctions, isNoDisplay);
        }
        /// <summary>
        /// Null unless easy GOOSE is supported. Otherwise it holds an entry for each block that had
        /// a GOOSE-qualified input.
        /// </summary>
        public Dictionary<IFunctionBlockType, Dictionary<ISignalType, List<ISignalType>>> GetGOOSEReceiveSignals
        {
            get { return _getGOOSEReceiveSignals; }
        }

        /// <summary>
        /// Like the other members below, this always returns null.
        /// </summary>
        public List<ILHMIType> LHMITypes
        {
            get { return null; }
        }

        public ISLDType SLDType
        {
            get { return null; }
        }

        public List<ILHMIWidgetGroupType> WidgetGroupTypes
        {
            get { return null; }
        }

        public ITypeEnumList WidgetTypeEnums
        {
            get { return null; }
        }

        public List<ILHMIWidgetType> WidgetTypes
        {
            get { return null; }
        }

        #endregion Methods - Functions
    }
}
