/*
 * Integration tests that build an IED object the way the host does and drive three entry classes
 * against a running relay. The three are the SCL file dispatcher, the application configuration
 * tool dispatcher and the configuration dispatcher. Each test gets a fresh IED from Ied: it
 * registers service tools on a new Kernel, copies the object type's property values onto the IED's
 * data object and sets the address and technical key. It then initializes the object type by
 * reflection before fetching the root model. Entry classes are created by type name, as the host
 * does. Write tests read first and write twice, expecting the relay's stored checksum or
 * configuration time to suppress a second send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.Tools.ACTInterfaces;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>
    /// The application configuration tool (InstanceData), the SCL files of the relay (SCLDS) and the application
    /// and hardware configuration (VALBERIX) through their entry classes, against the relay stand-in
    /// (stubs/ied/start.sh, run once here). The IED object is made of the package's object type FDR_630 as
    /// the host makes it; its IP is 127.0.0.1.
    /// </summary>
    public class ConfigurationJobTests
    {
        /// <summary>
        /// Written into the IED's IP property. The SCL read test expects it back in the CID file,
        /// and the licence test uses it as the session address.
        /// </summary>
        private const string IP = "127.0.0.1";

        /// <summary>
        /// A static constructor runs once per test run, before the class is first used, so every
        /// test in this class shares one relay process.
        /// </summary>
        static ConfigurationJobTests()
        {
            // The relay must already be running before any test builds an IED and contacts it.
            Package.StartRelay();
        }

        /// <summary>The relay's configuration time (vardata Conf.AppConfig.1.PARAM.1.Value of the stand-in).</summary>
        private static readonly DateTime RelayConfigurationTime = new DateTime(2026, 12, 1, 8, 0, 0);

        /// <summary>
        /// An IED object of the relay type FDR_630 with the host's service tools, handed to its object type as
        /// the host does when an IED is opened; its project configuration was last changed at lastModification.
        /// </summary>
        private static NavigatorObject Ied(DateTime lastModification, out IIED model)
        {
            // A new Kernel per call, so tests never share service tool instances.
            Kernel kernel = new Kernel();
            kernel.ServiceTools["ConfigurationDataServer"] = new ConfigurationDataServer();
            kernel.ServiceTools["SCLDataServer"] = new DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.SCLDataServer();
            kernel.ServiceTools["ParameterDataServer"] = new ParameterDataServer();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            // Single throws if the factory offers no object type named FDR_630, or more than one.
            IPCMObjectType objectType = new DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630.Factory().GetObjectTypes().Single(t => t.Name == "FDR_630");
            // The project node has no object type and no parent; it only serves as the IED's
            // parent.
            NavigatorObject project = new NavigatorObject("Project", DataStructureObjectType.Project, null, kernel, null);
            NavigatorObject ied = new NavigatorObject("IED1", DataStructureObjectType.Ied, objectType, kernel, project);
            // Every property the object type declares for this IED is read with the object type
            // itself as the component and stored on the IED's data object. This must come before
            // the specific values below, or the loop would overwrite them.
            foreach (PropertyDescriptor property in objectType.GetProperties(ied))
                ied.Dso.SetPropertyValue(property.Name, property.GetValue(objectType));
            ied.Dso.SetPropertyValue("IP", IP);
            ied.Dso.SetPropertyValue("SCLTechnicalKey", "RLY_A1");
            // Both filters start empty. The licence test later replaces FilterInfoWithFlagNames
            // with a dictionary of flags.
            ied.Dso.SetPropertyValue("FilterInfo", string.Empty);
            ied.Dso.SetPropertyValue("FilterInfoWithFlagNames", string.Empty);
            // The public methods are found by name and called by reflection. The global object is
            // initialized for this IED before the services are loaded and the type data is built
            // from them.
            Invoke(objectType, "InitializeGlobalNSO", ied);
            // The bool array is passed as the method's single argument.
            Invoke(objectType, "LoadCPServices", new object[] { new bool[] { false, true } });
            ((IPCMCDSTypeDataBroker)objectType).GetCDSTypeData(ied).InitializeTypeData(ied);
            // The cast relies on the ConfigurationDataServer registered above being the one the
            // kernel returns.
            model = ((ConfigurationDataServer)kernel.GetServiceTool("ConfigurationDataServer")).GetRootIEDObject(ied);
            // The configuration dispatcher compares this time with the relay's. Equal means
            // unchanged, and an earlier time means the relay changed (see
            // ConfigurationChange_OnTheRelayIsSeen).
            model.LastModification = lastModification;
            return ied;
        }

        /// <summary>
        /// Uses the relay's own configuration time, so the model counts as unchanged.
        /// </summary>
        private static NavigatorObject Ied()
        {
            IIED model;
            return Ied(RelayConfigurationTime, out model);
        }

        /// <summary>
        /// GetMethod looks up a public method by name only, so an overloaded name would be
        /// ambiguous.
        /// </summary>
        private static void Invoke(object target, string method, params object[] arguments)
        {
            try
            {
                target.GetType().GetMethod(method).Invoke(target, arguments);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the exception raised inside the called method, so callers see its real
                // type and message instead of TargetInvocationException.
                throw ex.InnerException;
            }
        }

        /// <summary>An entry class created by its class name, as the host does.</summary>
        private static T Create<T>(string typeName, Assembly assembly, params object[] arguments)
        {
            // GetType with true throws if the name is not in the assembly. Activator picks the
            // constructor that matches the argument types.
            return (T)Activator.CreateInstance(assembly.GetType(typeName, true), arguments);
        }

        /// <summary>
        /// Lower-case hex MD5 of a file's bytes. BitConverter gives "9E-10-…", and removing the
        /// dashes leaves 32 characters for the 16-byte hash.
        /// </summary>
        private static string Md5(string file)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(file))
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
        }

        // ------------------------------------------------------------------ SCL files of the relay

        private static ISCLDispatcher_v2 SCL()
        {
            // A new proxy dispatcher with a parameterless constructor on each call, so no
            // dispatcher state carries over between calls.
            return Create<ISCLDispatcher_v2>("DRAVEVIO.PCM.CP.SCLDS.Dispatchers.ProxyDispatcher", typeof(DRAVEVIO.PCM.CP.SCLDS.Dispatchers.SCLDispatcher).Assembly);
        }

        [Fact]
        public void RelaySCL_IsReadWithTheIEDsAddress()
        {
            NavigatorObject ied = Ied();
            ISCLDispatcher_v2 scl = SCL();

            // Asks for every file type the dispatcher offers. The first file returned is expected
            // to be the CID named after the IED's SCLTechnicalKey.
            FileInfo[] files = scl.ReadIEDSCL(ied, scl.GetFileTypes());

            Assert.Equal("RLY_A1.cid", files[0].Name);
            XmlDocument cid = new XmlDocument();
            cid.Load(files[0].FullName);
            // local-name() ignores the SCL namespace. This selects the IP entry of the access
            // point S1, which must carry the address set on the IED.
            XmlNode ip = cid.SelectSingleNode("//*[local-name()='ConnectedAP'][@apName='S1']/*[local-name()='Address']/*[local-name()='P'][@type='IP']");
            Assert.Equal(IP, ip.InnerText);
        }

        [Fact]
        public void RelaySCL_IsWrittenOnlyWhenItsChecksumChanged()
        {
            NavigatorObject ied = Ied();
            ((Kernel)ied.Kernel).ToolDescriptors.Add(new CommonReadWriteTool(true));
            FileInfo cid = SCL().ReadIEDSCL(ied, SCL().GetFileTypes())[0];
            // A unique folder per run, so files from other runs cannot be picked up.
            string folder = Path.Combine(Path.GetTempPath(), "scl-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            XmlDocument doc = new XmlDocument();
            doc.Load(cid.FullName);
            ((XmlElement)doc.SelectSingleNode("//*[local-name()='IED']")).SetAttribute("desc", "changed " + Guid.NewGuid());
            string cidPath = Path.Combine(folder, "RLY_A1.cid");
            string ccfPath = Path.Combine(folder, "RLY_A1.ccf");
            doc.Save(cidPath);
            // The same document is saved as both the CCF and the CID. The CCF's checksum is
            // recorded for the second write.
            doc.Save(ccfPath);
            string checksum = Md5(ccfPath);
            string upload = Path.Combine("/tmp/ied-standin/ftp/Tools", "IEC61850.zip");
            // The upload is deleted first, so its existence afterwards proves this write sent it.
            if (File.Exists(upload)) File.Delete(upload);

            // The files and file types are paired by index: CCF first, then CID.
            SCL().WriteIEDSCL(ied, new[] { new FileInfo(ccfPath), new FileInfo(cidPath) }, new[] { IEDSCLFileType.CCFFile, IEDSCLFileType.SCLFile });
            Assert.True(File.Exists(upload), "the changed SCL files were not sent to the relay");

            // The relay now holds the checksum of these files: writing them again sends nothing.
            File.Delete(upload);
            // Saving the unchanged document again must give identical bytes. The MD5 check proves
            // that, so a second write that sends nothing is due to the relay's stored checksum.
            doc.Save(cidPath);
            doc.Save(ccfPath);
            Assert.Equal(checksum, Md5(ccfPath));
            SCL().WriteIEDSCL(ied, new[] { new FileInfo(ccfPath), new FileInfo(cidPath) }, new[] { IEDSCLFileType.CCFFile, IEDSCLFileType.SCLFile });
            Assert.False(File.Exists(upload), "unchanged SCL files were sent again");
        }

        [Fact]
        public void SCLTypeData_GivesTheBlocksLogicalNodesAndTheirDataSets()
        {
            IIED model;
            NavigatorObject ied = Ied(RelayConfigurationTime, out model);
            ICDSTypeSystem types = ((ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer")).GetCDSTypeSystem(ied);
            // Builds application Main with one task, one POU and one OCB block numbered 1, the
            // smallest model whose LN definitions can be asked for.
            ITask task = model.CreateApplication("Main").CreateTask("5");
            IFunctionBlock block = task.CreatePOU("Default").CreateFunctionBlock(types.LookupFBTypeDescriptor("OCB"));
            block.InstanceNumber = 1;
            var typeData = Create<DRAVEVIO.PCM.PCMInterfaces.Data.SCLDSInterfaces.ISCLTypeData>("DRAVEVIO.PCM.CP.SCLDS.Classes.CPSCLTypeData", typeof(DRAVEVIO.PCM.CP.SCLDS.Dispatchers.SCLDispatcher).Assembly);

            // Exactly one access point definition with exactly one logical device is expected. Its
            // logical nodes are LLN0_T then PTOC_T, in that order.
            var ld = ((IAccessPointServerDefinition)typeData.GetLNDefinitions(ied, block).Single()).LogicalDevices.Single();
            Assert.Equal(new[] { "LLN0_T", "PTOC_T" }, ld.LogicalNodes.Select(ln => ln.TypeID));
            Assert.Equal("PTOC_T.xml", typeData.GetLNTypeSCL(ied, "PTOC_T").Name);
            // Data set definitions come only from the v2 interface, so the object is cast to it.
            var ld0 = ((IAccessPointServerDefinition)((DRAVEVIO.PCM.PCMInterfaces.Data.SCLDSInterfaces.ISCLTypeData_v2)typeData).GetDataSetLNDefinitions(ied, block).Single()).LogicalDevices.Single();
            // Logical nodes without data sets have DataSets null and are filtered out. Across the
            // rest, exactly one data set is expected.
            var dataSet = ld0.LogicalNodes.Where(ln => ln.DataSets != null).SelectMany(ln => ln.DataSets).Single();
            Assert.Equal("StatNrml", dataSet.Name);
            Assert.Equal("Op.general", dataSet.FCDAEntries.Single().DOName + "." + dataSet.FCDAEntries.Single().DAName);
        }

        [Fact]
        public void SCLPElement_HandedBackByTheDataServerBecomesTheIEDsParameter()
        {
            NavigatorObject ied = Ied();
            // The parameters class is constructed with the IED it writes to.
            var parameters = Create<DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLParameters>("DRAVEVIO.PCM.CP.SCLDS.Classes.CPSCLParametersData", typeof(DRAVEVIO.PCM.CP.SCLDS.Dispatchers.SCLDispatcher).Assembly, ied);

            parameters.HandleSCLPElementValue("RLY_A1", "W1", "S1", "IP", "192.0.2.44");
            parameters.HandleSCLPElementValue("RLY_A1", "W1", "S1", "IP-GATEWAY", "192.0.2.1");
            parameters.HandleSCLPElementValue("OTHER1", "W1", "S1", "IP", "192.0.2.99");

            ParameterDataServer pads = (ParameterDataServer)ied.Kernel.GetServiceTool("ParameterDataServer");
            // IP lands in the LAN parameter 1 (LANIP) and IP-GATEWAY in parameter 3 (LANROUTE).
            Assert.Equal("192.0.2.44", pads.GetParameter(ied, "Comm.LAN.1.PARAM.1.Value*Parameter*LANIP*").GetValue());
            Assert.Equal("192.0.2.1", pads.GetParameter(ied, "Comm.LAN.1.PARAM.3.Value*Parameter*LANROUTE*").GetValue());
        }

        // ------------------------------------------------------------------ application configuration tool

        private static IPCMACTDispatcher_v4 ACT(NavigatorObject ied)
        {
            // The ACT dispatcher takes the IED as its constructor argument, and a new one is made
            // on each call.
            return Create<IPCMACTDispatcher_v4>("DRAVEVIO.PCM.CP.InstanceData.Dispatchers.ProxyDispatcher", typeof(DRAVEVIO.PCM.CP.InstanceData.Dispatchers.ProxyDispatcher).Assembly, ied);
        }

        [Fact]
        public void GraphicalData_IsReadAndWrittenBackOnlyWhenChanged()
        {
            NavigatorObject ied = Ied();
            XmlDocument doc;
            // The read reports success through its return value and gives the graphical data as a
            // document rooted at ACTGraphical.
            Assert.True(ACT(ied).ReadGraphicalData(ied, out doc));
            Assert.Equal("ACTGraphical", doc.DocumentElement.Name);

            // A sheet with a unique name makes the document differ from what the relay holds, so
            // the first write must return true.
            XmlElement sheet = doc.CreateElement("Sheet");
            sheet.SetAttribute("Name", "test " + Guid.NewGuid());
            doc.DocumentElement.AppendChild(sheet);
            Assert.True(ACT(ied).WriteGraphicalData(ied, doc), "changed graphical data was not written");
            // The checksum parameter now matches: the same data is not sent again.
            Assert.False(ACT(ied).WriteGraphicalData(ied, doc), "unchanged graphical data was written again");
        }

        /// <summary>
        /// Minimal block handed to the ACT dispatcher, built by OCB1 from the OCB type data.
        /// </summary>
        private class ToolBlock : IACTBlock
        {
            public double CycleTime { get; set; }
            public int ExecutionOrder { get; set; }
            public string InstanceName { get; set; }
            public int InstanceNumber { get; set; }
            public Guid TypeID { get; set; }
            public Guid ID { get; set; }
            public string TypeName { get; set; }
            public bool IsHWModule { get; set; }
            /// <summary>
            /// Signals holds every signal of the block, and Outputs is the subset whose direction
            /// is Output.
            /// </summary>
            public List<IACTSignal> Signals = new List<IACTSignal>();
            public List<IACTSignal> Outputs = new List<IACTSignal>();
            /// <summary>
            /// Inputs are Signals minus Outputs. ToolSignal does not override Equals, so Except
            /// compares references, which works because both lists hold the same objects.
            /// </summary>
            public IACTSignal[] GetInputSignals() { return Signals.Except(Outputs).ToArray(); }
            public IACTSignal[] GetOutPutSignals() { return Outputs.ToArray(); }
        }

        /// <summary>
        /// SignalValue is null until the dispatcher fills it in. The monitoring test checks for
        /// that.
        /// </summary>
        private class ToolSignal : IACTSignal
        {
            public string Name { get; set; }
            public IACTBlock ParentBlock { get; set; }
            public Guid TypeID { get; set; }
            public ValueType SignalValue { get; set; }
        }

        private static ToolBlock OCB1(NavigatorObject ied)
        {
            // Single throws unless the IED's type data has exactly one function block type named
            // OCB.
            IFunctionBlockType ocb = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).FunctionBlockTypes.Values.OfType<IFunctionBlockType>().Single(t => t.Name == "OCB");
            // Instance 1 of OCB with cycle time 5, matching the first OCB the relay's application
            // holds.
            ToolBlock block = new ToolBlock { TypeName = "OCB", TypeID = ocb.TypeObjectId, InstanceNumber = 1, InstanceName = "OCB1", CycleTime = 5 };
            foreach (ISignalType signalType in ocb.SignalTypeDescriptors)
            {
                ToolSignal signal = new ToolSignal { Name = signalType.Name, ParentBlock = block, TypeID = signalType.TypeObjectId };
                block.Signals.Add(signal);
                // An output signal is added to both lists. Any other direction counts as an input.
                if (signalType.Direction == Direction.Output) block.Outputs.Add(signal);
            }
            return block;
        }

        [Fact]
        public void SignalValues_AreMonitoredOnline()
        {
            NavigatorObject ied = Ied();
            IPCMACTDispatcher_v4 act = ACT(ied);
            XmlDocument doc;
            // The graphical data is read on this dispatcher before monitoring starts.
            act.ReadGraphicalData(ied, out doc);
            ToolBlock block = OCB1(ied);
            // The event may be raised on another thread. The reset event lets the test wait for
            // the first report.
            ManualResetEvent reported = new ManualResetEvent(false);
            ArrayList values = null;
            // Keeps the latest reported signal list and releases the wait.
            act.SignalValueChangeEvent += (s, e) => { values = e.Signals; reported.Set(); };

            // No signals in the first array; every OCB1 signal in the second.
            Assert.True(act.MonitorSignalValues(ied, new IACTSignal[0], block.Signals.ToArray()));
            // Waits at most 20 seconds and returns false if no report came.
            bool any = reported.WaitOne(TimeSpan.FromSeconds(20));
            // Monitoring is stopped before any assertion, so a failed assertion does not leave it
            // running.
            act.StopMonitoring();

            Assert.True(any, "no values were reported");
            // The dispatcher writes values into the signal objects passed in, so at least one must
            // now be non-null.
            Assert.Contains(block.Signals, s => s.SignalValue != null);
        }

        [Fact]
        public void Signal_IsForcedAndForcedOffWithItsForcingCodes()
        {
            NavigatorObject ied = Ied();
            IPCMACTDispatcher_v4 act = ACT(ied);
            XmlDocument doc;
            act.ReadGraphicalData(ied, out doc);
            // The OP output of OCB1 is forced to 1 and then forced off with value 0. Both calls
            // must report success.
            IACTSignal op = OCB1(ied).Signals.Single(s => s.Name == "OP");
            op.SignalValue = 1;
            Assert.True(act.ForceValue(ied, op));
            op.SignalValue = 0;
            Assert.True(act.ForceOff(ied, op));
        }

        // ------------------------------------------------------------------ application and hardware configuration

        private static IPCMConfigurationDispatcher_v3 Configuration()
        {
            // The configuration dispatcher is parameterless, and a new one is made on each call.
            return Create<IPCMConfigurationDispatcher_v3>("DRAVEVIO.PCM.CP.VALBERIX.Dispatchers.ConfigurationDispatcherv3", typeof(DRAVEVIO.PCM.CP.VALBERIX.Dispatchers.ConfigurationDispatcherv3).Assembly);
        }

        /// <summary>The relay's application read into a new project.</summary>
        private static IApplication ReadApplication(out NavigatorObject ied, out IIED model)
        {
            // The model carries the relay's configuration time, so the dispatcher sees it as
            // unchanged when reading.
            ied = Ied(RelayConfigurationTime, out model);
            IApplication application = model.CreateApplication("Main");
            // Fails the calling test at once if the read does not succeed.
            Assert.True(Configuration().ReadApplicationFromIED(ied, application));
            return application;
        }

        [Fact]
        public void Application_IsReadFromTheRelayWithItsConnections()
        {
            NavigatorObject ied;
            IIED model;
            IApplication application = ReadApplication(out ied, out model);

            // The relay's application holds exactly one task, with a cycle time of 5 ms.
            ITask task = Assert.Single(application.Tasks);
            Assert.Equal(5, task.CycleTimeMs);
            // Ordered by instance number, so blocks[0] is OCB 1 and blocks[1] is OCB 2.
            IFunctionBlock[] blocks = task.POUs.SelectMany(p => p.FunctionBlocks).OrderBy(b => b.InstanceNumber).ToArray();
            Assert.Equal(new[] { "OCB 1", "OCB 2" }, blocks.Select(b => b.GetTypeDescriptor().Name + " " + b.InstanceNumber));
            Assert.Contains(application.Worksheets, w => w.FunctionBlocks.Contains(blocks[0]));
            ISignal op = blocks[0].GetSignals(Direction.Output).Single(s => s.Name == "OP");
            // OP of OCB 1 must have exactly one target: the BLOCK input of OCB 2 itself, not a
            // copy.
            ISignal input = (ISignal)Assert.Single(op.GetTargetObjects());
            Assert.Equal("BLOCK", input.Name);
            Assert.Same(blocks[1], input.FBlock);
        }

        /// <summary>An application's blocks with their execution order and the links of their outputs, and its worksheets.</summary>
        private static string[] Describe(IApplication application)
        {
            // Example entry: "OCB 1 1 OP->2.BLOCK" is block OCB, instance 1, execution order 1,
            // with output OP linked to input BLOCK of instance 2. Outputs without links add
            // nothing, and each worksheet adds "name: block count".
            return application.Tasks.SelectMany(t => t.POUs).SelectMany(p => p.FunctionBlocks).OrderBy(b => b.InstanceNumber)
                .Select(b => b.Name + " " + b.InstanceNumber + " " + b.ExecutionOrder + " " + string.Join(",", b.GetSignals(Direction.Output)
                    .SelectMany(s => s.GetTargetObjects().OfType<ISignal>().Select(i => s.Name + "->" + i.FBlock.InstanceNumber + "." + i.Name))))
                .Concat(application.Worksheets.Select(w => w.Name + ": " + w.FunctionBlocks.Length)).ToArray();
        }

        [Fact]
        public void Application_WrittenBackUnchanged_ReadsBackTheSame()
        {
            NavigatorObject ied;
            IIED model;
            IApplication application = ReadApplication(out ied, out model);
            string[] before = Describe(application);

            // Writes the application just read, with its model, so nothing in it has changed.
            Assert.True(Configuration().WriteApplicationToIED(ied, application, model));

            // Confirms the description includes the known link, so the final comparison is not
            // between two empty lists.
            Assert.Contains("OCB 1 1 OP->2.BLOCK", before);
            // Reads into a fresh IED and model, and the description must match the one taken
            // before the write entry for entry.
            Assert.Equal(before, Describe(ReadApplication(out ied, out model)));
        }

        [Fact]
        public void ConfigurationChange_OnTheRelayIsSeen()
        {
            IIED model;
            NavigatorObject ied = Ied(RelayConfigurationTime, out model);
            // The model's time equals the relay's, so no change is reported.
            Assert.False(Configuration().HasIEDConfigurationChanged(ied, model));

            // One hour before the relay's time means the relay was configured after the project
            // changed, so a change is reported.
            model.LastModification = RelayConfigurationTime.AddHours(-1);
            Assert.True(Configuration().HasIEDConfigurationChanged(ied, model));
        }

        [Fact]
        public void Hardware_IsReadFromTheRelay()
        {
            NavigatorObject ied = Ied();
            IHousing housing = Configuration().ReadHWModuleConfigurationFromIED(ied);

            // The relay reports housing Rack4 with a single module in slot 100, identified as "IO8
            // 100".
            Assert.Equal("Rack4", housing.Name);
            IHardwareModule module = Assert.Single(housing.HardwareModules);
            Assert.Equal(100, module.SlotIdentifier);
            Assert.Equal("IO8 100", module.ModuleIdentifier);
        }
    
        /// <summary>
        /// Within a common read transaction the application read checks the relay's software licence flags
        /// against the project's: a flag the relay has that the project lacks stops the read.
        /// </summary>
        [Fact]
        public void Application_IsNotReadWhenTheLicenceFlagsDiffer()
        {
            IIED model;
            NavigatorObject ied = Ied(RelayConfigurationTime, out model);
            // The OCB type ID, as text, forms the last part of the flag key.
            string ocb = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).FunctionBlockTypes.Values.OfType<IFunctionBlockType>().Single(t => t.Name == "OCB").TypeObjectId.ToString();
            // A flag key of the form Sys.FLAGS.1.PARAM.1.Value*1*<OCB type ID>, mapped to the
            // value list {"1"}.
            Dictionary<string, List<string>> flags = new Dictionary<string, List<string>>
            {
                { "Sys.FLAGS.1.PARAM.1.Value*1*" + ocb, new List<string> { "1" } }
            };
            ied.Dso.SetPropertyValue("FilterInfoWithFlagNames", flags);
            // The common read/write tool holds the relay session of the transaction (as CommonRW.Dispatcher opens it).
            DRAVEVIO.PCM.CP.Utilities.Helper.DataHelper dataHelper = new DRAVEVIO.PCM.CP.Utilities.Helper.CommonHelper().InitializeDataHelper(ied);
            DRAVEVIO.PCM.CP.CPDataAccess.CPDACommonRWFacade session = new DRAVEVIO.PCM.CP.CPDataAccess.CPDACommonRWFacade();
            // Opens the session with the helper's version, user and password, and this test's IP,
            // then starts a transaction on it.
            Assert.True(session.BeginSession(dataHelper.DSNMemdbVersion, IP, dataHelper.Uid, dataHelper.Pwd, dataHelper.IsIEDCommandSupported));
            session.BeginTransaction();
            // The dispatcher reads through this session and transaction because common read/write
            // is enabled on the IED.
            dataHelper.CPDACommonRWObject = session;
            ied.Dso.SetPropertyValue("IsCommonRWEnabled", true);
            try
            {
                // Any exception type is accepted. Only its message is checked, and it must name
                // the License Update Tool.
                Exception refused = Assert.ThrowsAny<Exception>(() => Configuration().ReadApplicationFromIED(ied, model.CreateApplication("Main")));
                Assert.Contains("License Update Tool", refused.Message);
            }
            finally
            {
                // In finally, so the transaction is cancelled and the session ended even when an
                // assertion fails.
                session.CancelTransaction();
                session.EndSession();
            }
        }
    
        /// <summary>The relay's display read into the project (the application first, as the host does).</summary>
        private static IDisplay ReadDisplay(NavigatorObject ied, IIED model)
        {
            // The model's modification time is restored after both reads, so the caller gets back
            // the time it set, whatever the reads did to it.
            DateTime modified = model.LastModification;
            Configuration().ReadApplicationFromIED(ied, model.CreateApplication("Main"));
            // The first display type in the IED's type data is used for the display.
            IDisplayType type = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).DisplayTypes.Values.OfType<IDisplayType>().First();
            // The cast relies on the model being an IEDObject, the type that can create a local
            // HMI display.
            IDisplay display = ((IEDObject)model).CreateLHMIDisplay("LHMI", type);
            Assert.True(Configuration().ReadDisplayConfigurationFromIED(ied, display, model));
            model.LastModification = modified;
            return display;
        }

        [Fact]
        public void Display_IsWrittenAndReadBackWithItsSymbolLibrary()
        {
            IIED model;
            NavigatorObject ied = Ied(RelayConfigurationTime, out model);
            IDisplay display = ReadDisplay(ied, model);
            LHMISymbolLibrary library = display.SymbolLibrary;
            // The relay's display is expected to have one page with one container, captioned
            // Feeder and holding two nodes.
            IDisplayContainer container = display.Pages.Single().Containers.Single();
            Assert.Equal("Feeder", container.Caption.Text);
            Assert.Equal(2, container.Nodes.Length);
            container.Caption.Text = "Feeder 1";

            // Only the caption is changed before the write.
            Assert.True(Configuration().WriteDisplayConfigurationToIED(ied, display, model));

            // Reads the display again into the same model. The changed caption must come back, and
            // the symbol library must equal the one read first.
            IDisplay back = ReadDisplay(ied, model);
            Assert.Equal("Feeder 1", back.Pages.Single().Containers.Single().Caption.Text);
            Assert.Equal(library, back.SymbolLibrary);
        }

        [Fact]
        public void Display_IsNotWrittenWhenTheRelayConfigurationChanged()
        {
            IIED model;
            NavigatorObject ied = Ied(RelayConfigurationTime, out model);
            IDisplay display = ReadDisplay(ied, model);
            // Sets the model one hour before the relay's configuration time, which the dispatcher
            // counts as a change on the relay.
            model.LastModification = RelayConfigurationTime.AddHours(-1);

            // The write must be refused with an exception whose message contains "changed".
            Exception refused = Assert.ThrowsAny<Exception>(() => Configuration().WriteDisplayConfigurationToIED(ied, display, model));
            Assert.Contains("changed", refused.Message);
        }
    }
}
