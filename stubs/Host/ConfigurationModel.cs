// Stand-in for the parts of the host's configuration data server (CDS) instance model that the configuration
// dispatcher (VALBERIX) reads and fills: signal and channel connections (source -> target), worksheets created and
// removed by name with their order, hardware modules created in a housing with their names, slot and module
// identifier, the IED's local HMI display (pages, containers, symbol nodes, links, captions) and the type
// lookups by name/id. Added as partial parts to the in-memory classes of ConfigurationDataServer.cs.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData
{
    /// <summary>Object visibility flags of the CDS; external visibility is the type data's Visible flag.</summary>
    public static class eCDSObjectVisibility
    {
        public const PCMDataVisibility vExternal = PCMDataVisibility.Visible;
    }

    public partial interface ISignalType_v2 : ISignalType { }

    public partial interface ICDSTypeSystem
    {
        IHardwareModuleType LookupHwModTypeDescriptor(string name);
        IHardwareModuleType LookupHwModTypeDescriptor(Guid typeObjectId);
        IUserDefinedNameType LookupUserDefinedNameTypeDescriptor(Guid typeObjectId);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    public partial class ConfigurationDataServer
    {
        private partial class TypeSystem
        {
            public IHardwareModuleType LookupHwModTypeDescriptor(string name)
            {
                foreach (object type in TypeData.HardwareModuleTypes.Values)
                {
                    IHardwareModuleType hwType = type as IHardwareModuleType;
                    if (hwType != null && hwType.Name == name) return hwType;
                }
                return null;
            }

            public IHardwareModuleType LookupHwModTypeDescriptor(Guid typeObjectId)
            {
                foreach (object type in TypeData.HardwareModuleTypes.Values)
                {
                    IHardwareModuleType hwType = type as IHardwareModuleType;
                    if (hwType != null && hwType.TypeObjectId == typeObjectId) return hwType;
                }
                return null;
            }

            public IUserDefinedNameType LookupUserDefinedNameTypeDescriptor(Guid typeObjectId)
            {
                foreach (object type in TypeData.UserDefinedNameTypes.Values)
                {
                    IUserDefinedNameType udnType = type as IUserDefinedNameType;
                    if (udnType != null && udnType.TypeObjectId == typeObjectId) return udnType;
                }
                return null;
            }
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    public partial interface IConnectableObject
    {
        bool IsConnected();
        IConnectableObject[] GetSourceObjects();
        IConnectableObject[] GetTargetObjects();
    }

    public partial interface ISignal : IConnectableObject
    {
        new string Name { get; set; }
        PCMDataVisibility Visibility { get; set; }
    }

    public partial interface IChannel : IConnectableObject
    {
        new string Name { get; set; }
    }

    public partial interface IFunctionBlock : IConnectableObject { }

    public partial interface ICompositeFunctionBlock
    {
        string CompositeFunctionBlockTypeId { get; }
        Dictionary<Guid, string> Elements { get; }
    }

    public partial interface ICompositeFunctionBlock_v2 : ICompositeFunctionBlock
    {
        Guid InstanceId { get; set; }
        new Dictionary<Guid, string> Elements { get; set; }
    }

    public partial interface IWorksheet : IConnectableObject { }

    public partial interface IWorksheet_v2 : IWorksheet
    {
        int WorksheetOrder { get; set; }
    }

    public partial interface IApplication
    {
        IWorksheet CreateWorksheet(string name);
        void RemoveWorksheet(IWorksheet worksheet);
        ICompositeFunctionBlock[] CFBs { get; }
        ICompositeFunctionBlock CreateCFB(string name, string compositeFunctionBlockTypeId);
    }

    public partial interface IIED
    {
        IDisplay LHMIDisplay { get; set; }
    }

    public partial interface IHousing
    {
        new string Name { get; set; }
        string Description { get; set; }
        IHardwareModule CreateHardwareModule(IHardwareModuleType hwModuleType);
    }

    public partial interface IHardwareModule
    {
        new string Name { get; set; }
        string ModuleIdentifier { get; set; }
    }

    /// <summary>Connections of a signal or channel: the objects it feeds and the objects feeding it.</summary>
    public class Connections
    {
        public readonly List<IConnectableObject> Targets = new List<IConnectableObject>();
        public readonly List<IConnectableObject> Sources = new List<IConnectableObject>();

        /// <summary>
        /// Connects owner (source) to other (target), recording the reverse side on other: as in the host's model,
        /// each end lists the other among its connected (target) objects, and other lists owner as its source.
        /// </summary>
        public void Connect(IConnectableObject owner, IConnectableObject other)
        {
            if (!Targets.Contains(other)) Targets.Add(other);
            IHasConnections target = other as IHasConnections;
            if (target != null && !target.Connections.Sources.Contains(owner)) target.Connections.Sources.Add(owner);
            if (target != null && !target.Connections.Targets.Contains(owner)) target.Connections.Targets.Add(owner);
        }
    }

    public interface IHasConnections
    {
        Connections Connections { get; }
    }

    public partial class SignalObject : IHasConnections
    {
        private readonly Connections _connections = new Connections();
        private PCMDataVisibility? _visibility;
        public Connections Connections { get { return _connections; } }
        public PCMDataVisibility Visibility
        {
            get { return _visibility ?? GetTypeDescriptor().Visibility; }
            set { _visibility = value; }
        }
        public void Connect(IConnectableObject other) { _connections.Connect(this, other); }
        public bool IsConnected() { return _connections.Targets.Count > 0 || _connections.Sources.Count > 0; }
        public IConnectableObject[] GetSourceObjects() { return _connections.Sources.ToArray(); }
        public IConnectableObject[] GetTargetObjects() { return _connections.Targets.ToArray(); }
    }

    public partial class ChannelObject : IHasConnections
    {
        private readonly Connections _connections = new Connections();
        public Connections Connections { get { return _connections; } }
        public void Connect(IConnectableObject other) { _connections.Connect(this, other); }
        public bool IsConnected() { return _connections.Targets.Count > 0 || _connections.Sources.Count > 0; }
        public IConnectableObject[] GetSourceObjects() { return _connections.Sources.ToArray(); }
        public IConnectableObject[] GetTargetObjects() { return _connections.Targets.ToArray(); }
    }

    /// <summary>A function block is related to worksheets; its own connections are those of its signals.</summary>
    public partial class FunctionBlockObject
    {
        public bool IsConnected() { return false; }
        public IConnectableObject[] GetSourceObjects() { return new IConnectableObject[0]; }
        public IConnectableObject[] GetTargetObjects() { return new IConnectableObject[0]; }
    }

    /// <summary>A worksheet's targets are the function blocks placed on it.</summary>
    public partial class WorksheetObject : IWorksheet_v2
    {
        public int WorksheetOrder { get; set; }
        public bool IsConnected() { return FunctionBlocks.Length > 0; }
        public IConnectableObject[] GetSourceObjects() { return new IConnectableObject[0]; }
        public IConnectableObject[] GetTargetObjects() { return Array.ConvertAll(FunctionBlocks, b => (IConnectableObject)b); }
    }

    public partial class ApplicationObject
    {
        public IWorksheet CreateWorksheet(string name)
        {
            WorksheetObject worksheet = new WorksheetObject(Model, name, false);
            WorksheetList.Add(worksheet);
            return worksheet;
        }

        public void RemoveWorksheet(IWorksheet worksheet)
        {
            WorksheetObject worksheetObject = worksheet as WorksheetObject;
            if (worksheetObject != null && WorksheetList.Remove(worksheetObject)) Model.Objects.Remove(worksheetObject.ObjectId);
        }

        private readonly List<CompositeFunctionBlockObject> _cfbs = new List<CompositeFunctionBlockObject>();
        public ICompositeFunctionBlock[] CFBs { get { return _cfbs.ToArray(); } }

        public ICompositeFunctionBlock CreateCFB(string name, string compositeFunctionBlockTypeId)
        {
            CompositeFunctionBlockObject cfb = new CompositeFunctionBlockObject(Model, name, compositeFunctionBlockTypeId);
            _cfbs.Add(cfb);
            return cfb;
        }
    }

    /// <summary>
    /// A composite function block of an application: its type, instance id, element names and visibility; the
    /// worksheet it is placed on is one of its sources.
    /// </summary>
    public class CompositeFunctionBlockObject : CDSObject, ICompositeFunctionBlock_v2, IHasConnections
    {
        private readonly Connections _connections = new Connections();
        public CompositeFunctionBlockObject(ConfigurationDataServer.IedModel model, string name, string typeId) : base(model, name) { CompositeFunctionBlockTypeId = typeId; }
        public string CompositeFunctionBlockTypeId { get; private set; }
        public Guid InstanceId { get; set; }
        public Dictionary<Guid, string> Elements { get; set; }
        public Connections Connections { get { return _connections; } }
        public int InstanceNumber { get; set; }
        public int ExecutionOrder { get; set; }
        public PCMDataVisibility Visibility { get; set; }
        public IPOU POU { get { return null; } }
        public IFunctionBlockType GetTypeDescriptor() { return null; }
        public ISignal[] GetSignals(Direction direction) { return new ISignal[0]; }
        public void Move(IProgramOrganizationalUnit pou) { throw new NotSupportedException("A composite function block has no POU."); }
        public void Connect(IConnectableObject other) { _connections.Connect(this, other); }
        public bool IsConnected() { return _connections.Targets.Count > 0 || _connections.Sources.Count > 0; }
        public IConnectableObject[] GetSourceObjects() { return _connections.Sources.ToArray(); }
        public IConnectableObject[] GetTargetObjects() { return _connections.Targets.ToArray(); }
    }

    public partial class IEDObject
    {
        public IDisplay LHMIDisplay { get; set; }
    }

    public partial class HousingObject
    {
        public string Description { get; set; }

        /// <summary>Creates a module of the type; the caller gives its name, slot and identifier.</summary>
        public IHardwareModule CreateHardwareModule(IHardwareModuleType hwModuleType)
        {
            HardwareModuleObject module = new HardwareModuleObject(Model, hwModuleType, 0);
            Modules.Add(module);
            return module;
        }
    }

    public partial class HardwareModuleObject
    {
        public string ModuleIdentifier { get; set; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    public partial class IEDObject
    {
        /// <summary>Gives the IED its local HMI display of the given display type.</summary>
        public IDisplay CreateLHMIDisplay(string name, IDisplayType type)
        {
            LHMIDisplay = new DisplayObject(Model, name, type);
            return LHMIDisplay;
        }
    }

    /// <summary>The IED's local HMI display: pages of containers of symbol nodes with captions and links.</summary>
    public class DisplayObject : CDSObject, IDisplay
    {
        private readonly IDisplayType _type;
        private readonly List<IDisplayPage> _pages = new List<IDisplayPage>();
        public DisplayObject(ConfigurationDataServer.IedModel model, string name, IDisplayType type) : base(model, name) { _type = type; }
        public string Description { get; set; }
        public LHMISymbolLibrary SymbolLibrary { get; set; }
        public IDisplayPage[] Pages { get { return _pages.ToArray(); } }
        public IDisplayPage CreatePage(int pageType)
        {
            PageObject page = new PageObject(Model, pageType);
            _pages.Add(page);
            return page;
        }
        public void RemovePage(IDisplayPage page) { _pages.Remove(page); }
        public IDisplayType GetTypeDescriptor() { return _type; }
    }

    public class CaptionObject : IDisplayCaption
    {
        public CaptionObject(ICDSObject parent) { Parent = parent; ObjectId = Guid.NewGuid(); Text = string.Empty; }
        public int CaptionId { get; set; }
        public int FontId { get; set; }
        public Guid ObjectId { get; set; }
        public ICDSObject Parent { get; private set; }
        public string Text { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }
    }

    public class PageObject : CDSObject, IDisplayPage
    {
        private readonly List<IDisplayContainer> _containers = new List<IDisplayContainer>();
        public PageObject(ConfigurationDataServer.IedModel model, int pageType) : base(model, "Page") { PageTypeEnum = pageType; PageCaption = new CaptionObject(this); }
        public IDisplayContainer[] Containers { get { return _containers.ToArray(); } }
        public IDisplayContainer CreateContainer()
        {
            ContainerObject container = new ContainerObject(Model);
            _containers.Add(container);
            return container;
        }
        public IDisplayCaption PageCaption { get; private set; }
        public int PageId { get; set; }
        public int PageTypeEnum { get; private set; }
        public void RemoveContainer(IDisplayContainer dc) { _containers.Remove(dc); }
    }

    public class ContainerObject : CDSObject, IDisplayContainer
    {
        private readonly List<IDisplayNode> _nodes = new List<IDisplayNode>();
        public ContainerObject(ConfigurationDataServer.IedModel model) : base(model, "Container") { Caption = new CaptionObject(this); }
        public IDisplayCaption Caption { get; private set; }
        public int ContainerId { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }
        public IDisplayNode[] Nodes { get { return _nodes.ToArray(); } }
        public IDisplayNode CreateNode(IDisplayNodeType nodeType)
        {
            NodeObject node = new NodeObject(Model, nodeType);
            _nodes.Add(node);
            return node;
        }
        public void RemoveNode(IDisplayNode node) { _nodes.Remove(node); }
    }

    /// <summary>A symbol of a container; connected to the signal it shows (its target).</summary>
    public class NodeObject : CDSObject, IDisplayNode, IHasConnections
    {
        private readonly IDisplayNodeType _type;
        private readonly List<IDisplayNodeLink> _links = new List<IDisplayNodeLink>();
        private readonly Connections _connections = new Connections();
        public NodeObject(ConfigurationDataServer.IedModel model, IDisplayNodeType type) : base(model, type == null ? "Symbol" : type.Name)
        {
            _type = type; Caption = new CaptionObject(this); FormatCaption = new CaptionObject(this); UnitCaption = new CaptionObject(this);
        }
        public Connections Connections { get { return _connections; } }
        public IDisplayCaption Caption { get; private set; }
        public IDisplayCaption FormatCaption { get; private set; }
        public IDisplayCaption UnitCaption { get; private set; }
        public IDisplayNodeType GetTypeDescriptor() { return _type; }
        public LHMILabelPosition LabelPosition { get; set; }
        public IDisplayNodeLink[] Links { get { return _links.ToArray(); } }
        public int NodeId { get; set; }
        public float ScaleFactor { get; set; }
        public LHMISymbolOrientation SymbolOrientation { get; set; }
        public int SymbolSize { get; set; }
        public int TabOrder { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }
        public void ClearCaptions() { Caption.Text = FormatCaption.Text = UnitCaption.Text = string.Empty; }
        public IDisplayNodeLink CreateLink(IDisplayNode destination, int sourceX, int sourceY, int destinationX, int destinationY, int lineWidth)
        {
            LinkObject link = new LinkObject { Destination = destination, SourceX = sourceX, SourceY = sourceY, DestinationX = destinationX, DestinationY = destinationY, LineWidth = lineWidth, ObjectId = Guid.NewGuid() };
            link.Owner = _links;
            _links.Add(link);
            return link;
        }
        public void CreateLink(IDisplayNode destination, string sourcePortName, string destinationPortname)
        {
            LinkObject link = new LinkObject { Destination = destination, SourcePortName = sourcePortName, DestinationPortName = destinationPortname, ObjectId = Guid.NewGuid() };
            link.Owner = _links;
            _links.Add(link);
        }
        public void RemoveAllDisplayNodeLinks() { _links.Clear(); }
        public void RemoveLink(IDisplayNode destinationnode) { _links.RemoveAll(l => l.Destination == destinationnode); }
        public void Connect(IConnectableObject other) { _connections.Connect(this, other); }
        public bool IsConnected() { return _connections.Targets.Count > 0 || _connections.Sources.Count > 0; }
        public IConnectableObject[] GetSourceObjects() { return _connections.Sources.ToArray(); }
        public IConnectableObject[] GetTargetObjects() { return _connections.Targets.ToArray(); }
    }

    public class LinkObject : IDisplayNodeLink
    {
        internal List<IDisplayNodeLink> Owner;
        public IDisplayNode Destination { get; set; }
        public string DestinationPortName { get; set; }
        public int DestinationX { get; set; }
        public int DestinationY { get; set; }
        public int LineWidth { get; set; }
        public Guid ObjectId { get; set; }
        public string SourcePortName { get; set; }
        public int SourceX { get; set; }
        public int SourceY { get; set; }
        public void Remove() { if (Owner != null) Owner.Remove(this); }
    }
}
