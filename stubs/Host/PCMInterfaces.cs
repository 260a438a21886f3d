// Stand-in for the host engineering tool's core interfaces (navigator objects, their data-structure
// objects and property bags, the kernel with its service tools, object types and their factory).
// Only the members the package uses; the classes at the end are plain in-memory implementations so that
// the host example and the tests can play the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DRAVEVIO.PCM.Data;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    public enum DataStructureObjectType
    {
        Root, Project, Substation, VoltageLevel, TopoVoltageSystem, Bay, UnitObject, PowerSystem,
        Ied, IED = Ied, IEDObject = Ied, IecDevice = Ied, HWConfiguration, HwModule, FunctionBlock
    }

    public partial interface IPCMDataStructureObject
    {
        Guid GuidValue { get; }
        DataStructureObjectType DataStructureObjectType { get; }
        bool HasProperty(string name);
        object GetPropertyValue(string name);
        void SetPropertyValue(string name, object value);
        void CreatePropertySpec(PropertySpec spec);
        void CreatePropertySpec(PropertySpec spec, string category);
        void DeletePropertySpec(string name);
    }

    public partial interface IPCMProjectDataServer
    {
        IPCMDataStructureObject GetRoot();
    }

    public partial interface IPCMKernel
    {
        object GetServiceTool(string name);
        IPCMProjectDataServer ProjectDataServer { get; }
        string PCMDataLocation { get; }
        string HelpFile { get; }
    }

    public partial interface IPCMNavigatorStructureObject
    {
        string Caption { get; }
        Guid GuidValue { get; }
        IPCMDataStructureObject Dso { get; }
        IPCMKernel Kernel { get; }
        IPCMObjectType PCMObjectType { get; }
        IPCMNavigatorStructureObject GetParent();
        IPCMNavigatorStructureObject[] GetAllNodesOnObject();
    }

    public partial interface IPCMObjectType
    {
        string Name { get; }
        DataStructureObjectType Type { get; }
        PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMObjectTypeFactory
    {
        IPCMObjectType[] GetObjectTypes();
    }

    /// <summary>In-memory data-structure object: a property bag with a Guid.</summary>
    public partial class DataStructureObject : IPCMDataStructureObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public DataStructureObject(DataStructureObjectType type) { DataStructureObjectType = type; GuidValue = Guid.NewGuid(); }
        public Guid GuidValue { get; private set; }
        public DataStructureObjectType DataStructureObjectType { get; private set; }
        public bool HasProperty(string name) { return _values.ContainsKey(name); }
        public object GetPropertyValue(string name) { object v; return _values.TryGetValue(name, out v) ? v : null; }
        public void SetPropertyValue(string name, object value) { _values[name] = value; }
        public void CreatePropertySpec(PropertySpec spec) { CreatePropertySpec(spec, null); }
        public void CreatePropertySpec(PropertySpec spec, string category) { if (!_values.ContainsKey(spec.Name)) _values[spec.Name] = spec.DefaultValue; }
        public void DeletePropertySpec(string name) { _values.Remove(name); }
    }

    /// <summary>In-memory kernel: service tools registered by name, a project root.</summary>
    public partial class Kernel : IPCMKernel, IPCMProjectDataServer
    {
        private readonly IPCMDataStructureObject _root = new DataStructureObject(DataStructureObjectType.Root);
        public readonly Dictionary<string, object> ServiceTools = new Dictionary<string, object>();
        public object GetServiceTool(string name) { object t; return ServiceTools.TryGetValue(name, out t) ? t : null; }
        public IPCMProjectDataServer ProjectDataServer { get { return this; } }
        public IPCMDataStructureObject GetRoot() { return _root; }
        public string PCMDataLocation { get; set; } = System.IO.Path.GetTempPath();
        public string HelpFile { get; set; } = string.Empty;
    }

    /// <summary>In-memory navigator object of a tree.</summary>
    public partial class NavigatorObject : IPCMNavigatorStructureObject
    {
        private readonly List<IPCMNavigatorStructureObject> _children = new List<IPCMNavigatorStructureObject>();
        public NavigatorObject(string caption, DataStructureObjectType type, IPCMObjectType objectType, IPCMKernel kernel, NavigatorObject parent)
        {
            Caption = caption; PCMObjectType = objectType; Kernel = kernel; Parent = parent;
            Dso = new DataStructureObject(type);
            if (parent != null) parent._children.Add(this);
        }
        public string Caption { get; set; }
        public Guid GuidValue { get { return Dso.GuidValue; } }
        public IPCMDataStructureObject Dso { get; private set; }
        public IPCMKernel Kernel { get; private set; }
        public IPCMObjectType PCMObjectType { get; set; }
        public NavigatorObject Parent { get; private set; }
        public IPCMNavigatorStructureObject GetParent() { return Parent; }
        public IPCMNavigatorStructureObject[] GetAllNodesOnObject() { return _children.ToArray(); }
    }
}

namespace DRAVEVIO.PCM.Data
{
    public partial class PropertySpec
    {
        public PropertySpec(string name, Type type) : this(name, type, null, null, null) { }
        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            Name = name; Type = type; Category = category; Description = description; DefaultValue = defaultValue;
        }
        public string Name { get; set; }
        public Type Type { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public object DefaultValue { get; set; }
    }
}
