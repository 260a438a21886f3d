/*
 * Builds parameter type data and a navigation menu for the function blocks and hardware modules of
 * an IED, reading parameter definitions from type definition files. GetParameters walks up to the
 * IED node and makes sure the per-IED DataHelper is loaded. It then finds the definition files for
 * the block, forms a prefix from the application id, function OID and instance number, and turns
 * each visible row of the Parameter, Setting and UsrDefName tables into CPParameterTypeData.
 * Results are sorted and cached per node GUID until the IED culture or terminology changes.
 * GetMenu calls GetParameters and groups the result into section and setting group menus. Per-row
 * values pass from GetParameterType to AddParameterToList through instance fields, so the two must
 * run in that order.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Threading;

using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Data;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.TypeData.Classes.PST;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.CP.TypeData.Dispatchers.PST
{
    /// <summary>
    /// One instance answers interface-version, parameter, menu and setting-group requests. It keeps
    /// caches in its fields (culture, resource loader, setting group counts, service references)
    /// that stay valid across calls.
    /// </summary>
    public class Dispatcher : IPCMParameterTypeDataInterfaceVersionBroker, IPCMParameterTypeDataBroker, IPCMSettingGroupTypeDataBroker_v2, IPCMSettingGroupTypeDataBroker
    {
        #region Local variables

        /// <summary>
        /// Set per row from the IsSetGrp column. When true, AddParameterToList emits one entry per
        /// supported setting group instead of a single entry.
        /// </summary>
        private bool _isSetGroup;
        /// <summary>
        /// Category of the row being processed: Status, Monitoring or Setting. It is chosen in
        /// GetParameterType and copied into each CPParameterTypeData built for that row.
        /// </summary>
        private ParameterFunction _category;
        private ParameterType _type;
        private bool _isAdvanced;
        private IEDAccess _accessMode;
        private bool _isLocked;
        private Guid _typeId;
        /// <summary>
        /// Localized display name of the current row. It is also used in the error message of
        /// GetParameterType, so a failure names the last row reached.
        /// </summary>
        private string _caption = string.Empty;
        private string _nameStrId = string.Empty;
        private string _descStrId = string.Empty;
        private string _description = string.Empty;
        /// <summary>
        /// Composite key of the current row, built as prefix.AttribOID*table*blockName*. For
        /// set-group rows AddParameterToList appends _SG_n to it.
        /// </summary>
        private string _nativeName = string.Empty;
        private object _defaultValue = null;
        private string _format = string.Empty;
        private double _minValue = 0;
        private double _maxValue = 0;
        private string _sectionName = string.Empty;
        private string _sectionNameStrId = string.Empty;
        private string _guiType = string.Empty;
        private string _unit = string.Empty;
        private string _unitStrId = string.Empty;
        private double _step = 0;
        private string[] _fbLocations = null;
        /// <summary>
        /// Recreated at the start of each GetParameters call and filled by AddParameterToList while
        /// the definition tables are read.
        /// </summary>
        private List<CPParameterTypeData> _parameterArray = null;
        private string _attributeOid = string.Empty;
        private string _paramPrefixOid = string.Empty;
        private int _displayOrder = 0;
        /// <summary>
        /// Data object table taken from the IED's object type. It is keyed by root GUID, "$" and
        /// IED GUID, as InitializeDataHelper builds the key.
        /// </summary>
        private Hashtable _dataObjectList = null;
        /// <summary>
        /// DataHelper of the current IED. It holds the loaded type data, the per-node cache of
        /// parameter arrays and the name registrations made by AddParameterToList.
        /// </summary>
        private DataHelper _dataObject = null;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        private CommonHelper _sharedMethods = new CommonHelper();
        private string _cultureName = string.Empty;
        private ICPParameterTypeDataFacade _pstTypeDataFacade = null;
        /// <summary>
        /// Thread culture saved by ResetCulture. The finally blocks of GetMenu and GetParameters
        /// put it back after the work has run under the invariant culture.
        /// </summary>
        private CultureInfo _setCulture = null;
        /// <summary>
        /// Loader for localized strings from the IED resource file. It is rebuilt only when the
        /// resource file path differs from _resourceFile.
        /// </summary>
        private NativeLangSupport _fileBasedLangSupport;
        private string _visibility = string.Empty;
        private string _iedDescriptionFile = string.Empty;
        private IParameterDataServer _pds = null;
        private string _iedCaption = string.Empty;
        /// <summary>
        /// Number of setting groups the IED description allows, read from the MaxValue of
        /// PST.NoOfSettingGroup. The value -1 means it has not been read yet.
        /// </summary>
        private int _supportedNumberOfSetGrp = -1;
        private string _resourceFile = string.Empty;
        /// <summary>
        /// Number of setting groups currently configured, read from the edited parameter value in
        /// GetMenu. CreateSetGroupMenu shows only groups up to this count.
        /// </summary>
        private int _noOfSettingGroups = 0;
        /// <summary>
        /// Culture and terminology last seen for the IED. When they differ from the localizer's
        /// current values, the cached parameter arrays are cleared so captions are rebuilt in the
        /// new language.
        /// </summary>
        private string _currentIEDCulture = string.Empty;
        private string _currentIEDTerminology = string.Empty;
        /// <summary>
        /// Name of the active setting group parameter. Non-group entries whose native name contains
        /// it are created with the flag argument set to true.
        /// </summary>
        private string _activeSetGroupParam = string.Empty;
        /// <summary>
        /// Name of the parameter holding the configured number of setting groups, taken from the
        /// setting group control type descriptor and looked up once.
        /// </summary>
        private string _noOfSetGroupParam = string.Empty;
        private IPCMConfigurationDataServer _cds = null;
        private DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer.IIEDConfigurationLocalization _localizerTool = null;
        private IPCMNavigatorStructureObject _iedNso = null;
        private string _name = string.Empty;
        private string _sectionNameCaption = string.Empty;
        /// <summary>
        /// Terminal versions for which DOSLAN1 definitions come from the table built in
        /// GetDosLan1Params instead of the definition file.
        /// </summary>
        private List<string> SupportedIEDVersions;
        private string terminalVer = string.Empty;
        #endregion

        /// <summary>
        /// Obtains the parameter type data facade through the subsystem facade factory named by the
        /// "SubSystemFacade" entry. The returned details array must have at least five entries. The
        /// facade is later used to load each definition file as a DataSet.
        /// </summary>
        public Dispatcher()
        {
            string[] subSystemFacadeInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory subSystemFacadeFactory = new DRAVEVIO.PCM.CP.Core.Loader.SubSystemFacade().SelectSubSystemFacadeFactory(subSystemFacadeInfo[0], subSystemFacadeInfo[1], subSystemFacadeInfo[2], subSystemFacadeInfo[3], subSystemFacadeInfo[4]);
            _pstTypeDataFacade = subSystemFacadeFactory.GetParameterTypeDataFacade();
        }

        /// <summary>
        /// Returns V1_0_3 for every node; the argument is not read.
        /// </summary>
        public ParameterTypeDataInterfaceVersion GetSelectedInterfaceVersion(IPCMNavigatorStructureObject nso)
        {
            return ParameterTypeDataInterfaceVersion.V1_0_3;
        }
        /// <summary>
        /// Returns null unless the node has a FunctionID property. Otherwise the root menu is named
        /// after the node's Caption property and holds section menus, setting group menus and leaf
        /// entries built from GetParameters.
        /// </summary>
        public IParameterMenu GetMenu(IPCMNavigatorStructureObject nso)
        {
            CPParameterTypeData[] fbParameters = null;
            Menu mainMenu = null;
            Hashtable menuDetails = new Hashtable();
            Menu menu;
            try
            {
                _iedNso = GetIedNso(nso);
                _iedCaption = _iedNso.Caption;
                // ResetCulture saves the current culture and switches to the invariant one; the
                // finally block below restores the saved culture.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (nso.Dso.HasProperty("FunctionID"))
                {
                    string functionBlockUniqueName = (string)nso.Dso.GetPropertyValue("Caption");
                    mainMenu = new Menu(functionBlockUniqueName, functionBlockUniqueName, functionBlockUniqueName, null, null, null);
                    if (string.IsNullOrEmpty(_cultureName))
                    {
                        _cultureName = _langSupport.GetCurrentCulture(_iedNso);
                    }
                    // Initializing data object i.e., always point to the active IED present in the tree
                    InitializeDataHelper(_iedNso);
                    // GetParameters repeats the IED and culture setup, then returns either the
                    // cached array for this node or a freshly built and sorted one.
                    fbParameters = (CPParameterTypeData[])GetParameters(nso);

                    try
                    {
                        // The group count is read only when type data is loaded. Otherwise
                        // _noOfSettingGroups keeps its earlier value (0 on a new instance), and
                        // CreateSetGroupMenu then adds no group menus.
                        if (_dataObject.IsTypeDataLoaded)
                        {
                            if (_pds == null)
                            {
                                _pds = _iedNso.Kernel.GetServiceTool("ParameterDataServer") as IParameterDataServer;
                            }
                            if (string.IsNullOrEmpty(_noOfSetGroupParam))
                            {
                                SettingGroupTypeData settingGroupTypeData = null;
                                // The name of the group count parameter is found once through the
                                // setting group type data and reused on later calls.
                                settingGroupTypeData = (SettingGroupTypeData)GetSettingGroupTypeData(_iedNso);
                                _noOfSetGroupParam = settingGroupTypeData.GetSettingGroupControlTypeDescriptor(_iedNso).NumberOfSettingGroupParameter;
                            }
                            IEditedParameter noOfSetGroup = null;
                            noOfSetGroup = _pds.GetEditedParameter(_iedNso, _noOfSetGroupParam, true);
                            // The edited value is converted to an int. For example, a value of 2
                            // lets groups 1 and 2 appear in the menu while groups 3 and up are
                            // left out.
                            _noOfSettingGroups = Convert.ToInt32(noOfSetGroup.GetValue());
                        }
                    }
                    catch (Exception ex)
                    {
                        // The specific message is reported before rethrowing. The outer catch then
                        // logs the exception and adds its own messages.
                        new PCMToolMessage(_langSupport.GetMessages("900674", _cultureName), Category.Reject, "", _iedCaption);
                        throw ex;
                    }
                    if (fbParameters != null)
                    {
                        foreach (CPParameterTypeData parameter in fbParameters)
                        {
                            menu = null;
                            string sectionNameCaption = parameter.SectionNameCaption;
                            // Section captions can end in a "{n}" suffix added by
                            // GetParameterType. The suffix is cut so that "Limits{1}" and
                            // "Limits{2}" both group under "Limits".
                            if (parameter.SectionNameCaption.Contains("{"))
                            {
                                sectionNameCaption = parameter.SectionNameCaption.Substring(0, parameter.SectionNameCaption.IndexOf('{'));
                            }
                            // Setting parameters find their section through the menuDetails table.
                            // Other parameters scan the direct children of the root menu by
                            // caption. Both paths register new sections in menuDetails and under
                            // the root, so either path reuses a section the other created.
                            if (parameter.Category.Equals(ParameterFunction.Setting))
                            {
                                if (!string.IsNullOrEmpty(sectionNameCaption))
                                {
                                    if (menuDetails.ContainsKey(sectionNameCaption))
                                    {
                                        menu = (Menu)menuDetails[sectionNameCaption];
                                    }
                                    else
                                    {
                                        menu = new Menu(sectionNameCaption, parameter.SectionName, sectionNameCaption, null, null, null);
                                        mainMenu.AddMenu(menu);
                                        menuDetails.Add(sectionNameCaption, menu);
                                    }
                                    // Setting entries always have an _SG_n suffix on their native
                                    // name, because the Setting category is only given to
                                    // set-group rows. CreateSetGroupMenu places them under the
                                    // matching group menu.
                                    CreateSetGroupMenu(menu, parameter);
                                }
                                else
                                {
                                    CreateSetGroupMenu(mainMenu, parameter);
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(sectionNameCaption))
                                {
                                    // A linear scan of the root's direct children. The first child
                                    // whose caption matches the section caption is used as the
                                    // section menu.
                                    foreach (Menu eachMenu in mainMenu.Menus)
                                    {
                                        if (eachMenu.Caption == sectionNameCaption)
                                        {
                                            menu = eachMenu;
                                            break;
                                        }
                                    }
                                    if (menu == null)
                                    {
                                        menu = new Menu(sectionNameCaption, parameter.SectionName, sectionNameCaption, null, null, null);
                                        mainMenu.AddMenu(menu);
                                        menuDetails.Add(sectionNameCaption, menu);
                                    }
                                    // Each non-setting parameter becomes a single leaf under its
                                    // section, with its native name passed along.
                                    menu.AddMenu(new Menu(parameter.Caption, parameter.Name, parameter.Caption, parameter.NativeName, null, menu));
                                }
                                else
                                {
                                    // Parameters without a section caption are added directly
                                    // under the root menu.
                                    mainMenu.AddMenu(new Menu(parameter.Caption, parameter.Name, parameter.Caption, parameter.NativeName, null, mainMenu));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure, reports a reject message naming the node and an information
                // message with the exception text, then rethrows.
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex, SeverityLevel.Failure, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("900616", _cultureName) + nso.Caption, Category.Reject, "", _iedCaption);
                new PCMToolMessage(ex.Message, Category.Information, "", _iedCaption);
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, so the thread culture changed by ResetCulture is
                // restored either way.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return mainMenu;
        }
        /// <summary>
        /// Returns null when the node has no FunctionID or its value is null. Otherwise it returns
        /// the CPParameterTypeData array for the node, reusing the DataHelper cache when the
        /// language is unchanged.
        /// </summary>
        public IParameterTypeData[] GetParameters(IPCMNavigatorStructureObject nso)
        {
            // The list is reset on every call. On a cache hit it stays empty, because the cached
            // array is returned instead.
            _parameterArray = new List<CPParameterTypeData>();
            try
            {
                _iedNso = GetIedNso(nso);
                _iedCaption = _iedNso.Caption;
                SupportedIEDVersions = new List<string>() { "1.0", "1.1.0", "1.2.0", "1.3.0" };
                // If the node has no TerminalVersion property, terminalVer keeps the value from an
                // earlier call.
                if (nso.Dso.HasProperty("TerminalVersion"))
                {
                    terminalVer = nso.Dso.GetPropertyValue("TerminalVersion").ToString();
                }
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(_iedNso);
                }
                // Initializing data object i.e., always point to the active IED present in the tree
                InitializeDataHelper(_iedNso);

                // Path of the IED configuration file. GetParameterAttribute and
                // GetConnPackAttribute read setting group details from it.
                _iedDescriptionFile = _sharedMethods.GetLocation(_iedNso, CPFileType.Configuration);
                bool languageChanged = false;
                if (_dataObject.ParameterTypeData == null)
                {
                    _dataObject.ParameterTypeData = new Hashtable();
                }
                if (_localizerTool == null)
                {
                    _localizerTool = nso.Kernel.GetServiceTool("Localizer") as PCMInterfaces.Tools.Localizer.IIEDConfigurationLocalization;
                }
                PCMCultureInfo currentIEDConfigurationCulture = _localizerTool.GetCurrentIEDConfigurationCulture(_iedNso);
                // Clears every cached parameter array of this IED when the node is the root, when
                // there is no configuration culture, or when the culture or terminology differs
                // from the last call. For example, the first call on a new instance always clears,
                // because the stored culture is still empty.
                if (nso.PCMObjectType.Type.Equals(DataStructureObjectType.Root) || currentIEDConfigurationCulture == null || _currentIEDCulture != currentIEDConfigurationCulture.Culture.Name || _currentIEDTerminology != currentIEDConfigurationCulture.Terminology.ToString())
                {
                    if (currentIEDConfigurationCulture != null)
                    {
                        _currentIEDCulture = currentIEDConfigurationCulture.Culture.Name;
                        _currentIEDTerminology = currentIEDConfigurationCulture.Terminology.ToString();
                    }
                    _dataObject.ParameterTypeData.Clear();

                    // Forces a rebuild for this node even if an earlier array had been cached
                    // under its GUID.
                    languageChanged = true;
                }

                if (nso.Dso.HasProperty("FunctionID"))
                {
                    string functionID = string.Empty;
                    // The interface check runs once per DataHelper. A failed check throws the
                    // localized message, which the outer catch reports.
                    if (!_dataObject.IsCheckPCMInterfaces)
                    {
                        if (_sharedMethods.CheckPCMInterfaces(_iedNso))
                        {
                            _dataObject.IsCheckPCMInterfaces = true;
                        }
                        else
                        {
                            throw new Exception(_langSupport.GetMessages("800585", _cultureName));
                        }
                    }
                    // Both values are read once per instance. The -1 sentinel and the empty name
                    // mark that they have not been loaded yet.
                    if (_supportedNumberOfSetGrp == -1 || string.IsNullOrEmpty(_activeSetGroupParam))
                    {
                        try
                        {
                            // MaxValue is converted to an int. For example, "4" makes every
                            // set-group row expand into four entries, _SG_1 to _SG_4.
                            _supportedNumberOfSetGrp = Convert.ToInt32(GetParameterAttribute(_iedDescriptionFile, "PST.NoOfSettingGroup", "FileName", "MaxValue"));
                            _activeSetGroupParam = _sharedMethods.GetConnPackAttribute(_iedDescriptionFile, "PST.ActiveSettingGroup");
                        }
                        catch (Exception ex)
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900615", _cultureName), Category.Reject, "", _iedCaption);
                            throw ex;
                        }
                    }
                    if (_cds == null)
                    {
                        _cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                    }
                    functionID = (string)nso.Dso.GetPropertyValue("FunctionID");
                    if (functionID != null)
                    {
                        string appId = string.Empty;
                        double cycleTimeMs;
                        int instanceNo;
                        bool isHardware = false;
                        string blockName = string.Empty;
                        string name = string.Empty;
                        // The stored array object itself is returned, without rebuilding, when the
                        // language is unchanged.
                        if (!languageChanged && _dataObject.ParameterTypeData.Contains(nso.GuidValue))
                        {
                            return (CPParameterTypeData[])_dataObject.ParameterTypeData[nso.GuidValue];
                        }
                        // Each location has the form "fullPath*FuncOID". The loops below split on
                        // '*' to get the file path (index 0) and the function OID (index 1).
                        _fbLocations = GetFbParamLocation(_iedNso, functionID);
                        ICDSObject cdsObject = _cds.LookupCDSObject(_iedNso, nso.GuidValue);
                        IFunctionBlock fbBlock = cdsObject as IFunctionBlock;
                        IHardwareModule hwBock = cdsObject as IHardwareModule;
                        // This branch handles a hardware module that is not a function block. Its
                        // slot identifier serves as the instance number, blockName stays empty,
                        // and the module type name is passed along as the hardware module name.
                        if (fbBlock == null && hwBock != null)
                        {
                            instanceNo = hwBock.SlotIdentifier;
                            cycleTimeMs = GetCycleTimeFromHwModule(hwBock);
                            // For hardware modules GetAPPID only uses the DataHelper lookup by
                            // cycle time and does not search creation rules.
                            appId = GetAPPID(cycleTimeMs, hwBock.SlotIdentifier, ((ICDSTypeDescriptor)hwBock.GetTypeDescriptor()).TypeObjectId, true);
                            name = ((ICDSTypeDescriptor)hwBock.GetTypeDescriptor()).Name;

                            isHardware = true;

                            for (int i = 0; i < _fbLocations.Length; i++)
                            {
                                string[] temp = _fbLocations[i].Split(new char[] { '*' });
                                // The prefix is appId.FuncOID.instance. For example, appId "APP",
                                // function OID "FN" and instance 3 give "APP.FN.3"; an empty appId
                                // gives ".FN.3".
                                string paramPrefix = appId + "." + temp[1] + "." + instanceNo.ToString();
                                DataSet fBDataSet = _pstTypeDataFacade.GetFBParameters(temp[0]);
                                // Each definition file is read three times, once per table.
                                // GetParameterType skips a table that the DataSet does not
                                // contain.
                                GetParameterType("Parameter", fBDataSet, nso, paramPrefix, isHardware, blockName, name);
                                GetParameterType("Setting", fBDataSet, nso, paramPrefix, isHardware, blockName, name);
                                GetParameterType("UsrDefName", fBDataSet, nso, paramPrefix, isHardware, blockName, name);
                            }

                        }
                        else if (fbBlock != null)
                        {
                            // For function blocks, the cycle time comes from the task of the
                            // block's POU. The block's type id is passed so that SCL parameter
                            // data can be matched, which the hardware branch does not do.
                            instanceNo = fbBlock.InstanceNumber;
                            cycleTimeMs = fbBlock.POU.Task.CycleTimeMs;
                            appId = GetAPPID(cycleTimeMs, fbBlock.InstanceNumber, ((ICDSTypeDescriptor)fbBlock.GetTypeDescriptor()).TypeObjectId, false);
                            isHardware = false;
                            blockName = ((ICDSTypeDescriptor)fbBlock.GetTypeDescriptor()).Name;

                            for (int i = 0; i < _fbLocations.Length; i++)
                            {
                                string[] temp = _fbLocations[i].Split(new char[] { '*' });
                                string paramPrefix = appId + "." + temp[1] + "." + instanceNo.ToString();
                                DataSet fBDataSet = new DataSet();
                                // For the listed terminal versions, a DOSLAN1 definition path is
                                // replaced by the in-memory table. Other files are loaded through
                                // the facade.
                                if (SupportedIEDVersions.Contains(terminalVer) && temp[0].Contains("DOSLAN1"))
                                    GetDosLan1Params(ref fBDataSet);
                                else
                                    fBDataSet = _pstTypeDataFacade.GetFBParameters(temp[0]);
                                GetParameterType("Parameter", fBDataSet, nso, paramPrefix, isHardware, blockName, name, ((ICDSTypeDescriptor)fbBlock.GetTypeDescriptor()).TypeObjectId.ToString());
                                GetParameterType("Setting", fBDataSet, nso, paramPrefix, isHardware, blockName, name, ((ICDSTypeDescriptor)fbBlock.GetTypeDescriptor()).TypeObjectId.ToString());
                                GetParameterType("UsrDefName", fBDataSet, nso, paramPrefix, isHardware, blockName, name, ((ICDSTypeDescriptor)fbBlock.GetTypeDescriptor()).TypeObjectId.ToString());
                            }
                        }

                        // Sorting groups parameters by setting group number before the array is
                        // cached. GetMenu therefore receives them in that order.
                        _parameterArray = SortParameters(_parameterArray);

                        CPParameterTypeData[] parameterTypeData = _parameterArray.ToArray();
                        // Caching under the node GUID lets later calls return this array until the
                        // language or terminology changes.
                        _dataObject.ParameterTypeData.Add(nso.GuidValue, parameterTypeData);
                        return parameterTypeData;
                    }
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex, SeverityLevel.Failure, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("900617", _cultureName) + nso.Caption, Category.Reject, "", _iedCaption);
                new PCMToolMessage(ex.Message, Category.Information, "", _iedCaption);
                throw ex;
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return null;
        }

        /// <summary>
        /// Buckets parameters by the number in the "{n}" suffix of their section caption, with -1
        /// for none. The SortedList orders the buckets ascending, so entries without a suffix come
        /// first. In each bucket, non-group parameters are sorted by display order, followed by
        /// set-group parameters sorted by display order and then by setting group.
        /// </summary>
        List<CPParameterTypeData> SortParameters(List<CPParameterTypeData> parameters)
        {
            SortedList<int, List<CPParameterTypeData>> settings_SGN = new SortedList<int, List<CPParameterTypeData>>();
            //Separate the parameters depending on the Setting Group number
            foreach (CPParameterTypeData param_Data in parameters)
            {
                int _sgn = -1;
                if (param_Data.SectionNameCaption.Contains("{"))
                {
                    // Splitting on both braces with empty entries removed puts the number at index
                    // 1. For example, "Limits{2}" splits into "Limits" and "2", giving bucket 2.
                    _sgn = Convert.ToInt32(param_Data.SectionNameCaption.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries)[1]);
                }
                List<CPParameterTypeData> _paramDataCollection = null;
                if (!settings_SGN.ContainsKey(_sgn))
                {
                    _paramDataCollection = new List<CPParameterTypeData>();
                    _paramDataCollection.Add(param_Data);
                    settings_SGN.Add(_sgn, _paramDataCollection);
                }
                else
                {
                    _paramDataCollection = settings_SGN[_sgn];
                    _paramDataCollection.Add(param_Data);
                }
            }
            List<CPParameterTypeData> sortedParams = new List<CPParameterTypeData>();
            foreach (KeyValuePair<int, List<CPParameterTypeData>> pair in settings_SGN)
            {
                List<CPParameterTypeData> monitoringParams = new List<CPParameterTypeData>(); ;
                List<CPParameterTypeData> SGParams = new List<CPParameterTypeData>();
                foreach (CPParameterTypeData param in pair.Value)
                {
                    // Set-group entries are recognized by the _SG_ suffix that AddParameterToList
                    // appends to their native names.
                    if (param.NativeName.Contains("_SG_"))
                    {
                        SGParams.Add(param);
                    }
                    else
                    {
                        monitoringParams.Add(param);
                    }
                }
                CPParameterTypeData.CPParameterTypeDataCompare comparer = new CPParameterTypeData.CPParameterTypeDataCompare();
                comparer.ComparisonMethod = CPParameterTypeData.CPParameterTypeDataCompare.ComparisonType.DisplayOrder;
                monitoringParams.Sort(comparer);
                SGParams.Sort(comparer);
                // The second sort reorders the set-group list by setting group after the display
                // order sort.
                comparer.ComparisonMethod = CPParameterTypeData.CPParameterTypeDataCompare.ComparisonType.SettingGroup;
                SGParams.Sort(comparer);
                sortedParams.AddRange(monitoringParams);
                sortedParams.AddRange(SGParams);
            }
            return sortedParams;
        }

        /// <summary>
        /// Reads one column of a parameter row referenced by a connection pack attribute. The
        /// attribute text is split on '.' and '*'. Token 1 selects the function block whose file
        /// name is looked up under TypeDefinitions, and tokens 3 to 5 joined with '.' form the
        /// AttribOID to match. The text needs at least six tokens.
        /// </summary>
        private string GetParameterAttribute(string descriptionFile, string paramNodeName, string functionBlockAttributeName, string paramAttributeName)
        {
            string content = _sharedMethods.GetConnPackAttribute(descriptionFile, paramNodeName);
            string[] attributes = content.Split(new Char[] { '.', '*' });
            string fbFile = Path.GetDirectoryName(descriptionFile) + Path.DirectorySeparatorChar
                           + "TypeDefinitions" + Path.DirectorySeparatorChar
                           + _pstTypeDataFacade.GetFunctionBlockAttribute(descriptionFile, functionBlockAttributeName, attributes[1]);
            DataSet fbDataSet = _pstTypeDataFacade.GetFBParameters(fbFile);
            // If no row matches, indexing fbRow[0] throws IndexOutOfRangeException, which
            // GetParameters reports with its own message.
            DataRow[] fbRow = fbDataSet.Tables["Parameter"].Select("AttribOID='" + attributes[3] + "." + attributes[4] + "." + attributes[5] + "'");

            return fbRow[0][paramAttributeName].ToString();
        }

        /// <summary>
        /// Finds the DataHelper for this project root and IED. If it is missing or its type data is
        /// not loaded, the CDS type data is initialized and the entry is read again from the table.
        /// </summary>
        private void InitializeDataHelper(IPCMNavigatorStructureObject iedNso)
        {
            string dataObjectKey = Convert.ToString(iedNso.Kernel.ProjectDataServer.GetRoot().GuidValue) + "$" + Convert.ToString(iedNso.Dso.GuidValue);
            _dataObjectList = (Hashtable)((ICPObjectType)iedNso.PCMObjectType).GetDataObjectList();
            _dataObject = (DataHelper)_dataObjectList[dataObjectKey];
            if (_dataObject == null)
            {
                IPCMCDSTypeData _cdsTypeData = ((IPCMCDSTypeDataBroker)iedNso.PCMObjectType).GetCDSTypeData(iedNso);
                _cdsTypeData.InitializeTypeData(iedNso);
                _dataObject = (DataHelper)_dataObjectList[dataObjectKey];
            }
            else if (!_dataObject.IsTypeDataLoaded)
            {
                IPCMCDSTypeData _cdsTypeData = ((IPCMCDSTypeDataBroker)iedNso.PCMObjectType).GetCDSTypeData(iedNso);
                _cdsTypeData.InitializeTypeData(iedNso);
                _dataObject = (DataHelper)_dataObjectList[dataObjectKey];
            }
        }

        /// <summary>
        /// Returns one "fullPath*FuncOID" entry for each definition file of the block type. Paths
        /// point into the TypeDefinitions folder next to the simple configuration location.
        /// Failures are reported with the block name and rethrown.
        /// </summary>
        private string[] GetFbParamLocation(IPCMNavigatorStructureObject nso, string blockName)
        {
            List<string> relativeLocation = new List<string>();
            string[] parameterDefFileName;
            string typeDefinitionsPath = string.Empty;
            try
            {
                parameterDefFileName = GetParameterDefFileName(blockName, nso);
                typeDefinitionsPath = _sharedMethods.GetLocation(nso, CPFileType.SimpleConfiguration) + Path.DirectorySeparatorChar + "TypeDefinitions" + Path.DirectorySeparatorChar;
                foreach (string eachParameterDefFileName in parameterDefFileName)
                {
                    relativeLocation.Add(typeDefinitionsPath + eachParameterDefFileName);
                }
            }
            catch (Exception ex)
            {
                new PCMToolMessage(_langSupport.GetMessages("900619", _cultureName) + blockName, Category.Reject, "", _iedCaption);
                throw ex;
            }
            return relativeLocation.ToArray();
        }

        /// <summary>
        /// blockName is parsed as a GUID, and the parse throws on malformed text. A function block
        /// type gives one entry. Otherwise the hardware module type gives one entry per associated
        /// function block, in the order of its list.
        /// </summary>
        private string[] GetParameterDefFileName(string blockName, IPCMNavigatorStructureObject nso)
        {
            HardwareModule hwModuleBlockType;
            FunctionBlock fbBlockType;
            List<string> _parameterDefFileName = new List<string>();

            fbBlockType = (FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(new Guid(blockName));
            if (fbBlockType != null)
            {
                _parameterDefFileName.Add(fbBlockType.FbDefFileName + "*" + fbBlockType.FuncOID);
            }
            else
            {
                hwModuleBlockType = (HardwareModule)_dataObject.LookUpHardwareBlockTypeFromTypeData(new Guid(blockName));
                foreach (FunctionBlock fb in hwModuleBlockType.AssociatedFunctionBlocks)
                {
                    _parameterDefFileName.Add(fb.FbDefFileName + "*" + fb.FuncOID);
                }
            }
            return _parameterDefFileName.ToArray();
        }
        /// <summary>
        /// Adds a table named "Parameter" with the columns GetParameterType reads and two fixed
        /// rows. The DataSet gets no Setting, UsrDefName or Enum tables, so only the Parameter pass
        /// finds rows. Adding a second table of the same name would throw, which is why the caller
        /// passes a new DataSet.
        /// </summary>
        private void GetDosLan1Params(ref DataSet fbParams)
        {
            DataTable fbMonitoringParams = new DataTable("Parameter");
            fbMonitoringParams.Columns.AddRange(new DataColumn[] { new DataColumn("TypeId"),
                        new DataColumn("Name"),
                        new DataColumn("Desc"),
                        new DataColumn("NameStrId"),
                        new DataColumn("DescStrId"),
                        new DataColumn("DefaultValue"),
                        new DataColumn("DisplayOrder"),
                        new DataColumn("AttribOID"),
                        new DataColumn("Visibility"),
                        new DataColumn("AccessMode"),
                        new DataColumn("MaxValue"),
                        new DataColumn("MinValue"),
                        new DataColumn("Step"),
                        new DataColumn("ChangeSemantics"),
                        new DataColumn("IsAdvanced"),
                        new DataColumn("IsSetGrp"),
                        new DataColumn("UnitStrId"),
                        new DataColumn("Unit"),
                        new DataColumn("Format"),
                        new DataColumn("GUIType"),
                        new DataColumn("EnumId"),
                        new DataColumn("SectionName"),
                        new DataColumn("SectionNameStrId"),
                        new DataColumn("isLocked")});
            fbMonitoringParams.Rows.Add(new object[] { "dd64d8d6-e80d-4e63-899e-b00cc9de164f",
                        "FrameRateLimit",
                        "Maximum sustained frame rate, in frames per second",
                        "700003",
                        "700004",
                        "3000",
                        "2",
                        "PARAM.2.Value",
                        "8",
                        "R/W",
                        "50000",
                        "100",
                        "100",
                        "8",
                        "0",
                        "0",
                        "",
                        "",
                        "####0",
                        "Numerical",
                        "",
                        "",
                        "",
                        "false"});
            fbMonitoringParams.Rows.Add(new object[] { "f4bf37f9-ee6e-4f39-b153-7f6e9ae9dbeb",
                     "MaxAccQuota",
                     "Maximum accumulated quota",
                     "700005",
                     "700006",
                     "300",
                     "3",
                     "PARAM.3.Value",
                     "8",
                     "R/W",
                     "10000",
                     "10",
                     "10",
                     "8",
                     "0",
                     "0",
                     "",
                     "",
                     "####0",
                     "Numerical",
                     "",
                     "",
                     "",
                     "false"});
            fbParams.Tables.Add(fbMonitoringParams);
        }
        /// <summary>
        /// Gets type information for each attribute of a monitoring or a setting parameter
        /// </summary>
        /// <param name="type"></param>
        /// <param name="fbParams"></param>
        /// <param name="nso"></param>
        /// <param name="paramPrefix"></param>
        /// <param name="isHardware"></param>
        /// <param name="blockName"></param>
        /// <param name="hwModuleName"></param>
        /// <param name="typeId"></param>
        private void GetParameterType(string type, DataSet fbParams, IPCMNavigatorStructureObject nso, string paramPrefix, bool isHardware, string blockName, string hwModuleName, string typeId = "")
        {
            // Each visible row of the selected table becomes one or more CPParameterTypeData
            // entries. The row's values are copied into instance fields, which AddParameterToList
            // then reads.
            DataRow parameter;
            DataRow[] enumRows;
            List<ListElement> enumList;
            string resourceFile = string.Empty;
            string enumCaption = string.Empty;
            int visibility = 0;
            try
            {
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(_iedNso);
                }
                // DataSet.Tables returns null for a missing name, so a file without this table
                // adds nothing.
                if (fbParams.Tables[type] != null)
                {
                    if (_pds == null)
                    {
                        _pds = _iedNso.Kernel.GetServiceTool("ParameterDataServer") as IParameterDataServer;
                    }
                    // A single Parameter object, bound to the node and the parameter data server,
                    // is shared by every entry built in this pass.
                    Parameter parameterObj = new Parameter(nso, _pds);
                    resourceFile = _sharedMethods.GetResourceFile(_iedNso);
                    // Reloading happens only when the IED's resource file path changes between
                    // calls.
                    if (_fileBasedLangSupport == null || _resourceFile != resourceFile)
                    {
                        _fileBasedLangSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Path.GetDirectoryName(resourceFile));
                        _resourceFile = resourceFile;
                    }
                    //Iterate through parameters in .fbdx file
                    for (int count = 0; count < fbParams.Tables[type].Rows.Count; count++)
                    {
                        parameter = fbParams.Tables[type].Rows[count];
                        visibility = 0;
                        bool isScl = false;
                        string apName = string.Empty;
                        string semantic = string.Empty;
                        // SCL matching applies only when a type id was given and the type is in
                        // the map. isScl and semantic come from the inner map entry for the row's
                        // TypeId. apName is taken whenever the type has an AP name, even if the
                        // row does not match.
                        if (_dataObject.FBTypeIdAndAssociatedSCLParameterTypeIds.Count > 0 )
                        {
                            if (!string.IsNullOrEmpty(typeId) && _dataObject.FBTypeIdAndAssociatedSCLParameterTypeIds.ContainsKey(new Guid(typeId)))
                            {
                                if (_dataObject.FBTypeIdAndAssociatedSCLParameterTypeIds[new Guid(typeId)].ContainsKey(new Guid(parameter["TypeId"].ToString())))
                                {
                                    isScl = true;
                                    semantic = _dataObject.FBTypeIdAndAssociatedSCLParameterTypeIds[new Guid(typeId)][new Guid(parameter["TypeId"].ToString())].ToString();
                                }
                                if (_dataObject.FBTypeIdAndAssociatedAPName.ContainsKey(new Guid(typeId)))
                                {
                                    apName = _dataObject.FBTypeIdAndAssociatedAPName[new Guid(typeId)];
                                }
                            }
                        }

                        // The local visibility is always 0 here, so this normalizes the Visibility
                        // column through an int. For example, " 8 " becomes "8". Rows with 0 are
                        // skipped, and a non-numeric value throws FormatException.
                        _visibility = Convert.ToString(Convert.ToInt32(parameter["Visibility"].ToString()) + visibility);
                        if (_visibility.Equals("0"))
                        {
                            continue;
                        }
                        else
                        {
                            // In the UsrDefName table, only rows with visibility 9 are kept, as
                            // Monitoring; all others are skipped.
                            if (type == "UsrDefName")
                            {
                                _visibility = parameter["Visibility"].ToString().Trim();
                                if (_visibility == "9")
                                {
                                    _category = ParameterFunction.Monitoring;
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            //Get name, description and defualt values for each parameter
                            _caption = parameter["Name"].ToString();
                            // Localized names come from the resource file by string id. When the
                            // id is empty or resolves to an empty string, the Name column is used
                            // instead. Description and unit below follow the same rule.
                            _nameStrId = parameter["NameStrId"].ToString();
                            if (_nameStrId != string.Empty)
                            {
                                _caption = _fileBasedLangSupport.GetResourceString(_nameStrId);
                                if (string.IsNullOrEmpty(_caption))
                                {
                                    _caption = parameter["Name"].ToString();
                                }
                            }
                            _name = parameter["Name"].ToString();

                            _description = parameter["Desc"].ToString();
                            _descStrId = parameter["DescStrId"].ToString();
                            if (_descStrId != string.Empty)
                            {
                                _description = _fileBasedLangSupport.GetResourceString(_descStrId);
                                if (string.IsNullOrEmpty(_description))
                                {
                                    _description = parameter["Desc"].ToString();
                                }
                            }

                            // The AccessMode text must match exactly. Any other value, including
                            // an empty one, maps to None.
                            if (parameter["AccessMode"].ToString() == "R/W")
                            {
                                _accessMode = IEDAccess.ReadWrite;
                            }
                            else if (parameter["AccessMode"].ToString() == "R")
                            {
                                _accessMode = IEDAccess.Read;
                            }
                            else if (parameter["AccessMode"].ToString() == "W")
                            {
                                _accessMode = IEDAccess.Write;
                            }
                            else
                            {
                                _accessMode = IEDAccess.None;
                            }

                            _attributeOid = parameter["AttribOID"].ToString();

                            _defaultValue = parameter["DefaultValue"];
                            _format = parameter["Format"].ToString();
                            _unit = parameter["Unit"].ToString();
                            _unitStrId = parameter["UnitStrId"].ToString();
                            if (_unitStrId != string.Empty)
                            {
                                _unit = _fileBasedLangSupport.GetResourceString(_unitStrId);
                                if (string.IsNullOrEmpty(_unit))
                                {
                                    _unit = parameter["Unit"].ToString();
                                }
                            }
                            _isLocked = false;
                            // An empty isLocked column means unlocked. Otherwise the text must be
                            // "true" or "false" (case-insensitive), or Convert.ToBoolean throws.
                            if (!string.IsNullOrEmpty(parameter["isLocked"].ToString()))
                            {
                                _isLocked = Convert.ToBoolean(parameter["isLocked"].ToString());
                            }


                            _sectionNameCaption = parameter["SectionName"].ToString();
                            _sectionNameStrId = parameter["SectionNameStrId"].ToString();
                            if (_sectionNameStrId != string.Empty)
                            {

                                // The string id may carry a "{n}" suffix. Only the part before the
                                // brace is looked up, and the suffix is then added back to the
                                // caption. For example, id "S{2}" resolving to "Limits" gives
                                // "Limits{2}". SortParameters and GetMenu read this suffix.
                                string _localSectionNameStrId = _sectionNameStrId;
                                if (_sectionNameStrId.Contains("{"))
                                {
                                    _localSectionNameStrId = _sectionNameStrId.Substring(0, _sectionNameStrId.IndexOf("{"));
                                }
                                _sectionNameCaption = _fileBasedLangSupport.GetResourceString(_localSectionNameStrId);
                                if (string.IsNullOrEmpty(_sectionNameCaption))
                                {
                                    _sectionNameCaption = parameter["SectionName"].ToString();
                                }
                                //To store the cos1,2 in case of multiple menu entries pointing to same menu
                                if (_sectionNameStrId.Contains("{"))
                                {
                                    _sectionNameCaption += _sectionNameStrId.Substring(_sectionNameStrId.IndexOf("{"));
                                }
                            }
                            _sectionName = parameter["SectionName"].ToString();
                            // An empty Step column gives a step of 0; otherwise the value is
                            // parsed under the current thread culture.
                            if (parameter["Step"].ToString() != string.Empty)
                            {
                                _step = Convert.ToDouble(parameter["Step"].ToString());
                            }
                            else
                            {
                                _step = 0;
                            }
                            // For example, prefix "APP.FN.3" and AttribOID "PARAM.2.Value" in the
                            // Parameter table of block type B give the native name
                            // "APP.FN.3.PARAM.2.Value*Parameter*B*". For hardware modules
                            // blockName is empty, so the name ends in "**".
                            _paramPrefixOid = paramPrefix + "." + _attributeOid;

                            _nativeName = _paramPrefixOid + "*" + type;
                            _nativeName = _nativeName + "*" + blockName + "*";

                            // The columns are parsed to int first, so any non-zero value means
                            // true.
                            _isSetGroup = Convert.ToBoolean(Convert.ToInt32(parameter["IsSetGrp"]));
                            _displayOrder = Convert.ToInt32(parameter["DisplayOrder"]);
                            _isAdvanced = Convert.ToBoolean(Convert.ToInt32(parameter["IsAdvanced"]));
                            _typeId = new Guid(parameter["TypeId"].ToString());
                            bool isVisible = true;

                            //Gets category for each parameter
                            if (paramPrefix != "UsrDefName")
                            {
                                // Visibility "1" gives Status and any other value gives
                                // Monitoring. UsrDefName rows reach here with "9" and so stay
                                // Monitoring.
                                _visibility = parameter["Visibility"].ToString().Trim();
                                if (_visibility == "1")
                                {
                                    _category = ParameterFunction.Status;
                                }
                                else
                                {
                                    _category = ParameterFunction.Monitoring;
                                }
                            }

                            // The set-group flag overrides the category chosen from visibility.
                            if (_isSetGroup)
                                _category = ParameterFunction.Setting;

                            //The GUI Types Numerical, SingleChoice, DateTime and String are implemented
                            switch (parameter["GUIType"].ToString())
                            {
                                // Only Numerical, SingleChoice, DateTime and String rows add
                                // entries. A row with MultiChoice or any other GUI type adds
                                // nothing.
                                case "Numerical":
                                    _type = ParameterType.Integer;
                                    _minValue = Convert.ToDouble(parameter["MinValue"].ToString());
                                    _maxValue = Convert.ToDouble(parameter["MaxValue"].ToString());

                                    AddParameterToList(parameterObj, blockName, isHardware, null, hwModuleName, _attributeOid, isVisible, isScl, semantic, apName);
                                    break;

                                case "SingleChoice":
                                    _type = ParameterType.List;
                                    enumList = new List<ListElement>();
                                    // EnumId is a comma-separated list. Each id is looked up in
                                    // the Enum table, and its caption is localized by EnumStrId
                                    // with the Name column as fallback. The Value column is parsed
                                    // as a long. For example, "3,4" yields two list elements in
                                    // that order.
                                    string[] enumId = parameter["EnumId"].ToString().Split(new Char[] { ',' });

                                    for (int tempCount = 0; tempCount < enumId.Length; tempCount++)
                                    {
                                        string currentEnumId = enumId[tempCount];

                                        if (fbParams.Tables["Enum"] != null && !string.IsNullOrEmpty(currentEnumId))
                                        {
                                            enumRows = fbParams.Tables["Enum"].Select("EnumId='" + currentEnumId + "'");
                                            if (enumRows.Length != 0)
                                            {
                                                enumCaption = _fileBasedLangSupport.GetResourceString(enumRows[0]["EnumStrId"].ToString());
                                                if (string.IsNullOrEmpty(enumCaption))
                                                {
                                                    enumCaption = enumRows[0]["Name"].ToString();
                                                }
                                                enumList.Add(new ListElement(enumCaption, long.Parse(enumRows[0]["Value"].ToString())));
                                            }
                                            else
                                            {
                                                // A listed id with no Enum row stops the whole table
                                                // pass with a message prefixed by the parameter
                                                // prefix.
                                                throw new Exception(paramPrefix + _langSupport.GetMessages("100081", _cultureName));
                                            }
                                        }
                                        else
                                        {
                                            // This is also reached for an empty id, for example
                                            // from an empty EnumId column or a trailing comma, as
                                            // well as when the DataSet has no Enum table.
                                            throw new Exception(paramPrefix + _langSupport.GetMessages("100082", _cultureName));
                                        }
                                    }
                                    AddParameterToList(parameterObj, blockName, isHardware, enumList, hwModuleName, _attributeOid, isVisible, isScl, semantic, apName);
                                    break;

                                // For DateTime rows, MinValue and MaxValue are optional and
                                // default to 0 when the column is empty.
                                case "DateTime":
                                    _minValue = 0;
                                    _maxValue = 0;
                                    if (!string.IsNullOrEmpty(parameter["MinValue"].ToString())) _minValue = Convert.ToDouble(parameter["MinValue"].ToString());
                                    if (!string.IsNullOrEmpty(parameter["MaxValue"].ToString())) _maxValue = Convert.ToDouble(parameter["MaxValue"].ToString());
                                    _type = ParameterType.Timestamp;
                                    AddParameterToList(parameterObj, blockName, isHardware, null, hwModuleName, _attributeOid, isVisible, isScl, semantic, apName);
                                    break;

                                case "MultiChoice":
                                    new Exception("Parameter Type MultiChoice is not implemented");
                                    break;

                                // String rows need numeric MinValue and MaxValue just like
                                // Numerical rows.
                                case "String":
                                    _type = ParameterType.Text;
                                    _minValue = Convert.ToDouble(parameter["MinValue"].ToString());
                                    _maxValue = Convert.ToDouble(parameter["MaxValue"].ToString());
                                    AddParameterToList(parameterObj, blockName, isHardware, null, hwModuleName, _attributeOid, isVisible, isScl, semantic, apName);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message names _caption, which holds the last row whose caption was set, then
                // the exception is rethrown.
                new PCMToolMessage(_langSupport.GetMessages("900621", _cultureName) + _caption, Category.Reject, "", _iedCaption);
                throw ex;
            }
        }

        private IPCMNavigatorStructureObject GetIedNso(IPCMNavigatorStructureObject nso)
        {
            IPCMNavigatorStructureObject iedNso = null;
            try
            {
                // When the given node already is an IED, the loop does not run and the node is
                // returned unchanged.
                iedNso = nso;
                // This walks up to the IED node. If a parent lookup throws, the given node itself
                // is used.
                while (!iedNso.PCMObjectType.Type.Equals(DataStructureObjectType.Ied))
                {
                    iedNso = iedNso.GetParent();
                }
            }
            catch (Exception)
            {
                iedNso = nso;
            }
            return iedNso;
        }
        /// <summary>
        /// Looks up the module's hardware type by type descriptor name. With exactly one creation
        /// rule, that rule's cycle time is used. Otherwise rules are searched for a PID instance
        /// whose number equals the slot identifier. The break leaves only the inner loop, so when
        /// several rules list the slot, the last one found wins.
        /// </summary>
        private double GetCycleTimeFromHwModule(IHardwareModule hwModule)
        {
            double? cycleTime = null;
            IFBCreationRule[] creationRules = null;
            try
            {
                HardwareModule hwModuleBlockType = (HardwareModule)_dataObject.LookUpHardwareBlockTypeFromTypeData(((ICDSTypeDescriptor)hwModule.GetTypeDescriptor()).Name);
                creationRules = hwModuleBlockType.GetCreationRules();
                if (creationRules.Length == 1)
                {
                    cycleTime = creationRules[0].CycleTimeMs;
                }
                else
                {
                    foreach (IFBCreationRule eachRule in creationRules)
                    {
                        foreach (PIDFnInstance pidFunction in eachRule.GetPIDInstanceList())
                        {
                            if (pidFunction.InstanceNumber == hwModule.SlotIdentifier)
                            {
                                cycleTime = eachRule.CycleTimeMs;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new PCMToolMessage(_langSupport.GetMessages("900623", _cultureName) + ((ICDSObject)hwModule).Name, Category.Reject, "", _iedCaption);
                throw ex;
            }

            return Convert.ToDouble(cycleTime);
        }
        /// <summary>
        /// Returns the application id for a cycle time, checking the DataHelper first. Hardware
        /// modules get whatever the lookup left in appId. Function blocks otherwise search the
        /// type's creation rules for one with an equal cycle time whose PID list contains the
        /// instance number. The first match stops the search. With no match the result is empty.
        /// </summary>
        private string GetAPPID(double cycleTime, int instanceNo, Guid fnTypeGuid, bool isHwModule)
        {
            string appId = string.Empty;
            bool isAppId = false;
            CreationRule creationRule = null;
            FunctionBlock fbType = null;
            try
            {
                if (_dataObject.LookUpAppId(cycleTime, ref appId))
                {
                    return appId;
                }
                if (isHwModule)
                {
                    return appId;
                }
                else
                {
                    fbType = (FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(fnTypeGuid);
                    foreach (IFBCreationRule eachCreationRule in fbType.GetCreationRules())
                    {
                        // Cycle times are compared as doubles for exact equality, so a rule only
                        // matches when the task's value is identical.
                        if (eachCreationRule.CycleTimeMs == cycleTime)
                        {
                            foreach (PIDFnInstance pid in eachCreationRule.GetPIDInstanceList())
                            {
                                if (pid.InstanceNumber == instanceNo)
                                {
                                    creationRule = (CreationRule)eachCreationRule;
                                    appId = creationRule.APPID;
                                    isAppId = true;
                                    break;
                                }
                            }
                        }
                        if (isAppId)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new PCMToolMessage(_langSupport.GetMessages("900624", _cultureName) + fnTypeGuid, Category.Reject, "", _iedCaption);
                throw ex;
            }
            return appId;
        }
        private void ResetCulture()
        {
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }
        /// <summary>
        /// Handles only entries whose native name contains _SG_. Each one is put under a child menu
        /// named "Setting Group" followed by its group number, with no space, and the child is
        /// created on first use. Groups beyond the configured count are left out.
        /// </summary>
        private void CreateSetGroupMenu(Menu existingMenu, CPParameterTypeData parameterObj)
        {
            if (parameterObj.NativeName.Contains("_SG_"))
            {
                Menu SGMenu = null;
                string[] attributes = parameterObj.NativeName.Split(new Char[] { '*' });
                //(PS_SG_3*UsrDefName*...) so split at '_' and take last value i.e.,3
                int sGN = Convert.ToInt32(attributes[3].Split(new Char[] { '_' })[2]);

                foreach (Menu setGroupMenu in existingMenu.Menus)
                {
                    if (setGroupMenu.Name == ("Setting Group" + sGN.ToString()))
                    {
                        SGMenu = setGroupMenu;
                        break;
                    }
                }
                if (SGMenu == null)
                {
                    // sGN must not exceed _noOfSettingGroups. With 2 configured groups, groups 1
                    // and 2 get menus and group 3 is skipped.
                    if (_noOfSettingGroups > (sGN - 1))
                    {
                        Menu groupMenu = new Menu("Setting Group" + sGN.ToString(), "Setting Group" + sGN.ToString(), "Setting Group" + sGN.ToString(), null, null, null);
                        existingMenu.AddMenu(groupMenu);
                        groupMenu.AddMenu(new Menu(parameterObj.Caption, parameterObj.Name, parameterObj.Caption, parameterObj.NativeName, null, groupMenu));
                    }
                }
                else
                {
                    if (_noOfSettingGroups > (sGN - 1))
                    {
                        SGMenu.AddMenu(new Menu(parameterObj.Caption, parameterObj.Name, parameterObj.Caption, parameterObj.NativeName, null, SGMenu));
                    }
                }
            }
        }

        /// <summary>
        /// Builds entries from the fields set by GetParameterType, without the visibility and SCL
        /// arguments. A set-group row gives one entry per supported group. Any other row gives one
        /// entry whose name is registered for a hardware module or a block.
        /// </summary>
        private void AddParameterToList(Parameter parameterObject, string blockName, bool isHardware, List<ListElement> list, string hwModuleName, string paramAttribOID)
        {
            CPParameterTypeData parameterObj = null;
            if (_isSetGroup)
            {
                string tempName = _nativeName;
                // The loop runs from 1 to the supported count. A count of 0 or -1 adds no entries
                // for the row.
                for (int sGN = 1; sGN <= _supportedNumberOfSetGrp; sGN++)
                {
                    _nativeName = tempName + "_SG_" + sGN.ToString();
                    if (!isHardware)
                    {
                        _dataObject.StoreBlockNameForParameters(_nativeName, blockName);
                    }
                    parameterObj = new CPParameterTypeData(parameterObject, _caption, _description, _nativeName, _defaultValue, _format, _minValue, _maxValue, list, _type, _unit, _step, _paramPrefixOid, _category, Convert.ToString(sGN), _sectionNameCaption, _displayOrder, _isAdvanced, _accessMode, _isLocked, _typeId, false, _name, _sectionName, paramAttribOID);
                    _parameterArray.Add(parameterObj);
                }
            }
            else
            {
                if (isHardware)
                {
                    _dataObject.StoreHwModuleNameForParameters(_nativeName, hwModuleName);
                }
                else
                {
                    _dataObject.StoreNonSGBlockNameForParameters(_nativeName, blockName);
                }
                if (_nativeName.Contains(_activeSetGroupParam))
                {
                    parameterObj = new CPParameterTypeData(parameterObject, _caption, _description, _nativeName, _defaultValue, _format, _minValue, _maxValue, list, _type, _unit, _step, _paramPrefixOid, _category, null, _sectionNameCaption, _displayOrder, _isAdvanced, _accessMode, _isLocked, _typeId, true, _name, _sectionName, paramAttribOID);
                }
                else
                {
                    parameterObj = new CPParameterTypeData(parameterObject, _caption, _description, _nativeName, _defaultValue, _format, _minValue, _maxValue, list, _type, _unit, _step, _paramPrefixOid, _category, null, _sectionNameCaption, _displayOrder, _isAdvanced, _accessMode, _isLocked, _typeId, false, _name, _sectionName, paramAttribOID);
                }
                _parameterArray.Add(parameterObj);
            }
        }

        /// <summary>
        /// Same expansion as the overload above, with the visibility, SCL flag, SCL semantic and AP
        /// name passed on to each CPParameterTypeData.
        /// </summary>
        private void AddParameterToList(Parameter parameterObject, string blockName, bool isHardware, List<ListElement> list, string hwModuleName, string paramAttribOID, bool isVisible, bool isECTSCLParameter, string sclSemantic, string apName)
        {
            CPParameterTypeData parameterObj = null;
            if (_isSetGroup)
            {
                string tempName = _nativeName;
                for (int sGN = 1; sGN <= _supportedNumberOfSetGrp; sGN++)
                {
                    // Each group gets its own native name built from the unsuffixed base. For
                    // example, with 4 groups the names end "_SG_1" to "_SG_4" and the setting
                    // group values are "1" to "4". After the loop, _nativeName keeps the last
                    // suffix.
                    _nativeName = tempName + "_SG_" + sGN.ToString();
                    if (!isHardware)
                    {
                        // Only function block entries are registered with their block name;
                        // hardware set-group entries are not registered here.
                        _dataObject.StoreBlockNameForParameters(_nativeName, blockName);
                    }
                    parameterObj = new CPParameterTypeData(parameterObject, _caption, _description, _nativeName, _defaultValue, _format, _minValue, _maxValue, list, _type, _unit, _step, _paramPrefixOid, _category, Convert.ToString(sGN), _sectionNameCaption, _displayOrder, _isAdvanced, _accessMode, _isLocked, _typeId, false, _name, _sectionName, paramAttribOID, isVisible, isECTSCLParameter, sclSemantic, apName);
                    _parameterArray.Add(parameterObj);
                }
            }
            else
            {
                if (isHardware)
                {
                    _dataObject.StoreHwModuleNameForParameters(_nativeName, hwModuleName);
                }
                else
                {
                    _dataObject.StoreNonSGBlockNameForParameters(_nativeName, blockName);
                }
                // Entries whose native name contains the active setting group parameter name get
                // true for the flag argument; all others get false.
                if (_nativeName.Contains(_activeSetGroupParam))
                {
                    parameterObj = new CPParameterTypeData(parameterObject, _caption, _description, _nativeName, _defaultValue, _format, _minValue, _maxValue, list, _type, _unit, _step, _paramPrefixOid, _category, null, _sectionNameCaption, _displayOrder, _isAdvanced, _accessMode, _isLocked, _typeId, true, _name, _sectionName, paramAttribOID, isVisible, isECTSCLParameter, sclSemantic, apName);
                }
                else
                {
                    parameterObj = new CPParameterTypeData(parameterObject, _caption, _description, _nativeName, _defaultValue, _format, _minValue, _maxValue, list, _type, _unit, _step, _paramPrefixOid, _category, null, _sectionNameCaption, _displayOrder, _isAdvanced, _accessMode, _isLocked, _typeId, false, _name, _sectionName, paramAttribOID, isVisible, isECTSCLParameter, sclSemantic, apName);
                }
                _parameterArray.Add(parameterObj);
            }
        }

        /// <summary>
        /// Returns a new SettingGroupTypeData for the node on every call. GetMenu uses it to find
        /// the parameter that holds the configured number of setting groups.
        /// </summary>
        public IPCMSettingGroupTypeData GetSettingGroupTypeData(IPCMNavigatorStructureObject nso)
        {
            return new SettingGroupTypeData(nso);
        }
    }
}
