// Stand-in for the host's SCL connectivity interfaces: what a connectivity package hands the host's SCL data
// server (LN, LDevice, data set definitions; SCL type data of an IED) and the SCL dispatcher with which the host
// reads and writes the relay's SCL files. Only the members the package implements or calls.
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;
using DRAVEVIO.PCM.SCLHandlerCommon;

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity
{
    public partial interface IAccessPointDefinition
    {
        string Name { get; set; }
        string Description { get; set; }
        bool IsRouter { get; set; }
        bool IsClock { get; set; }
    }

    public partial interface IAccessPointServerDefinition : IAccessPointDefinition
    {
        List<ILDeviceDefinition> LogicalDevices { get; set; }
    }

    public partial interface ILDeviceDefinition
    {
        IAccessPointDefinition AccessPoint { get; set; }
        string Description { get; set; }
        string Inst { get; set; }
        string LN0Type { get; set; }
        List<ILNDefinition> LogicalNodes { get; set; }
    }

    public partial interface ILNDefinition
    {
        string Description { get; set; }
        int Instance { get; set; }
        ILDeviceDefinition LDInst { get; set; }
        string Prefix { get; set; }
        string TypeID { get; set; }
        IAccessPointDefinition AccessPoint { get; set; }
        string FuncRef { get; set; }
        List<IDataSetDefinition> DataSets { get; set; }
    }

    public partial interface IDataSetDefinition
    {
        string Name { get; set; }
        string Description { get; set; }
        List<IFCDAEntryDefinition> FCDAEntries { get; set; }
        ILNDefinition LN { get; set; }
    }

    public partial interface IFCDAEntryDefinition
    {
        string DAName { get; set; }
        IDataSetDefinition DataSet { get; set; }
        string DOName { get; set; }
        string FC { get; set; }
        int Ix { get; set; }
        ILNDefinition LNDefinition { get; set; }
    }

    /// <summary>The kinds of SCL file a relay holds.</summary>
    public enum IEDSCLFileType
    {
        SCLFile,
        CCFFile
    }

    public class SCLTransmissionStatusEventArgs : EventArgs
    {
        public SCLTransmissionStatusEventArgs(int percentage, string message) { Percentage = percentage; Message = message; }
        public int Percentage { get; private set; }
        public string Message { get; private set; }
    }

    public delegate void SCLTransmissionStatusEventHandler(object sender, SCLTransmissionStatusEventArgs args);

    /// <summary>Reads and writes the relay's SCL file.</summary>
    public partial interface ISCLDispatcher
    {
        event SCLTransmissionStatusEventHandler OnSCLTransmissionProgress;
        IEDSCLFileType GetFileType();
        FileInfo ReadIEDSCL(IPCMNavigatorStructureObject nso);
        void WriteIEDSCL(IPCMNavigatorStructureObject nso, FileInfo sclFile);
    }

    /// <summary>Reads and writes several SCL files of the relay at once.</summary>
    public partial interface ISCLDispatcher_v2
    {
        IEDSCLFileType[] GetFileTypes();
        FileInfo[] ReadIEDSCL(IPCMNavigatorStructureObject nso, IEDSCLFileType[] fileTypes);
        void WriteIEDSCL(IPCMNavigatorStructureObject nso, FileInfo[] sclFiles, IEDSCLFileType[] fileTypes);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces
{
    /// <summary>The basic types (bType) of IEC 61850 data attributes.</summary>
    public enum IEC61850DataType
    {
        BOOLEAN, INT8, INT16, INT24, INT32, INT64, INT128, INT8U, INT16U, INT24U, INT32U, FLOAT32, FLOAT64,
        Enum, Dbpos, Tcmd, Quality, Timestamp, VisString32, VisString64, VisString65, VisString129, VisString255,
        Octet64, Unicode255, EntryTime, Check, ObjRef, Currency, PhyComAddr, TrgOps, OptFlds, SvOptFlds, LogOptFlds,
        EntryID, Octet6, Octet16, Struct, Unknown, Boolean = BOOLEAN
    }
}

namespace DRAVEVIO.PCM.SCLHandlerCommon
{
    /// <summary>Editions of SCL.</summary>
    public enum SCLVersion
    {
        IEC61850,
        IEC61850_Ed2
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    // The CDS instance-data interfaces are owned by the relay6 branch; these empty parts only name them here.
    public partial interface IFunctionBlock { }
    public partial interface ISignal { }
    public partial interface IConnectableObject { }
    public partial interface IApplication { }
    public partial interface IHardwareModule { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.SCLDSInterfaces
{
    /// <summary>SCL type data of an IED type for the host's SCL data server (each version adds members).</summary>
    public partial interface ISCLTypeData
    {
        List<IAccessPointDefinition> GetLNDefinitions(IPCMNavigatorStructureObject nso, IFunctionBlock function);
        FileInfo GetLNTypeSCL(IPCMNavigatorStructureObject nso, string lnType);
        FileInfo GetLNInstanceValSCL(IPCMNavigatorStructureObject nso, IFunctionBlock function, FileInfo functionSCL);
        FileInfo GetIEDServicesSCL(IPCMNavigatorStructureObject nso);
        ISignal GetSignal(IPCMNavigatorStructureObject nso, string internalAddress, IApplication application);
        string GetInternalAddress(IPCMNavigatorStructureObject nso, ISignal signal, string gooseInfo);
    }

    public partial interface ISCLTypeData_v2
    {
        List<IAccessPointDefinition> GetDataSetLNDefinitions(IPCMNavigatorStructureObject nso, IFunctionBlock function);
        bool HasInternalAddress(ISignal signal);
    }

    public partial interface ISCLTypeData_v3
    {
        IEC61850DataType[] GetAutoConnectTypes(IPCMNavigatorStructureObject nso, string daName, string cdc);
        string GetInternalAddress(IPCMNavigatorStructureObject nso, ISignal signal, IEC61850DataType basicType, string cdc);
    }

    public partial interface ISCLTypeData_v4
    {
        IConnectableObject GetConnectableObject(IPCMNavigatorStructureObject nso, string IntAddr, IApplication application);
        string GetInternalAddress(IPCMNavigatorStructureObject nso, IConnectableObject conn, string gooseInfo);
        bool HasInternalAddress(IConnectableObject conn);
        bool AutoGenerateLNode(IPCMNavigatorStructureObject iedNso, IPCMNavigatorStructureObject cdsNso);
    }

    public partial interface ISCLTypeData_v5
    {
        string GetInternalAddress(IPCMNavigatorStructureObject nso, ISignal signal, IEC61850DataType basicType, string cdc, string daName);
    }

    public partial interface ISCLTypeData_v6
    {
        bool AllowAutoSAddrGeneration(IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction);
        void GetDAIInstanceInfo(string sPath, string sFC, string sValue, string sDAAddr, string sSAddr,
            string sCDC, string sBType, IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction,
            out string sDAIDesc, out string sDAIsAddr, out string sDAIValue);
        string GetDOIDesc(string sPath, IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction);
        string GetSDIDesc(string sPath, IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction);
    }

    public partial interface ISCLTypeData_v7
    {
        IConnectableObject GetConnectableObject(IPCMNavigatorStructureObject iedNso, string sclDataAttribute, string shortAddress);
        List<IAccessPointDefinition> GetLNDefinitions(IPCMNavigatorStructureObject iedNso, IHardwareModule hwModule);
    }

    public partial interface ISCLTypeData_v8
    {
        string GetSampledValueInternalAddress(IPCMNavigatorStructureObject nso, IConnectableObject conn, string sampledValueInfo);
    }

    public partial interface ISCLTypeData_v9
    {
        void BeginSCLMigration(IPCMNavigatorStructureObject iedNso, SCLVersion version);
        void EndSCLMigration(IPCMNavigatorStructureObject iedNso, SCLVersion version);
        FileInfo GetMiniICDFile(IPCMNavigatorStructureObject iedNso, SCLVersion version);
        List<string> GetSupportedSCLEditions(IPCMNavigatorStructureObject nso);
        string GetIEDNameBase(IPCMNavigatorStructureObject nsoIED);
        List<IPCMSCLPrimitiveDAType> GetSCLDataAttributes(IPCMNavigatorStructureObject iedNso, IConnectableObject connObject);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.CRW
{
    /// <summary>The host's common read/write tool: the user's choice whether the 61850 configuration is written.</summary>
    public partial interface IPCMCrw
    {
        bool Write61850ToIED { get; }
    }
}
