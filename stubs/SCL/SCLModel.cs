// Stand-in for the relay maker's SCL object model (a COM library in the original): an SCL document held as XML,
// reached through 1-based collections and get_X accessors as the package calls them. Data object and data
// attribute instances follow the data type templates; their DOI/SDI/DAI elements are written into the document
// when a value (desc, sAddr, ...) is set on them.
using System;
using System.Collections.Generic;
using System.Xml;

namespace ABBSCLMODEL_V1_0
{
    public interface ISCLElement
    {
        string Name { get; }
        string ElementType { get; }
        string Description { get; set; }
    }

    public interface SCLElement : ISCLElement { }

    /// <summary>Base of every wrapper: one XML element of the model's document.</summary>
    public abstract class SCLNode : SCLElement
    {
        internal const string Ns = "http://www.iec.ch/61850/2003/SCL";
        internal SCLModelClass M;
        internal XmlElement E;
        internal SCLNode(SCLModelClass model, XmlElement element) { M = model; E = element; }
        internal string A(string name) { return E == null ? string.Empty : E.GetAttribute(name); }
        internal void SetA(string name, string value) { E.SetAttribute(name, value ?? string.Empty); }
        internal IEnumerable<XmlElement> Kids(string tag) { return Kids(E, tag); }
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
        internal XmlElement NewChild(XmlElement parent, string tag) { return (XmlElement)parent.AppendChild(M.Doc.CreateElement(tag, Ns)); }
        public virtual string Name { get { return A("name"); } }
        public abstract string ElementType { get; }
        public virtual string Description { get { return A("desc"); } set { SetA("desc", value); } }
    }

    /// <summary>A 1-based list over the child elements of one parent element.</summary>
    public class SCLList<T> where T : class
    {
        internal readonly SCLModelClass M;
        internal readonly Func<XmlElement> Parent;
        internal readonly string[] Tags;
        internal readonly Func<XmlElement, T> Wrap;
        internal SCLList(SCLModelClass m, Func<XmlElement> parent, Func<XmlElement, T> wrap, params string[] tags) { M = m; Parent = parent; Wrap = wrap; Tags = tags; }
        internal List<XmlElement> Items()
        {
            List<XmlElement> list = new List<XmlElement>();
            XmlElement p = Parent();
            if (p != null)
                foreach (XmlNode n in p.ChildNodes)
                    if (n is XmlElement && Array.IndexOf(Tags, n.LocalName) >= 0) list.Add((XmlElement)n);
            return list;
        }
        public int Count { get { return Items().Count; } }
        internal T Item(int index)
        {
            List<XmlElement> list = Items();
            if (index < 1 || index > list.Count) throw new ArgumentOutOfRangeException("index");
            return Wrap(list[index - 1]);
        }
        public void Remove(int index) { XmlElement e = Items()[index - 1]; e.ParentNode.RemoveChild(e); }
        public void Clear() { foreach (XmlElement e in Items()) e.ParentNode.RemoveChild(e); }
        internal XmlElement Append(string tag)
        {
            XmlElement p = Parent();
            return (XmlElement)p.AppendChild(M.Doc.CreateElement(tag, SCLNode.Ns));
        }
        /// <summary>A DO or DA type template: its id and, when given, the IED type it belongs to.</summary>
        internal XmlElement AppendType(string tag, string id, string iedTypeName)
        {
            XmlElement e = Append(tag);
            e.SetAttribute("id", id);
            if (!string.IsNullOrEmpty(iedTypeName)) e.SetAttribute("iedType", iedTypeName);
            return e;
        }
    }

    public interface SCLModel
    {
        SCLIEDs IEDs { get; }
        SCLIED get_IED(string name);
        SCLLNTypes LNTypes { get; }
    }

    public interface ISCLModel : SCLModel { }

