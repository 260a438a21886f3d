// Stand-in for the host engineering tool (its relay tools): the verbs of the disturbance
// recordings, the IED compare, the signal monitoring and forcing and the event jobs (event list, audit log,
// event-viewer settings). Each verb makes an IED object, reaches the job's dispatcher by its class name
// (an internal one by reflection), calls it as the host's tool would and prints what came back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.EVTCapabilityInterface;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.Tools.IEDCompareInterfaces;
using DRAVEVIO.PCM.Tools.PCMEVTAuditLogEventsInterface;
using Module = DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.Module;

namespace HostExample
{
    public static partial class Program
    {
        public const string DRDispatcher = "DRAVEVIO.PCM.CP.DR.Dispatchers.ProxyDispatcher, DRAVEVIO.PCM.CP.DR";
        public const string IEDCompareDispatcher = "DRAVEVIO.PCM.CP.IEDCompare.Dispatcher.ProxyDispatcher, DRAVEVIO.PCM.CP.IEDCompare";
        public const string MonitoringDispatcher = "DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring.ProxyDispatcher, DRAVEVIO.PCM.CP.MTEVT";
        public const string EventListDispatcher = "DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.ProxyDispatcher, DRAVEVIO.PCM.CP.MTEVT";
        public const string AuditLogDispatcher = "DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.UAL.UALProxyDispatcher, DRAVEVIO.PCM.CP.MTEVT";
        public const string EventViewerCapability = "DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.UAL.CPEVTCapability, DRAVEVIO.PCM.CP.MTEVT";

        /// <summary>
        /// Creates a tool's dispatcher by its class name ("type, assembly"), as the host does; the
        /// assembly is loaded from the package's assembly folder, an internal class by reflection.
        /// </summary>
        public static T CreateDispatcher<T>(string typeAndAssembly)
        {
            string[] parts = typeAndAssembly.Split(',');
            string location = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(location, parts[1].Trim() + ".dll"));
            Type type = assembly.GetType(parts[0].Trim(), true);
            return (T)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// The IED object of a job that talks to the relay (properties from the command line), with the
        /// host's service tools the relay jobs use and its configuration in the project: application 1
        /// (cycle 5 ms) with function block OCB 1, the IO8 card in slot 1, last changed at Modified=...
        /// </summary>
        private static NavigatorObject CreateRelayIed(string[] args)
        {
            Kernel kernel = new Kernel();
            kernel.ServiceTools["ConfigurationDataServer"] = new ConfigurationDataServer();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            NavigatorObject ied = CreateIed(args, kernel);
            // An IED without licence filters: its type data is not filtered.
            foreach (string filter in new[] { "FilterInfo", "FilterInfoWithFlagNames" })
                if (ied.Dso.GetPropertyValue(filter) == null) ied.Dso.SetPropertyValue(filter, string.Empty);
            BuildProjectConfiguration(ied, DateTime.Parse(Arg(args, "Modified", "2026-12-01 08:00:00"), CultureInfo.InvariantCulture));
            return ied;
        }

        /// <summary>The IED's configuration in the project, as the configuration tools left it.</summary>
        public static void BuildProjectConfiguration(IPCMNavigatorStructureObject ied, DateTime lastModification)
        {
            ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).InitializeTypeData(ied);
            ConfigurationDataServer cds = (ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer");
            IIED model = cds.GetRootIEDObject(ied);
            ICDSTypeSystem types = cds.GetCDSTypeSystem(ied);
            ITask task = model.CreateApplication("Protection").CreateTask("5 ms");
            task.CycleTimeMs = 5;
            IFunctionBlock ocb = task.CreatePOU("POU1").CreateFunctionBlock(types.LookupFBTypeDescriptor("OCB"));
            ocb.InstanceNumber = 1;
            ocb.Name = "OCB1";
            foreach (object type in types.TypeData.HardwareModuleTypes.Values)
            {
                IHardwareModuleType hardwareType = type as IHardwareModuleType;
                if (hardwareType != null && hardwareType.Name == "IO8")
                {
                    ((HousingObject)model.Housing).AddHardwareModule(hardwareType, 1);
                }
            }
            model.LastModification = lastModification;
        }

        // ------------------------------------------------------------------ disturbance recordings

