// Stand-in for the host's interfaces of the relay jobs a package serves: the common read/write transaction
// (CRW), the IED configuration migration (ICM), life-cycle traceability (LCT), the host exceptions the
// point-list tool expects, the object-type property descriptors with enumerated values, and the SCL export
// description of an object type. Only the members the package uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.CRW
{
    /// <summary>The parts of an IED configuration one whole-IED read or write covers.</summary>
    public enum ConfigurationDataType
    {
        IED_HARDWARE_CONFIG, APPLICATION_CONFIG, SETTING_GROUP, IEC_61850_CONFIG, GRAPHICAL_DISPLAY_CONFIG, IEC_DNP_CONFIG, PST_CONFIG
    }

    /// <summary>A read or write of the whole IED that all tools share: begin, then commit or cancel.</summary>
    public partial interface ITransactionDispatcher
    {
        ConfigurationDataType[] BeginReadTransaction(IPCMNavigatorStructureObject iedNso);
        ConfigurationDataType[] BeginWriteTransaction(IPCMNavigatorStructureObject iedNso);
        bool CancelTransaction(IPCMNavigatorStructureObject iedNso);
        bool Commit(IPCMNavigatorStructureObject iedNso);
        void JobReady(IPCMNavigatorStructureObject iedNso);
    }
}

namespace DRAVEVIO.PCM.Tools.ICMInterfaces
{
    using DRAVEVIO.PCM.PCMInterfaces;

    /// <summary>IED configuration migration: the IED version of a configuration and the versions it can move to.</summary>
    public partial interface IIEDConfigurationMigration
    {
        string GetCurrentIEDVersion(IPCMNavigatorStructureObject nso);
        string[] GetSupportedIEDVersions(IPCMNavigatorStructureObject nso);
        bool SetCurrentIEDVersion(IPCMNavigatorStructureObject nso, string iedVersion);
    }

    public partial interface IIEDConfigurationMigration_V2 : IIEDConfigurationMigration
    {
        bool CompleteConfigurationUpdate(IPCMNavigatorStructureObject nso);
    }

    public partial interface IIEDConfigurationMigration_V3
    {
        bool IEDConfigurationMigrationCompleted(IPCMNavigatorStructureObject nso, bool isSuccess);
    }
}

