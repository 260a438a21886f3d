/*
 * Holds the descriptive data of one parameter (caption, native name, limits, value choices, access
 * entries, display order) and keeps change subscriptions alive for it. Assigning Parameter is the
 * entry point. It links to the parameter data server and loads an XML description of controlling
 * parameters once. From that XML it builds the controllers' native names, subscribes to their
 * change events and evaluates a visibility rule tree (Evaluate, And, Or, Condition). The result is
 * exposed as IsParameterVisibleInFunction and reported through typeDataChanged. For edited
 * parameters it also hooks a handler that writes certain network values into the SCL communication
 * section through SetPElementValueinSCL. Subscribed objects are recorded in dictionaries so
 * DetachControllingParameters and UnsubscribeEventHandlers can remove them, and the nested
 * comparer orders instances by display order or setting-group suffix.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.Exceptions;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.CommonResources;
using System.Text.RegularExpressions;
namespace DRAVEVIO.PCM.CP.TypeData.Classes.PST
{

    /// <summary>
    /// Each instance keeps its own controller list, subscribed objects, loaded rule XML and last
    /// visibility result. Two instances with the same caption therefore do not share any of this
    /// state.
    /// </summary>
    public class CPParameterTypeData : IParameterTypeData_v15,IComparable<CPParameterTypeData>
    {
        private string _format = string.Empty;
        private string _caption = string.Empty;
        private object _defaultValue = null;
        private IParameter _parameter;
        private double _maxValue = 0d;
        private double _minValue = 0d;
        private string _nativeName = string.Empty;
        /// <summary>
        /// ValueChoice reads from this list. For an active setting-group parameter it returns only
        /// the leading entries.
        /// </summary>
        private List<ListElement> _valueList = null;
        private ParameterType _type;
        private string _description = string.Empty;
        private string _unit = string.Empty;
        private double _step = 0d;
        private string _paramPrefixOid = string.Empty;
        private ParameterFunction _category;
        private string _ownerSettingGroup = string.Empty;
        /// <summary>
        /// The shortest constructor fills this from its sectionName argument, and the others from
        /// sectionNameCaption. _sectionName is filled only by the longer constructors.
        /// </summary>
        private string _sectionNameCaption = string.Empty;
        private int _displayOrder = 0;
        private bool _isAdvanced;
        private IEDAccess _accessMode;
        private bool _isLocked;
        /// <summary>
        /// Reassigned on every ValueChoice read for an active setting-group parameter. It is
        /// separate from _parameterDataServer, which only the Parameter setter fills.
        /// </summary>
        IParameterDataServer _pds = null;
        private bool _isActiveSetGroupParam = false;
        /// <summary>
        /// Holds the name of the parameter that carries the number of setting groups. It is looked
        /// up on the first ValueChoice read and reused while it is non-empty.
        /// </summary>
        private string _noOfSetGroupParameter = string.Empty;
        private Guid _typeId;
        private string _name = string.Empty;
        private string _sectionName = string.Empty;
        /// <summary>
        /// Supplies the culture-specific warning text shown when the Parameter setter fails.
        /// </summary>
        private NativeLangSupport _langSupport = new NativeLangSupport();
        private string _paramAttribOID = string.Empty;
        private string _sclSemantics = string.Empty;
        private string _apName = string.Empty;
        /// <summary>
        /// Maps a native name to the stored parameter that carries the network-address handler. The
        /// Parameter setter fills it only when the ECT/SCL flag is set, and
        /// UnsubscribeEventHandlers reads it.
        /// </summary>
        private Dictionary<string, IParameter> _ectParamDictionary = new Dictionary<string, IParameter>();
        private bool _isVisible = true;

        /// <summary>
        /// Assigns the fields directly without going through the Parameter setter, so construction
        /// loads no XML and makes no subscriptions. Those start only when Parameter is assigned
        /// later.
        /// </summary>
        public CPParameterTypeData(IParameter parameter, string caption, string description, string nativeName, object defaultValue, string format,
            double minValue, double maxValue, List<ListElement> valueList, ParameterType type, string unit, double step, string paramPrefixOid, ParameterFunction category,
            string ownerSettingGroup, string sectionName, int displayOrder, bool isAdvanced, IEDAccess accessMode, bool isLocked, Guid typeId, bool isActiveSetGroupParam)
        {
            _parameter = parameter;
            // Links the parameter back to this type data first. A null parameter therefore makes
            // the constructor throw before any other field is set.
            _parameter.TypeData = this;
            _caption = caption;
            _description = description;
            _nativeName = nativeName;
            _defaultValue = defaultValue;
            _format = format;
            _minValue = minValue;
            _maxValue = maxValue;
            _valueList = valueList;
            _type = type;
            _unit = unit;
            _step = step;
            _paramPrefixOid = paramPrefixOid;
            _category = category;
            _ownerSettingGroup = ownerSettingGroup;
            _sectionNameCaption = sectionName;
            _displayOrder = displayOrder;
            _isAdvanced = isAdvanced;
            _accessMode = accessMode;
            _isLocked = isLocked;
            _typeId = typeId;
            _isActiveSetGroupParam = isActiveSetGroupParam;
        }
        /// <summary>
        /// Same as the first constructor plus name and section name. The attribute OID, visibility
        /// flag, ECT flag, SCL semantics and access-point name keep their field defaults.
        /// </summary>
        public CPParameterTypeData(IParameter parameter, string caption, string description, string nativeName, object defaultValue, string format,
            double minValue, double maxValue, List<ListElement> valueList, ParameterType type, string unit, double step, string paramPrefixOid, ParameterFunction category,
            string ownerSettingGroup, string sectionNameCaption, int displayOrder, bool isAdvanced, IEDAccess accessMode, bool isLocked, Guid typeId, bool isActiveSetGroupParam, string name, string sectionName)
        {
            _parameter = parameter;
            _parameter.TypeData = this;
            _caption = caption;
            _description = description;
            _nativeName = nativeName;
            _defaultValue = defaultValue;
            _format = format;
            _minValue = minValue;
            _maxValue = maxValue;
            _valueList = valueList;
            _type = type;
            _unit = unit;
            _step = step;
            _paramPrefixOid = paramPrefixOid;
            _category = category;
            _ownerSettingGroup = ownerSettingGroup;
            _sectionNameCaption = sectionNameCaption;
            _displayOrder = displayOrder;
            _isAdvanced = isAdvanced;
            _accessMode = accessMode;
            _isLocked = isLocked;
            _typeId = typeId;
            _isActiveSetGroupParam = isActiveSetGroupParam;
            _name = name;
            _sectionName = sectionName;
        }
        /// <summary>
        /// Adds the attribute OID that the Parameter setter replaces inside this native name to
        /// derive the names of controlling parameters.
        /// </summary>
        public CPParameterTypeData(IParameter parameter, string caption, string description, string nativeName, object defaultValue, string format,
           double minValue, double maxValue, List<ListElement> valueList, ParameterType type, string unit, double step, string paramPrefixOid, ParameterFunction category,
           string ownerSettingGroup, string sectionNameCaption, int displayOrder, bool isAdvanced, IEDAccess accessMode, bool isLocked, Guid typeId, bool isActiveSetGroupParam, string name, string sectionName, string paramAttribOID)
        {
            _parameter = parameter;
            _parameter.TypeData = this;
            _caption = caption;
            _description = description;
            _nativeName = nativeName;
            _defaultValue = defaultValue;
            _format = format;
            _minValue = minValue;
            _maxValue = maxValue;
            _valueList = valueList;
            _type = type;
            _unit = unit;
            _step = step;
            _paramPrefixOid = paramPrefixOid;
            _category = category;
            _ownerSettingGroup = ownerSettingGroup;
            _sectionNameCaption = sectionNameCaption;
            _displayOrder = displayOrder;
            _isAdvanced = isAdvanced;
            _accessMode = accessMode;
            _isLocked = isLocked;
            _typeId = typeId;
            _isActiveSetGroupParam = isActiveSetGroupParam;
            _name = name;
            _sectionName = sectionName;
            _paramAttribOID = paramAttribOID;
        }
        /// <summary>
        /// The only constructor that sets _isECTSCLParameter and _apName. With the other
        /// constructors the flag stays false, so the Parameter setter records edited parameters in
        /// the SNTP dictionary instead of the ECT dictionary.
        /// </summary>
        public CPParameterTypeData(IParameter parameter, string caption, string description, string nativeName, object defaultValue, string format,
           double minValue, double maxValue, List<ListElement> valueList, ParameterType type, string unit, double step, string paramPrefixOid, ParameterFunction category,
           string ownerSettingGroup, string sectionNameCaption, int displayOrder, bool isAdvanced, IEDAccess accessMode, bool isLocked, Guid typeId, bool isActiveSetGroupParam, string name, string sectionName, string paramAttribOID, bool isVisible, bool isECTSCLParameter, string sclSemantics, string apName)
        {
            _parameter = parameter;
            _parameter.TypeData = this;
            _caption = caption;
            _description = description;
            _nativeName = nativeName;
            _defaultValue = defaultValue;
            _format = format;
            _minValue = minValue;
            _maxValue = maxValue;
            _valueList = valueList;
            _type = type;
            _unit = unit;
            _step = step;
            _paramPrefixOid = paramPrefixOid;
            _category = category;
            _ownerSettingGroup = ownerSettingGroup;
            _sectionNameCaption = sectionNameCaption;
            _displayOrder = displayOrder;
            _isAdvanced = isAdvanced;
            _accessMode = accessMode;
            _isLocked = isLocked;
            _typeId = typeId;
            _isActiveSetGroupParam = isActiveSetGroupParam;
            _name = name;
            _sectionName = sectionName;
            _paramAttribOID = paramAttribOID;
            _isVisible = isVisible;
            _isECTSCLParameter = isECTSCLParameter;
            _sclSemantics = sclSemantics;
            _apName = apName;
        }
        /// <summary>
        /// Advanced parameters get two entries: Normal with false as third argument, and Advanced
        /// with true. Other parameters get three entries, Normal, Advanced and Protect, all with
        /// true. Every entry carries _accessMode, and a new array is built on each read.
        /// </summary>
        public ParameterAccess[] Access
        {
            get
            {
                if (IsAdvanced)
                {
                    ParameterAccess normalUser = new ParameterAccess(ParameterCategory.Advanced, _accessMode, true);
                    ParameterAccess operativeUser = new ParameterAccess(ParameterCategory.Normal, _accessMode, false);
                    return new ParameterAccess[] { operativeUser, normalUser };
                }
                else
                {
                    ParameterAccess operativeUser = new ParameterAccess(ParameterCategory.Normal, _accessMode, true);
                    ParameterAccess normalUser = new ParameterAccess(ParameterCategory.Advanced, _accessMode, true);
                    ParameterAccess utilityUser = new ParameterAccess(ParameterCategory.Protect, _accessMode, true);
                    return new ParameterAccess[] { operativeUser, normalUser, utilityUser };
                }
            }
        }

        public string Caption
        {
            get { return _caption; }
        }

        public string SectionNameCaption
        {
            get { return _sectionNameCaption; }
        }

        public string SectionName
        {
            get { return _sectionName; }
        }

        public IEDAccess AccessMode
        {
            get { return _accessMode; }
        }

        public object DefaultValue
        {
            get { return _defaultValue; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Format
        {
            get { return _format; }
        }

        /// <summary>
        /// Derived from the caption with a fixed suffix rather than read from stored data. For
        /// example, caption "Gain" gives "Gain61850Signal1".
        /// </summary>
        public string IEC61850Name
        {
            get { return _caption + "61850Signal1"; }
        }

        public double MaximumValue
        {
            get { return _maxValue; }
        }

        public double MinimumValue
        {
            get { return _minValue; }
        }

        public string NativeName
        {
            get { return _nativeName; }
        }

        /// <summary>
        /// Fixed for every instance, as are PassWordProtected, SpaAddress, UnitConversion and
        /// ParameterMultiplier below.
        /// </summary>
        public PresentationFormat NativeReperesentation
        {
            get { return PresentationFormat.Decimal; }
        }

        /// <summary>
        /// Only the Parameter setter fills this. MakeParameterSubscription and both change handlers
        /// call through it, so they rely on the setter having run first.
        /// </summary>
        private IParameterDataServer _parameterDataServer = null;
        public IParameter Parameter
        {
            get { return _parameter; }
            // Runs on every assignment, in this order: link to the data server and data helper,
            // hook the network handler for edited parameters, load the controlling-parameter XML
            // once, subscribe to the controllers and evaluate visibility. Any exception is logged
            // and shown as a warning instead of reaching the caller.
            set
            {
                _parameter = value;
                string fbTypeId = string.Empty;
                // GetParentIEDNso returns null when it meets a substation, a null parent or an
                // exception. The lookups below then fail inside the try.
                IPCMNavigatorStructureObject selectedObjectIedNso = GetParentIEDNso(_parameter.Owner);
                try
                {
                    _parameterDataServer = _parameter.ParameterDataServer;

                    DataHelper dataHelperObj = null;
                    // The data helper is cached in the object type's hashtable under the project
                    // root GUID and the IED GUID joined by "$", e.g. g1 and g2 give "g1$g2". A
                    // missing entry is built by CommonHelper. iParameter_parameterChanged uses the
                    // same key.
                    dataHelperObj = (DataHelper)((System.Collections.Hashtable)((ICPObjectType)selectedObjectIedNso.PCMObjectType).GetDataObjectList())[
                      selectedObjectIedNso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + selectedObjectIedNso.Dso.GuidValue.ToString()];

                    if (dataHelperObj == null)
                    {
                        CommonHelper commonHelperObj = new CommonHelper();
                        dataHelperObj = commonHelperObj.InitializeDataHelper(selectedObjectIedNso);
                    }

                    bool isEditedParameter = false;
                    // Detection goes by the runtime type implementing an interface named
                    // IEditedParameter. Parameter already returns the newly assigned value here.
                    if (Parameter.GetType().GetInterface("IEditedParameter") != null)
                    {
                        isEditedParameter = true;
                    }

                    if (isEditedParameter)
                    {
                        // The stored parameter with the same native name gets the network-address
                        // handler. It is recorded once per native name, in the ECT dictionary or
                        // the SNTP dictionary depending on the constructor flag;
                        // UnsubscribeEventHandlers later reads these entries.
                        IParameter tmpParam = _parameterDataServer.GetParameter(_parameter.Owner, _nativeName);
                        // Removing the handler before adding it keeps exactly one handler on the
                        // stored parameter when Parameter is assigned repeatedly.
                        tmpParam.parameterChanged -= iParameter_parameterChanged;
                        tmpParam.parameterChanged += iParameter_parameterChanged;
                        if (!_isECTSCLParameter)
                        {
                            if (!_sntpParamDictionary.ContainsKey(_nativeName))
                            {
                                _sntpParamDictionary.Add(_nativeName, tmpParam);
                            }
                        }
                        if (_isECTSCLParameter)
                        {
                            if (!_ectParamDictionary.ContainsKey(_nativeName))
                            {
                                _ectParamDictionary.Add(_nativeName, tmpParam);
                            }
                        }
                    }
                    bool editedParameterType = false;
                    int controllingParameterSize = 0;
                    // After the loop below, this holds the last generated controller name, which
                    // is passed to the first visibility evaluation.
                    string tmpNativeName = _nativeName;
                    string blockName = string.Empty;
                    bool isSGParam = false;

                    // The block lookup and XML load run at most once per instance. The flag is set
                    // only after GetControllingParametersXml returns, so a failure earlier in this
                    // block is retried on the next assignment.
                    if (!isDepParamsLoaded)
                    {
                        // The test order decides ties: a name containing both "Setting" and
                        // "Parameter" counts as "Setting". If no word matches, type keeps its
                        // earlier value.
                        if (_nativeName.Contains("Setting"))
                        {
                            type = "Setting";
                        }
                        else if (_nativeName.Contains("Parameter"))
                        {
                            type = "Parameter";
                        }
                        else if (_nativeName.Contains("UsrDefName"))
                        {
                            type = "UsrDefName";
                        }


                        // A plain substring test. The Regex removal of _SG_ further down is
                        // stricter.
                        if (_nativeName.Contains("_SG_"))
                        {
                            isSGParam = true;
                        }

                        // When the helper has no type data for the owner's GUID, the broker is
                        // asked to build it before the block-name tables are read.
                        if (!dataHelperObj.ParameterTypeData.Contains(_parameter.Owner.GuidValue))
                        {
                            IPCMParameterTypeDataBroker pstBroker = (IPCMParameterTypeDataBroker)selectedObjectIedNso.PCMObjectType;
                            pstBroker.GetParameters(_parameter.Owner);

                        }

                        // A hardware-module owner always takes the hardware branch, even for an
                        // _SG_ name. Other owners use the setting-group or non-setting-group block
                        // table. blockName is kept to tell controllers in the same block from
                        // others.
                        if (isSGParam && _parameter.Owner.PCMObjectType.Type != DataStructureObjectType.HwModule)
                        {

                            blockName = (string)dataHelperObj.GetBlockNameForParameter[_nativeName];
                            fbTypeId = ((FunctionBlock)dataHelperObj.LookUpFunctionBlockTypeFromTypeData(blockName)).TypeObjectId.ToString();
                        }
                        else if (_parameter.Owner.PCMObjectType.Type == DataStructureObjectType.HwModule)
                        {
                            blockName = (string)dataHelperObj.GetHwModuleNameForParameter[_nativeName];
                            fbTypeId = ((HardwareModule)dataHelperObj.LookUpHardwareBlockTypeFromTypeData(blockName)).TypeObjectId.ToString();
                        }
                        else
                        {
                            blockName = (string)dataHelperObj.GetNonSGFunctionBlockNameForParameter[_nativeName];
                            fbTypeId = ((FunctionBlock)dataHelperObj.LookUpFunctionBlockTypeFromTypeData(blockName)).TypeObjectId.ToString();
                        }


                        // Loads the controlling-parameter description for this block type, this
                        // parameter's type id and the type word chosen above. A null result skips
                        // all subscription and visibility work.
                        depParamNode = ((ICPObjectType)selectedObjectIedNso.PCMObjectType).GetControllingParametersXml(selectedObjectIedNso, fbTypeId, _typeId.ToString(), type);
                        isDepParamsLoaded = true;
                    }

                    if (null != depParamNode)
                    {
                        // cntrParamDict belongs to this instance. This branch runs while nothing
                        // has been stored for it, and the else branch runs on later assignments.
                        if (cntrParamDict.Count == 0)
                        {//When the PST is opened for the first time following will be executed
                            // Each child of a ValueChangeParams element describes one controller
                            // through its FBName, AttribOID and CntrParamId attributes, and its
                            // element name gives the controller's kind.
                            XmlNodeList xmlValueChangeList = depParamNode.SelectNodes(@".//ControllingParams//ValueChangeParams");
                            // One list serves all ValueChangeParams elements. It is stored under
                            // the caption after the first element, and later elements keep
                            // appending to the same object.
                            List<string> ltRelatedParameters = new List<string>();
                            if (xmlValueChangeList.Count != 0)
                            {
                                foreach (XmlNode node in xmlValueChangeList)
                                {
                                    XmlNodeList childNodes = node.ChildNodes;

                                    foreach (XmlNode childNode in childNodes)
                                    {
                                        tmpNativeName = _nativeName;
                                        // spNativeName[1] is the second dot-separated part of this
                                        // native name. The hardware branch compares it with, and
                                        // replaces it by, the controller block's OID.
                                        string[] spNativeName = _nativeName.Split('.');
                                        string attribOID = childNode.Attributes["AttribOID"].Value;
                                        
                                        //Comparing the FB Name with CntrParam and Generating a native name accordingly
                                        if (childNode.Attributes["FBName"].Value.Equals(blockName, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // For a controller in the same block, every occurrence
                                            // of this parameter's attribute OID is replaced by the
                                            // child's AttribOID. For example, "F.B.A1" with
                                            // _paramAttribOID "A1" and AttribOID "A7" gives
                                            // "F.B.A7".
                                            tmpNativeName = tmpNativeName.Replace(_paramAttribOID, attribOID);
                                        }
                                        else if (_parameter.Owner.PCMObjectType.Type == DataStructureObjectType.HwModule)
                                        {
                                            // For a hardware-module owner, the controller's block
                                            // is mapped to an OID through the helper's table. If
                                            // that OID differs from the second name part, every
                                            // occurrence of that part is swapped too. For example,
                                            // "H.F1.X.A1" with mapped "F2" becomes "H.F2.X.A1"
                                            // before the attribute swap.
                                            string hwParentFuncOid = dataHelperObj.GetHwAssFuncBlockAndFuncOIDs[childNode.Attributes["FBName"].Value].ToString();
                                            if (!hwParentFuncOid.Equals(spNativeName[1], StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                tmpNativeName = tmpNativeName.Replace(spNativeName[1], hwParentFuncOid);
                                            }
                                            tmpNativeName = tmpNativeName.Replace(_paramAttribOID, attribOID);
                                        }
                                        else
                                        {
                                            // Caught by the setter's catch, which logs it and
                                            // shows the warning. That catch removes subscriptions
                                            // made so far only when no list has yet been stored
                                            // under this caption.
                                            throw new Exception("Parameter Dependency Across Function Blocks Is Not Supported");
                                        }

                                        #region Replacing Param Types

                                        // CSettingGroup only turns UsrDefName into Setting.
                                        // CSetting and CParameter first strip a setting-group
                                        // marker and then rewrite the kind word to Setting or
                                        // Parameter.
                                        if (childNode.LocalName.Equals("CSettingGroup", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            if (tmpNativeName.Contains("UsrDefName"))
                                            {
                                                tmpNativeName = tmpNativeName.Replace("UsrDefName", "Setting");
                                            }

                                        }
                                        else if (childNode.LocalName.Equals("CSetting", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // Because '_' is a word character, \b needs a non-word
                                            // character or the string start just before the
                                            // underscore. "X._SG_2" loses "_SG_2", while "X_SG_2"
                                            // stays unchanged. Only one digit is matched.
                                            tmpNativeName = Regex.Replace(tmpNativeName, @"\b_SG_\d", "");
                                            if (tmpNativeName.Contains("Parameter"))
                                            {
                                                tmpNativeName = tmpNativeName.Replace("Parameter", "Setting");
                                            }
                                            if (tmpNativeName.Contains("UsrDefName"))
                                            {
                                                tmpNativeName = tmpNativeName.Replace("UsrDefName", "Setting");
                                            }

                                        }
                                        else if (childNode.LocalName.Equals("CParameter", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            tmpNativeName = Regex.Replace(tmpNativeName, @"\b_SG_\d", "");
                                            // This Replace is unconditional, unlike the
                                            // Contains-guarded calls in the CSetting branch.
                                            tmpNativeName = tmpNativeName.Replace("Setting", "Parameter");
                                            if (tmpNativeName.Contains("UsrDefName"))
                                            {
                                                tmpNativeName = tmpNativeName.Replace("UsrDefName", "Parameter");
                                            }
                                        }

                                        #endregion
                                        //Generating the List of Generated NativeNames ControllingParameters for each ValueChange Param
                                        ltRelatedParameters.Add(tmpNativeName + "$" + childNode.Attributes["CntrParamId"].Value);

                                        // Decides whether MakeParameterSubscription hooks
                                        // editedParameterChanged on an edited parameter or
                                        // parameterChanged on a stored one. Its return value is
                                        // ignored, so a controller that cannot be found stays in
                                        // the list without a subscription.
                                        editedParameterType = false;
                                        if (Parameter.GetType().GetInterface("IEditedParameter") != null) editedParameterType = true;
                                        MakeParameterSubscription(editedParameterType, tmpNativeName);

                                    }
                                    // Stored once per caption. Because the list object is shared,
                                    // controllers from later ValueChangeParams elements still
                                    // reach the stored entry.
                                    if (!cntrParamDict.ContainsKey(_caption))
                                    {
                                        cntrParamDict.Add(_caption, ltRelatedParameters);
                                    }

                                }
                                // The flag makes this first evaluation set
                                // IsParameterVisibleInFunction without raising typeDataChanged. A
                                // null newValue makes it read every controller's value from the
                                // data server.
                                _isPstStartUp = true;
                                editedParameter_editedParameterChanged(tmpNativeName, _parameter.Owner, null, null, null, null);
                            }
                            else
                            {
                                // This is the case where only Rule is Available and there is no CntrParams
                            }

                        }
                        else
                        {//When the Project is re-opened then data exist in the dictionary So one Single Pass will be sufficient
                            // Subscribes again from the stored "name$id" strings, using the part
                            // before "$" as the native name. The XML is not read again.
                            editedParameterType = false;
                            if (cntrParamDict.ContainsKey(_caption))
                            {
                                controllingParameterSize = cntrParamDict[_caption].Count;
                                if (Parameter.GetType().GetInterface("IEditedParameter") != null) editedParameterType = true;
                                for (int i = 0; i < controllingParameterSize; i++)
                                {
                                    MakeParameterSubscription(editedParameterType, cntrParamDict[_caption][i].Split('$')[0]);
                                }
                            }
                        }
                    }

                }//try Ends..
                catch (Exception exe)
                {
                    // Only a failure before the list was stored under the caption removes the
                    // subscriptions made so far; after that, existing subscriptions stay. The
                    // warning is localized message 900825 followed by the owner caption and this
                    // caption.
                    if (!cntrParamDict.ContainsKey(_caption))
                    {
                        DetachControllingParameters();
                    }
                    Log.Write(exe.Message, SeverityLevel.Critical, _parameter.Owner.Caption);
                    new PCMToolMessage(_langSupport.GetMessages("900825", _langSupport.GetCurrentCulture(selectedObjectIedNso)) + " " + _parameter.Owner.Caption + ": " + _caption, DRAVEVIO.PCM.Utility.Logging.Category.Warning);
                }
            }
        }

        public ParameterType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Fiven the properties Caption and NativeName are equal for all CParameterTypeData
        /// objects that refer to the same parameter this object is also sent as the specifier
        /// to allow detailed interpretation of changes.
        /// </summary>
        /// 
        public event TypeDataEventHandler typeDataChanged;
        public void OnTypeDataChanged(IParameterTypeData iParameterTypeData, string changeCausedBy)
        {
            if (typeDataChanged != null)
                throw new NotImplementedException();
        }


        public string Unit
        {
            get { return _unit; }
        }

        public int DisplayOrder
        {
            get { return _displayOrder; }
        }

        /// <summary>
        /// An active setting-group parameter returns the first N entries of the value list, where N
        /// is the current value of the setting-group count parameter. For example, six entries and
        /// a value of 4 give the first four. Other parameters get a fresh copy of the whole list.
        /// </summary>
        public virtual ListElement[] ValueChoice
        {
            get
            {
                if (_isActiveSetGroupParam)
                {
                    int noOfSG;
                    IPCMNavigatorStructureObject nsoIed = null;
                    string caption = string.Empty;
                    SettingGroupTypeData settingGroupControlData = null;
                    ListElement[] listElement = null;
                    try
                    {
                        nsoIed = this.GetIedNso(_parameter.Owner);
                        caption = nsoIed.Caption;
                        // The name of the count parameter is resolved through SettingGroupTypeData
                        // only while the cached name is empty. Later reads reuse it and only fetch
                        // the current value.
                        if (string.IsNullOrEmpty(this._noOfSetGroupParameter))
                        {
                            settingGroupControlData = new SettingGroupTypeData(nsoIed);
                            _noOfSetGroupParameter = settingGroupControlData.GetSettingGroupControlTypeDescriptor(nsoIed).NumberOfSettingGroupParameter;
                        }
                        this._pds = nsoIed.Kernel.GetServiceTool("ParameterDataServer") as IParameterDataServer;
                        IEditedParameter edSgControl = this._pds.GetEditedParameter(nsoIed, this._noOfSetGroupParameter, true);
                        noOfSG = Convert.ToInt32(edSgControl.GetValue());
                        listElement = new ListElement[noOfSG];
                        for (int i = 0; i < noOfSG; i++)
                        {
                            listElement[i] = this._valueList[i];
                        }
                    }
                    catch (Exception ee)
                    {
                        // Failures are logged and shown but not thrown. The result is null when
                        // the failure comes before the array is allocated. If the list has fewer
                        // than N entries, the array comes back with its remaining slots null.
                        Log.Write(ee, SeverityLevel.Critical, _caption);
                        new PCMToolMessage(ee.Message, DRAVEVIO.PCM.Utility.Logging.Category.Failure, "", caption);
                    }
                    return listElement;
                }




                return _valueList.ToArray();

            }
        }

        public string ParamPrefixOid
        {
            get { return _paramPrefixOid; }
        }

        public bool IsAdvanced
        {
            get { return _isAdvanced; }
        }

        public ParameterFunction Category
        {
            get { return _category; }
        }

        public string OnlineHelpReference
        {
            get { throw new NotImplementedException(); }
        }

        public bool PassWordProtected
        {
            get { return false; }
        }

        public double Step
        {
            get { return _step; }
        }

        public string OwnerSettingGroup
        {
            get { return _ownerSettingGroup; }
        }

        public string SpaAddress
        {
            get { return null; }
        }

        public UnitConversionType UnitConversion
        {
            get { return UnitConversionType.Automatic; }
        }


        /// <summary>
        /// Reports the isLocked constructor argument.
        /// </summary>
        public bool Lockable
        {
            get { return _isLocked; }
        }


        public ParameterMultiplier ParameterMultiplier
        {
            get { return ParameterMultiplier.None; }
        }


        public Guid TypeId
        {
            get { return _typeId; }
        }

        /// <summary>
        /// Plain display-order comparison, used by List.Sort without a comparer and as the
        /// tie-break in the nested comparer. A null argument throws when its field is read.
        /// </summary>
        public int CompareTo(CPParameterTypeData parameterTypeDataObject)
        {
            return this._displayOrder.CompareTo(parameterTypeDataObject._displayOrder);

        }

        /// <summary>
        /// Compares by display order or by the setting group part of the native name
        /// </summary>
        /// <param name="paramTypeDataObject"></param>
        /// <param name="comparisonMethod"></param>
        /// <returns></returns>
        public int CompareTo(CPParameterTypeData paramTypeDataObject, CPParameterTypeDataCompare.ComparisonType comparisonMethod)
        {
            // SettingGroup compares the fourth '*'-separated part of both native names, but only
            // when this name has exactly four parts with a non-empty fourth. Otherwise the pair
            // counts as equal, and the comparer then falls back to display order. Values outside
            // the enum also use display order.
            switch (comparisonMethod)
            {
                case CPParameterTypeDataCompare.ComparisonType.DisplayOrder:
                    return this._displayOrder.CompareTo(paramTypeDataObject._displayOrder);

                case CPParameterTypeDataCompare.ComparisonType.SettingGroup:
                    if (_nativeName.Split('*').Length == 4 && _nativeName.Split('*')[3] != string.Empty)
                    {
                        // A culture-sensitive string comparison, so "2" after "1" is positive but
                        // "10" sorts before "9". The other name must have at least four parts, or
                        // the indexer throws.
                        return _nativeName.Split('*')[3].CompareTo(paramTypeDataObject._nativeName.Split('*')[3]);
                    }
                    return 0;
            }
            return this._displayOrder.CompareTo(paramTypeDataObject._displayOrder);
        }




        /// <summary>
        /// Holds the last result of the visibility rule. It stays true until a rule evaluates to
        /// false, and for parameters without controlling XML it never changes.
        /// </summary>
        public bool IsParameterVisibleInFunction
        {
            get { return _isParameterVisibleInFunction; }
        }

        #region comparison to sort the data based on display order,setting group, access
        /// <summary>
        /// Selects The Type of Comparison Method
        /// </summary>
        public class CPParameterTypeDataCompare : IComparer<CPParameterTypeData>
        {


            /// <summary>
            /// SettingGroup has the implicit value 2. A new comparer's _comparisonType is 0, which
            /// is neither member, so CompareTo falls through to display order until
            /// ComparisonMethod is set.
            /// </summary>
            public enum ComparisonType
            {
                DisplayOrder = 1,
                SettingGroup


            }
            private ComparisonType _comparisonType;

            public ComparisonType ComparisonMethod
            {
                get { return this._comparisonType; }
                set { this._comparisonType = value; }
            }

            /// <summary>
            /// Client methods for comparison of cpParameterData Objects
            /// </summary>
            /// <param name="parameterTypeDataObject1"></param>
            /// <param name="parameterTypeDataObject2"></param>
            /// <returns></returns>
            public int Compare(CPParameterTypeData parameterTypeDataObject1, CPParameterTypeData parameterTypeDataObject2)
            {
                // Orders by the selected ComparisonMethod, and by display order where that finds
                // no difference, as List.Sort does not keep the order of equal items.
                int result = parameterTypeDataObject1.CompareTo(parameterTypeDataObject2, _comparisonType);
                return result != 0 ? result : parameterTypeDataObject1.CompareTo(parameterTypeDataObject2);
            }

        }

        #endregion
        #region     Prviate Helper Methods

        /// <summary>
        /// Gets The Iednso even if the Selected NSO is not IED
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        ///
        private IPCMNavigatorStructureObject GetIedNso(IPCMNavigatorStructureObject nso)
        {
            // Walks parents until the object type is Ied. Any exception during the walk returns
            // the starting object instead, so callers can get a non-IED node back. Unlike
            // GetParentIEDNso, it does not stop at IecDevice or Substation.
            IPCMNavigatorStructureObject iedNso = null;
            try
            {

                iedNso = nso;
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
        /// Set just before the first evaluation in the Parameter setter and cleared by that
        /// evaluation, so only that one call is silent.
        /// </summary>
        private bool _isPstStartUp = false;
        /// <summary>
        /// Serves as both the editedParameterChanged and parameterChanged handler. It rebuilds a
        /// map from CntrParamId to each controller's current value, evaluates the visibility rule
        /// on that map, and raises typeDataChanged with the changed native name when the result
        /// flips outside startup.
        /// </summary>
        private void editedParameter_editedParameterChanged(string nativeName, IPCMNavigatorStructureObject nso, object oldValue, object newValue, string userName, string computerName)
        {
            bool visibility = false;

            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The indexer throws if this caption has no stored controller list.
            int depParamSize = cntrParamDict[_caption].Count;
            for (int i = 0; i < depParamSize; i++)
            {
                // To check whether the change in value is due to undo or Redo. undo or redo operations will not have any newValue in path event args hence checking for empty or null.
                if (cntrParamDict[_caption][i].Contains(nativeName) && newValue != null)
                {
                    // Entries have the form "name$CntrParamId", and Contains is a substring test
                    // on the whole entry. For example, entry "A.B$5" with a change of "A.B" to 3
                    // gives dict["5"] = "3". Add throws if two entries carry the same CntrParamId.
                    dict.Add(cntrParamDict[_caption][i].Split('$')[1], newValue.ToString());
                }
                else
                {
                    IEditedParameter editedParameter = null;
                    try
                    {
                        // The edited value is preferred. If GetEditedParameter or GetValue throws,
                        // the stored parameter's value is used instead.
                        editedParameter = _parameterDataServer.GetEditedParameter(nso, cntrParamDict[_caption][i].Split('$')[0]);
                        dict.Add(cntrParamDict[_caption][i].Split('$')[1], editedParameter.GetValue().ToString());
                    }
                    catch
                    {
                        IParameter parameter = null;
                        parameter = _parameterDataServer.GetParameter(nso, cntrParamDict[_caption][i].Split('$')[0]);
                        dict.Add(cntrParamDict[_caption][i].Split('$')[1], parameter.GetValue().ToString());
                    }
                }
            }
            // Only the first VisibilityRule under Rules is evaluated, taken from the XML loaded
            // once by the Parameter setter.
            visibility = Evaluate(depParamNode.SelectSingleNode(@".//Rules//VisibilityRule"), dict);
            bool refreshUI = false;
            // At startup the field is set to the result without any notification. Afterwards a
            // notification goes out only when the value changes: true followed by a false result
            // raises the event, and a second false does not.
            if (_isPstStartUp)
            {
                if (visibility)
                {
                    if (!_isParameterVisibleInFunction)
                    {
                        _isParameterVisibleInFunction = true;
                    }
                }
                else
                {
                    if (_isParameterVisibleInFunction)
                    {
                        _isParameterVisibleInFunction = false;
                    }
                }
                _isPstStartUp = false;

            }
            else
            {
                if (visibility)
                {
                    if (!_isParameterVisibleInFunction)
                    {
                        _isParameterVisibleInFunction = true;
                        refreshUI = true;
                    }
                }
                else
                {
                    if (_isParameterVisibleInFunction)
                    {
                        _isParameterVisibleInFunction = false;
                        refreshUI = true;
                    }
                }
            }

            if (refreshUI)
            {
                if (typeDataChanged != null)
                {
                    typeDataChanged(this, nativeName);
                }
            }
        }

        /// <summary>
        /// To get the parent IED Nso of the parameter in the PST.
        /// </summary>
        /// <param name="selectedNso"></param>
        /// <returns></returns>
        private IPCMNavigatorStructureObject GetParentIEDNso(IPCMNavigatorStructureObject selectedNso)
        {
            // Climbs by data-structure type until it reaches an Ied or IecDevice, returning the
            // start itself if it already is one. It returns null when a parent is null or a
            // Substation, or on any exception.
            IPCMNavigatorStructureObject parentNso = selectedNso;
            try
            {
                while (parentNso.Dso.DataStructureObjectType != DataStructureObjectType.Ied &&
                    parentNso.Dso.DataStructureObjectType != DataStructureObjectType.IecDevice)
                {
                    parentNso = parentNso.GetParent();
                    if (parentNso == null || parentNso.Dso.DataStructureObjectType == DataStructureObjectType.Substation)
                    {
                        parentNso = null;
                        break;

                    }
                }
            }
            catch
            {
                parentNso = null;
            }


            return parentNso;
        }

        bool _isParameterVisibleInFunction = true;
        /// <summary>
        /// Filled by the Parameter setter for edited parameters when the ECT flag is false, and
        /// read by UnsubscribeEventHandlers.
        /// </summary>
        Dictionary<string, IParameter> _sntpParamDictionary = new Dictionary<string, IParameter>();
        bool _isSNTPPrimaryServer = false;
        bool _isSNTPSecondaryServer = false;
        /// <summary>
        /// Maps a caption to the objects whose change event carries the visibility handler, each an
        /// IEditedParameter or IParameter. DetachControllingParameters and UnsubscribeEventHandlers
        /// use it to remove exactly those subscriptions.
        /// </summary>
        Dictionary<string, List<object>> cntrPaDSParamObjectsDict = new Dictionary<string, List<object>>();

        /// <summary>
        /// Only the longest constructor sets this. It picks the ECT or SNTP dictionary in the
        /// Parameter setter.
        /// </summary>
        bool _isECTSCLParameter = false;
        /// <summary>
        /// Method to make subscription for the control parameters.
        /// </summary>
        /// <param name="editedParameterType"></param>
        /// <param name="tmpNativeName"></param>
        private bool MakeParameterSubscription(bool editedParameterType, string tmpNativeName)
        {
            // Looks the controller up on the owner first. If that throws, it searches the function
            // blocks under the parent IED. The object found gets the visibility handler and is
            // recorded under the caption. Returns false when neither lookup finds it. Each
            // successful call adds another handler, so the same name subscribed twice runs the
            // handler twice per change.
            bool isSubscribed = false;
            if (editedParameterType)
            {
                IEditedParameter tmpEdParameter = null;
                try
                {
                    tmpEdParameter = _parameterDataServer.GetEditedParameter(_parameter.Owner, tmpNativeName);
                }
                catch
                {
                    tmpEdParameter = GetDepencyEditedParameter(GetParentIEDNso(_parameter.Owner), tmpNativeName);
                }

                if (null != tmpEdParameter)
                {
                    tmpEdParameter.editedParameterChanged += editedParameter_editedParameterChanged;
                    if (!cntrPaDSParamObjectsDict.ContainsKey(_caption))
                    {
                        cntrPaDSParamObjectsDict.Add(_caption, new List<object>() { tmpEdParameter });
                    }
                    else
                    {
                        cntrPaDSParamObjectsDict[_caption].Add(tmpEdParameter);
                    }
                    isSubscribed = true;
                }
            }
            else
            {
                IParameter tmpEParameter = null;
                try
                {
                    tmpEParameter = _parameterDataServer.GetParameter(_parameter.Owner, tmpNativeName);
                }
                catch (Exception)
                {
                    tmpEParameter = GetDepencyParameter(GetParentIEDNso(_parameter.Owner), tmpNativeName);
                }
                if (null != tmpEParameter)
                {
                    tmpEParameter.parameterChanged += editedParameter_editedParameterChanged;
                    if (!cntrPaDSParamObjectsDict.ContainsKey(_caption))
                    {
                        cntrPaDSParamObjectsDict.Add(_caption, new List<object>() { tmpEParameter });
                    }
                    else
                    {
                        cntrPaDSParamObjectsDict[_caption].Add(tmpEParameter);
                    }
                    isSubscribed = true;
                }
            }
            return isSubscribed;
        }

        /// <summary>
        /// Removes the visibility handler from every recorded object of every caption, testing
        /// IEditedParameter before IParameter, and then empties the record so later calls find
        /// nothing to remove.
        /// </summary>
        private void DetachControllingParameters()
        {
            foreach (var paramObjects in cntrPaDSParamObjectsDict.Values)
            {
                foreach (var item in paramObjects)
                {
                    if (item is IEditedParameter)
                    {
                        ((IEditedParameter)item).editedParameterChanged -= editedParameter_editedParameterChanged;
                    }
                    else if (item is IParameter)
                    {
                        ((IParameter)item).parameterChanged -= editedParameter_editedParameterChanged;
                    }
                }
            }
            cntrPaDSParamObjectsDict.Clear();
        }

        /// <summary>
        /// Depth-first search for an edited parameter. A FunctionBlock node is queried directly and
        /// yields null if the query throws. Any other node has its children searched in turn, and
        /// the first hit is returned.
        /// </summary>
        private IEditedParameter GetDepencyEditedParameter(IPCMNavigatorStructureObject funcNso, string paramName)
        {
            IEditedParameter depenentParameter = null;
            if (funcNso.Dso.DataStructureObjectType == DataStructureObjectType.FunctionBlock)
            {

                try
                {
                    depenentParameter = _parameterDataServer.GetEditedParameter(funcNso, paramName);
                    return depenentParameter;
                }
                catch
                {
                }
            }
            else
            {
                foreach (IPCMNavigatorStructureObject childNso in funcNso.GetAllNodesOnObject())
                {
                    depenentParameter = GetDepencyEditedParameter(childNso, paramName);
                    if (depenentParameter != null)
                    {
                        return depenentParameter;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the edited variant, the given node is never queried itself. FunctionBlock
        /// children are queried directly, a failing query moves on to the next child, and other
        /// children are searched recursively. The first hit wins.
        /// </summary>
        private IParameter GetDepencyParameter(IPCMNavigatorStructureObject funcNso, string paramName)
        {
            IParameter depenentParameter = null;
            foreach (IPCMNavigatorStructureObject childNso in funcNso.GetAllNodesOnObject())
            {
                if (childNso.Dso.DataStructureObjectType == DataStructureObjectType.FunctionBlock)
                {
                    try
                    {
                        depenentParameter = _parameterDataServer.GetParameter(childNso, paramName);
                        return depenentParameter;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    depenentParameter = GetDepencyParameter(childNso, paramName);
                    if (depenentParameter != null)
                    {
                        return depenentParameter;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Maps a caption to a list of "controllerNativeName$CntrParamId" strings built by the
        /// Parameter setter. Users split each entry on '$' again.
        /// </summary>
        Dictionary<string, List<string>> cntrParamDict = new Dictionary<string, List<string>>();
        /// <summary>
        /// Handler on the stored parameter that copies network values into SCL data. Exceptions are
        /// logged and rethrown to whoever raised the change event.
        /// </summary>
        private void iParameter_parameterChanged(string nativeName, IPCMNavigatorStructureObject nso, object oldValue, object newValue, string userName, string computerName)
        {
            string fbTypeId = string.Empty;
            try
            {
                string[] spNativeName = nativeName.Split('.');
                IPCMSCLDataServer sclDataServer = nso.Kernel.GetServiceTool("SCLDataServer") as IPCMSCLDataServer;

                // Acts only when the changed native name's second dot-separated part is exactly
                // "ETHCFG", compared ordinally and case-sensitively. A name without a dot throws
                // the index exception into the catch.
                if (spNativeName[1].Equals("ETHCFG"))
                {
                    IPCMNavigatorStructureObject selectedObjectIedNso = GetIedNso(nso);
                    IParameterDataServer dataServer = selectedObjectIedNso.Kernel.GetServiceTool("ParameterDataServer") as IParameterDataServer;

                    CommonHelper commonHelperObj = new CommonHelper();
                    IPCMConfigurationDataServer cds = selectedObjectIedNso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

                    SCLDatabase databaseType = commonHelperObj.GetPCMSCLDataBase(selectedObjectIedNso);
                    DataHelper dataHelperObj = (DataHelper)((System.Collections.Hashtable)((ICPObjectType)selectedObjectIedNso.PCMObjectType).
                        GetDataObjectList())[selectedObjectIedNso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + selectedObjectIedNso.Dso.GuidValue.ToString()];
                    if (dataHelperObj == null)
                    {
                        dataHelperObj = commonHelperObj.InitializeDataHelper(selectedObjectIedNso);
                    }
                    // While the helper reports an SCL-to-parameter-data sync in progress, the
                    // handler returns without touching SCL data.
                    if (dataHelperObj.IsSCLDSToPADSSyncInProgress)
                    {
                        return;
                    }

                    string parameterType = string.Empty;
                    string containerType = string.Empty;
                    string sharedDataFirstParameterTypeId = string.Empty;
                    string fbTypeID = string.Empty;


                    IFunctionBlock functionBlock = cds.LookupCDSObject(selectedObjectIedNso, nso.GuidValue) as IFunctionBlock;
                    if (functionBlock != null)
                    {
                        fbTypeID = ((ICDSTypeDescriptor)functionBlock.GetTypeDescriptor()).TypeObjectId.ToString();
                    }
                    // The P-element type comes from this object's own parameter caption, not from
                    // the changed name. IPAddress maps to "IP", IPMask to "IP-SUBNET" and
                    // GWAddress to "IP-GATEWAY"; other captions write nothing. The IED is matched
                    // in SCL by its SCLTechnicalKey property value.
                    IParameter parameter = _parameterDataServer.GetParameter(_parameter.Owner, _nativeName);

                    switch (parameter.TypeData.Caption)
                    {
                        case "IPAddress":
                            SetPElementValueinSCL(sclDataServer, selectedObjectIedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString(),
                                    databaseType, "IP", newValue.ToString(), _apName);
                            break;
                        case "IPMask":
                            SetPElementValueinSCL(sclDataServer, selectedObjectIedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString(),
                                databaseType, "IP-SUBNET", newValue.ToString(), _apName);
                            break;
                        case "GWAddress":
                            SetPElementValueinSCL(sclDataServer, selectedObjectIedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString(),
                                databaseType, "IP-GATEWAY", newValue.ToString(), _apName);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Failed to set value of connected accesspoint P-element in project SCL-data due to:" + ex.Message, SeverityLevel.Critical, nso.Caption);
                throw ex;
            }
        }
        ///<summary>
        ///To get the Communication Parameter
        ///</summary>
        ///<param name="accessPoint">Connected AccessPoint</param>
        ///<param name="type"></param>
        private IPCMSCLCommunicationParameter GetCommunicationParamater(IPCMSCLConnectedAccessPoint accessPoint, string type)
        {
            // Returns the first communication parameter whose Type equals the given type, compared
            // ordinally and case-sensitively. Returns null when the access point or its list is
            // null or nothing matches.
            if (!ReferenceEquals(accessPoint, null))
            {
                if (null != accessPoint.CommunicationParameters)
                {
                    foreach (IPCMSCLCommunicationParameter commParam in accessPoint.CommunicationParameters)
                    {
                        if (commParam.Type.Equals(type))
                        {
                            return commParam;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// To update the communication parameter value for the given type
        /// </summary>
        /// <param name="accessPoint"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        private void UpdateCommunicationParameter(IPCMSCLConnectedAccessPoint accessPoint, string type, string value)
        {
            // Sets only an existing entry. A missing type is neither added nor reported to the
            // caller.
            if (!ReferenceEquals(accessPoint, null))
            {
                IPCMSCLCommunicationParameter commParam = GetCommunicationParamater(accessPoint, type);
                if (!ReferenceEquals(commParam, null))
                {
                    commParam.Value = value;
                }
            }
        }


        public string Name
        {
            get { return _name; }
        }


        private bool SetPElementValueinSCL(IPCMSCLDataServer sclDataSerever, string iedName, SCLDatabase sclDataBaseType, string pelementType, string newValue, string apName = "")
        {
            // Only access points of the given IED are updated, matched case-insensitively. With a
            // non-empty apName the access point must also have that name.
            bool isValueSet = false;
            try
            {
                // The first matching access point across all subnetworks is updated, and the whole
                // section is then stored. The method returns false when the section is null or
                // nothing matches. The section is stored even when the access point lacks that
                // P-element type, because UpdateCommunicationParameter reports nothing back.
                IPCMSCLCommunicationSection sclCommunicationSection = ((IPCMSCLObjects_Communication)sclDataSerever).GetCommunicationSection(sclDataBaseType);
                if (!ReferenceEquals(sclCommunicationSection, null))
                {

                    foreach (IPCMSCLCommunicationSubNetwork subNetwork in sclCommunicationSection.SubNetworks)
                    {
                        foreach (IPCMSCLConnectedAccessPoint connectedAP in subNetwork.ConnectedAPs)
                        {
                            if (String.IsNullOrEmpty(apName) || connectedAP.APName.Equals(apName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (connectedAP.IEDName.Equals(iedName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    UpdateCommunicationParameter(connectedAP, pelementType, newValue);
                                    ((IPCMSCLObjects_Communication)sclDataSerever).StoreCommunicationSection(sclDataBaseType);
                                    isValueSet = true;
                                    Log.Write("P-element :" + pelementType + " is updated successfully in SCLDS ", SeverityLevel.Trace);
                                    break;
                                }
                            }
                        }
                        // Also leaves the subnetwork loop, so at most one access point changes.
                        if (isValueSet)
                        {
                            break;
                        }
                    }
                }
                return isValueSet;
            }
            catch (Exception ex)
            {
                Log.Write(" Failed to update P-element :" + pelementType + " in SCLDS due to " + ex.Message, SeverityLevel.Critical);
                throw ex;
            }
        }
        /// <summary>
        /// Rewrites the bus of the IED's access point whose current bus uses portA (single port) or
        /// portA and portB (redundant), matching on trimmed, case-insensitive port names. NONE
        /// writes a single-port bus on portA, and any other redProt writes a redundant bus on both
        /// ports. Returns true once stored.
        /// </summary>
        private bool SetRedCommunication(IPCMNavigatorStructureObject iedNso, IPCMSCLDataServer sclDataSerever, SCLDatabase sclDataBaseType, string iedName, string apName, string portA, string portB, PCMSCLRedProtEnum redProt)
        {
            try
            {
                bool isValueSet = false;
                bool connectivityFound = false;
                CommonHelper commonHelperObj = new CommonHelper();


                #region Check_Ed1

                // The protocol edition is read in priority order: the SCLMigration property, then
                // CW_SelectedProtocolEdition, then the helper. A property holding any other value
                // falls through to the next check. If the helper reports neither edition, the flag
                // stays false.
                bool edition1Portocol = false;
                if (iedNso.Dso.HasProperty("SCLMigration") && iedNso.Dso.GetPropertyValue("SCLMigration").ToString().Equals("Ed1", StringComparison.InvariantCultureIgnoreCase))
                {
                    edition1Portocol = true;
                }
                else if (iedNso.Dso.HasProperty("SCLMigration") && iedNso.Dso.GetPropertyValue("SCLMigration").ToString().Equals("Ed2", StringComparison.InvariantCultureIgnoreCase))
                {
                    edition1Portocol = false;
                }
                else if (iedNso.Dso.HasProperty("CW_SelectedProtocolEdition") && iedNso.Dso.GetPropertyValue("CW_SelectedProtocolEdition").ToString().Equals("Ed1", StringComparison.InvariantCultureIgnoreCase))
                {
                    edition1Portocol = true;
                }
                else if (iedNso.Dso.HasProperty("CW_SelectedProtocolEdition") && iedNso.Dso.GetPropertyValue("CW_SelectedProtocolEdition").ToString().Equals("Ed2", StringComparison.InvariantCultureIgnoreCase))
                {
                    edition1Portocol = false;
                }
                else
                {
                    bool isEd1, isEd2;
                    commonHelperObj.GetPCMSCLProtocolEdition(iedNso, out isEd1, out isEd2);
                    if (isEd1)
                    {
                        edition1Portocol = true;
                    }
                    else if (isEd2)
                    {
                        edition1Portocol = false;
                    }
                }
                // An edition-1 IED with a redundant protocol returns true without touching SCL
                // data.
                if (edition1Portocol == true && !(redProt.Equals(PCMSCLRedProtEnum.NONE)))
                {
                    //edition1 doesn't support RSTP and PRP
                    Log.Write("SCL to PADS synchronization is not done due to Ed1 IED does not support redundant communication", SeverityLevel.Trace);
                    return true;
                }
                #endregion


                IPCMSCLCommunicationSection sclCommunicationSection = ((IPCMSCLObjects_Communication)sclDataSerever).GetCommunicationSection(sclDataBaseType);
                if (!ReferenceEquals(sclCommunicationSection, null))
                {

                    foreach (IPCMSCLCommunicationSubNetwork subNetwork in sclCommunicationSection.SubNetworks)
                    {
                        foreach (IPCMSCLConnectedAccessPoint connectedAP in subNetwork.ConnectedAPs)
                        {
                            if (connectedAP.IEDName.Equals(iedName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                IPCMSCLSinglePortConnectionBus singlePort = connectedAP.ConnBus as IPCMSCLSinglePortConnectionBus;
                                IPCMSCLRedundantConnectionBus redPort = connectedAP.ConnBus as IPCMSCLRedundantConnectionBus;

                                if (!ReferenceEquals(singlePort, null) && singlePort.CommunicationPort.Name.Trim().Equals(portA, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    //Found the access point with single port and it is the same with SCLDataBase (with iedName and portName).
                                    connectivityFound = true;
                                }
                                else if (!ReferenceEquals(redPort, null) && redPort.CommunicationPortA.Name.Trim().Equals(portA, StringComparison.InvariantCultureIgnoreCase) && redPort.CommunicationPortB.Name.Trim().Equals(portB, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    //Found the access point with redundant port and it is the same with SCLDataBase (with iedName and portName). 

                                    connectivityFound = true;

                                }
                                else
                                {
                                    continue;
                                }

                                if (connectivityFound)
                                {
                                    // The old bus is removed before the new one is set. If the
                                    // store below fails, this in-memory change remains.
                                    connectedAP.RemoveConnectionBus();
                                    if (redProt.Equals(PCMSCLRedProtEnum.NONE))
                                    {
                                        connectedAP.SetSinglePortConnectionBus(portA);
                                    }
                                    else
                                    {
                                        connectedAP.SetRedundantConnectionBus(portA, portB, redProt);
                                    }
                                    try
                                    {
                                        ((IPCMSCLObjects_Communication)sclDataSerever).StoreCommunicationSection(sclDataBaseType);
                                        Log.Write("SCL RedCommunication parameters values are updated successfully in PaDS", SeverityLevel.Trace);
                                        isValueSet = true;
                                    }
                                    catch (SCLDataStoreOngoingException ex)
                                    {
                                        // A store already in progress is only logged. isValueSet
                                        // stays false, the inner loop ends, and the search
                                        // continues in the next subnetwork.
                                        Log.Write(ex.Message + ": MethodName:" + ex.MethodName + ": TargetDataBase: " + ex.TargetDataBase,SeverityLevel.Critical);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Write(ex.Message, SeverityLevel.Critical);
                                        throw ex;
                                    }
                                    break;
                                }
                            }
                        }
                        if (isValueSet)
                        {
                            break;
                        }
                    }
                }
                return isValueSet;
            }
            catch (Exception ex)
            {
                Log.Write("Failed to set SCL RedCommunication parameter values in PADS due to " + ex.Message, SeverityLevel.Critical);
                throw ex;
            }
        }
        /// <summary>
        /// Uses the same access-point and port matching as SetRedCommunication, but only writes the
        /// description and stores the section. It returns true once stored.
        /// </summary>
        private bool SetConnectedAPDescription(IPCMSCLDataServer sclDataSerever, SCLDatabase sclDataBaseType, string iedName, string apName, string apDescription, string portA, string portB)
        {
            try
            {
                bool isValueSet = false;
                bool connectivityFound = false;
                IPCMSCLCommunicationSection sclCommunicationSection = ((IPCMSCLObjects_Communication)sclDataSerever).GetCommunicationSection(sclDataBaseType);
                if (!ReferenceEquals(sclCommunicationSection, null))
                {

                    foreach (IPCMSCLCommunicationSubNetwork subNetwork in sclCommunicationSection.SubNetworks)
                    {
                        foreach (IPCMSCLConnectedAccessPoint connectedAP in subNetwork.ConnectedAPs)
                        {
                            if (connectedAP.IEDName.Equals(iedName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                IPCMSCLSinglePortConnectionBus singlePort = connectedAP.ConnBus as IPCMSCLSinglePortConnectionBus;
                                IPCMSCLRedundantConnectionBus redPort = connectedAP.ConnBus as IPCMSCLRedundantConnectionBus;

                                if (!ReferenceEquals(singlePort, null) && singlePort.CommunicationPort.Name.Trim().Equals(portA, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    //Found the access point with single port and it is the same with SCLDataBase (with iedName and portName).
                                    connectivityFound = true;
                                }
                                else if (!ReferenceEquals(redPort, null) && redPort.CommunicationPortA.Name.Trim().Equals(portA, StringComparison.InvariantCultureIgnoreCase) && redPort.CommunicationPortB.Name.Trim().Equals(portB, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    //Found the access point with redundant port and it is the same with SCLDataBase (with iedName and portName). 

                                    connectivityFound = true;

                                }
                                else
                                {
                                    continue;
                                }

                                if (connectivityFound)
                                {
                                    connectedAP.Description = apDescription;
                                    try
                                    {
                                        ((IPCMSCLObjects_Communication)sclDataSerever).StoreCommunicationSection(sclDataBaseType);
                                        isValueSet = true;
                                        Log.Write("ConnectedAP description values was set successfully in PaDS", SeverityLevel.Trace);
                                    }
                                    catch (SCLDataStoreOngoingException ex)
                                    {
                                        Log.Write(ex.Message + ": MethodName:" + ex.MethodName + ": TargetDataBase: " + ex.TargetDataBase, SeverityLevel.Critical);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Write(ex.Message, SeverityLevel.Critical);
                                        throw ex;
                                    }
                                    break;
                                }
                            }
                            if (isValueSet)
                            {
                                break;
                            }
                        }
                    }
                }
                return isValueSet;
            }
            catch (Exception ex)
            {
                Log.Write("Failed to set ConnectedAP description value in PADS due to " + ex.Message, SeverityLevel.Critical);
                throw ex;
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="functionNso"></param>
        /// <param name="pads"></param>
        /// <param name="dataHelperObj"></param>
        /// <param name="fbTypeId"></param>
        /// <param name="sclSemanticName"></param>
        /// <returns></returns>
        private string GetParameterValue(IPCMNavigatorStructureObject functionNso, IParameterDataServer pads, DataHelper dataHelperObj,
            string fbTypeId, string sclSemanticName, Dictionary<int, PCMSCLRedProtEnum> redProtDict = null)
        {
            // Maps an SCL semantic name to a parameter type id through the helper's table for the
            // block type. It then returns, as a string, the value of the function's edited
            // parameter with that type id, or empty when nothing matches. fbTypeId must parse as a
            // GUID, or new Guid throws and the exception is rethrown. With several matching pairs,
            // the last match sets the result.
            string value = string.Empty;
            string paramTypeId = string.Empty;

            try
            {
                //Start: Getting the data from project

                if (dataHelperObj.FBTypeIdAndAssociatedSCLParameterTypeIds.ContainsKey(new Guid(fbTypeId)))
                {
                    foreach (var paramtypeSclTypeId in dataHelperObj.FBTypeIdAndAssociatedSCLParameterTypeIds[new Guid(fbTypeId)])
                    {
                        if (paramtypeSclTypeId.Value.Equals(sclSemanticName))
                        {
                            paramTypeId = paramtypeSclTypeId.Key.ToString();
                            IEditedParameter[] functionNsoEditedParameters = pads.GetEditedParameters(functionNso);
                            foreach (IEditedParameter p in functionNsoEditedParameters)
                            {
                                if (((IParameterTypeData_v14)p.TypeData).TypeId.Equals(new Guid(paramTypeId)))
                                {
                                    if (p.TypeData.Type.Equals(ParameterType.Enum))
                                    {
                                        foreach (ListElement element in p.TypeData.ValueChoice)
                                        {
                                            if (element.Value.Equals((long)Int32.Parse(p.GetValue().ToString())))
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        value = p.GetValue().ToString();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return value;
                //End: Getting the data from project
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Cached by the first successful load in the Parameter setter: the type word sent to
        /// GetControllingParametersXml, the returned XML, and the flag that stops reloading.
        /// </summary>
        string type = string.Empty;
        XmlNode depParamNode = null;
        bool isDepParamsLoaded;


        /// <summary>
        /// Recursive evaluator for the visibility rule tree. A node whose name contains "comment"
        /// (XmlComment nodes are named "#comment") is replaced by its next sibling. VisibilityRule
        /// evaluates only its first child, Rule is a leaf, and AND and OR combine children. Any
        /// other name throws NotSupportedException to the caller.
        /// </summary>
        private bool Evaluate(XmlNode node, IDictionary<string, string> dict)
        {
            XmlNode newNode = node;

            if (node.Name.Contains("comment"))
                newNode = node.NextSibling;
            switch (newNode.Name)
            {
                case "VisibilityRule":
                    return Evaluate(newNode.FirstChild, dict);

                case "Rule":
                    return Condition(newNode, dict);

                case "AND":
                    return And(newNode, dict);

                case "OR":
                    return Or(newNode, dict);

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns true as soon as one child is true. An OR without children is false.
        /// </summary>
        private bool Or(XmlNode root, IDictionary<string, string> dict)
        {
            bool value = false;
            foreach (XmlNode child in root.ChildNodes)
            {
                value |= Evaluate(child, dict);
                if (value)
                {
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Returns false as soon as one child is false. An AND without children is true.
        /// </summary>
        private bool And(XmlNode root, IDictionary<string, string> dict)
        {
            bool value = true;
            foreach (XmlNode child in root.ChildNodes)
            {
                value &= Evaluate(child, dict);
                if (!value)
                {
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Compares the rule's Value attribute with the controller value stored under its
        /// CntrParamId, both as strings, so "1" and "1.0" differ. A CntrParamId absent from the map
        /// throws KeyNotFoundException, and unknown operators give false.
        /// </summary>
        private bool Condition(XmlNode node, IDictionary<string, string> dict)
        {
            string value = node.Attributes["Value"].Value;
            string depValue = dict[node.Attributes["CntrParamId"].Value];
            string oparator = node.Attributes["Operator"].Value;
            bool returnValue = false;
            switch (oparator)
            {
                case "!=":

                    // For "!=", a comma list means "none of these": Value "1,2" is true for "3"
                    // and false for "2". Items are not trimmed, so "1, 2" holds " 2", which never
                    // equals "2".
                    if (!value.Contains(","))
                    {
                        if (value.ToString() != depValue.ToString())
                        {
                            returnValue = true;
                        }
                    }
                    if (value.Contains(","))
                    {
                        string[] itemArray = value.Split(',');
                        bool isMultiTrue = false;
                        foreach (string item in itemArray)
                        {
                            if (!item.Equals(depValue.ToString()))
                            {
                                isMultiTrue = true;
                            }
                            else
                            {
                                isMultiTrue = false;
                                break;
                            }
                        }
                        if (isMultiTrue)
                        {
                            returnValue = true;
                        }
                    }

                    break;

                // "==" has no list form, so Value "1,2" matches only the literal string "1,2".
                case "==":

                    if (value.ToString() == depValue.ToString())
                    {
                        returnValue = true;
                    }
                    break;

                default:
                    returnValue = false;
                    break;
            }
            return returnValue;
        }
        #endregion

        public void UnsubscribeEventHandlers()
        {
            // Detaches the visibility handler from every recorded controlling parameter, but only
            // when this caption has a control-parameter list. It also detaches the network-address
            // handler from the ECT or SNTP entry. Errors are logged, not rethrown.
            try
            {
                // Removing a handler that is not attached does nothing for C# events, and no
                // dictionary is cleared here. A second call therefore changes nothing.
                if (cntrParamDict.ContainsKey(_caption))
                {
                    if (cntrPaDSParamObjectsDict != null && cntrPaDSParamObjectsDict.Count > 0)
                    {
                        foreach (var paramObjetcs in cntrPaDSParamObjectsDict)
                        {
                            foreach (var item in paramObjetcs.Value)
                            {
                                if (item is IEditedParameter)
                                {
                                    var editedParameter = item as IEditedParameter;
                                    if (editedParameter != null)
                                    {
                                        editedParameter.editedParameterChanged -= editedParameter_editedParameterChanged;
                                    }
                                }
                                else if (item is IParameter)
                                {
                                    var parameter = item as IParameter;
                                    if (parameter != null)
                                    {
                                        parameter.parameterChanged -= editedParameter_editedParameterChanged;
                                    }
                                }
                            }
                        }

                    }
                }
                if (_ectParamDictionary.ContainsKey(_nativeName))
                {
                    var ectObj = _ectParamDictionary[_nativeName];
                    if (ectObj != null)
                    {
                        ectObj.parameterChanged -= iParameter_parameterChanged;
                    }
                }
                if (_sntpParamDictionary.ContainsKey(_nativeName))
                {
                    var sntpObj = _sntpParamDictionary[_nativeName];
                    if (sntpObj != null)
                    {
                        sntpObj.parameterChanged -= iParameter_parameterChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Exception happend at IParameterTypeData.UnsubscribeEventHandlers() " + ex.Message + "\r\n" + ex.StackTrace, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Critical);
            }
            finally
            {

            }
        }
    }
}