        private static IPCMDRDispatcher_v3 CreateDR(NavigatorObject ied)
        {
            IPCMDRDispatcher_v3 dr = CreateDispatcher<IPCMDRDispatcher_v3>(DRDispatcher);
            dr.ReadRecordingsStatusEvent += (s, e) => Console.WriteLine("  progress " + e.Percent + "% " + e.Status + " " + e.Message);
            dr.OnCancelIEDCompletedStatus += (s, e) => Console.WriteLine("  cancel: " + e.Status + " " + e.Message);
            dr.onUploadIEDRecording += (n, id) => Console.WriteLine("  uploaded " + (id ?? "(all)"));
            dr.onDeleteRecording += n => Console.WriteLine("  deleted");
            dr.onClearLEDs += n => Console.WriteLine("  LEDs cleared");
            dr.OnExecuteManualTrig += n => Console.WriteLine("  triggered");
            dr.InitializeDRConn(ied);
            return dr;
        }

        private static ArrayList Recordings(string[] args)
        {
            string list = Arg(args, "Recordings", string.Empty);
            return new ArrayList(list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Verb("dr-list")]
        private static int DRList(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMDRDispatcher_v3 dr = CreateDR(ied);
            Console.WriteLine("number of recordings available: " + dr.IsNumberOfRecordingsAvailable(ied));
            Console.WriteLine("upload subset possible: " + dr.IsUploadIEDRecordingSubsetPossible(ied));
            Console.WriteLine("delete subset possible: " + dr.IsDeleteRecordingSubsetPossible(ied));
            Console.WriteLine("clear LEDs possible: " + dr.IsClearLEDsPossible(ied));
            Console.WriteLine("manual trigger possible: " + dr.IsExecuteManualTrigPossible(ied));
            Console.WriteLine("map file available: " + dr.IsMapFileAvailable(ied));
            bool more = false;
            Console.WriteLine("recordings: " + dr.GetNumberOfRecordings(ied, ref more) + (more ? " (possibly more)" : string.Empty));
            PrintTable(dr.GetAvailableRecordingsData(ied));
            Console.WriteLine("map file: " + dr.GetMapFile(ied));
            return 0;
        }

        [Verb("dr-upload")]
        private static int DRUpload(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMDRDispatcher_v3 dr = CreateDR(ied);
            string savePath = Arg(args, "Save", Path.Combine(Path.GetTempPath(), "dr-upload"));
            Directory.CreateDirectory(savePath);
            ArrayList recordings = Recordings(args);
            if (recordings.Count > 0)
            {
                dr.UploadIEDRecordings(ied, recordings, savePath);
            }
            else
            {
                dr.UploadIEDRecordings(ied, savePath);
            }
            foreach (string file in Directory.GetFiles(savePath, "*", SearchOption.AllDirectories).OrderBy(f => f))
            {
                Console.WriteLine("  " + file.Substring(savePath.Length).TrimStart('/') + " (" + new FileInfo(file).Length + " bytes)");
            }
            return 0;
        }

        [Verb("dr-delete")]
        private static int DRDelete(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMDRDispatcher_v3 dr = CreateDR(ied);
            if (Arg(args, "All", "false") == "true")
            {
                dr.DeleteRecordings(ied);
            }
            else
            {
                dr.DeleteRecordings(ied, Recordings(args));
            }
            bool more = false;
            Console.WriteLine("recordings left: " + dr.GetNumberOfRecordings(ied, ref more));
            return 0;
        }

        [Verb("dr-clearleds")]
        private static int DRClearLEDs(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            CreateDR(ied).ClearLEDs(ied);
            return 0;
        }

        [Verb("dr-trigger")]
        private static int DRTrigger(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            CreateDR(ied).ExecuteManualTrig(ied);
            return 0;
        }

        /// <summary>Cancels the relay operation of the DR tool (after deleting the recordings given, if any).</summary>
        [Verb("dr-cancel")]
        private static int DRCancel(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMDRDispatcher_v3 dr = CreateDR(ied);
            if (Recordings(args).Count > 0)
            {
                dr.DeleteRecordings(ied, Recordings(args));
            }
            dr.CancelIEDOperation(ied);
            return 0;
        }

        private static void PrintTable(DataTable table)
        {
            if (table == null)
            {
                Console.WriteLine("  (no table)");
                return;
            }
            Console.WriteLine("  " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
            {
                Console.WriteLine("  " + string.Join(" | ", row.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
            }
        }

        // ------------------------------------------------------------------ IED compare

        /// <summary>
        /// Starts and finishes an IED compare. The project's licence is ProjectFlags=flag,flag (software
        /// flags of the IED description's order options, default the first one): each flag brings the OCB
        /// instances the order options give it.
        /// </summary>
        [Verb("compare")]
        private static int Compare(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied);
            string ocbType = typeData.FunctionBlockTypes.Values.OfType<IFunctionBlockType>().Single(t => t.Name == "OCB").TypeObjectId.ToString();
            Dictionary<string, List<string>> flags = new Dictionary<string, List<string>> { { "$", new List<string> { "0" } } };
            List<string> instances = new List<string>();
            foreach (string flag in Arg(args, "ProjectFlags", "Sys.FLAGS.1.PARAM.1.Value").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string instance = flag.EndsWith("PARAM.1.Value") ? "1" : "2";
                flags[flag + "*1*" + ocbType] = new List<string> { instance };
                instances.Add(instance);
            }
            ied.Dso.SetPropertyValue("FilterInfoWithFlagNames", flags);
            ied.Dso.SetPropertyValue("FilterInfo", new Dictionary<string, List<string>> { { "1*" + ocbType, instances } });

            IPCMIEDCompareDispatcher compare = CreateDispatcher<IPCMIEDCompareDispatcher>(IEDCompareDispatcher);
            PrintFilters(ied, "project");
            Console.WriteLine("start: " + compare.StartIEDCompareTransaction(ied, true));
            Console.WriteLine("IsIEDCompareStarted = " + ied.Dso.GetPropertyValue("IsIEDCompareStarted"));
            PrintFilters(ied, "during the compare");
            Console.WriteLine("finish: " + compare.FinishIEDCompareTransaction(ied, true));
            Console.WriteLine("IsIEDCompareStarted present: " + ied.Dso.HasProperty("IsIEDCompareStarted"));
            PrintFilters(ied, "after the compare");
            return 0;
        }

        private static void PrintFilters(NavigatorObject ied, string when)
        {
            Console.WriteLine(when + ":");
            foreach (string name in new[] { "FilterInfo", "FilterInfoWithFlagNames" })
            {
                Dictionary<string, List<string>> filter = ied.Dso.GetPropertyValue(name) as Dictionary<string, List<string>>;
                Console.WriteLine("  " + name + ": " + (filter == null ? "(none)" : string.Join("; ", filter.OrderBy(f => f.Key).Select(f => f.Key + " = " + string.Join(",", f.Value)))));
            }
        }

        // ------------------------------------------------------------------ signal monitoring and forcing

        private static IPCMSignalMonitoringDispatcher_v20 CreateMonitoring(NavigatorObject ied, out Page[] pages)
        {
            IPCMSignalMonitoringDispatcher_v20 monitoring = CreateDispatcher<IPCMSignalMonitoringDispatcher_v20>(MonitoringDispatcher);
            monitoring.OnCriticalErrorReport += e => Console.WriteLine("  critical error: " + e.Message);
            monitoring.OnDeviceOffline += () => Console.WriteLine("  device offline");
            monitoring.OnDeviceOnline += () => Console.WriteLine("  device online");
            Console.WriteLine("init: " + monitoring.InitSignalMonitoringHandling(ied));
            pages = null;
            ValueMode mode = ValueMode.FunctionValues;
            int capability = 0;
            bool online = false;
            FunctionNamingStyle style = (FunctionNamingStyle)Enum.Parse(typeof(FunctionNamingStyle), Arg(ReadArgs, "Naming", "IEC"));
            bool result = monitoring.GetPagesAndDefaultConfiguration(ied, ref pages, ref mode, ref capability, ref online, style);
            Console.WriteLine("pages: " + result + ", value mode " + mode + ", capability " + capability + ", online " + online);
            return monitoring;
        }

        /// <summary>The command line of the running verb.</summary>
        private static string[] ReadArgs = new string[0];

        private static void PrintModules(IEnumerable<Module> modules)
        {
            foreach (Module module in modules)
            {
                Console.WriteLine("  module " + module.Name);
                foreach (Channel channel in module.Channels)
                {
                    Console.WriteLine("    channel " + channel.Name + " (" + channel.Type + (channel.IsCurrentReference ? ", reference" : string.Empty) + ")");
                    foreach (Signal signal in channel.Signals)
                    {
                        Console.WriteLine("      " + signal.Name + " = " + Convert.ToString(signal.Value, CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(signal.Unit) ? string.Empty : " " + signal.Unit)
                            + (signal.IsForcingPossible ? " [forceable" + (signal.IsForced ? ", forced]" : "]") : string.Empty));
                    }
                }
            }
        }

        [Verb("monitor")]
        private static int Monitor(string[] args)
        {
            ReadArgs = args;
            NavigatorObject ied = CreateRelayIed(args);
            Page[] pages;
            IPCMSignalMonitoringDispatcher_v20 monitoring = CreateMonitoring(ied, out pages);
            foreach (Page page in pages)
            {
                Console.WriteLine("page " + page.Name);
                PrintModules(page.Modules);
            }
            double min = 0, max = 0;
            Console.WriteLine("rate boundaries: " + monitoring.GetRefreshingRateBoundaries(ref min, ref max) + " " + min + ".." + max + " ms");
            double rate = double.Parse(Arg(args, "Rate", "1000"), CultureInfo.InvariantCulture);
            Console.WriteLine("refresh rate " + rate + " ms: " + monitoring.SetRefreshingRate(ref rate));
            Console.WriteLine("value mode " + ValueMode.FunctionValues + ": " + monitoring.ChangeValueMode(ValueMode.FunctionValues));
            ValueMode mode = ValueMode.HardwareValues;
            monitoring.GetCurrentValueMode(ref mode);
            Console.WriteLine("current value mode: " + mode);
            Channel reference = null;
            monitoring.GetCurrentReferenceChannel(ref reference);
            Console.WriteLine("reference channel: " + (reference == null ? "(none)" : reference.Parent.Name + "/" + reference.Name));

            Module[] modules = pages.SelectMany(p => p.Modules).ToArray();
            int ticks = 0;
            int wanted = int.Parse(Arg(args, "Ticks", "2"));
            // The monitoring timer is a WinForms timer: it ticks in the message loop run here.
            monitoring.OnNewValuesAvailable += e =>
            {
                Console.WriteLine("new values (tick " + (++ticks) + "):");
                PrintModules(e.Modules);
                if (ticks >= wanted) Application.ExitThread();
            };
            Console.WriteLine("monitoring " + modules.Length + " modules: " + monitoring.SetValuesToBeMonitored(modules));
            if (!modules.SelectMany(m => m.Channels).Any(c => c.Signals.Count > 0))
            {
                Console.WriteLine("stop: " + monitoring.StopSignalMonitoringHandling(ied));
                return 1;
            }
            Timer limit = new Timer { Interval = (int)(rate * (wanted + 4)) + 5000 };
            limit.Tick += (s, e) => { Console.WriteLine("  (no more values)"); Application.ExitThread(); };
            limit.Start();
            Application.Run();
            limit.Stop();
            Console.WriteLine("read once: " + monitoring.GetSignalValues(ref modules));
            Console.WriteLine("stop: " + monitoring.StopSignalMonitoringHandling(ied));
            return 0;
        }

        [Verb("force")]
        private static int Force(string[] args)
        {
            ReadArgs = args;
            NavigatorObject ied = CreateRelayIed(args);
            Page[] pages;
            IPCMSignalMonitoringDispatcher_v20 monitoring = CreateMonitoring(ied, out pages);
            List<Signal> forceable = pages.SelectMany(p => p.Modules).SelectMany(m => m.Channels).SelectMany(c => c.Signals).Where(s => s.IsForcingPossible).ToList();
            Console.WriteLine("forceable signals: " + string.Join(", ", forceable.Select(s => s.Parent.Parent.Name + "/" + s.Name)));
            Console.WriteLine("begin forcing: " + monitoring.BeginForcingTransaction(ied));
            string name = Arg(args, "Signal", forceable.Count > 0 ? forceable[0].Name : string.Empty);
            Signal signal = forceable.FirstOrDefault(s => s.Name == name);
            if (signal != null)
            {
                signal.Value = Arg(args, "Value", "1");
                Console.WriteLine("force " + signal.Name + " = " + signal.Value + ": " + monitoring.ForceSignalValue(ref signal) + ", forced " + signal.IsForced);
                Signal[] all = forceable.ToArray();
                Console.WriteLine("unforce " + all.Length + " signals: " + monitoring.UnForceMultipleSignalValue(ref all) + ", forced " + signal.IsForced);
            }
            Console.WriteLine("end forcing: " + monitoring.EndForcingTransaction(ied));
            Console.WriteLine("stop: " + monitoring.StopSignalMonitoringHandling(ied));
            return 0;
        }

        // ------------------------------------------------------------------ events, audit log, settings

        private static void PrintEvents(string what, bool result, PCMEventListEntry[] events, bool more)
        {
            Console.WriteLine(what + ": " + result + ", " + (events == null ? 0 : events.Length) + " events" + (more ? " (more available)" : string.Empty));
            foreach (PCMEventListEntry entry in events ?? new PCMEventListEntry[0])
            {
                Console.WriteLine("  " + entry.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + entry.EventType + " " + entry.SignalName
                    + " " + entry.StatusText + entry.Value + " {" + entry.SignalGuid + "}");
            }
        }

        [Verb("events")]
        private static int Events(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMEventListDispatcher events = CreateDispatcher<IPCMEventListDispatcher>(EventListDispatcher);
            int capabilities;
            Console.WriteLine("init: " + events.InitEventListHandling(ied, out capabilities) + ", capabilities " + (PCMEventHandlingCapabilities)capabilities);
            PCMEventListEntry[] list;
            bool more;
            bool result = events.GetAllEventsFromIED(ied, out list, out more);
            PrintEvents("all events", result, list, more);
            result = events.GetAllEventsFromIED(ied, PCMEventType.ProcessEvent, out list, out more);
            PrintEvents("all process events", result, list, more);
            DateTime after = DateTime.Parse(Arg(args, "After", "2026-12-01 08:15:30"), CultureInfo.InvariantCulture);
            result = events.GetEventsAfterStartTimeFromIED(ied, after, out list, out more);
            PrintEvents("events after " + after.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), result, list, more);
            PCMEventListEntry single;
            result = events.GetSingleEventFromIED(ied, PCMEventType.SystemEvent, out single, out more);
            PrintEvents("single system event", result, single == null ? new PCMEventListEntry[0] : new[] { single }, more);
            Console.WriteLine("stop: " + events.StopEventListHandling(ied));
            return 0;
        }

        [Verb("clear-events")]
        private static int ClearEvents(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMEventListDispatcher events = CreateDispatcher<IPCMEventListDispatcher>(EventListDispatcher);
            int capabilities;
            events.InitEventListHandling(ied, out capabilities);
            Console.WriteLine("clear event buffers: " + events.ClearIEDEventBuffers(ied));
            return 0;
        }

        [Verb("auditlog")]
        private static int AuditLog(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMAuditLogEventListDispatcher auditLog = CreateDispatcher<IPCMAuditLogEventListDispatcher>(AuditLogDispatcher);
            auditLog.OnDeviceOnline += () => Console.WriteLine("  device online");
            auditLog.OnDeviceOffline += () => Console.WriteLine("  device offline");
            List<PCMAuditLogEventListEntry> entries = new List<PCMAuditLogEventListEntry>();
            bool more;
            bool result = auditLog.GetAllAuditLogEventsFromIED(ied, entries, out more);
            Console.WriteLine("audit log: " + result + ", " + entries.Count + " events" + (more ? " (more available)" : string.Empty));
            foreach (PCMAuditLogEventListEntry entry in entries)
            {
                Console.WriteLine("  #" + entry.SequenceNumber + " " + entry.EventTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + entry.Severity
                    + " " + entry.UserName + " " + entry.EventId + " '" + entry.EventText + "' " + entry.ExtraInfo + " (" + entry.IEDType + " " + entry.TechnicalKey + " " + entry.IPAddress
                    + " " + entry.Substation + "/" + entry.VoltageLevel + "/" + entry.Bay + ")");
            }
            return 0;
        }

        [Verb("evt-settings")]
        private static int EventViewerSettings(string[] args)
        {
            NavigatorObject ied = CreateRelayIed(args);
            IPCMEVTCapability capability = CreateDispatcher<IPCMEVTCapability>(EventViewerCapability);
            IPCMEVTGUISettings settings = capability.GetEVTGUISettings(ied);
            Console.WriteLine("cancel button: " + settings.EnableCancelButton);
            Console.WriteLine("delete all before last read: " + (settings.EnableDeleteAllBeforeLastRead.HasValue ? settings.EnableDeleteAllBeforeLastRead.ToString() : "(viewer decides)"));
            Console.WriteLine("audit log viewable: " + settings.IsUserIsAllowedToViewAuditLogEvents);
            Console.WriteLine("cyclic reading interval: " + settings.SetCyclicEventReadingInterval);
            return 0;
        }
    }
}
