// Stand-in for the host engineering tool's tool descriptors and verbs: the IPCMTool interface every tool and
// service implements, the verbs a tool offers on an object (a verb's handler has the (object, PCMVerbEventArgs)
// shape), and the kernel's list of registered tool descriptors. Also the property tables of a data-structure
// object (named groups of properties beside the plain ones). Only the members the package uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    public enum PCMToolType { ObjectTool, Tool, Service }

    public enum PCMToolView { DetailView, NoView }

    public enum DataStructureType { Object, Path, OpenStructureWindows }

    /// <summary>A tool or service tool of the host.</summary>
    public partial interface IPCMTool
    {
        string Name { get; }
        string Caption { get; }
        void Exit();
        PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso);
        void Initialize(IPCMNavigatorStructureObject selectedObject);
        bool IsExclusive { get; }
        DataStructureType[] ObjectToolStructures { get; }
        DataStructureObjectType[] ObjectTypeTypes { get; }
        PCMToolType Type { get; }
        PCMToolView View { get; }
        object GetToolProperties(IPCMNavigatorStructureObject selectedObject);
    }

    /// <summary>Arguments of a verb's handler: the object the verb was chosen on.</summary>
    public class PCMVerbEventArgs : EventArgs
    {
        public PCMVerbEventArgs(IPCMNavigatorStructureObject nso) { NavigatorStructureObject = nso; }
        public IPCMNavigatorStructureObject NavigatorStructureObject { get; private set; }
    }

    public delegate void PCMVerbEventHandler(object sender, PCMVerbEventArgs e);

    /// <summary>One verb of a tool's context menu: its caption and handler.</summary>
    public class PCMVerb
    {
        public PCMVerb(string caption, PCMVerbEventHandler handler) { Caption = caption; Handler = handler; }
        public string Caption { get; private set; }
        public PCMVerbEventHandler Handler { get; private set; }
    }

    public class PCMVerbCollection : List<PCMVerb>
    {
    }

    public partial interface IPCMKernel
    {
        /// <summary>The descriptors of every tool and service registered with the host.</summary>
        IPCMTool[] GetToolDescriptorInstances();

        /// <summary>Opens the tool of that name on the object and returns it.</summary>
        IPCMTool OpenTool(string name, IPCMNavigatorStructureObject nso);
    }

    public partial interface IPCMDataStructureObject
    {
        bool HasPropertyTable(string table);
        IDictionary GetPropertyTable(string table);
        object GetPropertyValue(string name, string table);
        void SetPropertyValue(string name, string table, object value);
    }

    public partial class Kernel
    {
        /// <summary>Registered tool descriptors (tools and services), in registration order.</summary>
        public readonly List<IPCMTool> ToolDescriptors = new List<IPCMTool>();

        public IPCMTool[] GetToolDescriptorInstances()
        {
            List<IPCMTool> tools = new List<IPCMTool>(ToolDescriptors);
            foreach (object service in ServiceTools.Values)
            {
                IPCMTool tool = service as IPCMTool;
                if (tool != null && !tools.Contains(tool)) tools.Add(tool);
            }
            return tools.ToArray();
        }

        public IPCMTool OpenTool(string name, IPCMNavigatorStructureObject nso)
        {
            foreach (IPCMTool tool in GetToolDescriptorInstances())
            {
                if (tool.Name == name)
                {
                    tool.Initialize(nso);
                    return tool;
                }
            }
            return null;
        }
    }

    public partial class DataStructureObject
    {
        private readonly Dictionary<string, Hashtable> _tables = new Dictionary<string, Hashtable>();

        public bool HasPropertyTable(string table) { return _tables.ContainsKey(table); }

        public IDictionary GetPropertyTable(string table) { Hashtable t; return _tables.TryGetValue(table, out t) ? t : null; }

        public object GetPropertyValue(string name, string table)
        {
            Hashtable t;
            return _tables.TryGetValue(table, out t) ? t[name] : null;
        }

        public void SetPropertyValue(string name, string table, object value)
        {
            Hashtable t;
            if (!_tables.TryGetValue(table, out t)) _tables[table] = t = new Hashtable();
            t[name] = value;
        }
    }
}
