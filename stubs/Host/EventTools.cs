// Stand-in for the host engineering tool's interfaces of the relay tools that the package serves with
// its dispatchers: signal monitoring and forcing, event list, audit log, event-viewer settings,
// disturbance recordings and IED compare. Only the members the package uses; the data classes
// (pages, modules, channels, signals, event entries) are plain holders of what the package fills in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    /// <summary>How function blocks are named in the host's views.</summary>
    public enum FunctionNamingStyle
    {
        IEC, ANSI, UserDefined
    }

    /// <summary>Raised when a tool finds the IED offline.</summary>
    public delegate void DeviceOfflineHandler();

    /// <summary>Raised when a tool finds the IED online again.</summary>
    public delegate void DeviceOnlineHandler();
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.Exceptions
{
    /// <summary>The user cancelled the login to the IED.</summary>
    public class LoginCancelledException : Exception
    {
        public LoginCancelledException() : base("Login cancelled") { }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces
{
    public enum ValueMode
    {
        HardwareValues, FunctionValues
    }

    public enum ChannelType
    {
        HardwareChannel, FunctionChannel, FunctionalOuputSignals
    }

    /// <summary>A page of the monitoring view: a list of modules.</summary>
    public class Page
    {
        public Page(string name) { Name = name; Modules = new List<Module>(); }
        public string Name { get; set; }
        public List<Module> Modules { get; private set; }
    }

    /// <summary>A monitored module (function block or hardware module) with its channels.</summary>
    public class Module
    {
        public Module(string name) { Name = name; Channels = new List<Channel>(); }
        public string Name { get; set; }
        public List<Channel> Channels { get; private set; }
    }

    /// <summary>A channel of a module; it joins its parent's channels when made.</summary>
    public class Channel
    {
        public Channel(Module parent, int channelNr, ChannelType type, bool isReferenceChannel, string channelName)
        {
            Parent = parent; ChannelNr = channelNr; Type = type; IsCurrentReference = isReferenceChannel; Name = channelName;
            Signals = new List<Signal>();
            if (parent != null) parent.Channels.Add(this);
        }
        public Module Parent { get; private set; }
        public int ChannelNr { get; private set; }
        public ChannelType Type { get; private set; }
        public bool IsCurrentReference { get; set; }
        public string Name { get; set; }
        public List<Signal> Signals { get; private set; }
    }

    /// <summary>A predefined state of a signal.</summary>
    public class SignalState
    {
        public SignalState(string description) { Description = description; }
        public string Description { get; set; }
    }

    /// <summary>A monitored signal; it joins its parent's signals when made.</summary>
    public class Signal
    {
        public Signal(string name, Channel parent, string type)
        {
            Name = name; Parent = parent; Type = type;
            if (parent != null) parent.Signals.Add(this);
        }
        public string Name { get; set; }
        public Channel Parent { get; private set; }
        public string Type { get; private set; }
        public object Value { get; set; }
        public string Unit { get; set; }
        public int NumberOfDigitsAfterComma { get; set; }
        public bool IsForcingPossible { get; set; }
        public bool IsForced { get; set; }
        public SignalState[] SignalPredefinedStates { get; set; }
        public SignalState CurrentSignalState { get; set; }
    }

    public class CriticalErrorReportEventArgs : EventArgs
    {
        public CriticalErrorReportEventArgs(string message) { Message = message; }
        public string Message { get; private set; }
    }

    public class UpdatedValuesEventArgs : EventArgs
    {
        public UpdatedValuesEventArgs(Module[] modules) { Modules = modules; }
        public Module[] Modules { get; private set; }
    }

    public delegate void CriticalErrorReportHandler(CriticalErrorReportEventArgs errorReport);
    public delegate void NewValuesAvailableHandler(UpdatedValuesEventArgs updatedValues);

    public partial interface IPCMSignalMonitoringDispatcher
    {
        event CriticalErrorReportHandler OnCriticalErrorReport;
        event DeviceOfflineHandler OnDeviceOffline;
        event DeviceOnlineHandler OnDeviceOnline;
        event NewValuesAvailableHandler OnNewValuesAvailable;
        bool InitSignalMonitoringHandling(IPCMNavigatorStructureObject nso);
        bool GetPagesAndDefaultConfiguration(IPCMNavigatorStructureObject nso, ref Page[] pages, ref ValueMode defaultValueMode, ref int monitoringCapability, ref bool isDeviceOnline);
        bool ChangeReferenceChannel(ref Channel channel);
        bool ChangeValueMode(ValueMode valueMode);
        bool GetCurrentReferenceChannel(ref Channel channel);
        bool GetCurrentValueMode(ref ValueMode valueMode);
        bool GetRefreshingRateBoundaries(ref double minRateInMillisecond, ref double maxRateInMillisecond);
        bool GetSignalValues(ref Module[] allSignalSupervised);
        bool SetRefreshingRate(ref double milliseconds);
        bool SetValuesToBeMonitored(Module[] valuesToBeMonitored);
        bool StopSignalMonitoringHandling(IPCMNavigatorStructureObject nso);
        bool ForceSignalValue(ref Signal signal);
        bool UnForceSignalValue(ref Signal signal);
        bool UnforceAll(ref Module[] fullSpectrum);
    }

    public partial interface IPCMSignalMonitoringDispatcher_v15 : IPCMSignalMonitoringDispatcher
    {
        bool BeginForcingTransaction(IPCMNavigatorStructureObject nso);
        bool EndForcingTransaction(IPCMNavigatorStructureObject nso);
        bool ForceMultipleSignalValue(ref Signal[] signals);
        bool UnForceMultipleSignalValue(ref Signal[] signals);
    }

    public partial interface IPCMSignalMonitoringDispatcher_v20 : IPCMSignalMonitoringDispatcher_v15
    {
        bool GetPagesAndDefaultConfiguration(IPCMNavigatorStructureObject nso, ref Page[] pages, ref ValueMode defaultValueMode, ref int monitoringCapability, ref bool isDeviceOnline, FunctionNamingStyle functionNamingStyle);
    }

    // ---------------------------------------------------------------- event list
    public enum PCMEventType
    {
        SystemEvent, ProcessEvent
    }

    public enum PCMEventStatus
    {
        Active, Inactive
    }

    [Flags]
    public enum PCMEventHandlingCapabilities
    {
        EVTCapabilityAllEvents = 1, EVTCapabilityNewEvent = 2, EVTCapabilitySingleEvent = 4
    }

    /// <summary>One entry of the IED's event list.</summary>
    public class PCMEventListEntry
    {
        public string SignalName { get; set; }
        public Guid SignalGuid { get; set; }
        public Guid StructureDso { get; set; }
        public DateTime Timestamp { get; set; }
        public PCMEventType EventType { get; set; }
        public PCMEventStatus EventStatus { get; set; }
        public string StatusText { get; set; }
        public string Value { get; set; }
        public string CustomInfoText { get; set; }
    }

    public delegate void NewIEDEventsAvailableHandler(IPCMNavigatorStructureObject nso);

    public partial interface IPCMEventListDispatcher
    {
        event NewIEDEventsAvailableHandler OnNewIEDEventsAvailable;
        bool InitEventListHandling(IPCMNavigatorStructureObject nso, out int eventHandlingCapabilities);
        bool ClearIEDEventBuffers(IPCMNavigatorStructureObject nso);
        bool GetAllEventsFromIED(IPCMNavigatorStructureObject nso, PCMEventType eventType, out PCMEventListEntry[] events, out bool moreEventsAvailable);
        bool GetAllEventsFromIED(IPCMNavigatorStructureObject nso, out PCMEventListEntry[] events, out bool moreEventsAvailable);
        bool GetEventsAfterStartTimeFromIED(IPCMNavigatorStructureObject nso, PCMEventType eventType, DateTime afterTime, out PCMEventListEntry[] events, out bool moreEventsAvailable);
        bool GetEventsAfterStartTimeFromIED(IPCMNavigatorStructureObject nso, DateTime afterTime, out PCMEventListEntry[] events, out bool moreEventsAvailable);
        bool GetSingleEventFromIED(IPCMNavigatorStructureObject nso, PCMEventType eventType, out PCMEventListEntry eventEntry, out bool moreEventsAvailable);
        bool GetSingleEventFromIED(IPCMNavigatorStructureObject nso, out PCMEventListEntry eventEntry, out bool moreEventsAvailable);
        bool StopEventListHandling(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.EVTCapabilityInterface
{
    public enum CyclicEventReadingInterval
    {
        Interval_10_S = 10, Interval_30_S = 30, Interval_60_S = 60
    }

    public partial interface IPCMEVTGUISettings
    {
        bool? EnableCancelButton { get; }
        bool? EnableDeleteAllBeforeLastRead { get; }
        bool? IsUserIsAllowedToViewAuditLogEvents { get; }
        CyclicEventReadingInterval SetCyclicEventReadingInterval { get; }
    }

    public partial interface IPCMEVTCapability
    {
        IPCMEVTGUISettings GetEVTGUISettings(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.Tools.PCMEVTAuditLogEventsInterface
{
    using DRAVEVIO.PCM.PCMInterfaces;

    /// <summary>Severity of an audit-log event, as the relay numbers it (syslog levels).</summary>
    public enum Severity
    {
        Emergency = 0, Alert = 1, Critical = 2, Error = 3, Warning = 4, Notice = 5, Information = 6, Debug = 7
    }

    /// <summary>One entry of the IED's audit (user activity) log.</summary>
    public class PCMAuditLogEventListEntry
    {
        public PCMAuditLogEventListEntry(int eventFilter, int sequenceNumber, DateTime eventTime, Severity severity, string userName,
            int eventId, string eventText, string extraInfo, string technicalKey, string iedType, string ipAddress,
            DateTime writeEventTime, string networkAccess, string substation, string voltageLevel, string bay)
        {
            EventFilter = eventFilter; SequenceNumber = sequenceNumber; EventTime = eventTime; Severity = severity; UserName = userName;
            EventId = eventId; EventText = eventText; ExtraInfo = extraInfo; TechnicalKey = technicalKey; IEDType = iedType;
            IPAddress = ipAddress; WriteEventTime = writeEventTime; NetworkAccess = networkAccess; Substation = substation;
            VoltageLevel = voltageLevel; Bay = bay;
        }
        public int EventFilter { get; private set; }
        public int SequenceNumber { get; private set; }
        public DateTime EventTime { get; private set; }
        public Severity Severity { get; private set; }
        public string UserName { get; private set; }
        public int EventId { get; private set; }
        public string EventText { get; private set; }
        public string ExtraInfo { get; private set; }
        public string TechnicalKey { get; private set; }
        public string IEDType { get; private set; }
        public string IPAddress { get; private set; }
        public DateTime WriteEventTime { get; private set; }
        public string NetworkAccess { get; private set; }
        public string Substation { get; private set; }
        public string VoltageLevel { get; private set; }
        public string Bay { get; private set; }
    }

    public class UpdatedEventsEventArgs : EventArgs
    {
        public UpdatedEventsEventArgs(List<PCMAuditLogEventListEntry> events) { Events = events; }
        public List<PCMAuditLogEventListEntry> Events { get; private set; }
    }

    public delegate void NewEventsAvailableHandler(UpdatedEventsEventArgs updatedValues);

    public partial interface IPCMAuditLogEventListDispatcher
    {
        event DeviceOfflineHandler OnDeviceOffline;
        event DeviceOnlineHandler OnDeviceOnline;
        event NewEventsAvailableHandler OnNewEventsAvailable;
        bool GetAllAuditLogEventsFromIED(IPCMNavigatorStructureObject nso, List<PCMAuditLogEventListEntry> events, out bool moreEventsAvailable);
        void UserCancelledAuditLogEventReading(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces
{
    public enum ReadRecordingsStatus
    {
        Started, Running, Success, Failure
    }

    public enum CancelIEDCompleteStatus
    {
        Cancelled, Failed
    }

    public class ReadRecordingsStatusEventArgs : EventArgs
    {
        public ReadRecordingsStatusEventArgs(int percent, ReadRecordingsStatus status, string message)
        {
            Percent = percent; Status = status; Message = message;
        }
        public int Percent { get; private set; }
        public ReadRecordingsStatus Status { get; private set; }
        public string Message { get; private set; }
    }

    public class CancelIEDCompleteStatusEventArgs : EventArgs
    {
        public CancelIEDCompleteStatusEventArgs(CancelIEDCompleteStatus status, string message) { Status = status; Message = message; }
        public CancelIEDCompleteStatus Status { get; private set; }
        public string Message { get; private set; }
    }

    public delegate void ClearLEDsHandler(IPCMNavigatorStructureObject nso);
    public delegate void DeleteRecordingHandler(IPCMNavigatorStructureObject nso);
    public delegate void ExecuteManualTrigHandler(IPCMNavigatorStructureObject nso);
    public delegate void UploadIEDRecordingHandler(IPCMNavigatorStructureObject nso, string recordingId);
    public delegate void ReadRecordingsStatusEventHandler(object sender, ReadRecordingsStatusEventArgs e);
    public delegate void CancelIEDCompleteStatusHandler(object sender, CancelIEDCompleteStatusEventArgs e);

    public partial interface IPCMDRDispatcher
    {
        event ClearLEDsHandler onClearLEDs;
        event DeleteRecordingHandler onDeleteRecording;
        event ExecuteManualTrigHandler OnExecuteManualTrig;
        event UploadIEDRecordingHandler onUploadIEDRecording;
        void InitializeDRConn(IPCMNavigatorStructureObject nso);
        bool IsNumberOfRecordingsAvailable(IPCMNavigatorStructureObject nso);
        int GetNumberOfRecordings(IPCMNavigatorStructureObject nso, ref bool possiblyMore);
        DataTable GetAvailableRecordingsData(IPCMNavigatorStructureObject nso);
        bool IsUploadIEDRecordingSubsetPossible(IPCMNavigatorStructureObject nso);
        void UploadIEDRecordings(IPCMNavigatorStructureObject nso, ArrayList recordingIds, string savePath);
        void UploadIEDRecordings(IPCMNavigatorStructureObject nso, string savePath);
        bool IsDeleteRecordingSubsetPossible(IPCMNavigatorStructureObject nso);
        void DeleteRecordings(IPCMNavigatorStructureObject nso, ArrayList recordingIds);
        void DeleteRecordings(IPCMNavigatorStructureObject nso);
        bool IsClearLEDsPossible(IPCMNavigatorStructureObject nso);
        void ClearLEDs(IPCMNavigatorStructureObject nso);
        bool IsExecuteManualTrigPossible(IPCMNavigatorStructureObject nso);
        void ExecuteManualTrig(IPCMNavigatorStructureObject nso);
        bool IsMapFileAvailable(IPCMNavigatorStructureObject nso);
        string GetMapFile(IPCMNavigatorStructureObject nso);
    }

    public partial interface IPCMDRDispatcher_v2 : IPCMDRDispatcher
    {
        event ReadRecordingsStatusEventHandler ReadRecordingsStatusEvent;
    }

    public partial interface IPCMDRDispatcher_v3 : IPCMDRDispatcher_v2
    {
        event CancelIEDCompleteStatusHandler OnCancelIEDCompletedStatus;
        void CancelIEDOperation(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.Tools.IEDCompareInterfaces
{
    using DRAVEVIO.PCM.PCMInterfaces;

    public partial interface IPCMIEDCompareDispatcher
    {
        bool? StartIEDCompareTransaction(IPCMNavigatorStructureObject nso, bool? sessionStarted);
        bool? FinishIEDCompareTransaction(IPCMNavigatorStructureObject nso, bool? sessionEnded);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    public partial interface IHousing
    {
        void RemoveHardwareModule(IHardwareModule module);
    }

    /// <summary>The IED compare removes the hardware modules it added for the compare.</summary>
    public partial class HousingObject
    {
        public void RemoveHardwareModule(IHardwareModule module)
        {
            HardwareModuleObject hardwareModule = module as HardwareModuleObject;
            if (hardwareModule != null && Modules.Remove(hardwareModule))
            {
                Model.Objects.Remove(hardwareModule.ObjectId);
            }
        }
    }
}
