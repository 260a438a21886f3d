// Stand-in for the host's configuration data server (CDS, service tool "ConfigurationDataServer") and its
// instance data: one in-memory IED model per IED object, typed by the package's own type data (the object
// type's IPCMCDSTypeDataBroker). The model holds applications with tasks, POUs, worksheets and function-block
// instances with their signals, and a housing with hardware modules and their channels; objects are found by
// id or by type, and Store records the IED as saved by a tool. The classes are partial so that other areas can
// add the members only they use.
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    public partial interface ICDSObject
    {
        Guid ObjectId { get; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    public partial interface IConnectableObject
    {
        /// <summary>Relates the other object to this one (e.g. a function block to a worksheet).</summary>
        void Connect(IConnectableObject other);
    }

    public partial interface IIED : ICDSObject
    {
        IApplication[] Applications { get; }
        IHousing Housing { get; }
        DateTime LastModification { get; set; }
        IFunctionBlock[] GetFunctions(IApplication application);
        IApplication GetApplication(Guid objectId);
        IApplication CreateApplication(string name);
    }

    public partial interface IApplication : ICDSObject
    {
        IIED IED { get; }
        ITask[] Tasks { get; }
        IWorksheet[] Worksheets { get; }
        ITask CreateTask(string name);
    }

    public partial interface ITask : ICDSObject
    {
        double CycleTimeMs { get; set; }
        IProgramOrganizationalUnit[] POUs { get; }
        IProgramOrganizationalUnit CreatePOU(string name);
    }

    public partial interface IProgramOrganizationalUnit : ICDSObject, IPOU
    {
        IFunctionBlock CreateFunctionBlock(IFunctionBlockType type);
    }

    public partial interface IWorksheet : ICDSObject
    {
        bool IsDefault { get; set; }
        IFunctionBlock[] FunctionBlocks { get; }
    }

    public partial interface IFunctionBlock : ICDSObject
    {
        new string Name { get; set; }
        int InstanceNumber { get; set; }
        int ExecutionOrder { get; set; }
        PCMDataVisibility Visibility { get; set; }
        IPOU POU { get; }
        IFunctionBlockType GetTypeDescriptor();
        ISignal[] GetSignals(Direction direction);
        void Move(IProgramOrganizationalUnit pou);
    }

    public partial interface ISignal : ICDSObject
    {
        IFunctionBlock FBlock { get; }
        ISignalType GetTypeDescriptor();
    }

    public partial interface IHousing : ICDSObject
    {
        IHardwareModule[] HardwareModules { get; }
    }

    public partial interface IHardwareModule : ICDSObject
    {
        IHardwareModuleType GetTypeDescriptor();
        int SlotIdentifier { get; set; }
        IChannel[] GetChannels(Direction direction);
    }

    public partial interface IChannel : ICDSObject
    {
        IHardwareModule HWModule { get; }
        IChannelType GetTypeDescriptor();
    }

    /// <summary>Base of the in-memory CDS objects: a name and an id, registered with the server on creation.</summary>
    public abstract partial class CDSObject : ICDSObject
    {
        protected CDSObject(ConfigurationDataServer.IedModel model, string name)
        {
            Model = model; Name = name; ObjectId = Guid.NewGuid();
            model.Objects[ObjectId] = this;
        }
        internal ConfigurationDataServer.IedModel Model { get; private set; }
        public string Name { get; set; }
        public Guid ObjectId { get; private set; }
        public override string ToString() { return Name; }
    }

    public partial class IEDObject : CDSObject, IIED
    {
        internal readonly List<ApplicationObject> ApplicationList = new List<ApplicationObject>();

        public IEDObject(ConfigurationDataServer.IedModel model, string name) : base(model, name) { LastModification = DateTime.Now; }
        public IApplication[] Applications { get { return ApplicationList.ToArray(); } }
        public IHousing Housing { get; set; }
        public DateTime LastModification { get; set; }

        public IFunctionBlock[] GetFunctions(IApplication application)
        {
            List<IFunctionBlock> blocks = new List<IFunctionBlock>();
            foreach (ITask task in application.Tasks)
                foreach (IProgramOrganizationalUnit pou in task.POUs)
                    blocks.AddRange(((POUObject)pou).Blocks);
            return blocks.ToArray();
        }

        public IApplication GetApplication(Guid objectId) { return ApplicationList.Find(a => a.ObjectId == objectId); }

        public IApplication CreateApplication(string name)
        {
            ApplicationObject application = new ApplicationObject(Model, name, this);
            ApplicationList.Add(application);
            return application;
        }
    }

    public partial class ApplicationObject : CDSObject, IApplication
    {
        internal readonly List<TaskObject> TaskList = new List<TaskObject>();
        internal readonly List<WorksheetObject> WorksheetList = new List<WorksheetObject>();

        public ApplicationObject(ConfigurationDataServer.IedModel model, string name, IIED ied) : base(model, name)
        {
            IED = ied;
            WorksheetList.Add(new WorksheetObject(model, "Default", true));
        }
        public IIED IED { get; private set; }
        public ITask[] Tasks { get { return TaskList.ToArray(); } }
        public IWorksheet[] Worksheets { get { return WorksheetList.ToArray(); } }

        public ITask CreateTask(string name)
        {
            TaskObject task = new TaskObject(Model, name, this);
            TaskList.Add(task);
            return task;
        }
    }

    public partial class TaskObject : CDSObject, ITask
    {
        internal readonly List<POUObject> POUList = new List<POUObject>();

        public TaskObject(ConfigurationDataServer.IedModel model, string name, IApplication application) : base(model, name) { Application = application; }
        public IApplication Application { get; private set; }
        public double CycleTimeMs { get; set; }
        public IProgramOrganizationalUnit[] POUs { get { return POUList.ToArray(); } }

        public IProgramOrganizationalUnit CreatePOU(string name)
        {
            POUObject pou = new POUObject(Model, name, this);
            POUList.Add(pou);
            return pou;
        }
    }

    public partial class POUObject : CDSObject, IProgramOrganizationalUnit
    {
        internal readonly List<FunctionBlockObject> Blocks = new List<FunctionBlockObject>();

        public POUObject(ConfigurationDataServer.IedModel model, string name, ITask task) : base(model, name) { Task = task; }
        public ITask Task { get; private set; }

        /// <summary>Creates an instance of the type with one signal per signal type of the type.</summary>
        public IFunctionBlock CreateFunctionBlock(IFunctionBlockType type)
        {
            FunctionBlockObject block = new FunctionBlockObject(Model, type, this);
            Blocks.Add(block);
            return block;
        }
    }

    public partial class WorksheetObject : CDSObject, IWorksheet, IConnectableObject
    {
        private readonly List<IFunctionBlock> _blocks = new List<IFunctionBlock>();

        public WorksheetObject(ConfigurationDataServer.IedModel model, string name, bool isDefault) : base(model, name) { IsDefault = isDefault; }
        public bool IsDefault { get; set; }
        public IFunctionBlock[] FunctionBlocks { get { return _blocks.ToArray(); } }

        public void Connect(IConnectableObject other)
        {
            IFunctionBlock block = other as IFunctionBlock;
            if (block != null && !_blocks.Contains(block)) _blocks.Add(block);
        }
    }

    public partial class FunctionBlockObject : CDSObject, IFunctionBlock, IConnectableObject
    {
        private readonly IFunctionBlockType _type;
        private readonly List<SignalObject> _signals = new List<SignalObject>();

        public FunctionBlockObject(ConfigurationDataServer.IedModel model, IFunctionBlockType type, POUObject pou) : base(model, type.Name)
        {
            _type = type; POU = pou; Visibility = type.Visibility;
            foreach (ISignalType signalType in type.SignalTypeDescriptors ?? new ISignalType[0])
                _signals.Add(new SignalObject(model, signalType, this));
        }
        public int InstanceNumber { get; set; }
        public int ExecutionOrder { get; set; }
        public PCMDataVisibility Visibility { get; set; }
        public IPOU POU { get; private set; }
        public IFunctionBlockType GetTypeDescriptor() { return _type; }
        public ISignal[] GetSignals(Direction direction) { return _signals.FindAll(s => s.GetTypeDescriptor().Direction == direction).ToArray(); }

        /// <summary>Moves the block to another POU (and so to that POU's task).</summary>
        public void Move(IProgramOrganizationalUnit pou)
        {
            ((POUObject)POU).Blocks.Remove(this);
            POUObject target = (POUObject)pou;
            target.Blocks.Add(this);
            POU = target;
        }

        public void Connect(IConnectableObject other) { }
        public override string ToString() { return Name + "-" + InstanceNumber; }
    }

    public partial class SignalObject : CDSObject, ISignal
    {
        private readonly ISignalType _type;
        public SignalObject(ConfigurationDataServer.IedModel model, ISignalType type, IFunctionBlock block) : base(model, type.Name) { _type = type; FBlock = block; }
        public IFunctionBlock FBlock { get; private set; }
        public ISignalType GetTypeDescriptor() { return _type; }
    }

    public partial class HousingObject : CDSObject, IHousing
    {
        internal readonly List<HardwareModuleObject> Modules = new List<HardwareModuleObject>();
        public HousingObject(ConfigurationDataServer.IedModel model, string name) : base(model, name) { }
        public IHardwareModule[] HardwareModules { get { return Modules.ToArray(); } }

        /// <summary>Puts a module of the type into the slot, with one channel per channel type of the type.</summary>
        public IHardwareModule AddHardwareModule(IHardwareModuleType type, int slot)
        {
            HardwareModuleObject module = new HardwareModuleObject(Model, type, slot);
            Modules.Add(module);
            return module;
        }
    }

    public partial class HardwareModuleObject : CDSObject, IHardwareModule
    {
        private readonly IHardwareModuleType _type;
        private readonly List<ChannelObject> _channels = new List<ChannelObject>();

        public HardwareModuleObject(ConfigurationDataServer.IedModel model, IHardwareModuleType type, int slot) : base(model, type.Name)
        {
            _type = type; SlotIdentifier = slot;
            foreach (IChannelType channelType in type.ChannelTypeDescriptors ?? new IChannelType[0])
                _channels.Add(new ChannelObject(model, channelType, this));
        }
        public int SlotIdentifier { get; set; }
        public IHardwareModuleType GetTypeDescriptor() { return _type; }
        public IChannel[] GetChannels(Direction direction) { return _channels.FindAll(c => c.GetTypeDescriptor().Direction == direction).ToArray(); }
    }

    public partial class ChannelObject : CDSObject, IChannel
    {
        private readonly IChannelType _type;
        public ChannelObject(ConfigurationDataServer.IedModel model, IChannelType type, IHardwareModule module) : base(model, type.Name) { _type = type; HWModule = module; }
        public IHardwareModule HWModule { get; private set; }
        public IChannelType GetTypeDescriptor() { return _type; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    public delegate void CDSResyncControlsEventHandler(IPCMTool tool, Guid rootObjectId);

    public partial interface IPCMConfigurationDataServer
    {
        /// <summary>Saves the IED's configuration on behalf of the tool.</summary>
        void Store(IPCMNavigatorStructureObject nso, IPCMTool tool);

        event CDSResyncControlsEventHandler CDSResyncControlsEvent;
    }

    public partial interface IPCMConfigurationDataServer_v2 : IPCMConfigurationDataServer
    {
        /// <summary>Reloads the IED's type data (after its options changed).</summary>
        void ReLoadTypeData(IPCMNavigatorStructureObject nso);
    }

    /// <summary>The in-memory configuration data server: one IED model per IED object (by its Dso id).</summary>
    public partial class ConfigurationDataServer : IPCMConfigurationDataServer_v2, IPCMTool
    {
        /// <summary>The model of one IED: the root IED object, every object by id, the type system.</summary>
        public class IedModel
        {
            public readonly Dictionary<Guid, ICDSObject> Objects = new Dictionary<Guid, ICDSObject>();
            public IEDObject IED;
            public ICDSTypeSystem TypeSystem;
            /// <summary>Names of the tools the IED was stored by, in order.</summary>
            public readonly List<string> StoredBy = new List<string>();
        }

        private readonly Dictionary<Guid, IedModel> _models = new Dictionary<Guid, IedModel>();

        public event CDSResyncControlsEventHandler CDSResyncControlsEvent;

        /// <summary>The model of the IED object, made on first use: an IED named after the object with an empty housing.</summary>
        public IedModel GetModel(IPCMNavigatorStructureObject nso)
        {
            IedModel model;
            if (!_models.TryGetValue(nso.Dso.GuidValue, out model))
            {
                model = new IedModel();
                model.IED = new IEDObject(model, nso.Caption);
                model.IED.Housing = new HousingObject(model, "Housing");
                _models[nso.Dso.GuidValue] = model;
            }
            return model;
        }

        public IIED GetRootIEDObject(IPCMNavigatorStructureObject nso) { return GetModel(nso).IED; }

        public ICDSObject LookupCDSObject(IPCMNavigatorStructureObject iedNso, Guid objectId)
        {
            ICDSObject found;
            return GetModel(iedNso).Objects.TryGetValue(objectId, out found) ? found : null;
        }

        public IFunctionBlock[] LookupFunctionBlocksOfType(IPCMNavigatorStructureObject iedNso, IFunctionBlockType type)
        {
            List<IFunctionBlock> blocks = new List<IFunctionBlock>();
            foreach (ICDSObject o in GetModel(iedNso).Objects.Values)
            {
                IFunctionBlock block = o as IFunctionBlock;
                if (block != null && (block.GetTypeDescriptor() == type || block.GetTypeDescriptor().TypeObjectId == type.TypeObjectId))
                    blocks.Add(block);
            }
            return blocks.ToArray();
        }

        /// <summary>The IED's type system: the type data the IED's object type hands out.</summary>
        public ICDSTypeSystem GetCDSTypeSystem(IPCMNavigatorStructureObject nso)
        {
            IedModel model = GetModel(nso);
            if (model.TypeSystem == null)
            {
                IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)nso.PCMObjectType).GetCDSTypeData(nso);
                // The host loads the IED's type data (of its version and options) into its type system.
                if (typeData.HousingTypes == null) typeData.InitializeTypeData(nso);
                model.TypeSystem = new TypeSystem(typeData);
            }
            return model.TypeSystem;
        }

        public void ReLoadTypeData(IPCMNavigatorStructureObject nso)
        {
            GetModel(nso).TypeSystem = null;
            GetCDSTypeSystem(nso);
        }

        public void Store(IPCMNavigatorStructureObject nso, IPCMTool tool)
        {
            IedModel model = GetModel(nso);
            model.StoredBy.Add(tool == null ? string.Empty : tool.Name);
            Console.WriteLine("[CDS] " + nso.Caption + " stored by " + (tool == null ? "?" : tool.Name));
            if (CDSResyncControlsEvent != null) CDSResyncControlsEvent(tool, model.IED.ObjectId);
        }

        private partial class TypeSystem : ICDSTypeSystem
        {
            public TypeSystem(IPCMCDSTypeData typeData) { TypeData = typeData; }
            public IPCMCDSTypeData TypeData { get; private set; }
            public IFunctionBlockType LookupFBTypeDescriptor(string name)
            {
                foreach (object type in TypeData.FunctionBlockTypes.Values)
                {
                    IFunctionBlockType fbType = type as IFunctionBlockType;
                    if (fbType != null && fbType.Name == name) return fbType;
                }
                return null;
            }
        }

        #region IPCMTool (a service tool)
        public string Name { get { return "ConfigurationDataServer"; } }
        public string Caption { get { return "Configuration data server"; } }
        public void Exit() { }
        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso) { return new PCMVerbCollection(); }
        public void Initialize(IPCMNavigatorStructureObject selectedObject) { }
        public bool IsExclusive { get { return false; } }
        public DataStructureType[] ObjectToolStructures { get { return new DataStructureType[0]; } }
        public DataStructureObjectType[] ObjectTypeTypes { get { return new[] { DataStructureObjectType.Ied }; } }
        public PCMToolType Type { get { return PCMToolType.Service; } }
        public PCMToolView View { get { return PCMToolView.NoView; } }
        public object GetToolProperties(IPCMNavigatorStructureObject selectedObject) { return null; }
        #endregion
    }
}
