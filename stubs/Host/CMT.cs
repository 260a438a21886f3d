// Stand-in for the host's communication-management tool (CMT) model: the protocol masters of an IED, the
// signals mapped to them with their per-master protocol property values, and the dispatcher interface a
// connectivity package implements to read and write a protocol's point list. Plain in-memory objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces
{
    public enum CMTProtocolEnum { DNP = 0, IEC = 1 }

    public enum SignalStatus { None, Added, Modified, Deleted, AddedFromIED }

    public enum PropertyValueSource { FromTool, FromIED }

    public enum DataTransmissionStatus
    {
        DataTransmissionInProgress, DataReceivingInProgress, DataSendingInProgress, DataTransmissionComplete
    }

    public class DataTransmissionStatusEventArgs : EventArgs
    {
        public DataTransmissionStatusEventArgs(int mainCompletion, int progressCompletion, DataTransmissionStatus status)
        {
            MainCompletion = mainCompletion; ProgressCompletion = progressCompletion; Status = status;
        }
        public int MainCompletion { get; private set; }
        public int ProgressCompletion { get; private set; }
        public DataTransmissionStatus Status { get; private set; }
    }

    public delegate void DataTransmissionStatusEventHandler(DataTransmissionStatusEventArgs args);

    /// <summary>What a package implements to read and write a protocol's point list.</summary>
    public partial interface ICMTDispatcher
    {
        event DataTransmissionStatusEventHandler DataTransmissionEvent;
        CMTObjects GetInitialCMTObjects(IPCMNavigatorStructureObject nso);
        CMTObjects ReadProtocolConfigurationFromIed(IPCMNavigatorStructureObject nso, CMTProtocolEnum protocol, CMTObjects cmtObjects);
        void WriteProtocolConfigurationToIed(IPCMNavigatorStructureObject nso, CMTProtocolEnum protocol, CMTObjects objects);
    }

    public partial interface ICMTMasterObject
    {
        int Index { get; }
        string Name { get; }
        ICMTSignalObject[] Signals { get; }
    }

    public partial interface ICMTSignalObject
    {
        Guid ObjectID { get; }
        string Caption { get; }
        string Description { get; }
        bool IsMasterConnected(int masterIndex);
    }

    /// <summary>The masters of a protocol and the signals mapped to them.</summary>
    [Serializable]
    public class CMTObjects
    {
        public CMTObjects()
        {
            CMTMasterObjectCollection = new CMTMasterObjectCollection();
            CMTSignalObjectCollection = new CMTSignalObjectCollection();
        }
        public CMTMasterObjectCollection CMTMasterObjectCollection { get; set; }
        public CMTSignalObjectCollection CMTSignalObjectCollection { get; private set; }
    }

    [Serializable]
    public class CMTMasterObjectCollection : List<CMTMasterObject>
    {
    }

    /// <summary>One master of a protocol (e.g. a DNP3 client) and its point list.</summary>
    [Serializable]
    public class CMTMasterObject : ICMTMasterObject
    {
        private readonly List<ICMTSignalObject> _signals = new List<ICMTSignalObject>();

        public CMTMasterObject(int index, string name) { Index = index; Name = name; }
        public int Index { get; private set; }
        public string Name { get; private set; }
        public ICMTSignalObject[] Signals { get { return _signals.ToArray(); } }

        /// <summary>Adds the signal to this master's point list unless it is there already.</summary>
        public bool TryAddSignal(ICMTSignalObject signal)
        {
            if (_signals.Contains(signal)) return false;
            _signals.Add(signal);
            return true;
        }

        public void RemoveSignal(ICMTSignalObject signal) { _signals.Remove(signal); }

        public override string ToString() { return Index + ":" + Name; }
    }

    [Serializable]
    public class CMTSignalObjectCollection : List<ICMTSignalObject>
    {
        public static CMTSignalObjectCollection FromArray(ICMTSignalObject[] signals)
        {
            CMTSignalObjectCollection collection = new CMTSignalObjectCollection();
            if (signals != null) collection.AddRange(signals);
            return collection;
        }

        public bool Contains(Guid objectId) { return this[objectId] != null; }

        public ICMTSignalObject this[Guid objectId]
        {
            get { return Find(s => s.ObjectID == objectId); }
        }
    }

    /// <summary>The signal of the host's configuration a CMT signal stands for.</summary>
    [Serializable]
    public class CMTBaseSignal
    {
        /// <summary>The protocol object type (point type) chosen for the signal.</summary>
        public IPCMObjectType PcmObjectTypeForThis { get; set; }
    }

    /// <summary>
    /// A signal mapped to a protocol: its protocol property values per master (as set by the tool or read
    /// from the IED) and the masters it is connected to. It belongs to the CMTObjects it was made for.
    /// </summary>
    [Serializable]
    public class CMTSignalObject : ICMTSignalObject
    {
        private readonly CMTObjects _owner;
        private readonly List<int> _connectedMasters = new List<int>();
        // master name -> source -> property -> value
        private readonly Dictionary<string, Dictionary<PropertyValueSource, Hashtable>> _values =
            new Dictionary<string, Dictionary<PropertyValueSource, Hashtable>>();

        public CMTSignalObject(Guid objectId, string caption, string description, CMTObjects owner)
        {
            ObjectID = objectId; Caption = caption; Description = description; _owner = owner;
            BaseSignal = new CMTBaseSignal();
            if (owner != null) owner.CMTSignalObjectCollection.Add(this);
        }

        public Guid ObjectID { get; private set; }
        public string Caption { get; private set; }
        public string Description { get; private set; }
        public CMTBaseSignal BaseSignal { get; private set; }
        public SignalStatus SignalStatus { get; set; }
        public bool IsComplexType { get { return ChildCMTSignalObject != null; } }
        public ICMTSignalObject ChildCMTSignalObject { get; set; }

        /// <summary>The protocol object type of the signal (BaseSignal.PcmObjectTypeForThis).</summary>
        public IPCMObjectType CMTObjectType { get { return BaseSignal.PcmObjectTypeForThis; } }

        public ICMTMasterObject[] MasterObjects
        {
            get { return _owner == null ? new ICMTMasterObject[0] : _owner.CMTMasterObjectCollection.ToArray(); }
        }

        public bool IsMasterConnected(int masterIndex) { return _connectedMasters.Contains(masterIndex); }

        public void AddToMaster(ICMTMasterObject master)
        {
            if (!_connectedMasters.Contains(master.Index)) _connectedMasters.Add(master.Index);
            CMTMasterObject m = master as CMTMasterObject;
            if (m != null) m.TryAddSignal(this);
        }

        /// <summary>The protocol properties of the signal's object type.</summary>
        public PropertyDescriptorCollection GetProtocolProperties()
        {
            return CMTObjectType == null ? new PropertyDescriptorCollection(new PropertyDescriptor[0]) : CMTObjectType.GetProperties(null);
        }

        /// <summary>The values the tool set for a master (a copy).</summary>
        public Hashtable GetToolValues(string masterName) { return new Hashtable(Values(masterName, PropertyValueSource.FromTool)); }

        /// <summary>Sets the tool's values for a master at once.</summary>
        public void SetInitialValues(string masterName, Hashtable values)
        {
            Hashtable target = Values(masterName, PropertyValueSource.FromTool);
            target.Clear();
            if (values != null) foreach (DictionaryEntry entry in values) target[entry.Key] = entry.Value;
        }

        public object GetPropertyValue(ICMTMasterObject master, string property, PropertyValueSource source)
        {
            return Values(master.Name, source)[property];
        }

        public void SetPropertyValue(ICMTMasterObject master, string property, object value, PropertyValueSource source)
        {
            Values(master.Name, source)[property] = value;
        }

        private Hashtable Values(string masterName, PropertyValueSource source)
        {
            Dictionary<PropertyValueSource, Hashtable> bySource;
            if (!_values.TryGetValue(masterName, out bySource)) _values[masterName] = bySource = new Dictionary<PropertyValueSource, Hashtable>();
            Hashtable values;
            if (!bySource.TryGetValue(source, out values)) bySource[source] = values = new Hashtable();
            return values;
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces
{
    using DRAVEVIO.PCM.ObjectTypeFactory;
    using DRAVEVIO.PCM.PropertyDescriptors;

    /// <summary>
    /// The CMT tool's object type of a protocol point (e.g. a DNP3 binary input): its protocol properties,
    /// each an ObjectTypePropertyDescriptor (the point type "Object" with its enumerated values), and their
    /// export under the protocol's name.
    /// </summary>
    public class CMTProtocolObjectType : IPCMObjectType, ISclExports
    {
        private readonly string _exportName;
        private readonly PropertyDescriptorCollection _properties;

        public CMTProtocolObjectType(string name, string exportName, params ObjectTypePropertyDescriptor[] properties)
        {
            Name = name; _exportName = exportName; _properties = new PropertyDescriptorCollection(properties);
        }

        public string Name { get; private set; }
        public DataStructureObjectType Type { get { return DataStructureObjectType.FunctionBlock; } }
        public PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso) { return _properties; }
        public string[] GetExportNames() { return new[] { _exportName }; }

        public string[] GetExportedPropertyNames(string exportName)
        {
            List<string> names = new List<string>();
            if (exportName == _exportName) foreach (PropertyDescriptor property in _properties) names.Add(property.Name);
            return names.ToArray();
        }
    }
}
