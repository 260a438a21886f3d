// Stand-in for the host's SCL data server (service tool "SCLDataServer") and its interfaces: the server keeps
// one SCL document per IED (loaded from a file by the host) and answers the object questions the package asks
// (IED -> access point -> server -> LD -> LN -> data object -> data attribute, with short addresses).
using System;
using System.Collections.Generic;
using System.Xml;

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces
{
    public partial interface IPCMSCLDataServer { }

    public partial interface IPCMSCLData
    {
        List<string> GetTimeServers();
    }

    public partial interface IPCMConnectedAccessPointRedCommInfo
    {
        string PhysPortName { get; }
        string PhysPort2Name { get; }
    }

    /// <summary>SCL P-element (address) values that the data server hands a package for one IED.</summary>
    public partial interface IPCMSCLParameters
    {
        Dictionary<string, List<string>> GetSupervisedSCLPElementsByIED();
        void HandleSCLPElementValue(string iedName, string subnetwork, string ConnectedAp, string type, string value);
        void HandleConnectedAccessPointRedComm(IPCMConnectedAccessPointRedCommInfo cAPredCommInfo);
        void HandleRedCommConnectedAccessPointRemove(IPCMConnectedAccessPointRedCommInfo cAPRedCommInfo);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces
{
    public partial interface IPCMSCLObjects_v4
    {
        IPCMSCLIED GetIED(IPCMNavigatorStructureObject iedNso);
    }

    public partial interface IPCMSCLIED
    {
        string Name { get; }
        IPCMSCLAccessPoint GetAccessPoint(string name);
    }

    public partial interface IPCMSCLAccessPoint
    {
        string Name { get; }
        /// <summary>The server of the access point (IPCMSCLSERVER), or null.</summary>
        object ChildElement { get; }
    }

    public partial interface IPCMSCLSERVER
    {
        IPCMSCLLD GetLD(string inst);
    }

    public partial interface IPCMSCLLD
    {
        string Inst { get; }
        IPCMSCLLN GetLN(string name);
    }

    public partial interface IPCMSCLLN
    {
        string Name { get; }
        IPCMSCLCDC GetData(string name);
    }

    /// <summary>A data object of a common data class.</summary>
    public partial interface IPCMSCLCDC
    {
        string Name { get; }
        string CDC { get; }
        IPCMSCLDAType GetDataAttribute(string name);
    }

    /// <summary>A data object with sub data objects.</summary>
    public partial interface IPCMSCLComposedCDC : IPCMSCLCDC
    {
        IPCMSCLCDC GetData(string name);
    }

    public partial interface IPCMSCLDAType
    {
        string Name { get; }
        string FC { get; }
        string ShortAddress { get; }
    }

    public partial interface IPCMSCLComposedDAType : IPCMSCLDAType
    {
        IPCMSCLDAType GetAttribute(string name);
    }

    public partial interface IPCMSCLPrimitiveDAType : IPCMSCLDAType
    {
        string BType { get; }
    }

    /// <summary>The in-memory SCL data server: one SCL document per IED.</summary>
    public partial class SCLDataServer : IPCMSCLDataServer, IPCMSCLObjects_v4
    {
        private readonly Dictionary<Guid, XmlDocument> _documents = new Dictionary<Guid, XmlDocument>();

        /// <summary>The host imports an SCL file for an IED.</summary>
        public void Load(IPCMNavigatorStructureObject iedNso, string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            _documents[iedNso.GuidValue] = doc;
        }

        /// <summary>The IED element named by the IED's SCLTechnicalKey, else the first IED of its document.</summary>
        public IPCMSCLIED GetIED(IPCMNavigatorStructureObject iedNso)
        {
            XmlDocument doc;
            if (!_documents.TryGetValue(iedNso.GuidValue, out doc)) return null;
            object key = iedNso.Dso.HasProperty("SCLTechnicalKey") ? iedNso.Dso.GetPropertyValue("SCLTechnicalKey") : null;
            XmlElement first = null;
            foreach (XmlElement ied in Node.Kids(doc.DocumentElement, "IED"))
            {
                if (first == null) first = ied;
                if (key != null && ied.GetAttribute("name") == key.ToString()) return new Node(ied);
            }
            return first == null ? null : new Node(first);
        }

        /// <summary>
        /// The Communication sections of the loaded documents: their subnetworks and connected access
        /// points, each with its connection bus (one physical port, or a redundant pair of ports).
        /// </summary>
        public IPCMSCLCommunicationSection GetCommunicationSection(SCLDatabase database)
        {
            Communication section = new Communication();
            foreach (XmlDocument doc in _documents.Values)
            {
                XmlElement communication = Node.Kid(doc.DocumentElement, "Communication", null, null);
                foreach (XmlElement subNetwork in Node.Kids(communication, "SubNetwork"))
                {
                    List<IPCMSCLConnectedAccessPoint> aps = new List<IPCMSCLConnectedAccessPoint>();
                    foreach (XmlElement ap in Node.Kids(subNetwork, "ConnectedAP")) aps.Add(new ConnectedAP(ap));
                    section.Nets.Add(new SubNetwork { ConnectedAPs = aps.ToArray() });
                }
            }
            return section;
        }

        private class Communication : IPCMSCLCommunicationSection
        {
            public readonly List<IPCMSCLCommunicationSubNetwork> Nets = new List<IPCMSCLCommunicationSubNetwork>();
            public IPCMSCLCommunicationSubNetwork[] SubNetworks { get { return Nets.ToArray(); } }
        }

        private class SubNetwork : IPCMSCLCommunicationSubNetwork
        {
            public IPCMSCLConnectedAccessPoint[] ConnectedAPs { get; set; }
        }

        /// <summary>A connected access point; its ports are the P type="Port" of its PhysConn elements.</summary>
        private partial class ConnectedAP : IPCMSCLConnectedAccessPoint, IPCMSCLSinglePortConnectionBus
        {
            private readonly XmlElement _e;
            private readonly List<string> _ports = new List<string>();
            public ConnectedAP(XmlElement e)
            {
                _e = e;
                foreach (XmlElement phys in Node.Kids(e, "PhysConn"))
                    foreach (XmlElement p in Node.Kids(phys, "P"))
                        if (p.GetAttribute("type") == "Port") _ports.Add(p.InnerText);
            }
            public string IEDName { get { return _e.GetAttribute("iedName"); } }
            public string APName { get { return _e.GetAttribute("apName"); } }
            public object ConnBus
            {
                get
                {
                    if (_ports.Count == 1) return (IPCMSCLSinglePortConnectionBus)this;
                    if (_ports.Count > 1) return new RedundantBus(_ports[0], _ports[1]);
                    return null;
                }
            }
            public IPCMSCLCommunicationPort CommunicationPort { get { return new Port { Name = _ports[0] }; } }
        }

        private partial class RedundantBus : IPCMSCLRedundantConnectionBus
        {
            private readonly string _portA;
            public RedundantBus(string portA) { _portA = portA; }
            public IPCMSCLCommunicationPort CommunicationPortA { get { return new Port { Name = _portA }; } }
        }

        private class Port : IPCMSCLCommunicationPort
        {
            public string Name { get; set; }
        }

        private static XmlElement Template(XmlElement anyElement, string tag, string id)
        {
            XmlElement templates = Node.Kid(anyElement.OwnerDocument.DocumentElement, "DataTypeTemplates", null, null);
            return Node.Kid(templates, tag, "id", id);
        }

        /// <summary>IED, access point, server, LD and LN: each wraps its element.</summary>
        private class Node : IPCMSCLIED, IPCMSCLAccessPoint, IPCMSCLSERVER, IPCMSCLLD, IPCMSCLLN
        {
            private readonly XmlElement _e;
            public Node(XmlElement e) { _e = e; }
            internal static IEnumerable<XmlElement> Kids(XmlElement parent, string tag)
            {
                if (parent == null) yield break;
                foreach (XmlNode n in parent.ChildNodes)
                    if (n is XmlElement && n.LocalName == tag) yield return (XmlElement)n;
            }
            internal static XmlElement Kid(XmlElement parent, string tag, string attr, string value)
            {
                foreach (XmlElement e in Kids(parent, tag)) if (attr == null || e.GetAttribute(attr) == value) return e;
                return null;
            }
            public string Name
            {
                get { return _e.LocalName.StartsWith("LN") ? _e.GetAttribute("prefix") + _e.GetAttribute("lnClass") + _e.GetAttribute("inst") : _e.GetAttribute("name"); }
            }
            public string Inst { get { return _e.GetAttribute("inst"); } }
            public IPCMSCLAccessPoint GetAccessPoint(string name) { XmlElement e = Kid(_e, "AccessPoint", "name", name); return e == null ? null : new Node(e); }
            public object ChildElement { get { XmlElement e = Kid(_e, "Server", null, null); return e == null ? null : new Node(e); } }
            public IPCMSCLLD GetLD(string inst) { XmlElement e = Kid(_e, "LDevice", "inst", inst); return e == null ? null : new Node(e); }
            public IPCMSCLLN GetLN(string name)
            {
                foreach (XmlNode n in _e.ChildNodes)
                {
                    XmlElement ln = n as XmlElement;
                    if (ln != null && (ln.LocalName == "LN" || ln.LocalName == "LN0") && new Node(ln).Name == name) return new Node(ln);
                }
                return null;
            }
            public IPCMSCLCDC GetData(string name)
            {
                XmlElement type = Template(_e, "LNodeType", _e.GetAttribute("lnType"));
                XmlElement def = Kid(type, "DO", "name", name);
                return def == null ? null : Data.Create(def, Kid(_e, "DOI", "name", name));
            }
        }

        /// <summary>A data object: its definition (DO/SDO) and its instance element (DOI/SDI) if the LN has one.</summary>
        private class Data : IPCMSCLCDC
        {
            protected readonly XmlElement _def, _inst, _type;
            protected Data(XmlElement def, XmlElement inst) { _def = def; _inst = inst; _type = Template(def, "DOType", def.GetAttribute("type")); }
            /// <summary>A data object whose type has sub data objects is composed.</summary>
            internal static IPCMSCLCDC Create(XmlElement def, XmlElement inst)
            {
                Data d = new Data(def, inst);
                return Node.Kid(d._type, "SDO", null, null) != null ? new ComposedData(def, inst) : d;
            }
            public string Name { get { return _def.GetAttribute("name"); } }
            public string CDC { get { return _type == null ? string.Empty : _type.GetAttribute("cdc"); } }
            public IPCMSCLDAType GetDataAttribute(string name)
            {
                XmlElement def = Node.Kid(_type, "DA", "name", name);
                if (def == null) return null;
                return Attribute.Create(def, def.GetAttribute("fc"), Node.Kid(_inst, def.GetAttribute("bType") == "Struct" ? "SDI" : "DAI", "name", name));
            }
        }

        private class ComposedData : Data, IPCMSCLComposedCDC
        {
            internal ComposedData(XmlElement def, XmlElement inst) : base(def, inst) { }
            public IPCMSCLCDC GetData(string name)
            {
                XmlElement def = Node.Kid(_type, "SDO", "name", name);
                return def == null ? null : Create(def, Node.Kid(_inst, "SDI", "name", name));
            }
        }

        /// <summary>A data attribute (DA/BDA) and its instance element (SDI/DAI) if there is one.</summary>
        private class Attribute : IPCMSCLDAType
        {
            protected readonly XmlElement _def, _inst;
            protected readonly string _fc;
            protected Attribute(XmlElement def, string fc, XmlElement inst) { _def = def; _fc = fc; _inst = inst; }
            internal static IPCMSCLDAType Create(XmlElement def, string fc, XmlElement inst)
            {
                if (def.GetAttribute("bType") == "Struct") return new ComposedAttribute(def, fc, inst);
                return new PrimitiveAttribute(def, fc, inst);
            }
            public string Name { get { return _def.GetAttribute("name"); } }
            public string FC { get { return _fc; } }
            public string BType { get { return _def.GetAttribute("bType"); } }
            /// <summary>The sAddr of the instance, else that of the definition.</summary>
            public string ShortAddress
            {
                get
                {
                    string s = _inst == null ? string.Empty : _inst.GetAttribute("sAddr");
                    return string.IsNullOrEmpty(s) ? _def.GetAttribute("sAddr") : s;
                }
            }
        }

        private class PrimitiveAttribute : Attribute, IPCMSCLPrimitiveDAType
        {
            internal PrimitiveAttribute(XmlElement def, string fc, XmlElement inst) : base(def, fc, inst) { }
        }

        private class ComposedAttribute : Attribute, IPCMSCLComposedDAType
        {
            internal ComposedAttribute(XmlElement def, string fc, XmlElement inst) : base(def, fc, inst) { }
            public IPCMSCLDAType GetAttribute(string name)
            {
                XmlElement type = Template(_def, "DAType", _def.GetAttribute("type"));
                XmlElement def = Node.Kid(type, "BDA", "name", name);
                return def == null ? null : Create(def, _fc, Node.Kid(_inst, def.GetAttribute("bType") == "Struct" ? "SDI" : "DAI", "name", name));
            }
        }
    }
}
