// Stand-in for the host's interfaces of the configuration dispatcher a package hands out (application,
// local HMI display and hardware configuration read from and written to the relay) and of the CDS instance
// objects it fills: the display with pages, containers, nodes, links and captions, aspects, signal versions,
// user-defined names, variables and constants, and the enums these use. Only the members the package
// implements or calls.
using System;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData
{
    /// <summary>The lock state of an instance object.</summary>
    public enum PCMLockType { None, Locked }

    /// <summary>The symbol library of a local HMI: ANSI or IEC symbols (the newer names are aliases).</summary>
    public enum LHMISymbolLibrary { ANSI = 0, IEC = 1, Symbols10 = ANSI, Symbols08 = IEC }

    /// <summary>The orientation of a symbol on a display page, as the relay stores it (0..3).</summary>
    public enum LHMISymbolOrientation { Degree0, Degree90, Degree180, Degree270 }

    /// <summary>Where a symbol's label stands.</summary>
    public enum LHMILabelPosition { Bottom, Top, Left, Right }

    /// <summary>The type of a display node (symbol) and the function-block types it can show.</summary>
    public partial interface IDisplayNodeType : ICDSTypeDescriptor
    {
        DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.LHMINodeType Type { get; }
    }

    public partial interface ICDSTypeSystem
    {
        IDisplayNodeType LookupDNodeTypeDescriptor(DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.LHMINodeType nodeType);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    /// <summary>An aspect attached to an instance object.</summary>
    public partial interface IAspect { }

    public partial interface IUserDefinedName { }
    public partial interface IVariable { }
    public partial interface IConstant { }

    public partial interface ITask_v2 : ITask { }
    public partial interface ISignal_v2 : ISignal { }
    public partial interface ISignal_v3 : ISignal_v2 { }

    public partial interface IDisplayCaption
    {
        int CaptionId { get; set; }
        int FontId { get; set; }
        Guid ObjectId { get; set; }
        ICDSObject Parent { get; }
        string Text { get; set; }
        int XPos { get; set; }
        int YPos { get; set; }
    }

    public partial interface IDisplay : ICDSObject
    {
        new string Name { get; set; }
        string Description { get; set; }
        LHMISymbolLibrary SymbolLibrary { get; set; }
        IDisplayPage[] Pages { get; }
        IDisplayPage CreatePage(int pageType);
        void RemovePage(IDisplayPage page);
        IDisplayType GetTypeDescriptor();
    }

    public partial interface IDisplayPage : ICDSObject
    {
        IDisplayContainer[] Containers { get; }
        IDisplayContainer CreateContainer();
        IDisplayCaption PageCaption { get; }
        int PageId { get; set; }
        int PageTypeEnum { get; }
        void RemoveContainer(IDisplayContainer dc);
    }

    public partial interface IDisplayContainer : ICDSObject
    {
        IDisplayCaption Caption { get; }
        int ContainerId { get; set; }
        int Height { get; set; }
        int Width { get; set; }
        int XPos { get; set; }
        int YPos { get; set; }
        IDisplayNode[] Nodes { get; }
        IDisplayNode CreateNode(IDisplayNodeType nodeType);
        void RemoveNode(IDisplayNode node);
    }

    public partial interface IDisplayNode : ICDSObject, IConnectableObject
    {
        IDisplayCaption Caption { get; }
        IDisplayCaption FormatCaption { get; }
        IDisplayCaption UnitCaption { get; }
        IDisplayNodeType GetTypeDescriptor();
        LHMILabelPosition LabelPosition { get; set; }
        IDisplayNodeLink[] Links { get; }
        int NodeId { get; set; }
        float ScaleFactor { get; set; }
        LHMISymbolOrientation SymbolOrientation { get; set; }
        int SymbolSize { get; set; }
        int TabOrder { get; set; }
        int XPos { get; set; }
        int YPos { get; set; }
        void ClearCaptions();
        IDisplayNodeLink CreateLink(IDisplayNode destination, int sourceX, int sourceY, int destinationX, int destinationY, int lineWidth);
        void CreateLink(IDisplayNode destination, string sourcePortName, string destinationPortname);
        void RemoveAllDisplayNodeLinks();
        void RemoveLink(IDisplayNode destinationnode);
    }

    public partial interface IDisplayNodeLink
    {
        IDisplayNode Destination { get; set; }
        string DestinationPortName { get; set; }
        int DestinationX { get; set; }
        int DestinationY { get; set; }
        int LineWidth { get; set; }
        Guid ObjectId { get; set; }
        string SourcePortName { get; set; }
        int SourceX { get; set; }
        int SourceY { get; set; }
        void Remove();
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS
{
    /// <summary>Reads and writes the application, display and hardware configuration of a relay.</summary>
    public partial interface IPCMConfigurationDispatcher
    {
        bool GetConnectionStatus(object nso);
        int GetIEDHealthStatus(object nso);
        bool HasIEDConfigurationChanged(IPCMNavigatorStructureObject nso, IIED currentIED);
        bool ReadApplicationFromIED(IPCMNavigatorStructureObject nso, IApplication emptyApp);
        bool WriteApplicationToIED(IPCMNavigatorStructureObject nso, IApplication appl, IIED currentIED);
        bool ReadDisplayConfigurationFromIED(IPCMNavigatorStructureObject nso, IDisplay display, IIED currentIED);
        bool WriteDisplayConfigurationToIED(IPCMNavigatorStructureObject nso, IDisplay display, IIED currentIED);
        bool ReadHWModuleConfigurationFromIED(IPCMNavigatorStructureObject nso, IIED currentIED);
        IHousing ReadHWModuleConfigurationFromIED(IPCMNavigatorStructureObject nso);
        bool ActivateHWModuleConfigurationInIED(IPCMNavigatorStructureObject nso, IHousing hwConfig);
        bool FinalizeConfigurationUpdate(IPCMNavigatorStructureObject iedNso);
    }

    public partial interface IPCMConfigurationDispatcher_v2 : IPCMConfigurationDispatcher
    {
        bool IsHardwareConfigurationRetainSupported(IPCMNavigatorStructureObject iedNso);
        bool IsHardwareCompatible(IPCMNavigatorStructureObject iedNso, IHardwareModule oldHardwareModule, ISlotConfigurationDescriptor newSlotInfo, IHardwareModuleType newHardwareModuleType);
    }

    public partial interface IPCMConfigurationDispatcher_v3 : IPCMConfigurationDispatcher_v2
    {
        bool GetDisplayChangeSupported(IPCMNavigatorStructureObject nso);
        bool ReadHWModuleConfigurationFromIED(IPCMNavigatorStructureObject IedNSO, ref IHousing IedHousing, ref IDisplay IedDisplay);
    }
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
    /// <summary>A failure of a connectivity package's job, reported to the host with its message.</summary>
    public class ConnPackException : Exception
    {
        public ConnPackException(string message) : base(message) { }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData
{
    /// <summary>The type data's display node types are display node types of the type system.</summary>
    public partial interface IDisplayNodeType_v2 : IDisplayNodeType { }
}
