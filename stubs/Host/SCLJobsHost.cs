// Stand-in for the host members the SCL folder (SCLDS) uses beyond the SCL interfaces: the function blocks of a
// POU, the navigator's structures (an object found by its CDS object id), tool descriptors by name, and the
// lookup of a function-block type by its type id. Added to the in-memory host classes as partial parts.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    public partial interface IProgramOrganizationalUnit
    {
        IFunctionBlock[] FunctionBlocks { get; }
    }

    public partial class POUObject
    {
        public IFunctionBlock[] FunctionBlocks { get { return Blocks.ToArray(); } }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData
{
    public partial interface ICDSTypeSystem
    {
        IFunctionBlockType LookupFBTypeDescriptor(Guid typeObjectId);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    public partial class ConfigurationDataServer
    {
        private partial class TypeSystem
        {
            public IFunctionBlockType LookupFBTypeDescriptor(Guid typeObjectId)
            {
                foreach (object type in TypeData.FunctionBlockTypes.Values)
                {
                    IFunctionBlockType fbType = type as IFunctionBlockType;
                    if (fbType != null && fbType.TypeObjectId == typeObjectId) return fbType;
                }
                return null;
            }
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces
{
    /// <summary>The host's navigator: its structures (trees of navigator objects).</summary>
    public partial interface IPCMNavigator
    {
        IPCMNavigatorStructure GetStructure(DataStructureType type);
    }

    public partial interface IPCMNavigatorStructure
    {
        /// <summary>The navigator object of the structure that shows the CDS object with that id, or null.</summary>
        IPCMNavigatorStructureObject GetObject(Guid objectId);
    }

    public partial interface IPCMKernel
    {
        IPCMNavigator Navigator { get; }
        /// <summary>The registered tool descriptor of that name, or null.</summary>
        object GetToolDescriptorInstance(string name);
    }

    public partial class Kernel
    {
        private readonly NavigatorStructures _navigator = new NavigatorStructures();

        /// <summary>The navigator; the host registers the objects of a structure with Add.</summary>
        public IPCMNavigator Navigator { get { return _navigator; } }

        public object GetToolDescriptorInstance(string name)
        {
            return Array.Find(GetToolDescriptorInstances(), t => t.Name == name);
        }

        /// <summary>Navigator structures: per structure, its objects by the id of the CDS object they show.</summary>
        public partial class NavigatorStructures : IPCMNavigator
        {
            private readonly Dictionary<DataStructureType, Structure> _structures = new Dictionary<DataStructureType, Structure>();

            public void Add(DataStructureType type, Guid objectId, IPCMNavigatorStructureObject nso)
            {
                ((Structure)GetStructure(type)).Objects[objectId] = nso;
            }

            public IPCMNavigatorStructure GetStructure(DataStructureType type)
            {
                Structure structure;
                if (!_structures.TryGetValue(type, out structure)) _structures[type] = structure = new Structure();
                return structure;
            }

            private partial class Structure : IPCMNavigatorStructure
            {
                public readonly Dictionary<Guid, IPCMNavigatorStructureObject> Objects = new Dictionary<Guid, IPCMNavigatorStructureObject>();
                public IPCMNavigatorStructureObject GetObject(Guid objectId)
                {
                    IPCMNavigatorStructureObject nso;
                    return Objects.TryGetValue(objectId, out nso) ? nso : null;
                }
            }
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

    public partial class ConfigurationDataServer
    {
        private partial class TypeSystem
        {
            /// <summary>The display node type of the type data whose Type is the given node type.</summary>
            public IDisplayNodeType LookupDNodeTypeDescriptor(LHMINodeType nodeType)
            {
                foreach (object type in TypeData.DisplayNodeTypes.Values)
                {
                    IDisplayNodeType nodeTypeDescriptor = type as IDisplayNodeType;
                    if (nodeTypeDescriptor != null && nodeTypeDescriptor.Type == nodeType) return nodeTypeDescriptor;
                }
                return null;
            }
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.CRW
{
    /// <summary>
    /// The host's common read/write tool as registered with the kernel (tool descriptor "CommonReadWrite"):
    /// it holds the user's choice whether the IEC 61850 configuration is written to the relay.
    /// </summary>
    public class CommonReadWriteTool : IPCMTool, IPCMCrw
    {
        public CommonReadWriteTool(bool write61850ToIED) { Write61850ToIED = write61850ToIED; }
        public bool Write61850ToIED { get; set; }
        public string Name { get { return "CommonReadWrite"; } }
        public string Caption { get { return "Read from / write to IED"; } }
        public void Exit() { }
        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso) { return new PCMVerbCollection(); }
        public void Initialize(IPCMNavigatorStructureObject selectedObject) { }
        public bool IsExclusive { get { return false; } }
        public DataStructureType[] ObjectToolStructures { get { return new DataStructureType[0]; } }
        public DataStructureObjectType[] ObjectTypeTypes { get { return new[] { DataStructureObjectType.Ied }; } }
        public PCMToolType Type { get { return PCMToolType.Tool; } }
        public PCMToolView View { get { return PCMToolView.NoView; } }
        public object GetToolProperties(IPCMNavigatorStructureObject selectedObject) { return null; }
    }
}
