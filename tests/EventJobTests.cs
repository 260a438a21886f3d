/*
 * Runs the disturbance-recording, IED-compare, signal-monitoring, event-list, audit-log and
 * event-viewer-settings jobs through their proxy dispatchers against the test relay, which the
 * static constructor starts once. Each test builds its own IED object with Ied(). Its project
 * model (one function block, one IO card and a last-modification time) is what the dispatchers
 * compare with the relay's configuration. Dispatchers are created as the host creates them, by
 * class name and by reflection where the class is internal, and are initialised with the IED
 * before any other call. Tests that change the relay's files or test mode put them back
 * afterwards. The monitoring test runs a Windows Forms message loop because new values arrive from
 * a timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.UAL;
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
using Xunit;
using Module = DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.Module;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>
    /// The disturbance recordings (DR), the IED compare (IEDCompare), the signal monitoring and forcing
    /// (MTEVT) and the event list, audit log and event-viewer settings (MTEVT) through their proxies, against the
    /// relay stand-in (stubs/ied/start.sh, run once here). The IED object is made of the package's object
    /// type FDR_630 as the host makes it; its IP is 127.0.0.1.
    /// </summary>
    public class EventJobTests
    {
        private const string IP = "127.0.0.1";

        static EventJobTests()
        {
            // A static constructor runs once, before the class is first used, so the relay is
            // started once for all tests here.
            Package.StartRelay();
        }

        /// <summary>
        /// An IED object of the relay type FDR_630 with the host's service tools and its project
        /// configuration: application 1 (5 ms) with function block OCB 1 and the IO8 card in slot 1.
        /// </summary>
        private static NavigatorObject Ied(string ip, DateTime lastModification)
        {
            // The IP selects the relay; the other properties give the IED its technical key and
            // OPC object type, turn common read-write off and clear the login name and interaction
            // time stamp.
            NavigatorObject ied = Package.CreateIed();
            ied.Dso.SetPropertyValue("IP", ip);
            ied.Dso.SetPropertyValue("SCLTechnicalKey", "RLY_A1");
            ied.Dso.SetPropertyValue("OPCObjectType", "IEC61850 IED");
            ied.Dso.SetPropertyValue("IsCommonRWEnabled", false);
            ied.Dso.SetPropertyValue("LoginUserName", string.Empty);
            ied.Dso.SetPropertyValue("IEDInteractionTimeStamp", string.Empty);

            ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).InitializeTypeData(ied);
            ConfigurationDataServer cds = (ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer");
            IIED model = cds.GetRootIEDObject(ied);
            ICDSTypeSystem types = cds.GetCDSTypeSystem(ied);
            // The project model has one application with one task (cycle time set to 5 ms), one
            // POU and one OCB function block with instance number 1.
            ITask task = model.CreateApplication("Protection").CreateTask("5 ms");
            task.CycleTimeMs = 5;
            IFunctionBlock ocb = task.CreatePOU("POU1").CreateFunctionBlock(types.LookupFBTypeDescriptor("OCB"));
            ocb.InstanceNumber = 1;
            ocb.Name = "OCB1";
            // Single throws unless exactly one hardware module type is named IO8.
            IHardwareModuleType io8 = types.TypeData.HardwareModuleTypes.Values.OfType<IHardwareModuleType>().Single(t => t.Name == "IO8");
            ((HousingObject)model.Housing).AddHardwareModule(io8, 1);
            // Monitoring compares this time with the relay's configuration time. An earlier time
            // gives only the default page, as the test using AddDays(-1) shows.
            model.LastModification = lastModification;
            return ied;
        }

        /// <summary>The relay's configuration time (vardata Conf.AppConfig.1.PARAM.1.Value of the stand-in).</summary>
        private static readonly DateTime RelayConfigurationTime = new DateTime(2026, 12, 1, 8, 0, 0);

        /// <summary>
        /// The default IED uses the relay's address and a last modification equal to the relay's
        /// configuration time, so project and relay match.
        /// </summary>
        private static NavigatorObject Ied() { return Ied(IP, RelayConfigurationTime); }

        /// <summary>A dispatcher created by its class name, as the host does (internal ones by reflection).</summary>
        private static T Create<T>(string typeName, Assembly assembly)
        {
            // GetType with throwOnError true fails at once on a wrong name. CreateInstance's
            // second argument allows a non-public parameterless constructor.
            return (T)Activator.CreateInstance(assembly.GetType(typeName, true), true);
        }

        private static IPCMDRDispatcher_v3 DR(NavigatorObject ied)
        {
            // The proxy class is looked up in the assembly of the public Dispatcher type.
            // InitializeDRConn binds it to the IED before any other call.
            IPCMDRDispatcher_v3 dr = Create<IPCMDRDispatcher_v3>("DRAVEVIO.PCM.CP.DR.Dispatchers.ProxyDispatcher", typeof(DRAVEVIO.PCM.CP.DR.Dispatchers.Dispatcher).Assembly);
            dr.InitializeDRConn(ied);
            return dr;
        }

        // ------------------------------------------------------------------ disturbance recordings

        [Fact]
        public void DisturbanceRecordings_AreListedUploadedAndDeleted()
        {
            NavigatorObject ied = Ied();
            IPCMDRDispatcher_v3 dr = DR(ied);
            List<ReadRecordingsStatus> progress = new List<ReadRecordingsStatus>();
            // Collects every status the dispatcher reports during the upload, for the Success
            // check below.
            dr.ReadRecordingsStatusEvent += (s, e) => progress.Add(e.Status);

            bool more = false;
            // The returned count must match the rows of the recordings table read next.
            int count = dr.GetNumberOfRecordings(ied, ref more);
            Assert.True(count >= 1);
            DataTable recordings = dr.GetAvailableRecordingsData(ied);
            Assert.Equal(count, recordings.Rows.Count);
            // The row for the header drec1h.zip must carry recording number 1.
            Assert.Contains(recordings.Rows.Cast<DataRow>(), r => r["HeaderFileName"].ToString() == "drec1h.zip" && Convert.ToInt32(r["RecordingNumber"]) == 1);

            string save = Path.Combine(Path.GetTempPath(), "dr" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(save);
            dr.UploadIEDRecordings(ied, new ArrayList { "drec1h.zip" }, save);
            // Searches all subfolders, so the check does not depend on where under the save folder
            // the .cfg file is written.
            string[] uploaded = Directory.GetFiles(save, "*", SearchOption.AllDirectories);
            Assert.Contains(uploaded, f => f.EndsWith(".cfg", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(ReadRecordingsStatus.Success, progress);

            // Deleting a chosen recording (its header and data zip) leaves the others.
            Dictionary<string, byte[]> drec2 = SaveRecording("drec2");
            // Deleting by header name must leave one recording fewer in the list and remove the
            // data zip drec2.zip from the served folder as well.
            dr.DeleteRecordings(ied, new ArrayList { "drec2h.zip" });
            int left = dr.GetNumberOfRecordings(ied, ref more);
            // The file check runs before the restore, and the restore runs before the assertions,
            // so the relay gets its files back even when an assertion fails.
            bool dataDeleted = !File.Exists(drec2.Keys.Single(f => f.EndsWith("drec2.zip")));
            RestoreRecording(drec2);
            Assert.Equal(count - 1, left);
            Assert.True(dataDeleted);
        }

        /// <summary>The relay stand-in's served zip files of a recording (header and data), to put back later.</summary>
        private static Dictionary<string, byte[]> SaveRecording(string name)
        {
            // IED_RUN_DIR names the relay's run folder, with a fixed fallback; the served
            // recordings are in its ftp/drec folder.
            string served = Path.Combine(Environment.GetEnvironmentVariable("IED_RUN_DIR") ?? "/tmp/ied-standin", "ftp", "drec");
            // Maps the full path of the data zip and of the header zip to their bytes; throws if
            // either file is missing.
            return new[] { name + ".zip", name + "h.zip" }.ToDictionary(f => Path.Combine(served, f), f => File.ReadAllBytes(Path.Combine(served, f)));
        }

        private static void RestoreRecording(Dictionary<string, byte[]> files)
        {
            // Writes every saved file back, which recreates deleted ones.
            foreach (KeyValuePair<string, byte[]> file in files)
                File.WriteAllBytes(file.Key, file.Value);
        }

        [Fact]
        public void DisturbanceRecordings_RelayCommandsAreCarriedOut()
        {
            NavigatorObject ied = Ied();
            IPCMDRDispatcher_v3 dr = DR(ied);
            List<string> done = new List<string>();
            // The handlers record the order in which the two commands report completion.
            dr.onClearLEDs += n => done.Add("ClearLEDs");
            dr.OnExecuteManualTrig += n => done.Add("ManualTrig");
            Assert.True(dr.IsClearLEDsPossible(ied));
            dr.ClearLEDs(ied);
            dr.ExecuteManualTrig(ied);
            // Both commands must complete, in the order they were called.
            Assert.Equal(new[] { "ClearLEDs", "ManualTrig" }, done.ToArray());
        }

        [Fact]
        public void DisturbanceRecordings_DeletingWithoutAChoiceIsRefused()
        {
            NavigatorObject ied = Ied();
            IPCMDRDispatcher_v3 dr = DR(ied);
            // An empty choice must fail with an exception of any type.
            Assert.ThrowsAny<Exception>(() => dr.DeleteRecordings(ied, new ArrayList()));
        }

        [Fact]
        public void DisturbanceRecordings_CancelReportsCancelled()
        {
            NavigatorObject ied = Ied();
            IPCMDRDispatcher_v3 dr = DR(ied);
            List<CancelIEDCompleteStatus> status = new List<CancelIEDCompleteStatus>();
            dr.OnCancelIEDCompletedStatus += (s, e) => status.Add(e.Status);
            // Cancelling after a delete of a chosen recording, which used the DR facade's FTP channel.
            Dictionary<string, byte[]> drec2 = SaveRecording("drec2");
            dr.DeleteRecordings(ied, new ArrayList { "drec2h.zip" });
            dr.CancelIEDOperation(ied);
            RestoreRecording(drec2);
            // The cancel must raise exactly one status, and that status must be Cancelled.
            Assert.Equal(new[] { CancelIEDCompleteStatus.Cancelled }, status.ToArray());
        }

        // ------------------------------------------------------------------ IED compare

        private static IPCMIEDCompareDispatcher Compare()
        {
            // The IEDCompare assembly is loaded by name, and its proxy is created through Create
            // as for the DR dispatcher.
            return Create<IPCMIEDCompareDispatcher>("DRAVEVIO.PCM.CP.IEDCompare.Dispatcher.ProxyDispatcher", Assembly.Load("DRAVEVIO.PCM.CP.IEDCompare"));
        }

        [Fact]
        public void IEDCompare_WidensDifferingLicenceFiltersAndRestoresThem()
        {
            NavigatorObject ied = Ied();
            // The object id of the OCB type; the filter and flag keys below end with it.
            string ocbType = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).FunctionBlockTypes.Values.OfType<IFunctionBlockType>().Single(t => t.Name == "OCB").TypeObjectId.ToString();
            // The project has only the first software option; the relay has both and the IO8 card.
            Dictionary<string, List<string>> projectFlags = new Dictionary<string, List<string>>
            {
                { "$", new List<string> { "0" } },
                { "Sys.FLAGS.1.PARAM.1.Value*1*" + ocbType, new List<string> { "1" } }
            };
            Dictionary<string, List<string>> projectFilter = new Dictionary<string, List<string>> { { "1*" + ocbType, new List<string> { "1" } } };
            // Both dictionaries stay in local variables so the test can later check that these
            // very objects are put back.
            ied.Dso.SetPropertyValue("FilterInfoWithFlagNames", projectFlags);
            ied.Dso.SetPropertyValue("FilterInfo", projectFilter);
            IPCMIEDCompareDispatcher compare = Compare();

            // Starting the compare marks the IED with IsIEDCompareStarted, set to the string
            // "true", and widens FilterInfo to what the relay holds.
            Assert.True(compare.StartIEDCompareTransaction(ied, true));
            Assert.Equal("true", ied.Dso.GetPropertyValue("IsIEDCompareStarted"));
            Dictionary<string, List<string>> widened = (Dictionary<string, List<string>>)ied.Dso.GetPropertyValue("FilterInfo");
            // Sorting makes the check independent of order; for the OCB key the widened filter
            // holds instances 1 and 2, against only 1 in the project.
            Assert.Equal(new[] { "1", "2" }, widened["1*" + ocbType].OrderBy(i => i).ToArray());

            // Finishing removes the marker property and restores the project's own dictionaries;
            // Assert.Same checks that they are the same objects, not just equal in content.
            compare.FinishIEDCompareTransaction(ied, true);
            Assert.False(ied.Dso.HasProperty("IsIEDCompareStarted"));
            Assert.Same(projectFilter, ied.Dso.GetPropertyValue("FilterInfo"));
            Assert.Same(projectFlags, ied.Dso.GetPropertyValue("FilterInfoWithFlagNames"));
        }

        // ------------------------------------------------------------------ signal monitoring and forcing

        private static IPCMSignalMonitoringDispatcher_v20 Monitoring(NavigatorObject ied, out Page[] pages, out bool result)
        {
            // Initialisation must succeed before pages are asked for. The ref arguments start as
            // function values, capability 0 and offline.
            IPCMSignalMonitoringDispatcher_v20 monitoring = new DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring.ProxyDispatcher();
            Assert.True(monitoring.InitSignalMonitoringHandling(ied));
            pages = null;
            ValueMode mode = ValueMode.FunctionValues;
            int capability = 0;
            bool online = false;
            // The success flag goes out through result, so callers can assert both the success and
            // the failure case.
            result = monitoring.GetPagesAndDefaultConfiguration(ied, ref pages, ref mode, ref capability, ref online, FunctionNamingStyle.IEC);
            return monitoring;
        }

        private static IEnumerable<Signal> Signals(IEnumerable<Module> modules)
        {
            // Flattens modules into channels and channels into signals. The lookups compare a
            // signal's Parent.Parent with module names.
            return modules.SelectMany(m => m.Channels).SelectMany(c => c.Signals);
        }

        [Fact]
        public void Monitoring_PagesValuesRefreshRateAndForcing()
        {
            NavigatorObject ied = Ied();
            Page[] pages;
            bool result;
            IPCMSignalMonitoringDispatcher_v20 monitoring = Monitoring(ied, out pages, out result);
            Assert.True(result);
            // Gathers the modules of all pages: OCB 1 comes from the function block and IO8 1 from
            // the card in slot 1.
            Module[] modules = pages.SelectMany(p => p.Modules).ToArray();
            Assert.Contains(modules, m => m.Name == "OCB 1");
            Assert.Contains(modules, m => m.Name == "IO8 1");
            // Values of the relay's debug table: OCB 1 START is 1, IO8 BI1 is 1.
            Signal start = Signals(modules).Single(s => s.Parent.Parent.Name == "OCB 1" && s.Name == "START");
            // A value must have been read from the relay for START.
            Assert.NotNull(start.Value);

            double min = 0, max = 0;
            // The dispatcher gives the allowed refresh rates as 500 to 10000.
            Assert.True(monitoring.GetRefreshingRateBoundaries(ref min, ref max));
            Assert.Equal(new[] { 500.0, 10000.0 }, new[] { min, max });
            double tooFast = 100;
            // A rate below the minimum is refused; 500, the minimum itself, is accepted.
            Assert.False(monitoring.SetRefreshingRate(ref tooFast));
            double rate = 500;
            Assert.True(monitoring.SetRefreshingRate(ref rate));

            // The timer ticks in a message loop, as in the host.
            List<Module[]> updates = new List<Module[]>();
            // The first update stores its modules and ends the message loop started below.
            monitoring.OnNewValuesAvailable += e => { updates.Add(e.Modules); Application.ExitThread(); };
            Assert.True(monitoring.SetValuesToBeMonitored(modules));
            // A Windows Forms timer ticks on the message-loop thread. After 15 seconds it ends the
            // loop, so the test cannot hang; if no values arrived, the empty list then fails the
            // test.
            Timer limit = new Timer { Interval = 15000 };
            limit.Tick += (s, e) => Application.ExitThread();
            limit.Start();
            // Application.Run without a form blocks until ExitThread is called by the handler or
            // the timer.
            Application.Run();
            limit.Stop();
            Assert.NotEmpty(updates);

            // Forcing in test mode (the stand-in's TestMode attribute is 1).
            Signal op = Signals(modules).Single(s => s.Parent.Parent.Name == "OCB 1" && s.Name == "OP");
            Assert.True(op.IsForcingPossible);
            // Forcing happens inside a forcing transaction; a forced signal shows IsForced until
            // the transaction ends.
            Assert.True(monitoring.BeginForcingTransaction(ied));
            op.Value = "1";
            Assert.True(monitoring.ForceSignalValue(ref op));
            Assert.True(op.IsForced);
            Assert.True(monitoring.EndForcingTransaction(ied));
            // Ending the transaction clears the signal's forced state.
            Assert.False(op.IsForced);
            // Stops the monitoring that Monitoring started.
            Assert.True(monitoring.StopSignalMonitoringHandling(ied));
        }

        [Fact]
        public void Monitoring_ConfigurationChangedSinceTheProjectsGivesOnlyTheDefaultPage()
        {
            // The project's last modification is one day before the relay's configuration time, so
            // the relay counts as changed since the project.
            NavigatorObject ied = Ied(IP, RelayConfigurationTime.AddDays(-1));
            Page[] pages;
            bool result;
            Monitoring(ied, out pages, out result);
            // The dispatcher reports false and gives one default page with no signals.
            Assert.False(result);
            Assert.Single(pages);
            Assert.Empty(Signals(pages[0].Modules));
        }

        [Fact]
        public void Monitoring_RelayOfflineGivesTheDefaultPageAndReportsTheError()
        {
            // An address of the loopback network that nothing answers on.
            NavigatorObject ied = Ied(IP.Substring(0, IP.LastIndexOf('.')) + ".2", RelayConfigurationTime);
            // The dispatcher is made here rather than through Monitoring, so the error handler is
            // attached before initialisation. The IED's address keeps every part of IP but the
            // last, which becomes 2.
            IPCMSignalMonitoringDispatcher_v20 monitoring = new DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring.ProxyDispatcher();
            List<string> errors = new List<string>();
            monitoring.OnCriticalErrorReport += e => errors.Add(e.Message);
            monitoring.InitSignalMonitoringHandling(ied);
            Page[] pages = null;
            ValueMode mode = ValueMode.FunctionValues;
            int capability = 0;
            bool online = false;
            // Offline, the call returns false, leaves online false and capability 0, gives one
            // default page with no signals and raises exactly one critical error report.
            Assert.False(monitoring.GetPagesAndDefaultConfiguration(ied, ref pages, ref mode, ref capability, ref online, FunctionNamingStyle.IEC));
            Assert.False(online);
            Assert.Equal(0, capability);
            Assert.Single(pages);
            Assert.Empty(Signals(pages[0].Modules));
            Assert.Single(errors);
        }

        /// <summary>Sets the relay stand-in's test-mode switch (its present value in the dynamic database).</summary>
        private static void SetRelayTestMode(bool on)
        {
            // The connect string has the same form as in the communication tests, but points at
            // the dynamic database, where the relay keeps its live values.
            string connect = "DSN=IEDMemDb_1;DATABASE=dynamic;SERVER=" + IP
                + ";UID=[" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Administrator")) + "]"
                + ";PWD=[" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Administrator")) + "]";
            using (System.Data.Odbc.OdbcConnection connection = new System.Data.Odbc.OdbcConnection(connect))
            {
                connection.Open();
                // The value is passed as a parameter; ODBC binds ? placeholders by position, so
                // the name Data plays no part in matching.
                using (System.Data.Odbc.OdbcCommand command = new System.Data.Odbc.OdbcCommand("UPDATE LiveValues SET Data = ? WHERE Object = 'Sys.TestMode.1'", connection))
                {
                    command.Parameters.AddWithValue("Data", on ? "1" : "0");
                    command.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void Monitoring_ForcingOutsideTestModeIsRefused()
        {
            NavigatorObject ied = Ied();
            Page[] pages;
            bool result;
            IPCMSignalMonitoringDispatcher_v20 monitoring = Monitoring(ied, out pages, out result);
            // The OP signal is found before test mode is switched off; Single throws unless
            // exactly one signal across all modules is named OP.
            Signal op = Signals(pages.SelectMany(p => p.Modules)).Single(s => s.Name == "OP");
            // With test mode off, the relay must refuse both the forcing transaction and forcing a
            // single value.
            SetRelayTestMode(false);
            try
            {
                Assert.False(monitoring.BeginForcingTransaction(ied));
                op.Value = "1";
                Assert.False(monitoring.ForceSignalValue(ref op));
                Assert.False(op.IsForced);
            }
            finally
            {
                // Test mode is switched back on in finally, because the other forcing test needs
                // the relay's TestMode at 1.
                SetRelayTestMode(true);
            }
        }

        // ------------------------------------------------------------------ events, audit log, settings

        [Fact]
        public void EventList_AllAfterStartTimeSingleAndClear()
        {
            NavigatorObject ied = Ied();
            IPCMEventListDispatcher events = new DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.ProxyDispatcher();
            int capabilities;
            Assert.True(events.InitEventListHandling(ied, out capabilities));
            // For this relay the dispatcher reports the capability value 7.
            Assert.Equal(7, capabilities);

            PCMEventListEntry[] all;
            bool more;
            Assert.True(events.GetAllEventsFromIED(ied, out all, out more));
            // The relay holds three system and three process events. The PTOC1_TRIP event's
            // timestamp is compared exactly, down to the millisecond.
            Assert.Equal(3, all.Count(e => e.EventType == PCMEventType.SystemEvent));
            Assert.Equal(3, all.Count(e => e.EventType == PCMEventType.ProcessEvent));
            PCMEventListEntry trip = all.Single(e => e.SignalName == "PTOC1_TRIP");
            Assert.Equal(new DateTime(2026, 12, 1, 8, 15, 30, 325), trip.Timestamp);

            PCMEventListEntry[] after;
            // For this start time the relay must return no process events.
            events.GetEventsAfterStartTimeFromIED(ied, PCMEventType.ProcessEvent, new DateTime(2026, 12, 1, 8, 15, 30), out after, out more);
            Assert.Empty(after);

            // Clearing the event buffers and stopping the handling must both report success.
            Assert.True(events.ClearIEDEventBuffers(ied));
            Assert.True(events.StopEventListHandling(ied));
        }

        /// <summary>User management that lets the user read events of one device only.</summary>
        private class EventRights : DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService
        {
            /// <summary>
            /// The one IED object that is allowed. The check compares references, so another object
            /// with the same data is refused.
            /// </summary>
            private readonly NavigatorObject _allowed;
            public EventRights(NavigatorObject allowed) { _allowed = allowed; }
            public bool IsUserManagementEnabled(object nso) { return true; }
            /// <summary>
            /// Grants every tool and operation for the allowed object and refuses them for any
            /// other.
            /// </summary>
            public bool IsValidUser(object nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool tool, DRAVEVIO.PCM.CP.Core.Interfaces.Operation operation) { return nso == _allowed; }
            /// <summary>
            /// This member and the ones below throw NotSupportedException, so any call to them
            /// shows up as an exception.
            /// </summary>
            public bool IsValidUser(object nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool tool, DRAVEVIO.PCM.CP.Core.Interfaces.Operation operation, string accountName) { throw new NotSupportedException(); }
            public bool IsValidUser(object nso, ArrayList toolList, DRAVEVIO.PCM.CP.Core.Interfaces.Operation operation) { throw new NotSupportedException(); }
            public bool HasRights(object nso, string uid, string pwd, DRAVEVIO.PCM.CP.Core.Interfaces.Tool tool) { throw new NotSupportedException(); }
            public bool LogonUser(object nso, bool authenticate) { throw new NotSupportedException(); }
            public bool LogoffUser(object nso) { throw new NotSupportedException(); }
        }

        /// <summary>A device without IED commands has its rights checked on its first cyclic read, even after a read of another device.</summary>
        [Fact]
        public void EventList_CyclicReadChecksTheRightsOfEachDevice()
        {
            // Both IED objects are built the same way; for EventRights, only their identity tells
            // them apart.
            NavigatorObject allowed = Ied();
            NavigatorObject refused = Ied();
            IPCMEventListDispatcher events = new DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.ProxyDispatcher();
            foreach (NavigatorObject ied in new[] { allowed, refused })
            {
                int capabilities;
                Assert.True(events.InitEventListHandling(ied, out capabilities));
                // Each IED's data helper is fetched after initialisation and changed: only the
                // allowed IED supports IED commands, and both get the user management above.
                DRAVEVIO.PCM.CP.Utilities.Helper.DataHelper dataHelper = new DRAVEVIO.PCM.CP.Utilities.Helper.CommonHelper().InitializeDataHelper(ied);
                dataHelper.IsIEDCommandSupported = ied == allowed;
                dataHelper.AuthorityHandlingService = new EventRights(allowed);
            }
            PCMEventListEntry[] list;
            bool more;
            // The allowed IED is read first. The refused one must still be checked on its own
            // first cyclic read, which throws UnauthorizedAccessException.
            Assert.True(events.GetAllEventsFromIED(allowed, out list, out more));
            Assert.Throws<UnauthorizedAccessException>(() => events.GetEventsAfterStartTimeFromIED(refused, PCMEventType.ProcessEvent, DateTime.MinValue, out list, out more));
        }

        [Fact]
        public void AuditLog_ReadsTheRelaysSecurityLogWithItsTexts()
        {
            NavigatorObject ied = Ied();
            // The audit-log proxy fills the list passed in instead of returning a new one.
            IPCMAuditLogEventListDispatcher auditLog = new UALProxyDispatcher();
            List<PCMAuditLogEventListEntry> entries = new List<PCMAuditLogEventListEntry>();
            bool more;
            auditLog.GetAllAuditLogEventsFromIED(ied, entries, out more);
            // The relay's security log holds two entries, 1110 and 1120; the first has the text
            // User logged in and severity Information.
            Assert.Equal(new[] { 1110, 1120 }, entries.Select(e => e.EventId).ToArray());
            Assert.Equal("User logged in", entries[0].EventText);
            Assert.Equal(Severity.Information, entries[0].Severity);
        }

        [Fact]
        public void EventViewerSettings_FollowTheRelaysAuditLogSupport()
        {
            NavigatorObject ied = Ied();
            // Settings are derived per IED. Here the cancel button is off, the
            // delete-all-before-last-read setting is null, viewing audit-log events is allowed and
            // cyclic reading uses the 30-second interval.
            IPCMEVTGUISettings settings = new CPEVTCapability().GetEVTGUISettings(ied);
            Assert.False(settings.EnableCancelButton);
            Assert.Null(settings.EnableDeleteAllBeforeLastRead);
            Assert.True(settings.IsUserIsAllowedToViewAuditLogEvents);
            Assert.Equal(CyclicEventReadingInterval.Interval_30_S, settings.SetCyclicEventReadingInterval);
        }
    }
}