namespace DRAVEVIO.PCM.Tools.LCT
{
    using DRAVEVIO.PCM.PCMInterfaces;

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int percent, string text) { Percent = percent; Text = text; }
        public int Percent { get; private set; }
        public string Text { get; private set; }
    }

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    public partial interface IApplicationInformation { }
    public partial interface IFirmWareInformation { }
    public partial interface IHardWareInformation { }

    /// <summary>The identity of the IED: its type, hardware and software, serial and order numbers.</summary>
    public partial interface IIEDInformation
    {
        string IEDType { get; }
        string HWRevision { get; }
        string SWVersion { get; }
        string SWRevision { get; }
        string SWBuildDate { get; }
        string SerialNumber { get; }
        string ProductionDate { get; }
        string OrderNumber { get; }
    }

    /// <summary>Where the IED is installed.</summary>
    public partial interface ISiteInformation
    {
        string CustomerName { get; }
        string Street { get; }
        string HouseNumber { get; }
        string ZipCode { get; }
        string City { get; }
        string State { get; }
        string Country { get; }
    }

    /// <summary>A plain site record the host fills from its dialog.</summary>
    public class SiteInformation : ISiteInformation
    {
        public string CustomerName { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
    }

    /// <summary>A plain IED identity record, as a package reads it from the IED.</summary>
    public class IEDInformation : IIEDInformation
    {
        public string IEDType { get; set; }
        public string HWRevision { get; set; }
        public string SWVersion { get; set; }
        public string SWRevision { get; set; }
        public string SWBuildDate { get; set; }
        public string SerialNumber { get; set; }
        public string ProductionDate { get; set; }
        public string OrderNumber { get; set; }
    }

    /// <summary>Life-cycle traceability data of an IED: read what changed, write the site.</summary>
    public partial interface ILCTDispatcher
    {
        event ProgressEventHandler ProgressEvent;
        bool GetApplicationFile(IPCMNavigatorStructureObject nso, out byte[] file);
        bool GetChangeFlag61850NamespaceLNPath(out string path);
        bool IsLCTApplicationChanged(IPCMNavigatorStructureObject nso, out bool applicationHasChanged);
        bool IsLCTDataChanged(IPCMNavigatorStructureObject nso, out bool hasChanged);
        bool IsLCTFirmWareChanged(IPCMNavigatorStructureObject nso, out bool firmwareHasChanged);
        bool IsLCTHardWareChanged(IPCMNavigatorStructureObject nso, out bool hardwareHasChanged);
        bool IsLCTSiteInfoChanged(IPCMNavigatorStructureObject nso, out bool siteInfoHasChanged);
        bool ReadLCTApplicationInfo(IPCMNavigatorStructureObject nso, out IApplicationInformation applicationInfo);
        bool ReadLCTData(IPCMNavigatorStructureObject nso, out bool hasChanged, out IApplicationInformation applicationInfo, out List<IFirmWareInformation> firmwareInfo,
                         out List<IHardWareInformation> hardwareInfo, out IIEDInformation iedInfo, out ISiteInformation siteInfo, out byte[] file);
        bool ReadLCTFirmWareInfo(IPCMNavigatorStructureObject nso, out List<IFirmWareInformation> firmwareInfo);
        bool ReadLCTHardWareInfo(IPCMNavigatorStructureObject nso, out List<IHardWareInformation> hardwareInfo);
        bool ReadLCTIEDInfo(IPCMNavigatorStructureObject nso, out IIEDInformation iedInfo);
        bool ReadLCTSiteInfo(IPCMNavigatorStructureObject nso, out ISiteInformation siteInfo);
        bool ResetLCTChangeFlags(IPCMNavigatorStructureObject nso);
        bool WriteLCTSiteInfo(IPCMNavigatorStructureObject nso, ISiteInformation siteInfo);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces
{
    /// <summary>The IED cannot be reached.</summary>
    public class IEDOfflineException : Exception { public IEDOfflineException(string message) : base(message) { } }

    /// <summary>Communication with the IED failed (the host's spelling).</summary>
    public class CommunicationExeption : Exception { public CommunicationExeption(string message) : base(message) { } }

    /// <summary>The IED's configuration changed since the project last read or wrote it.</summary>
    public class ConfigurationTimeStampMismatchException : Exception { public ConfigurationTimeStampMismatchException(string message) : base(message) { } }

    /// <summary>The IED's version or technical key does not match the project's.</summary>
    public class IEDVersionConflictException : Exception { public IEDVersionConflictException(string message) : base(message) { } }

    /// <summary>The IED was left without a valid configuration.</summary>
    public class IEDNotConfiguredException : Exception { public IEDNotConfiguredException(string message) : base(message) { } }

    /// <summary>The user lacks the right for the operation.</summary>
    public class AuthorizationException : Exception { public AuthorizationException(string message) : base(message) { } }

    public class SignalNotFoundException : Exception
    {
        public SignalNotFoundException(Guid signalId) : base("Signal " + signalId + " not found") { SignalId = signalId; }
        public Guid SignalId { get; private set; }
    }
}

namespace DRAVEVIO.PCM.PropertyDescriptors
{
    /// <summary>One allowed value of an enumerated property and its text.</summary>
    public class EnumeratedValue
    {
        public EnumeratedValue(object value, object description) { Value = value; Description = description; }
        public object Value { get; private set; }
        public object Description { get; private set; }
    }

    public class EnumeratedValueList : List<EnumeratedValue>
    {
    }

    /// <summary>A property of an object type, kept in a value table of the owner; may have enumerated values.</summary>
    public class ObjectTypePropertyDescriptor : PropertyDescriptor
    {
        private readonly Type _type;
        private readonly object _defaultValue;

        public ObjectTypePropertyDescriptor(string name, Type type, object defaultValue, EnumeratedValueList enumeratedValues)
            : base(name, null)
        {
            _type = type; _defaultValue = defaultValue; EnumeratedValues = enumeratedValues ?? new EnumeratedValueList();
        }

        public EnumeratedValueList EnumeratedValues { get; private set; }
        public override Type ComponentType { get { return typeof(object); } }
        public override bool IsReadOnly { get { return false; } }
        public override Type PropertyType { get { return _type; } }
        public override bool CanResetValue(object component) { return false; }
        public override object GetValue(object component) { return _defaultValue; }
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) { }
        public override bool ShouldSerializeValue(object component) { return false; }
    }
}

namespace DRAVEVIO.PCM.ObjectTypeFactory
{
    /// <summary>What an object type exports to SCL: export names and the properties of each.</summary>
    public partial interface ISclExports
    {
        string[] GetExportNames();
        string[] GetExportedPropertyNames(string exportName);
    }
}
