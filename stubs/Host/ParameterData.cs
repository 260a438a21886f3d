// Stand-in for the host's parameter data server interfaces (parameter type data that the package hands the
// host, parameter menus, edited parameters and their events), the parameter data server itself and the
// setting-group brokers. Only the members the package implements and calls; ParameterDataServer below is a
// plain in-memory implementation for the host example and the tests.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.Data.EnumTypes;

namespace DRAVEVIO.PCM.Data.EnumTypes
{
    public enum ParameterFunction { Setting, Monitoring, Status }
    public enum ParameterType { Integer, Enum, List, Text, Timestamp }
    public enum IEDAccess { None, Read, Write, ReadWrite }
    public enum ParameterMultiplier { None }
    public enum UnitConversionType { Automatic }
    public enum ParameterCategory { Normal, Advanced, Protect }
}


namespace DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer
{
    public delegate void ParameterEventHandler(string nativeName, IPCMNavigatorStructureObject nso, object oldValue, object newValue, string userName, string computerName);
    public delegate void TypeDataEventHandler(IParameterTypeData iParameterTypeData, string changeCausedBy);

    /// <summary>One choice of an enumerated parameter: its text and value.</summary>
    public class ListElement
    {
        public ListElement(string text, long value) { Text = text; Value = value; }
        public string Text { get; private set; }
        public long Value { get; private set; }
    }

    /// <summary>What a user category may do with a parameter.</summary>
    public class ParameterAccess
    {
        public ParameterAccess(ParameterCategory category, IEDAccess access, bool visible) { Category = category; Access = access; Visible = visible; }
        public ParameterCategory Category { get; private set; }
        public IEDAccess Access { get; private set; }
        public bool Visible { get; private set; }
    }

    public enum ParameterTypeDataInterfaceVersion { V1_0_3 }
    public enum PresentationFormat { Decimal }

    public partial interface IParameterTypeData
    {
        IParameter Parameter { get; set; }
        ParameterAccess[] Access { get; }
        string Caption { get; }
        string SectionNameCaption { get; }
        string SectionName { get; }
        IEDAccess AccessMode { get; }
        object DefaultValue { get; }
        string Description { get; }
        string Format { get; }
        string IEC61850Name { get; }
        double MaximumValue { get; }
        double MinimumValue { get; }
        PresentationFormat NativeReperesentation { get; }
        ParameterType Type { get; }
        event TypeDataEventHandler typeDataChanged;
        void OnTypeDataChanged(IParameterTypeData iParameterTypeData, string changeCausedBy);
        string Unit { get; }
        int DisplayOrder { get; }
        ListElement[] ValueChoice { get; }
        string ParamPrefixOid { get; }
        bool IsAdvanced { get; }
        ParameterFunction Category { get; }
        string OnlineHelpReference { get; }
        bool PassWordProtected { get; }
        double Step { get; }
        string OwnerSettingGroup { get; }
        string SpaAddress { get; }
        UnitConversionType UnitConversion { get; }
        bool Lockable { get; }
        ParameterMultiplier ParameterMultiplier { get; }
        string Name { get; }
    }
    public partial interface IParameterTypeData_v14 : IParameterTypeData
    {
        Guid TypeId { get; }
    }
    public partial interface IParameterTypeData_v15 : IParameterTypeData_v14
    {
        bool IsParameterVisibleInFunction { get; }
        void UnsubscribeEventHandlers();
    }

    public partial interface IParameter
    {
        IPCMNavigatorStructureObject Owner { get; }
        IParameterDataServer ParameterDataServer { get; }
        event ParameterEventHandler parameterChanged;
        void OnParameterChanged(string nativeName, IPCMNavigatorStructureObject nso, object oldValue, object newValue, string userName, string computerName);
        object GetValue(PresentationFormat presentationFormat);
        bool IsValid();
        bool IsValid(object valueToCheck);
        void SetValue(object newValue, PresentationFormat presentationFormat);
    }

    public partial interface IEditedParameter : IParameter
    {
        event ParameterEventHandler editedParameterChanged;
    }

    public partial interface IParameterMenu
    {
        string Name { get; }
        string Caption { get; }
        string LinkedParameter { get; }
        IParameterMenu[] Menus { get; }
        IParameterMenu Parent { get; set; }
    }

    public partial interface IParameterDataServer
    {
        IParameter GetParameter(IPCMNavigatorStructureObject owner, string nativeName);
        IEditedParameter GetEditedParameter(IPCMNavigatorStructureObject owner, string nativeName);
        IEditedParameter GetEditedParameter(IPCMNavigatorStructureObject owner, string nativeName, bool create);
    }

