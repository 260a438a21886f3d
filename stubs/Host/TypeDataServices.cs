// Stand-in for the host services the type-data folders (TypeData, SMTCapability) call besides the parameter data server:
// the localizer (culture and terminology of an IED's configuration), the CDS type system lookup, the few
// configuration-data-server and instance-data members they use, the SCL data server's communication section
// and the host's object-type factory for protocol mapping object types. Only the members called.
// The configuration data server and CDS instance data belong to the relay6 branch and the SCL data server to
// the scl branch: the partial declarations here name only what TypeData calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    /// <summary>An object of the configuration data server.</summary>
    public partial interface ICDSObject
    {
        string Name { get; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces
{
    /// <summary>The host's own object type of objects inside an IED (function blocks, hardware modules): a name and a kind, no properties.</summary>
    public class HostObjectType : IPCMObjectType
    {
        public HostObjectType(string name, DataStructureObjectType type) { Name = name; Type = type; }
        public string Name { get; private set; }
        public DataStructureObjectType Type { get; private set; }
        public PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso) { return new PropertyDescriptorCollection(new PropertyDescriptor[0]); }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer
{
    /// <summary>The host's localizer: every IED is configured in one culture and terminology, set by the host.</summary>
    public class Localizer : IIEDConfigurationLocalization
    {
        public Localizer(CultureInfo culture, Terminology terminology) { CultureInfo = new PCMCultureInfo(culture, terminology); }
        public PCMCultureInfo CultureInfo { get; set; }
        public PCMCultureInfo GetCurrentIEDConfigurationCulture(IPCMNavigatorStructureObject nso) { return CultureInfo; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData
{
    /// <summary>The CDS type system of an IED: its type data and the lookup of function-block types by name.</summary>
    public partial interface ICDSTypeSystem
    {
        IPCMCDSTypeData TypeData { get; }
        IFunctionBlockType LookupFBTypeDescriptor(string name);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    // IFunctionBlock, ISignal, ITask, IHardwareModule and IIED: see ConfigurationDataServer.cs (relay6).

    /// <summary>The program organisation unit a function block runs in, and its task.</summary>
    public partial interface IPOU
    {
        ITask Task { get; }
    }

    /// <summary>Instance kinds the signal-matrix grids name as their module types.</summary>
    public partial interface ICompositeFunctionBlock : IFunctionBlock { }
    public partial interface IGooseReceiveLogicalDevice : ICDSObject { }
    public partial interface IDisplay : ICDSObject { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    public partial interface IPCMConfigurationDataServer
    {
        ICDSObject LookupCDSObject(IPCMNavigatorStructureObject iedNso, Guid objectId);
        IFunctionBlock[] LookupFunctionBlocksOfType(IPCMNavigatorStructureObject iedNso, IFunctionBlockType type);
        IIED GetRootIEDObject(IPCMNavigatorStructureObject nso);
        ICDSTypeSystem GetCDSTypeSystem(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.ObjectTypeFactory
{
    /// <summary>
    /// The host's object-type factory for object types defined by data: each XML file of the folder set with
    /// SetObjectTypePath holds one <c>&lt;ObjectType Name=".." Type=".."&gt;</c> with <c>&lt;Property Name=".." Value=".."/&gt;</c>
    /// children; GetObjectTypes gives one object type per file.
    /// </summary>
    public class ObjectTypeFactory : IPCMObjectTypeFactory
    {
        private string _path;

        public void SetObjectTypePath(string path) { _path = path; }

        public IPCMObjectType[] GetObjectTypes()
        {
            List<IPCMObjectType> types = new List<IPCMObjectType>();
            string[] files = Directory.GetFiles(_path, "*.xml");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                XmlDocument document = new XmlDocument();
                document.Load(file);
                types.Add(new DataObjectType((XmlElement)document.SelectSingleNode("/ObjectType")));
            }
            return types.ToArray();
        }

        private class DataObjectType : IPCMObjectType
        {
            private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

            public DataObjectType(XmlElement element)
            {
                Name = element.GetAttribute("Name");
                Type = (DataStructureObjectType)Enum.Parse(typeof(DataStructureObjectType), element.GetAttribute("Type"));
                foreach (XmlElement property in element.SelectNodes("Property"))
                    _properties[property.GetAttribute("Name")] = property.GetAttribute("Value");
            }

            public string Name { get; private set; }
            public DataStructureObjectType Type { get; private set; }

            public PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso)
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                foreach (KeyValuePair<string, string> property in _properties)
                    properties.Add(new ValueDescriptor(property.Key, property.Value));
                return new PropertyDescriptorCollection(properties.ToArray());
            }
        }

        private class ValueDescriptor : PropertyDescriptor
        {
            private readonly string _value;
            public ValueDescriptor(string name, string value) : base(name, null) { _value = value; }
            public override Type ComponentType { get { return typeof(IPCMObjectType); } }
            public override bool IsReadOnly { get { return true; } }
            public override Type PropertyType { get { return typeof(string); } }
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { return _value; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { throw new NotSupportedException(); }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