    /// <summary>The model: an SCL document.</summary>
    public class SCLModelClass : ISCLModel
    {
        internal XmlDocument Doc = new XmlDocument();
        public SCLModelClass()
        {
            Doc.AppendChild(Doc.CreateElement("SCL", SCLNode.Ns));
        }
        internal XmlElement Root { get { return Doc.DocumentElement; } }
        internal XmlElement Templates
        {
            get
            {
                XmlElement t = SCLNode.Kid(Root, "DataTypeTemplates", null, null);
                if (t == null) t = (XmlElement)Root.AppendChild(Doc.CreateElement("DataTypeTemplates", SCLNode.Ns));
                return t;
            }
        }
        internal void Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            if (doc.DocumentElement == null || doc.DocumentElement.LocalName != "SCL")
                throw new InvalidOperationException(path + " is no SCL file");
            Doc = doc;
        }
        internal XmlElement Template(string tag, string id)
        {
            return string.IsNullOrEmpty(id) ? null : SCLNode.Kid(Templates, tag, "id", id);
        }
        public SCLIEDs IEDs { get { return new SCLIEDs(this); } }
        public SCLIED get_IED(string name)
        {
            XmlElement e = SCLNode.Kid(Root, "IED", "name", name);
            return e == null ? null : new SCLIED(this, e);
        }
        public SCLLNTypes LNTypes { get { return new SCLLNTypes(this); } }
        public SCLDOTypes DOTypes { get { return new SCLDOTypes(this); } }
        public SCLDATypes DATypes { get { return new SCLDATypes(this); } }
        internal SCLLN FindLN(string ied, string ldInst, string lnName)
        {
            SCLIED i = get_IED(ied);
            SCLLDevice ld = i == null ? null : i.get_LDevice(ldInst);
            return ld == null ? null : ld.get_LN(lnName);
        }
    }

    public class SCLIEDs : SCLList<SCLIED>
    {
        internal SCLIEDs(SCLModelClass m) : base(m, () => m.Root, e => new SCLIED(m, e), "IED") { }
        public SCLIED get_IED(int index) { return Item(index); }
        public SCLIED Add(string name, string typeName)
        {
            XmlElement e = M.Doc.CreateElement("IED", SCLNode.Ns);
            e.SetAttribute("name", name);
            e.SetAttribute("type", typeName);
            M.Root.InsertBefore(e, M.Templates);
            return new SCLIED(M, e);
        }
    }

    public interface ISCLIED : ISCLElement
    {
        string TypeName { get; }
        ISCLModel Model { get; }
        SCLAccessPoints AccessPoints { get; }
        SCLLDevice get_LDevice(string inst);
        ISCLAccessPoint get_AccessPoint(string name);
    }

    public class SCLIED : SCLNode, ISCLIED
    {
        internal SCLIED(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "IED"; } }
        public string TypeName { get { return A("type"); } }
        public ISCLModel Model { get { return M; } }
        public SCLAccessPoints AccessPoints { get { return new SCLAccessPoints(this); } }
        public SCLLDevice get_LDevice(string inst)
        {
            foreach (XmlElement ap in Kids("AccessPoint"))
            {
                XmlElement ld = Kid(Kid(ap, "Server", null, null), "LDevice", "inst", inst);
                if (ld != null) return new SCLLDevice(M, ld);
            }
            return null;
        }
        public ISCLAccessPoint get_AccessPoint(string name)
        {
            XmlElement ap = Kid(E, "AccessPoint", "name", name);
            return ap == null ? null : SCLAccessPoints.WrapAP(M, ap);
        }
    }

    /// <summary>Coclass of an IED.</summary>
    public class SCLIEDClass : SCLIED
    {
        public SCLIEDClass() : base(null, null) { }
    }

    public interface ISCLAccessPoints
    {
        int Count { get; }
        ISCLAccessPoint get_AccessPoint(int index);
        SCLAccessPoint AddAccessPointServer(string name);
    }

    public class SCLAccessPoints : SCLList<ISCLAccessPoint>, ISCLAccessPoints
    {
        internal SCLAccessPoints(SCLIED ied) : base(ied.M, () => ied.E, e => WrapAP(ied.M, e), "AccessPoint") { }
        internal static ISCLAccessPoint WrapAP(SCLModelClass m, XmlElement e)
        {
            if (SCLNode.Kid(e, "Server", null, null) != null) return new SCLAccessPoint(m, e);
            return new SCLAccessPointClient(m, e);
        }
        public ISCLAccessPoint get_AccessPoint(int index) { return Item(index); }
        public SCLAccessPoint AddAccessPointServer(string name)
        {
            XmlElement e = Append("AccessPoint");
            e.SetAttribute("name", name);
            e.AppendChild(M.Doc.CreateElement("Server", SCLNode.Ns));
            return new SCLAccessPoint(M, e);
        }
    }

    public interface ISCLAccessPoint : ISCLElement
    {
        bool IsServer { get; }
    }

    public interface ISCLAccessPointServer : ISCLAccessPoint
    {
        SCLLDevices LDevices { get; }
        SCLLDevice get_LDevice(string inst);
        SCLIED IED { get; }
        SCLGSEControls GSEControls { get; }
    }

    public interface ISCLAccessPointClient : ISCLAccessPoint
    {
        SCLLNInstances LNInstances { get; }
        SCLLN get_LN(string name);
        SCLIED IED { get; }
    }

    /// <summary>An access point with a server (logical devices).</summary>
    public class SCLAccessPoint : SCLNode, ISCLAccessPointServer
    {
        internal SCLAccessPoint(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "AccessPoint"; } }
        public bool IsServer { get { return Kid(E, "Server", null, null) != null; } }
        internal XmlElement Server { get { return Kid(E, "Server", null, null); } }
        public SCLLDevices LDevices { get { return new SCLLDevices(this); } }
        public SCLLDevice get_LDevice(string inst)
        {
            XmlElement ld = Kid(Server, "LDevice", "inst", inst);
            return ld == null ? null : new SCLLDevice(M, ld);
        }
        public SCLIED IED { get { return new SCLIED(M, (XmlElement)E.ParentNode); } }
        /// <summary>The GOOSE control blocks of all LN0s of this server.</summary>
        public SCLGSEControls GSEControls { get { return new SCLGSEControls(M, Server); } }
    }

    /// <summary>An access point of a client (logical nodes directly).</summary>
    public class SCLAccessPointClient : SCLNode, ISCLAccessPointClient
    {
        internal SCLAccessPointClient(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "AccessPoint"; } }
        public bool IsServer { get { return false; } }
        public SCLLNInstances LNInstances { get { return new SCLLNInstances(M, () => E); } }
        public SCLLN get_LN(string name) { return LNInstances.Find(name); }
        public SCLIED IED { get { return new SCLIED(M, (XmlElement)E.ParentNode); } }
    }

    public interface ISCLLDevices
    {
        int Count { get; }
        SCLLDevice get_LDevice(int index);
    }

    public class SCLLDevices : SCLList<SCLLDevice>, ISCLLDevices
    {
        internal SCLLDevices(SCLAccessPoint ap) : base(ap.M, () => ap.Server, e => new SCLLDevice(ap.M, e), "LDevice") { }
        public SCLLDevice get_LDevice(int index) { return Item(index); }
        public SCLLDevice Add(string inst, string ln0Type)
        {
            XmlElement e = Append("LDevice");
            e.SetAttribute("inst", inst);
            XmlElement ln0 = (XmlElement)e.AppendChild(M.Doc.CreateElement("LN0", SCLNode.Ns));
            ln0.SetAttribute("lnClass", "LLN0");
            ln0.SetAttribute("lnType", ln0Type);
            ln0.SetAttribute("inst", string.Empty);
            return new SCLLDevice(M, e);
        }
    }

    public interface ISCLLDevice : ISCLElement
    {
        string Inst { get; }
        SCLLNInstances LNInstances { get; }
        SCLLN get_LN(string name);
        SCLAccessPoint AccessPointServer { get; }
    }

    public class SCLLDevice : SCLNode, ISCLLDevice
    {
        internal SCLLDevice(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "LDevice"; } }
        public override string Name { get { return Inst; } }
        public string Inst { get { return A("inst"); } }
        /// <summary>LN0 and the LNs of the device, in document order.</summary>
        public SCLLNInstances LNInstances { get { return new SCLLNInstances(M, () => E); } }
        public SCLLN get_LN(string name) { return LNInstances.Find(name); }
        public SCLLN0 LN0 { get { XmlElement e = Kid(E, "LN0", null, null); return e == null ? null : new SCLLN0(M, e); } }
        public SCLAccessPoint AccessPointServer { get { return new SCLAccessPoint(M, (XmlElement)E.ParentNode.ParentNode); } }
    }

    public interface ISCLLNInstances
    {
        int Count { get; }
        SCLLN get_LNInstance(int index);
    }

    public class SCLLNInstances : SCLList<SCLLN>, ISCLLNInstances
    {
        internal SCLLNInstances(SCLModelClass m, Func<XmlElement> parent) : base(m, parent, e => SCLLN.Wrap(m, e), "LN0", "LN") { }
        public SCLLN get_LNInstance(int index) { return Item(index); }
        public SCLLN Add(string lnType, string inst, string prefix)
        {
            SCLLNType type = new SCLLNTypes(M).Find(lnType);
            XmlElement e = Append("LN");
            e.SetAttribute("prefix", prefix);
            e.SetAttribute("lnClass", type == null ? string.Empty : type.Class);
            e.SetAttribute("inst", inst);
            e.SetAttribute("lnType", lnType);
            return new SCLLN(M, e);
        }
        internal SCLLN Find(string name)
        {
            foreach (XmlElement e in Items()) { SCLLN ln = SCLLN.Wrap(M, e); if (ln.Name == name) return ln; }
            return null;
        }
    }

    public interface ISCLLN : ISCLElement
    {
        SCLLDevice LDevice { get; }
        SCLInputs Inputs { get; }
        SCLReportControls ReportControls { get; }
        SCLReportControl get_ReportControl(string name);
    }

    public interface ISCLClientLNInstance : ISCLLN
    {
        SCLAccessPointClient AccessPointClient { get; }
    }

    public class SCLLN : SCLNode, ISCLClientLNInstance
    {
        internal SCLLN(SCLModelClass m, XmlElement e) : base(m, e) { }
        internal static SCLLN Wrap(SCLModelClass m, XmlElement e) { return e.LocalName == "LN0" ? new SCLLN0(m, e) : new SCLLN(m, e); }
        public override string ElementType { get { return "LNInstance"; } }
        public override string Name { get { return Prefix + Class + Inst; } }
        public string Prefix { get { return A("prefix"); } }
        public string Class { get { return A("lnClass"); } }
        public string Inst { get { return A("inst"); } }
        public SCLLNType LNType { get { XmlElement t = M.Template("LNodeType", A("lnType")); return t == null ? null : new SCLLNType(M, t); } }
        public SCLLDevice LDevice
        {
            get { XmlElement p = E.ParentNode as XmlElement; return p != null && p.LocalName == "LDevice" ? new SCLLDevice(M, p) : null; }
        }
        public SCLAccessPointClient AccessPointClient
        {
            get { XmlElement p = E.ParentNode as XmlElement; return p != null && p.LocalName == "AccessPoint" ? new SCLAccessPointClient(M, p) : null; }
        }
        /// <summary>One instance per DO of the LN type.</summary>
        public SCLDOInstances DOInstances { get { return new SCLDOInstances(this); } }
        public SCLInputs Inputs { get { return new SCLInputs(this); } }
        public SCLReportControls ReportControls { get { return new SCLReportControls(M, E); } }
        public SCLReportControl get_ReportControl(string name)
        {
            XmlElement e = Kid(E, "ReportControl", "name", name);
            if (e == null) throw new ArgumentException("No report control " + name + " in " + Name);
            return new SCLReportControl(M, e);
        }
    }

    public class SCLLN0 : SCLLN
    {
        internal SCLLN0(SCLModelClass m, XmlElement e) : base(m, e) { }
        public SCLDataSets DataSets { get { return new SCLDataSets(this); } }
        public SCLGSEControls GSEControls { get { return new SCLGSEControls(M, E); } }
        public SCLSampledValueControls SampledValueControls { get { return new SCLSampledValueControls(M, E); } }
        public SCLLogControls LogControls { get { return new SCLLogControls(M, E); } }
        public SCLSettingControl SettingControl
        {
            get
            {
                XmlElement e = Kid(E, "SettingControl", null, null) ?? NewChild(E, "SettingControl");
                return new SCLSettingControl(M, e);
            }
        }
    }

    public class SCLSettingControl : SCLNode
    {
        internal SCLSettingControl(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "SettingControl"; } }
    }

    // ---- type templates ----

    public class SCLLNTypes : SCLList<SCLLNType>
    {
        internal SCLLNTypes(SCLModelClass m) : base(m, () => m.Templates, e => new SCLLNType(m, e), "LNodeType") { }
        public SCLLNType get_LNType(int index) { return Item(index); }
        public SCLLNType Add(string name, string lnClass, string description)
        {
            XmlElement e = Append("LNodeType");
            e.SetAttribute("id", name);
            e.SetAttribute("lnClass", lnClass);
            if (!string.IsNullOrEmpty(description)) e.SetAttribute("desc", description);
            return new SCLLNType(M, e);
        }
        internal SCLLNType Find(string id) { XmlElement e = M.Template("LNodeType", id); return e == null ? null : new SCLLNType(M, e); }
    }

    public class SCLLNType : SCLNode
    {
        internal SCLLNType(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "LNType"; } }
        public override string Name { get { return A("id"); } }
        public string Class { get { return A("lnClass"); } }
        public SCLDOTypeRefs DOTypeRefs { get { return new SCLDOTypeRefs(this); } }
    }

    public class SCLDOTypeRefs : SCLList<SCLDOTypeRef>
    {
        internal SCLDOTypeRefs(SCLLNType t) : base(t.M, () => t.E, e => new SCLDOTypeRef(t.M, e), "DO") { }
        public SCLDOTypeRef get_DOTypeRef(int index) { return Item(index); }
        public SCLDOTypeRef Add(string doName, string doTypeName)
        {
            XmlElement e = Append("DO");
            e.SetAttribute("name", doName);
            e.SetAttribute("type", doTypeName);
            return new SCLDOTypeRef(M, e);
        }
    }

    /// <summary>A DO (or SDO) of a type: its name and the DO type it refers to.</summary>
    public class SCLDOTypeRef : SCLNode
    {
        internal SCLDOTypeRef(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "DOTypeRef"; } }
        public SCLDOType RefDOType { get { XmlElement t = M.Template("DOType", A("type")); return t == null ? null : new SCLDOType(M, t); } }
    }

    public class SCLDOTypes : SCLList<SCLDOType>
    {
        internal SCLDOTypes(SCLModelClass m) : base(m, () => m.Templates, e => new SCLDOType(m, e), "DOType") { }
        public SCLDOType get_DOType(int index) { return Item(index); }
        public SCLDOType Add(string name, string iedTypeName) { return new SCLDOType(M, AppendType("DOType", name, iedTypeName)); }
    }

    public class SCLDOType : SCLNode
    {
        internal SCLDOType(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "DOType"; } }
        public override string Name { get { return A("id"); } }
        public string IEDTypeName { get { return A("iedType"); } }
        public string CDC { get { return A("cdc"); } }
        public SCLDAOs DAOs { get { return new SCLDAOs(this); } }
    }

    /// <summary>The DAs (and SDOs) of a DO type.</summary>
    public class SCLDAOs : SCLList<SCLNode>
    {
        internal SCLDAOs(SCLDOType t) : base(t.M, () => t.E, e => SCLDA.WrapDef(t.M, e), "DA", "SDO") { }
        public SCLNode get_DAO(int index) { return Item(index); }
        public SCLDA AddDAOStruct(string name, string typeName)
        {
            XmlElement e = Append("DA");
            e.SetAttribute("name", name);
            e.SetAttribute("bType", "Struct");
            e.SetAttribute("type", typeName);
            return new SCLDAStruct(M, e);
        }
        public SCLDA AddDAOBasic(string name)
        {
            XmlElement e = Append("DA");
            e.SetAttribute("name", name);
            return new SCLDABasic(M, e);
        }
    }

    public class SCLDATypes : SCLList<SCLDAType>
    {
        internal SCLDATypes(SCLModelClass m) : base(m, () => m.Templates, e => new SCLDAType(m, e), "DAType") { }
        public SCLDAType get_DAType(int index) { return Item(index); }
        public SCLDAType Add(string name, string iedTypeName) { return new SCLDAType(M, AppendType("DAType", name, iedTypeName)); }
    }

    public class SCLDAType : SCLNode
    {
        internal SCLDAType(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "DAType"; } }
        public override string Name { get { return A("id"); } }
        public string IEDTypeName { get { return A("iedType"); } }
    }

    /// <summary>A DA of a DO type ("DAO...") or a BDA of a DA type ("DAA...").</summary>
    public class SCLDA : SCLNode
    {
        internal SCLDA(SCLModelClass m, XmlElement e) : base(m, e) { }
        internal static SCLNode WrapDef(SCLModelClass m, XmlElement e)
        {
            if (e.LocalName == "SDO") return new SCLDOTypeRef(m, e);
            return e.GetAttribute("bType") == "Struct" ? (SCLDA)new SCLDAStruct(m, e) : new SCLDABasic(m, e);
        }
        internal string Kind { get { return E.LocalName == "BDA" ? "DAA" : "DAO"; } }
        public override string ElementType { get { return Kind + (A("bType") == "Struct" ? "Struct" : "Basic"); } }
        public string FC { get { return A("fc"); } }
    }

    public class SCLDAStruct : SCLDA
    {
        internal SCLDAStruct(SCLModelClass m, XmlElement e) : base(m, e) { }
        public SCLDAType RefDAType { get { XmlElement t = M.Template("DAType", A("type")); return t == null ? null : new SCLDAType(M, t); } }
    }

    public class SCLDABasic : SCLDA
    {
        internal SCLDABasic(SCLModelClass m, XmlElement e) : base(m, e) { }
        public string BType { get { return A("bType"); } set { SetA("bType", value); } }
    }

    // ---- instances ----

    /// <summary>
    /// Common part of DO/SDO/DA/BDA instances: the definition element, the parent instance, and the
    /// DOI/SDI/DAI element written into the LN on demand.
    /// </summary>
    public abstract class SCLInstance : SCLNode
    {
        internal readonly XmlElement Def;
        internal readonly SCLInstance ParentInstance;
        internal readonly SCLLN LN;
        internal readonly string Fc;
        internal SCLInstance(SCLLN ln, SCLInstance parent, XmlElement def, string fc) : base(ln.M, null)
        {
            LN = ln; ParentInstance = parent; Def = def; Fc = fc;
            E = Kid(ParentElement(false), InstanceTag, "name", def.GetAttribute("name"));
        }
        internal abstract string InstanceTag { get; }
        public override string Name { get { return Def.GetAttribute("name"); } }
        internal XmlElement ParentElement(bool create) { return ParentInstance == null ? LN.E : ParentInstance.Element(create); }
        /// <summary>The DOI/SDI/DAI element, created (with its parents) when create is set.</summary>
        internal XmlElement Element(bool create)
        {
            if (E == null && create)
            {
                XmlElement parent = ParentElement(true);
                E = Kid(parent, InstanceTag, "name", Name) ?? NewChild(parent, InstanceTag);
                E.SetAttribute("name", Name);
            }
            return E;
        }
        internal void Set(string attribute, string value) { Element(true).SetAttribute(attribute, value ?? string.Empty); }
        public override string Description { get { return A("desc"); } set { Set("desc", value); } }
        public SCLLN LNInstance { get { return LN; } }
        /// <summary>The child instances that the type of this instance defines.</summary>
        internal List<SCLInstance> Children()
        {
            List<SCLInstance> list = new List<SCLInstance>();
            XmlElement type = M.Template(Def.LocalName == "DO" || Def.LocalName == "SDO" ? "DOType" : "DAType", Def.GetAttribute("type"));
            if (type == null) return list;
            foreach (XmlNode n in type.ChildNodes)
            {
                XmlElement d = n as XmlElement;
                if (d == null) continue;
                if (d.LocalName == "SDO") list.Add(new SCLDOInstance(LN, this, d));
                else if (d.LocalName == "DA" || d.LocalName == "BDA")
                {
                    string fc = d.LocalName == "DA" ? d.GetAttribute("fc") : Fc;
                    if (d.GetAttribute("bType") == "Struct") list.Add(new SCLDAStructInstance(LN, this, d, fc));
                    else list.Add(new SCLDABasicInstance(LN, this, d, fc));
                }
            }
            return list;
        }
        public ISCLElement get_DInstance(string name)
        {
            foreach (SCLInstance i in Children()) if (i.Name == name) return i;
            return null;
        }
    }

    public interface ISCLDOInstances
    {
        int Count { get; }
        SCLDOInstance get_DOInstance(int index);
    }

    public class SCLDOInstances : ISCLDOInstances
    {
        private readonly List<SCLDOInstance> _items = new List<SCLDOInstance>();
        internal SCLDOInstances(SCLLN ln)
        {
            XmlElement type = ln.M.Template("LNodeType", ln.A("lnType"));
            foreach (XmlElement d in SCLNode.Kids(type, "DO")) _items.Add(new SCLDOInstance(ln, null, d));
        }
        internal SCLDOInstances(IEnumerable<SCLDOInstance> items) { _items.AddRange(items); }
        public int Count { get { return _items.Count; } }
        public SCLDOInstance get_DOInstance(int index) { return _items[index - 1]; }
    }

    public interface ISCLDOInstance : ISCLElement
    {
        string DOName { get; }
        SCLDOInstances DOInstances { get; }
        SCLDAInstances DAInstances { get; }
        SCLLN LNInstance { get; }
        ISCLElement get_DInstance(string name);
    }

    public class SCLDOInstance : SCLInstance, ISCLDOInstance
    {
        internal SCLDOInstance(SCLLN ln, SCLInstance parent, XmlElement def) : base(ln, parent, def, string.Empty) { }
        internal override string InstanceTag { get { return ParentInstance == null ? "DOI" : "SDI"; } }
        public override string ElementType { get { return "DOInstance"; } }
        public string DOName { get { return Name; } }
        public SCLDOTypeRef DOTypeRef { get { return new SCLDOTypeRef(M, Def); } }
        public SCLDOInstances DOInstances { get { return new SCLDOInstances(Children().FindAll(c => c is SCLDOInstance).ConvertAll(c => (SCLDOInstance)c)); } }
        public SCLDAInstances DAInstances { get { return new SCLDAInstances(Children().FindAll(c => c is SCLDAInstance).ConvertAll(c => (SCLDAInstance)c)); } }
    }

    public interface ISCLDAInstances
    {
        int Count { get; }
        SCLDAInstance get_DAInstance(int index);
    }

    public class SCLDAInstances : ISCLDAInstances
    {
        private readonly List<SCLDAInstance> _items;
        internal SCLDAInstances(List<SCLDAInstance> items) { _items = items; }
        public int Count { get { return _items.Count; } }
        public SCLDAInstance get_DAInstance(int index) { return _items[index - 1]; }
    }

    public interface ISCLDAInstance : ISCLElement
    {
        string FC { get; }
        string DAName { get; }
    }

    public interface ISCLDAStructInstance : ISCLDAInstance
    {
        SCLDAInstances DAInstances { get; }
        ISCLElement get_DInstance(string name);
    }

    public interface ISCLDABasicInstance : ISCLDAInstance
    {
        string SAddr { get; set; }
        string Value { get; set; }
        string Path { get; }
    }

    public abstract class SCLDAInstance : SCLInstance, ISCLDAInstance
    {
        internal SCLDAInstance(SCLLN ln, SCLInstance parent, XmlElement def, string fc) : base(ln, parent, def, fc) { }
        internal override string InstanceTag { get { return this is SCLDAStructInstance ? "SDI" : "DAI"; } }
        public string FC { get { return Fc; } }
        public string DAName { get { return Name; } }
        public SCLDA DA { get { return (SCLDA)SCLDA.WrapDef(M, Def); } }
    }

    public class SCLDAStructInstance : SCLDAInstance, ISCLDAStructInstance
    {
        internal SCLDAStructInstance(SCLLN ln, SCLInstance parent, XmlElement def, string fc) : base(ln, parent, def, fc) { }
        public override string ElementType { get { return "DAStructInstance"; } }
        public SCLDAInstances DAInstances { get { return new SCLDAInstances(Children().ConvertAll(c => (SCLDAInstance)c)); } }
    }

    public class SCLDABasicInstance : SCLDAInstance, ISCLDABasicInstance
    {
        internal SCLDABasicInstance(SCLLN ln, SCLInstance parent, XmlElement def, string fc) : base(ln, parent, def, fc) { }
        public override string ElementType { get { return "DABasicInstance"; } }
        public string SAddr { get { return A("sAddr"); } set { Set("sAddr", value); } }
        public string Value
        {
            get { XmlElement v = E == null ? null : Kid(E, "Val", null, null); return v == null ? string.Empty : v.InnerText; }
            set { XmlElement e = Element(true); XmlElement v = Kid(e, "Val", null, null) ?? NewChild(e, "Val"); v.InnerText = value; }
        }
        /// <summary>The object reference of the attribute: LD/LN.DO[.SDO].DA[.BDA].</summary>
        public string Path
        {
            get
            {
                string path = Name;
                for (SCLInstance p = ParentInstance; p != null; p = p.ParentInstance) path = p.Name + "." + path;
                return (LN.LDevice == null ? string.Empty : LN.LDevice.Inst) + "/" + LN.Name + "." + path;
            }
        }
    }

    // ---- data sets and control blocks ----

    public class SCLDataSets : SCLList<SCLDataSet>
    {
        internal SCLDataSets(SCLLN ln) : base(ln.M, () => ln.E, e => new SCLDataSet(ln.M, e), "DataSet") { }
        public SCLDataSet get_DataSet(int index) { return Item(index); }
        public SCLDataSet Add(string name) { XmlElement e = Append("DataSet"); e.SetAttribute("name", name); return new SCLDataSet(M, e); }
    }

    public class SCLDataSet : SCLNode
    {
        internal SCLDataSet(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "DataSet"; } }
        public SCLLN LNInstance { get { return SCLLN.Wrap(M, (XmlElement)E.ParentNode); } }
        public SCLDataSetEntries DataSetEntries { get { return new SCLDataSetEntries(this); } }
    }

    public class SCLDataSetEntries : SCLList<SCLDataSetEntry>
    {
        internal SCLDataSetEntries(SCLDataSet ds) : base(ds.M, () => ds.E, e => new SCLDataSetEntry(ds.M, e), "FCDA") { }
        public SCLDataSetEntry get_DataSetEntry(int index) { return Item(index); }
        public SCLDataSetEntry Add(string ldInst, string ln, string doName, string daName, string fc)
        {
            XmlElement e = Append("FCDA");
            SCLLN refLn = new SCLDataSet(M, (XmlElement)Parent()).LNInstance.LDevice.AccessPointServer.IED.get_LDevice(ldInst)?.get_LN(ln);
            e.SetAttribute("ldInst", ldInst);
            if (refLn != null)
            {
                if (refLn.Prefix.Length > 0) e.SetAttribute("prefix", refLn.Prefix);
                e.SetAttribute("lnClass", refLn.Class);
                if (refLn.Inst.Length > 0) e.SetAttribute("lnInst", refLn.Inst);
            }
            else e.SetAttribute("lnClass", ln);
            e.SetAttribute("doName", doName);
            if (!string.IsNullOrEmpty(daName)) e.SetAttribute("daName", daName);
            e.SetAttribute("fc", fc);
            return new SCLDataSetEntry(M, e);
        }
    }

    public class SCLDataSetEntry : SCLNode
    {
        internal SCLDataSetEntry(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "DataSetEntry"; } }
        public string FC { get { return A("fc"); } }
        private SCLIED Ied { get { return new SCLDataSet(M, (XmlElement)E.ParentNode).LNInstance.LDevice.AccessPointServer.IED; } }
        public SCLLN RefLN
        {
            get
            {
                SCLLDevice ld = Ied.get_LDevice(A("ldInst"));
                return ld == null ? null : ld.get_LN(A("prefix") + A("lnClass") + A("lnInst"));
            }
        }
        private SCLInstance Walk(bool toAttribute)
        {
            SCLLN ln = RefLN;
            if (ln == null) return null;
            string[] doPath = A("doName").Split('.');
            SCLInstance found = null;
            SCLDOInstances dos = ln.DOInstances;
            for (int i = 1; i <= dos.Count; i++) if (dos.get_DOInstance(i).Name == doPath[0]) found = dos.get_DOInstance(i);
            for (int i = 1; found != null && i < doPath.Length; i++) found = found.get_DInstance(doPath[i]) as SCLInstance;
            if (!toAttribute || found == null) return found;
            if (string.IsNullOrEmpty(A("daName"))) return null;
            foreach (string part in A("daName").Split('.')) if (found != null) found = found.get_DInstance(part) as SCLInstance;
            return found;
        }
        public ISCLDOInstance RefDOInstance { get { return Walk(false) as ISCLDOInstance; } }
        public ISCLDAInstance RefDAInstance { get { return Walk(true) as ISCLDAInstance; } }
    }

    /// <summary>Common part of the control blocks: a name and the data set they send.</summary>
    public abstract class SCLControl : SCLNode
    {
        internal SCLControl(SCLModelClass m, XmlElement e) : base(m, e) { }
        public SCLDataSet DataSet
        {
            get { XmlElement ds = Kid((XmlElement)E.ParentNode, "DataSet", "name", A("datSet")); return ds == null ? null : new SCLDataSet(M, ds); }
        }
    }

    public interface ISCLGSEControl : ISCLElement
    {
        SCLDataSet DataSet { get; }
    }

    public class SCLGSEControl : SCLControl, ISCLGSEControl
    {
        internal SCLGSEControl(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "GSEControl"; } }
    }

    /// <summary>GOOSE control blocks under one LN0, or under every LN0 of a server.</summary>
    public class SCLGSEControls
    {
        private readonly SCLModelClass _m;
        private readonly XmlElement _parent;
        internal SCLGSEControls(SCLModelClass m, XmlElement parent) { _m = m; _parent = parent; }
        private List<XmlElement> Items()
        {
            List<XmlElement> list = new List<XmlElement>();
            if (_parent == null) return list;
            string xp = _parent.LocalName == "Server" ? "*[local-name()='LDevice']/*[local-name()='LN0']/*[local-name()='GSEControl']" : "*[local-name()='GSEControl']";
            foreach (XmlNode n in _parent.SelectNodes(xp)) list.Add((XmlElement)n);
            return list;
        }
        public int Count { get { return Items().Count; } }
        public SCLGSEControl get_GSEControl(int index) { return new SCLGSEControl(_m, Items()[index - 1]); }
        public SCLGSEControl Add(string name, string dataSet)
        {
            XmlElement e = (XmlElement)_parent.AppendChild(_m.Doc.CreateElement("GSEControl", SCLNode.Ns));
            e.SetAttribute("name", name); e.SetAttribute("datSet", dataSet);
            return new SCLGSEControl(_m, e);
        }
        public void Remove(int index) { XmlElement e = Items()[index - 1]; e.ParentNode.RemoveChild(e); }
    }

    public class SCLSampledValueControl : SCLControl
    {
        internal SCLSampledValueControl(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "SampledValueControl"; } }
    }

    public class SCLSampledValueControls : SCLList<SCLSampledValueControl>
    {
        internal SCLSampledValueControls(SCLModelClass m, XmlElement ln) : base(m, () => ln, e => new SCLSampledValueControl(m, e), "SampledValueControl") { }
        public SCLSampledValueControl get_SampledValueControl(int index) { return Item(index); }
        public SCLSampledValueControl Add(string name, string dataSet)
        {
            XmlElement e = Append("SampledValueControl"); e.SetAttribute("name", name); e.SetAttribute("datSet", dataSet);
            return new SCLSampledValueControl(M, e);
        }
    }

    public class SCLLogControl : SCLControl
    {
        internal SCLLogControl(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "LogControl"; } }
        public string LogName { get { return A("logName"); } }
    }

    public class SCLLogControls : SCLList<SCLLogControl>
    {
        internal SCLLogControls(SCLModelClass m, XmlElement ln) : base(m, () => ln, e => new SCLLogControl(m, e), "LogControl") { }
        public SCLLogControl get_LogControl(int index) { return Item(index); }
        public SCLLogControl Add(string name, string dataSet, string logName)
        {
            XmlElement e = Append("LogControl"); e.SetAttribute("name", name); e.SetAttribute("datSet", dataSet); e.SetAttribute("logName", logName);
            return new SCLLogControl(M, e);
        }
    }

    public interface ISCLReportControl : ISCLElement
    {
        SCLDataSet DataSet { get; }
        SCLReportLNClients ReportLNClients { get; }
    }

    public class SCLReportControl : SCLControl, ISCLReportControl
    {
        internal SCLReportControl(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "ReportControl"; } }
        public SCLReportLNClients ReportLNClients { get { return new SCLReportLNClients(this); } }
    }

    public interface ISCLReportControls
    {
        int Count { get; }
        SCLReportControl get_ReportControl(int index);
        SCLReportControl Add(string name, string dataSet);
    }

    public class SCLReportControls : SCLList<SCLReportControl>, ISCLReportControls
    {
        internal SCLReportControls(SCLModelClass m, XmlElement ln) : base(m, () => ln, e => new SCLReportControl(m, e), "ReportControl") { }
        public SCLReportControl get_ReportControl(int index) { return Item(index); }
        public SCLReportControl Add(string name, string dataSet)
        {
            XmlElement e = Append("ReportControl"); e.SetAttribute("name", name); e.SetAttribute("datSet", dataSet);
            return new SCLReportControl(M, e);
        }
    }

    public interface ISCLReportLNClients
    {
        void Clear();
        int Max { get; set; }
        int Count { get; }
        SCLLN get_LNClient(int index);
        void Add(string iedName, string ldInst, string lnName);
    }

    /// <summary>The client LNs of a report control block (its RptEnabled element).</summary>
    public class SCLReportLNClients : ISCLReportLNClients
    {
        private readonly SCLReportControl _rc;
        internal SCLReportLNClients(SCLReportControl rc) { _rc = rc; }
        private XmlElement Rpt { get { return SCLNode.Kid(_rc.E, "RptEnabled", null, null) ?? _rc.NewChild(_rc.E, "RptEnabled"); } }
        private List<XmlElement> Items() { return new List<XmlElement>(SCLNode.Kids(Rpt, "ClientLN")); }
        public void Clear() { foreach (XmlElement e in Items()) e.ParentNode.RemoveChild(e); }
        public int Max
        {
            get { int max; return int.TryParse(Rpt.GetAttribute("max"), out max) ? max : 1; }
            set { Rpt.SetAttribute("max", value.ToString()); }
        }
        public int Count { get { return Items().Count; } }
        public SCLLN get_LNClient(int index)
        {
            XmlElement c = Items()[index - 1];
            return _rc.M.FindLN(c.GetAttribute("iedName"), c.GetAttribute("ldInst"), c.GetAttribute("prefix") + c.GetAttribute("lnClass") + c.GetAttribute("lnInst"));
        }
        public void Add(string iedName, string ldInst, string lnName)
        {
            XmlElement c = _rc.NewChild(Rpt, "ClientLN");
            c.SetAttribute("iedName", iedName); c.SetAttribute("ldInst", ldInst); c.SetAttribute("lnClass", lnName);
        }
    }

    // ---- inputs (ExtRef) ----

    public interface ISCLInput
    {
        ISCLDOInstance RefDOInstance { get; }
        ISCLDAInstance RefDAInstance { get; }
        string InternalAddress { get; set; }
    }

    public class SCLInput : SCLNode, ISCLInput
    {
        internal SCLInput(SCLModelClass m, XmlElement e) : base(m, e) { }
        public override string ElementType { get { return "Input"; } }
        public string InternalAddress { get { return A("intAddr"); } set { SetA("intAddr", value); } }
        private SCLInstance Walk(bool toAttribute)
        {
            SCLLN ln = M.FindLN(A("iedName"), A("ldInst"), A("prefix") + A("lnClass") + A("lnInst"));
            if (ln == null) return null;
            SCLInstance found = null;
            string[] doPath = A("doName").Split('.');
            SCLDOInstances dos = ln.DOInstances;
            for (int i = 1; i <= dos.Count; i++) if (dos.get_DOInstance(i).Name == doPath[0]) found = dos.get_DOInstance(i);
            for (int i = 1; found != null && i < doPath.Length; i++) found = found.get_DInstance(doPath[i]) as SCLInstance;
            if (!toAttribute || found == null) return found;
            if (string.IsNullOrEmpty(A("daName"))) return null;
            foreach (string part in A("daName").Split('.')) if (found != null) found = found.get_DInstance(part) as SCLInstance;
            return found;
        }
        public ISCLDOInstance RefDOInstance { get { return Walk(false) as ISCLDOInstance; } }
        public ISCLDAInstance RefDAInstance { get { return Walk(true) as ISCLDAInstance; } }
    }

    public interface ISCLInputs
    {
        void Clear();
        int Count { get; }
        SCLInput get_Input(int index);
        void Remove(int index);
        SCLInput Add(string iedName, string ldInst, string lnName, string doName, string daName);
    }

    public class SCLInputs : SCLList<SCLInput>, ISCLInputs
    {
        private readonly SCLLN _ln;
        internal SCLInputs(SCLLN ln) : base(ln.M, () => SCLNode.Kid(ln.E, "Inputs", null, null), e => new SCLInput(ln.M, e), "ExtRef") { _ln = ln; }
        public SCLInput get_Input(int index) { return Item(index); }
        public SCLInput Add(string iedName, string ldInst, string lnName, string doName, string daName)
        {
            XmlElement inputs = SCLNode.Kid(_ln.E, "Inputs", null, null) ?? _ln.NewChild(_ln.E, "Inputs");
            XmlElement e = _ln.NewChild(inputs, "ExtRef");
            SCLLN refLn = M.FindLN(iedName, ldInst, lnName);
            e.SetAttribute("iedName", iedName);
            e.SetAttribute("ldInst", ldInst);
            if (refLn != null)
            {
                if (refLn.Prefix.Length > 0) e.SetAttribute("prefix", refLn.Prefix);
                e.SetAttribute("lnClass", refLn.Class);
                if (refLn.Inst.Length > 0) e.SetAttribute("lnInst", refLn.Inst);
            }
            else e.SetAttribute("lnClass", lnName);
            e.SetAttribute("doName", doName);
            if (!string.IsNullOrEmpty(daName)) e.SetAttribute("daName", daName);
            return new SCLInput(M, e);
        }
    }
}