    /// <summary>In-memory parameter of an object: a value that tells its listeners when it changes.</summary>
    public class HostParameter : IEditedParameter
    {
        private object _value;
        public HostParameter(IPCMNavigatorStructureObject owner, IParameterDataServer dataServer, string nativeName, object value)
        {
            Owner = owner; ParameterDataServer = dataServer; NativeName = nativeName; _value = value;
        }
        public string NativeName { get; private set; }
        public IPCMNavigatorStructureObject Owner { get; private set; }
        public IParameterDataServer ParameterDataServer { get; private set; }
        public IParameterTypeData TypeData { get; set; }
        public event ParameterEventHandler parameterChanged;
        public event ParameterEventHandler editedParameterChanged;
        public void OnParameterChanged(string nativeName, IPCMNavigatorStructureObject nso, object oldValue, object newValue, string userName, string computerName)
        {
            if (parameterChanged != null) parameterChanged(nativeName, nso, oldValue, newValue, userName, computerName);
            if (editedParameterChanged != null) editedParameterChanged(nativeName, nso, oldValue, newValue, userName, computerName);
        }
        public bool IsEdited { get; private set; }
        /// <summary>The value the parameter starts with, before any edit.</summary>
        public void SetDefault(object value) { _value = value; }
        public void Save() { IsEdited = false; }
        public object GetValue() { return _value; }
        public object GetValue(PresentationFormat presentationFormat) { return _value; }
        public bool IsValid() { return true; }
        public bool IsValid(object valueToCheck) { return true; }
        public void SetValue(object newValue) { SetValue(newValue, PresentationFormat.Decimal); }
        public void SetValue(object newValue, PresentationFormat presentationFormat)
        {
            object oldValue = _value;
            _value = newValue;
            IsEdited = true;
            OnParameterChanged(NativeName, Owner, oldValue, newValue, Environment.UserName, Environment.MachineName);
        }
    }

    /// <summary>In-memory parameter data server: the parameters of each object by native name, made on first request.</summary>
    public class ParameterDataServer : IParameterDataServer
    {
        private readonly Dictionary<Guid, Dictionary<string, HostParameter>> _parameters = new Dictionary<Guid, Dictionary<string, HostParameter>>();

        /// <summary>
        /// Loads the parameters of an object from their type data, each with its default value, and hands
        /// each type data its parameter, as the host does when the object's parameters are first shown.
        /// </summary>
        public void LoadParameters(IPCMNavigatorStructureObject owner, IParameterTypeData[] typeData)
        {
            List<HostParameter> loaded = new List<HostParameter>();
            foreach (IParameterTypeData parameterTypeData in typeData)
            {
                HostParameter parameter = (HostParameter)GetEditedParameter(owner, parameterTypeData.NativeName, true);
                parameter.TypeData = parameterTypeData;
                parameter.SetDefault(parameterTypeData.DefaultValue);
                loaded.Add(parameter);
            }
            foreach (HostParameter parameter in loaded)
                parameter.TypeData.Parameter = parameter;
        }

        /// <summary>Sets a parameter's value as the user would in the host's parameter setting tool.</summary>
        public void SetValue(IPCMNavigatorStructureObject owner, string nativeName, object value)
        {
            GetEditedParameter(owner, nativeName, true).SetValue(value);
        }
        public IParameter GetParameter(IPCMNavigatorStructureObject owner, string nativeName)
        {
            return GetEditedParameter(owner, nativeName, true);
        }
        public IEditedParameter GetEditedParameter(IPCMNavigatorStructureObject owner, string nativeName)
        {
            return GetEditedParameter(owner, nativeName, false);
        }
        public IEditedParameter GetEditedParameter(IPCMNavigatorStructureObject owner, string nativeName, bool create)
        {
            Dictionary<string, HostParameter> parameters;
            if (!_parameters.TryGetValue(owner.GuidValue, out parameters))
            {
                parameters = new Dictionary<string, HostParameter>();
                _parameters[owner.GuidValue] = parameters;
            }
            HostParameter parameter;
            if (!parameters.TryGetValue(nativeName, out parameter) && create)
            {
                parameter = new HostParameter(owner, this, nativeName, null);
                parameters[nativeName] = parameter;
            }
            return parameter;
        }
        public IEditedParameter[] GetEditedParameters(IPCMNavigatorStructureObject owner)
        {
            Dictionary<string, HostParameter> parameters;
            if (!_parameters.TryGetValue(owner.GuidValue, out parameters)) return new IEditedParameter[0];
            return new List<HostParameter>(parameters.Values).ToArray();
        }
    }

    public partial interface IPCMParameterTypeDataBroker
    {
        IParameterMenu GetMenu(IPCMNavigatorStructureObject nso);
        IParameterTypeData[] GetParameters(IPCMNavigatorStructureObject nso);
    }

    public partial interface IPCMParameterTypeDataInterfaceVersionBroker
    {
        ParameterTypeDataInterfaceVersion GetSelectedInterfaceVersion(IPCMNavigatorStructureObject nso);
    }

    public partial interface IPCMSettingGroupTypeDataBroker
    {
        IPCMSettingGroupTypeData GetSettingGroupTypeData(IPCMNavigatorStructureObject nso);
    }
    public partial interface IPCMSettingGroupTypeDataBroker_v2 : IPCMSettingGroupTypeDataBroker { }

    public partial interface IPCMSettingGroupTypeData
    {
        bool HasFunctionSpecificSettingGroup { get; }
        IPCMSettingGroupControlTypeDescriptor GetSettingGroupControlTypeDescriptor(IPCMNavigatorStructureObject nso);
    }

    public partial interface IPCMSettingGroupControlTypeDescriptor
    {
        string ActiveSettingGroupParameter { get; }
        string NumberOfSettingGroupParameter { get; }
    }
}
