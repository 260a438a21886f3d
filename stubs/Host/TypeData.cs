// Stand-in for the host's CDS type-data interfaces (the relay type system that the package's type-data
// dispatcher hands to the host: function-block, signal, hardware-module, channel, housing and display
// types, type enums) and its connectivity brokers. Only the members the package implements and calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData
{
    /// <summary>One entry of a type enum: its type id, index and text. A value: callers fill one and add it repeatedly.</summary>
    public struct EnumElement
    {
        public Guid Id;
        public int Index;
        public string Value;
    }

    /// <summary>One instance of a function created by a creation rule.</summary>
    public struct PIDFnInstance
    {
        public int InstanceNumber;
        public int ExecutionOrder;
        public bool FixedInstance;
    }

    public enum Direction { Input, Output, InputAndOutput, IN = Input, INPUT = Input, OUT = Output, Out = Output, OUTPUT = Output, BIDIRECTIONAL = InputAndOutput }
    public enum Quantity { Binary, IntegerNumber, State, Unit, IEC61850Data }
    [Flags] public enum PCMDataVisibility { Hidden = 0, Visible = 1, Read = 2, Headertreatment = 4, Basic = 8, None = Hidden, Undefined = Hidden }
    /// <summary>Bits of a channel's visibility value: bit 0 visible, bit 1 a module of the configuration.</summary>
    public enum Visibility { Visibile = 1 }
    public enum AdditionalFunctionalitySettings { ConfigurationModule = 2 }
    public enum SMTGridType { PhysicalBinaryInput, PhysicalBinaryOutput, PhysicalAnalogInput, PhysicalAnalogOutput, FunctionBlockGrid, GooseGrid, LEDGrid }

    public partial interface ITypeEnumList
    {
        int GetIndex(Guid objectId);
        int GetIndex(string name);
        Guid GetObjectId(int enumIndex);
        string GetTextValue(Guid objectId);
        string GetTextValue(int enumIndex);
        EnumElement[] Enums { get; }
    }

    public partial interface ICDSTypeDescriptor
    {
        string Description { get; }
        string InternalTypeName { get; }
        bool IsNameEditable { get; }
        string Name { get; }
        IPCMCDSTypeData TypeData { get; }
        Guid TypeObjectId { get; }
    }

    public partial interface IFunctionBlockType : ICDSTypeDescriptor
    {
        string ANSIName { get; }
        string IECName { get; }
        string CategoryName { get; }
        double ExecTimeAvgMs { get; }
        double ExecTimeMaxMs { get; }
        double ExecTimeMinMs { get; }
        bool HasParameters { get; }
        bool IsSystemFunction { get; }
        LogicType LogicType { get; }
        int MaxNumberOfInstances { get; }
        ISignalType[] SignalTypeDescriptors { get; }
        string StructurePath { get; }
        int Type { get; }
        string Version { get; set; }
        PCMDataVisibility Visibility { get; }
        string FbDefFileName { get; }
        string FuncOID { get; }
        string FNUserDefinedNameOID { get; }
        Hashtable LogicalNodeHash { get; }
        string FilterId { get; }
        Dictionary<string, List<Dictionary<string, string>>> PrimitiveDataAttributes { get; set; }
        IFBCreationRule[] GetCreationRules();
        ISignalType[] GetSignalTypeDescriptors(Direction direction);
    }
    public partial interface IFunctionBlockType_v2 : IFunctionBlockType { }

    public partial interface ISignalType : ICDSTypeDescriptor
    {
        int GridVisibility { get; }
        Guid UserDefinedNameRef { get; }
        IEC61850DataType[] Allowed61850InputDataTypes { get; }
        int[] AllowedInputDataTypes { get; }
        int DataType { get; }
        string DefaultValue { get; }
        Direction Direction { get; }
        int DisplayOrder { get; }
        string FormatCaption { get; }
        bool IsConnectionMandatory { get; }
        bool IsForceable { get; }
        Quantity Quantity { get; }
        PCMDataVisibility Visibility { get; }
        string QuantityOID { get; }
        string CMTAttrOID { get; }
        string SignalObjOid { get; }
        string GooseInput { get; }
        string ForceAttribOID { get; }
        string[] ForceValueOIDs { get; }
        string ForceAppl { get; }
        bool IsSignalSupportEasyGOOSE { get; }
    }
    public partial interface ISignalType_v4 : ISignalType { }

    public partial interface IChannelType : ICDSTypeDescriptor
    {
        int SymbolType { get; }
        int ConnectionType { get; }
        int HwChannelNr { get; }
        int TransformerType { get; }
        Direction Direction { get; }
        Quantity Quantity { get; }
        int DataType { get; }
        bool IsForceable { get; }
        int[] AllowedInputDataTypes { get; }
        int UnitType { get; }
        string DefaultValue { get; }
        string UserDefinedNameAttrOID { get; }
        string ForceAttribOID { get; }
        string[] ForceValueOIDs { get; }
        string ForceApplication { get; }
        string AssociatedFuncOID { get; }
        string AttribOID { get; }
        string QuantityOID { get; }
        PCMDataVisibility Visibility { get; }
        string CMTAttrOID { get; }
    }
    public partial interface IChannelType_v2 : IChannelType { }

    public partial interface IHardwareModuleType : ICDSTypeDescriptor
    {
        IChannelType[] AnalogInputChannelTypeDescriptors { get; }
        IChannelType[] AnalogOutputChannelTypeDescriptors { get; }
        IChannelType[] BinaryInputChannelTypeDescriptors { get; }
        IChannelType[] BinaryOutputChannelTypeDescriptors { get; }
        IChannelType[] ChannelTypeDescriptors { get; }
        IFunctionBlockType FunctionType { get; }
        HWModuleGroup Group { get; }
        bool IsContiguousCheckRequired { get; }
        Bitmap HwModuleBitmapAnalogInputs { get; }
        Bitmap HwModuleBitmapAnalogOutputs { get; }
        Bitmap HwModuleBitmapBinaryInputs { get; }
        Bitmap HwModuleBitmapBinaryOutputs { get; }
        Bitmap HwModuleBitmapGoose { get; }
        int SlotsRequired { get; }
        int Type { get; }
        string VariantName { get; }
        string Version { get; }
        IFunctionBlockType[] AssociatedFunctionBlocks { get; }
        IChannelType[] BinaryForcedOutputChannelTypeDescriptors { get; }
        IChannelType[] AnalogForcedOutputChannelTypeDescriptors { get; }
        string HwUserDefinedNameOID { get; }
        string FilterId { get; }
        List<Guid> AssociatedBlocksParameters { get; }
        IFBCreationRule[] GetCreationRules();
    }
    public partial interface IHardwareModuleType_v2 : IHardwareModuleType { }
    public partial interface IHardwareModuleType_v3 : IHardwareModuleType_v2
    {
        List<IFunctionBlockType> AssociatedFunctions { get; }
    }

    public partial interface IFBCreationRule
    {
        string FixedInstance { get; set; }
        double CycleTimeMs { get; }
        bool IsTimeDriven { get; }
        int MaxNumberOfInstances { get; }
        string APPID { get; set; }
        PIDFnInstance[] GetPIDInstanceList();
    }

    public partial interface IDisplayType : ICDSTypeDescriptor
    {
        Bitmap DisplayTypeBitmap { get; }
        int NoOfLEDs { get; }
        int Type { get; }
        int CharacterHeight { get; }
        int CharacterWidth { get; }
        int DisplayHeight { get; }
        int DisplayWidth { get; }
        int DisplayXOffset { get; }
        int DisplayYOffset { get; }
        int MeasCharHeight { get; }
        int MeasCharWidth { get; }
        int MeasMaxChars { get; }
        int MeasNameMaxChars { get; }
        int MeasUnitMaxChars { get; }
        int MeasValueMaxChars { get; }
        int SymbolSize { get; }
        int TextMaxChars { get; }
        string LHMIFontsPath { get; }
        IDisplayFontType[] DisplayFontTypes { get; }
    }
    public partial interface IDisplayType_v2 : IDisplayType { }
    public partial interface IDisplayType_v3 : IDisplayType_v2
    {
        List<IFunctionBlockType> AssociatedFunctions { get; }
        bool IsNoDisplay { get; }
    }

    public partial interface IDisplayFontType : ICDSTypeDescriptor
    {
        LHMIFontType Type { get; }
        int FontID { get; }
        string FileName { get; }
    }

    public partial interface IDisplayNodeType_v2 : ICDSTypeDescriptor
    {
        IFunctionBlockType[] FunctionTypes { get; }
        LHMINodeType Type { get; }
        ISignalType[] ConnectableSignalType { get; }
    }

    public partial interface IHousingType : ICDSTypeDescriptor
    {
        int NumberOfSlots { get; }
        Bitmap FrontBitmap { get; }
        bool IsContiguous { get; }
        Bitmap RearBitmap { get; }
        int Type { get; }
        System.Collections.ArrayList ValidHousingConfigurations { get; }
        IHardwareModuleType[] ModuleTypes { get; }
    }

    public partial interface ISlotConfigurationDescriptor : ICDSTypeDescriptor
    {
        int HwModuleGroup { get; }
        int HwModuleType { get; }
        bool HasFixedPosition { get; }
        bool IsOptional { get; }
        int Position { get; }
        bool ShowInstanceInfo { get; }
    }

    public partial interface IIEDType : ICDSTypeDescriptor
    {
        int Type { get; }
        Bitmap IedBitmap { get; }
    }

    public partial interface IVariableType : ICDSTypeDescriptor
    {
        int DataType { get; }
        int UnitType { get; }
        int Type { get; }
    }

    public partial interface IUserDefinedNameType : ICDSTypeDescriptor
    {
        string AttribOID { get; }
        string DefaultValue { get; }
    }

    /// <summary>Local HMI, widget and single-line-diagram types: the package hands out none (null).</summary>
    public partial interface ILHMIType { }
    public partial interface ILHMIWidgetType { }
    public partial interface ILHMIWidgetGroupType { }
    public partial interface ISLDType { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS
{
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

    public enum ACTSymbolStandard { IEC, ANSI }
    public enum LogicType { }
    public enum HWModuleGroup { }
    public enum LHMINodeType { Measurand = 1 }
    public enum LHMIFontType { }
    public enum ExtendedIEDExecutionCapability { None }

    /// <summary>The relay type system of one IED: its type lists and enums.</summary>
    public partial interface IPCMCDSTypeData
    {
        Guid GetSymbolGuid(IFunctionBlockType fbt, ACTSymbolStandard s);
        IEC61850DataType[] TranslateAFLDatatypeTo61850(int AFLDatatype);
        ITypeEnumList AnalogInputTypeEnums { get; }
        ITypeEnumList ChannelTypeEnums { get; }
        ITypeEnumList ColourTypeEnums { get; }
        ITypeEnumList ConnectionTypeEnums { get; }
        ITypeEnumList DataTypeEnums { get; }
        ITypeEnumList DeviceTypeEnums { get; }
        ITypeEnumList DisplayNodeTypeEnums { get; }
        ITypeEnumList DisplayPageTypeEnums { get; }
        Hashtable DisplayTypes { get; }
        ITypeEnumList FontSizeEnums { get; }
        Hashtable FunctionBlockTypes { get; }
        Hashtable HardwareModuleTypes { get; }
        ITypeEnumList FunctionCatEnums { get; }
        ITypeEnumList FunctionTypeEnums { get; }
        ITypeEnumList HwModuleTypeEnums { get; }
        ITypeEnumList LabelPositionTypeEnums { get; }
        ITypeEnumList LEDModeEnums { get; }
        ITypeEnumList SignalTypeEnums { get; }
        ITypeEnumList TransformerTypeEnums { get; }
        ITypeEnumList DisplayTypeEnums { get; }
        ITypeEnumList VariableTypeEnums { get; }
        ITypeEnumList UnitTypeEnums { get; }
        Hashtable VariableTypes { get; }
        Hashtable DisplayNodeTypes { get; }
        Hashtable HousingTypes { get; }
        ITypeEnumList HousingTypeEnums { get; }
        int ExecutionOrderCapability { get; }
        IIEDType IEDTypeDescriptor { get; }
        bool IsRestart { get; }
        ITypeEnumList HwModuleGroupEnums { get; }
        ITypeEnumList DisplayFontTypeEnums { get; }
        ITypeEnumList QuantityTypeEnums { get; }
        DataTable LookupTable { get; }
        Hashtable UserDefinedNameTypes { get; }
        int ExtendedExecutionOrderCapability { get; }
        ITypeEnumList ChannelSymbolTypeEnums { get; }
        DataSet GetIEDVersion(string fileName);
        Dictionary<IFunctionBlockType, Dictionary<ISignalType, List<ISignalType>>> GetGOOSEReceiveSignals { get; }
        List<ILHMIType> LHMITypes { get; }
        ISLDType SLDType { get; }
        List<ILHMIWidgetGroupType> WidgetGroupTypes { get; }
        ITypeEnumList WidgetTypeEnums { get; }
        List<ILHMIWidgetType> WidgetTypes { get; }
    }
    public partial interface IPCMCDSTypeData_v6 : IPCMCDSTypeData { }

}

namespace DRAVEVIO.PCM.Tools.HWModuleMappingInterface
{
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

    /// <summary>Maps channels and parameters of an old hardware module type to a new one.</summary>
    public partial interface IPCMMappingDispatcher
    {
        Dictionary<Guid, Guid> GetChannelMapping(IPCMNavigatorStructureObject nso, IHardwareModuleType oldHardwareModuleType, IHardwareModuleType newHardwareModuleType);
        Dictionary<Guid, Guid> GetParameterMapping(IPCMNavigatorStructureObject nso, IHardwareModuleType oldHardwareModuleType, IHardwareModuleType newHardwareModuleType);
    }

    /// <summary>What the object type hands out: the hardware-module mapping dispatcher.</summary>
    public partial interface IPCMMappingDispatcherBroker
    {
        IPCMMappingDispatcher GetMappingDispatcher(IPCMNavigatorStructureObject nso);
    }
}
