// Stand-in for the host engineering tool (its configuration tools): the verbs of the application
// configuration tool (graphical data, forcing, online monitoring), of the SCL jobs (SCL files of the relay, SCL
// type data for the SCL data server, SCL P-elements) and of the application, display and hardware configuration. Each
// verb makes an IED object, reaches the job's entry class by its class name, calls it as the host's tool
// would and prints what came back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Data.SCLDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.Tools.ACTInterfaces;

namespace HostExample
{
    public static partial class Program
    {
        /// <summary>
        /// Runs the host's configuration and SCL jobs against a relay from the command line and
        /// prints what comes back. Each verb goes through RunJob, which prints an exception with
        /// its stack only when Trace=1 and rethrows it. Each verb builds the IED object with
        /// CreateConfigurationIed, which fills the relay kernel's service tools and missing IED
        /// properties and then invokes InitializeGlobalNSO and LoadCPServices; CreateConfiguredIed
        /// adds the type data and the root IED model, whose last modification comes from Modified.
        /// The verbs create the package's dispatcher or data class from an assembly-qualified name
        /// by reflection, or get it through the object type's broker, and return 0 on success or 1
        /// otherwise. The write verbs start from what was read from the relay: scl-write edits the
        /// CID read back and derives the CCF by removing its DataTypeTemplates, and
        /// cfg-display-write restores the Modified time after each read so that the write is
        /// checked against it.
        /// </summary>
        public const string ACTDispatcher = "DRAVEVIO.PCM.CP.InstanceData.Dispatchers.ProxyDispatcher, DRAVEVIO.PCM.CP.InstanceData";
        public const string SCLDispatcher = "DRAVEVIO.PCM.CP.SCLDS.Dispatchers.ProxyDispatcher, DRAVEVIO.PCM.CP.SCLDS";

        // ------------------------------------------------------------------ SCL files of the relay

        /// <summary>Prints an SCL file: its name, size and the IP address of each connected access point.</summary>
        private static void PrintSCLFile(FileInfo file)
        {
            if (file == null)
            {
                Console.WriteLine("  (no file)");
                return;
            }
            file.Refresh();
            Console.WriteLine("  " + file.Name + " (" + file.Length + " bytes)");
            XmlDocument doc = new XmlDocument();
            doc.Load(file.FullName);
            foreach (XmlElement ied in doc.SelectNodes("//*[local-name()='IED']"))
                Console.WriteLine("    IED " + ied.GetAttribute("name") + " desc=\"" + ied.GetAttribute("desc") + "\"");
            foreach (XmlElement ap in doc.SelectNodes("//*[local-name()='ConnectedAP']"))
            {
                XmlNode ip = ap.SelectSingleNode("*[local-name()='Address']/*[local-name()='P'][@type='IP']");
                Console.WriteLine("    connected AP " + ap.GetAttribute("iedName") + "/" + ap.GetAttribute("apName") + " IP " + (ip == null ? "-" : ip.InnerText));
            }
        }

        /// <summary>Runs a job; with Trace=1 on the command line a failure is printed with its stack.</summary>
        private static int RunJob(string[] args, Func<int> job)
        {
            try
            {
                return job();
            }
            catch (Exception ex)
            {
                if (Arg(args, "Trace", "0") == "1") Console.WriteLine(ex);
                throw;
            }
        }

        [Verb("scl-read")]
        private static int SCLRead(string[] args)
        {
            return RunJob(args, () => SCLReadJob(args));
        }

        /// <summary>The IED object of an SCL/configuration job: the relay kernel's service tools and a localizer.</summary>
        private static NavigatorObject CreateConfigurationIed(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            kernel.ServiceTools["ParameterDataServer"] = new ParameterDataServer();
            NavigatorObject ied = CreateIed(args, kernel);
            if (ied.Dso.GetPropertyValue("SCLTechnicalKey") == null) ied.Dso.SetPropertyValue("SCLTechnicalKey", "RLY_A1");
            foreach (string filter in new[] { "FilterInfo", "FilterInfoWithFlagNames" })
                if (ied.Dso.GetPropertyValue(filter) == null) ied.Dso.SetPropertyValue(filter, string.Empty);
            Invoke(ied.PCMObjectType, "InitializeGlobalNSO", ied);
            Invoke(ied.PCMObjectType, "LoadCPServices", new object[] { new bool[] { false, true } });
            return ied;
        }

        private static int SCLReadJob(string[] args)
        {
            NavigatorObject ied = CreateConfigurationIed(args);
            ISCLDispatcher_v2 scl = CreateDispatcher<ISCLDispatcher_v2>(SCLDispatcher);
            Console.WriteLine("file types: " + string.Join(", ", scl.GetFileTypes()));
            FileInfo[] files = scl.ReadIEDSCL(ied, scl.GetFileTypes());
            Console.WriteLine("read from the relay:");
            foreach (FileInfo file in files ?? new FileInfo[0]) PrintSCLFile(file);
            return files != null && files.Length > 0 && files[0] != null ? 0 : 1;
        }

        /// <summary>
        /// Write: the host's SCL data server exports the IED's configured CID (here: the relay's CID read
        /// back, with the IED description Desc=... of the project) and its CCF, and hands both to the
        /// dispatcher, CCF first. Write61850=0 stands for the user declining the 61850 write in the common
        /// read/write tool.
        /// </summary>
        [Verb("scl-write")]
        private static int SCLWrite(string[] args)
        {
            return RunJob(args, () => SCLWriteJob(args));
        }

        private static int SCLWriteJob(string[] args)
        {
            NavigatorObject ied = CreateConfigurationIed(args);
            ((Kernel)ied.Kernel).ToolDescriptors.Add(new CommonReadWriteTool(Arg(args, "Write61850", "1") == "1"));
            ISCLDispatcher_v2 scl = CreateDispatcher<ISCLDispatcher_v2>(SCLDispatcher);
            FileInfo[] read = scl.ReadIEDSCL(ied, scl.GetFileTypes());
            if (read == null || read[0] == null) throw new InvalidOperationException("no CID on the relay to start from");

            string folder = Path.Combine(Path.GetTempPath(), "scl-write-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            XmlDocument cid = new XmlDocument();
            cid.Load(read[0].FullName);
            XmlElement iedElement = (XmlElement)cid.SelectSingleNode("//*[local-name()='IED']");
            iedElement.SetAttribute("desc", Arg(args, "Desc", "configured in the project"));
            string cidPath = Path.Combine(folder, read[0].Name);
            cid.Save(cidPath);
            // The CCF: the IED section with its communication, as the data server exports it.
            XmlDocument ccf = (XmlDocument)cid.CloneNode(true);
            XmlNode templates = ccf.SelectSingleNode("//*[local-name()='DataTypeTemplates']");
            if (templates != null) templates.ParentNode.RemoveChild(templates);
            string ccfPath = Path.Combine(folder, Path.GetFileNameWithoutExtension(read[0].Name) + ".ccf");
            ccf.Save(ccfPath);

            Console.WriteLine("writing to the relay:");
            PrintSCLFile(new FileInfo(ccfPath));
            PrintSCLFile(new FileInfo(cidPath));
            scl.WriteIEDSCL(ied, new[] { new FileInfo(ccfPath), new FileInfo(cidPath) }, new[] { IEDSCLFileType.CCFFile, IEDSCLFileType.SCLFile });
            Console.WriteLine("write done");
            return 0;
        }
    

        // ------------------------------------------------------------------ application configuration tool

        /// <summary>Creates the application configuration tool's dispatcher for the IED, by its class name, as the host does.</summary>
        private static IPCMACTDispatcher_v4 CreateACT(NavigatorObject ied)
        {
            string[] parts = ACTDispatcher.Split(',');
            string location = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Type type = System.Reflection.Assembly.LoadFrom(Path.Combine(location, parts[1].Trim() + ".dll")).GetType(parts[0].Trim(), true);
            return (IPCMACTDispatcher_v4)Activator.CreateInstance(type, ied);
        }

        private static void PrintGraphicalData(XmlDocument doc)
        {
            Console.WriteLine("  " + doc.DocumentElement.Name + ": " + doc.DocumentElement.ChildNodes.OfType<XmlElement>().Count() + " elements");
            foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
                Console.WriteLine("    " + e.Name + " " + string.Join(" ", e.Attributes.Cast<XmlAttribute>().Select(a => a.Name + "=" + a.Value)));
        }

        [Verb("act-read")]
        private static int ACTRead(string[] args)
        {
            return RunJob(args, () =>
            {
                NavigatorObject ied = CreateConfigurationIed(args);
                IPCMACTDispatcher_v4 act = CreateACT(ied);
                XmlDocument doc;
                bool read = act.ReadGraphicalData(ied, out doc);
                Console.WriteLine("graphical data read: " + read);
                if (read && doc.DocumentElement != null) PrintGraphicalData(doc);
                return read ? 0 : 1;
            });
        }

        /// <summary>
        /// Write: the tool's graphical data (read from the relay, with a sheet Sheet=... added) is written
        /// back; the relay's checksum parameter decides whether anything is sent.
        /// </summary>
        [Verb("act-write")]
        private static int ACTWrite(string[] args)
        {
            return RunJob(args, () =>
            {
                NavigatorObject ied = CreateConfigurationIed(args);
                XmlDocument doc;
                if (!CreateACT(ied).ReadGraphicalData(ied, out doc) || doc.DocumentElement == null)
                    throw new InvalidOperationException("no graphical data on the relay to start from");
                string sheet = Arg(args, "Sheet", string.Empty);
                if (sheet.Length > 0)
                {
                    XmlElement element = doc.CreateElement("Sheet");
                    element.SetAttribute("Name", sheet);
                    doc.DocumentElement.AppendChild(element);
                }
                Console.WriteLine("writing:");
                PrintGraphicalData(doc);
                bool written = CreateACT(ied).WriteGraphicalData(ied, doc);
                Console.WriteLine("graphical data written: " + written);
                return written ? 0 : 1;
            });
        }

        [Verb("act-capabilities")]
        private static int ACTCapabilities(string[] args)
        {
            return RunJob(args, () =>
            {
                NavigatorObject ied = CreateConfigurationIed(args);
                IPCMACTDispatcher_v4 act = CreateACT(ied);
                Console.WriteLine("can handle constants: " + act.CanHandleConstants(ied));
                Console.WriteLine("online monitoring supported: " + act.IsOnlineMonitoringSupported(ied));
                Console.WriteLine("forcing supported: " + act.IsForcingSupported(ied));
                Console.WriteLine("composite function blocks supported: " + act.IsCompositeFunctionblockSupported);
                Console.WriteLine("easy GOOSE supported: " + act.IsEasyGOOOSESupported);
                return 0;
            });
        }
    
        /// <summary>A block as the application configuration tool shows it (the host's own object).</summary>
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
            public List<IACTSignal> Inputs = new List<IACTSignal>();
            public List<IACTSignal> Outputs = new List<IACTSignal>();
            public IACTSignal[] GetInputSignals() { return Inputs.ToArray(); }
            public IACTSignal[] GetOutPutSignals() { return Outputs.ToArray(); }
        }

        /// <summary>A signal of a block in the tool; the package writes its monitored value.</summary>
        private class ToolSignal : IACTSignal
        {
            public string Name { get; set; }
            public IACTBlock ParentBlock { get; set; }
            public Guid TypeID { get; set; }
            public ValueType SignalValue { get; set; }
            public override string ToString() { return ParentBlock.InstanceName + "." + Name + " = " + SignalValue; }
        }

        /// <summary>The tool's view of the project's function block Block=... (default OCB) instance Instance=..., with its signals.</summary>
        private static ToolBlock CreateToolBlock(NavigatorObject ied, string[] args)
        {
            IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied);
            typeData.InitializeTypeData(ied);
            string name = Arg(args, "Block", "OCB");
            IFunctionBlockType fbType = typeData.FunctionBlockTypes.Values.OfType<IFunctionBlockType>().First(t => t.Name == name);
            ToolBlock block = new ToolBlock
            {
                TypeName = fbType.Name, TypeID = fbType.TypeObjectId, ID = Guid.NewGuid(), InstanceNumber = int.Parse(Arg(args, "Instance", "1")),
                CycleTime = 5, ExecutionOrder = 1
            };
            block.InstanceName = block.TypeName + block.InstanceNumber;
            foreach (ISignalType signalType in fbType.SignalTypeDescriptors)
            {
                ToolSignal signal = new ToolSignal { Name = signalType.Name, ParentBlock = block, TypeID = signalType.TypeObjectId };
                (signalType.Direction == Direction.Input ? block.Inputs : block.Outputs).Add(signal);
            }
            return block;
        }

        /// <summary>Forcing: forces signal Signal=... (default OP) of the block to Value=... and then off again.</summary>
        [Verb("act-force")]
        private static int ACTForce(string[] args)
        {
            return RunJob(args, () =>
            {
                NavigatorObject ied = CreateConfigurationIed(args);
                ToolBlock block = CreateToolBlock(ied, args);
                string signalName = Arg(args, "Signal", "OP");
                IACTSignal signal = block.GetInputSignals().Concat(block.GetOutPutSignals()).First(s => s.Name == signalName);
                IPCMACTDispatcher_v4 act = CreateACT(ied);
                // The tool opens the IED's application online first: it reads the graphical data.
                XmlDocument graphical;
                act.ReadGraphicalData(ied, out graphical);
                signal.SignalValue = int.Parse(Arg(args, "Value", "1"));
                Console.WriteLine("force " + signal + ": " + act.ForceValue(ied, signal));
                signal.SignalValue = 0;
                Console.WriteLine("force off " + block.InstanceName + "." + signal.Name + ": " + act.ForceOff(ied, signal));
                return 0;
            });
        }
    
        /// <summary>
        /// Online monitoring: the tool activates the block's signals, waits for the first values the
        /// package reports (at most Seconds=..., default 20) and stops monitoring.
        /// </summary>
        [Verb("act-monitor")]
        private static int ACTMonitor(string[] args)
        {
            return RunJob(args, () =>
            {
                NavigatorObject ied = CreateConfigurationIed(args);
                ToolBlock block = CreateToolBlock(ied, args);
                IPCMACTDispatcher_v4 act = CreateACT(ied);
                XmlDocument graphical;
                act.ReadGraphicalData(ied, out graphical);
                System.Threading.ManualResetEvent reported = new System.Threading.ManualResetEvent(false);
                act.SignalValueChangeEvent += (sender, e) =>
                {
                    Console.WriteLine("values reported:");
                    foreach (object signal in e.Signals) Console.WriteLine("  " + signal);
                    reported.Set();
                };
                IACTSignal[] active = block.GetInputSignals().Concat(block.GetOutPutSignals()).ToArray();
                Console.WriteLine("monitoring " + string.Join(", ", active.Select(a => block.InstanceName + "." + a.Name)) + ": "
                    + act.MonitorSignalValues(ied, new IACTSignal[0], active));
                bool any = reported.WaitOne(TimeSpan.FromSeconds(int.Parse(Arg(args, "Seconds", "20"))));
                if (!any) Console.WriteLine("no values reported");
                Console.WriteLine("stop monitoring: " + act.StopMonitoring());
                return any ? 0 : 1;
            });
        }
    
        // ------------------------------------------------------------------ application, display and hardware configuration

        /// <summary>The configuration dispatcher of the IED, through the object type's broker.</summary>
        private static IPCMConfigurationDispatcher_v3 CreateConfigurationDispatcher(NavigatorObject ied)
        {
            return (IPCMConfigurationDispatcher_v3)((IPCMCDSDispatcherBroker)ied.PCMObjectType).GetPCMConfigurationDispatcher(ied);
        }

        /// <summary>The IED object of a configuration job with its (empty) project configuration in the CDS.</summary>
        private static NavigatorObject CreateConfiguredIed(string[] args, out IIED model)
        {
            NavigatorObject ied = CreateConfigurationIed(args);
            ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).InitializeTypeData(ied);
            ConfigurationDataServer cds = (ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer");
            model = cds.GetRootIEDObject(ied);
            model.LastModification = DateTime.Parse(Arg(args, "Modified", "2026-12-01 08:00:00"), CultureInfo.InvariantCulture);
            return ied;
        }

        private static void PrintHousing(IHousing housing)
        {
            if (housing == null)
            {
                Console.WriteLine("  (no housing)");
                return;
            }
            Console.WriteLine("  housing " + housing.Name + " " + housing.Description);
            foreach (IHardwareModule module in housing.HardwareModules)
                Console.WriteLine("    slot " + module.SlotIdentifier + ": " + module.Name + " (" + module.ModuleIdentifier + ")");
        }

        [Verb("cfg-hw-read")]
        private static int ConfigurationHardwareRead(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                IPCMConfigurationDispatcher_v3 dispatcher = CreateConfigurationDispatcher(ied);
                IHousing housing = dispatcher.ReadHWModuleConfigurationFromIED(ied);
                Console.WriteLine("hardware read from the relay:");
                PrintHousing(housing);
                IHousing housingV3 = null;
                IDisplay displayV3 = null;
                Console.WriteLine("hardware and display read from the relay: " + dispatcher.ReadHWModuleConfigurationFromIED(ied, ref housingV3, ref displayV3));
                PrintHousing(housingV3);
                Console.WriteLine("  display " + (displayV3 == null ? "-" : displayV3.Name + " (" + displayV3.Description + ")"));
                return housing != null ? 0 : 1;
            });
        }

        [Verb("cfg-capabilities")]
        private static int ConfigurationCapabilities(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                IPCMConfigurationDispatcher_v3 dispatcher = CreateConfigurationDispatcher(ied);
                Console.WriteLine("connection status: " + dispatcher.GetConnectionStatus(ied));
                Console.WriteLine("health status: " + dispatcher.GetIEDHealthStatus(ied));
                Console.WriteLine("hardware configuration retain supported: " + dispatcher.IsHardwareConfigurationRetainSupported(ied));
                Console.WriteLine("display change supported: " + dispatcher.GetDisplayChangeSupported(ied));
                Console.WriteLine("hardware write possible: " + dispatcher.ActivateHWModuleConfigurationInIED(ied, model.Housing));
                Console.WriteLine("configuration changed on the relay: " + dispatcher.HasIEDConfigurationChanged(ied, model));
                return 0;
            });
        }
    
        /// <summary>Prints an application: its tasks with POUs and blocks, the blocks' signal connections, and worksheets.</summary>
        private static void PrintApplication(IApplication application)
        {
            Console.WriteLine("  application " + application.Name);
            foreach (ITask task in application.Tasks)
            {
                Console.WriteLine("    task " + task.Name + " (" + task.CycleTimeMs + " ms)");
                foreach (IProgramOrganizationalUnit pou in task.POUs)
                {
                    Console.WriteLine("      POU " + pou.Name);
                    foreach (IFunctionBlock block in pou.FunctionBlocks)
                    {
                        Console.WriteLine("        block " + block.Name + " instance " + block.InstanceNumber + ", execution order " + block.ExecutionOrder + ", visibility " + block.Visibility);
                        foreach (ISignal signal in block.GetSignals(Direction.Output))
                            foreach (IConnectableObject target in signal.GetTargetObjects())
                                Console.WriteLine("          " + signal.Name + " -> " + Describe(target));
                    }
                }
            }
            foreach (IWorksheet worksheet in application.Worksheets)
                Console.WriteLine("    worksheet " + worksheet.Name + (worksheet.IsDefault ? " (default)" : string.Empty) + ": " + string.Join(", ", worksheet.FunctionBlocks.Select(b => b.Name)));
        }

        private static string Describe(IConnectableObject target)
        {
            ISignal signal = target as ISignal;
            if (signal != null) return signal.FBlock.Name + "." + signal.Name;
            IChannel channel = target as IChannel;
            if (channel != null) return channel.HWModule.Name + "." + channel.Name;
            return target.ToString();
        }

        [Verb("cfg-app-read")]
        private static int ConfigurationApplicationRead(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                IPCMConfigurationDispatcher_v3 dispatcher = CreateConfigurationDispatcher(ied);
                IApplication application = model.CreateApplication(Arg(args, "Application", "Main"));
                bool read = dispatcher.ReadApplicationFromIED(ied, application);
                Console.WriteLine("application read from the relay: " + read);
                PrintApplication(application);
                Console.WriteLine("  IED last modification " + model.LastModification.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                return read ? 0 : 1;
            });
        }
    
        /// <summary>
        /// Finalize: after the IED's options changed, the dispatcher recomputes the IED's filters from the
        /// fitted hardware and display and has the CDS reload the type data.
        /// </summary>
        [Verb("cfg-finalize")]
        private static int ConfigurationFinalize(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                IPCMConfigurationDispatcher_v3 dispatcher = CreateConfigurationDispatcher(ied);
                if (Arg(args, "ReadHardware", "0") == "1")
                {
                    Console.WriteLine("hardware read into the project: " + dispatcher.ReadHWModuleConfigurationFromIED(ied, model));
                    PrintHousing(model.Housing);
                }
                bool finalized = dispatcher.FinalizeConfigurationUpdate(ied);
                Console.WriteLine("configuration update finalized: " + finalized);
                foreach (string name in new[] { "FilterInfo", "FilterInfoWithFlagNames" })
                {
                    IDictionary filters = ied.Dso.GetPropertyValue(name) as IDictionary;
                    Console.WriteLine("  " + name + ":");
                    if (filters != null)
                        foreach (DictionaryEntry entry in filters)
                            Console.WriteLine("    " + entry.Key + " = " + string.Join(",", ((IEnumerable)entry.Value).Cast<object>()));
                }
                return finalized ? 0 : 1;
            });
        }
    
        // ------------------------------------------------------------------ SCL type data and SCL parameters

        public const string SCLTypeData = "DRAVEVIO.PCM.CP.SCLDS.Classes.CPSCLTypeData, DRAVEVIO.PCM.CP.SCLDS";

        /// <summary>
        /// Type data: what the host's SCL data server asks the package for an IED: the IED's services
        /// (mini ICD), the mini ICD of the edition, and for the project's function block Block=... its LN
        /// definitions, data set definitions and the SCL of its LN types.
        /// </summary>
        [Verb("scl-typedata")]
        private static int SCLTypeDataVerb(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                ICDSTypeSystem types = ((ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer")).GetCDSTypeSystem(ied);
                ITask task = model.CreateApplication("Main").CreateTask("5");
                task.CycleTimeMs = 5;
                IFunctionBlock block = task.CreatePOU("Default").CreateFunctionBlock(types.LookupFBTypeDescriptor(Arg(args, "Block", "OCB")));
                block.InstanceNumber = 1;
                ISCLTypeData_v9 typeData = CreateDispatcher<ISCLTypeData_v9>(SCLTypeData);
                FileInfo services = ((ISCLTypeData)typeData).GetIEDServicesSCL(ied);
                Console.WriteLine("IED services SCL: " + (services == null ? "-" : services.FullName));
                FileInfo miniIcd = typeData.GetMiniICDFile(ied, DRAVEVIO.PCM.SCLHandlerCommon.SCLVersion.IEC61850);
                Console.WriteLine("mini ICD: " + (miniIcd == null ? "-" : miniIcd.FullName));
                if (miniIcd != null) PrintSCLFile(miniIcd);
                List<IAccessPointDefinition> definitions = ((ISCLTypeData)typeData).GetLNDefinitions(ied, block);
                Console.WriteLine("LN definitions of " + block.Name + block.InstanceNumber + ":");
                foreach (IAccessPointDefinition ap in definitions)
                {
                    Console.WriteLine("  access point " + ap.Name);
                    IAccessPointServerDefinition server = ap as IAccessPointServerDefinition;
                    if (server == null || server.LogicalDevices == null) continue;
                    foreach (ILDeviceDefinition ld in server.LogicalDevices)
                    {
                        Console.WriteLine("    LD " + ld.Inst + " (LN0 type " + ld.LN0Type + ")");
                        foreach (ILNDefinition ln in ld.LogicalNodes ?? new List<ILNDefinition>())
                        {
                            Console.WriteLine("      LN " + ln.Prefix + " type " + ln.TypeID + " instance " + ln.Instance);
                            FileInfo lnType = ((ISCLTypeData)typeData).GetLNTypeSCL(ied, ln.TypeID);
                            Console.WriteLine("        type SCL " + (lnType == null ? "-" : lnType.Name));
                        }
                    }
                }
                foreach (IAccessPointDefinition ap in ((ISCLTypeData_v2)typeData).GetDataSetLNDefinitions(ied, block))
                    foreach (ILDeviceDefinition ld in ((IAccessPointServerDefinition)ap).LogicalDevices)
                        foreach (ILNDefinition ln in ld.LogicalNodes)
                            foreach (IDataSetDefinition dataSet in ln.DataSets ?? new List<IDataSetDefinition>())
                                Console.WriteLine("  data set " + ld.Inst + "/" + dataSet.Name + ": " + string.Join(", ", dataSet.FCDAEntries.Select(f => f.DOName + "." + f.DAName + " [" + f.FC + "]")));
                return 0;
            });
        }

        /// <summary>
        /// P-elements: the IED's addresses the SCL data server supervises, and a new IP address
        /// IP-ELEMENT=... the data server hands back, which the package writes into the IED's parameter
        /// (Parameter=... its native name in the parameter data server).
        /// </summary>
        [Verb("scl-pelements")]
        private static int SCLPElements(string[] args)
        {
            return RunJob(args, () =>
            {
                NavigatorObject ied = CreateConfigurationIed(args);
                string[] parts = "DRAVEVIO.PCM.CP.SCLDS.Classes.CPSCLParametersData, DRAVEVIO.PCM.CP.SCLDS".Split(',');
                string location = Path.GetDirectoryName(typeof(Program).Assembly.Location);
                Type type = System.Reflection.Assembly.LoadFrom(Path.Combine(location, parts[1].Trim() + ".dll")).GetType(parts[0].Trim(), true);
                DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLParameters parameters =
                    (DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLParameters)Activator.CreateInstance(type, ied);
                foreach (KeyValuePair<string, List<string>> entry in parameters.GetSupervisedSCLPElementsByIED())
                    Console.WriteLine("supervised by " + entry.Key + ": " + string.Join(", ", entry.Value));
                string ip = Arg(args, "IP-ELEMENT", "192.0.2.10");
                parameters.HandleSCLPElementValue(ied.Dso.GetPropertyValue("SCLTechnicalKey").ToString(), "W1", "S1", "IP", ip);
                ParameterDataServer pads = (ParameterDataServer)ied.Kernel.GetServiceTool("ParameterDataServer");
                Console.WriteLine("IP element " + ip + " handed to the package");
                string nativeName = Arg(args, "Parameter", "Comm.LAN.1.PARAM.1.Value*Parameter*LANIP*");
                Console.WriteLine("  parameter " + nativeName + " = " + pads.GetParameter(ied, nativeName).GetValue());
                return 0;
            });
        }
    
        /// <summary>
        /// Application write: the project's application (here: the relay's application read back into the
        /// project, last changed at Modified=...) is written to the relay; the relay refuses when its own
        /// configuration changed since.
        /// </summary>
        [Verb("cfg-app-write")]
        private static int ConfigurationApplicationWrite(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                IApplication application = model.CreateApplication(Arg(args, "Application", "Main"));
                Console.WriteLine("application read from the relay: " + CreateConfigurationDispatcher(ied).ReadApplicationFromIED(ied, application));
                model.LastModification = DateTime.Parse(Arg(args, "Modified", model.LastModification.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                PrintApplication(application);
                bool written = CreateConfigurationDispatcher(ied).WriteApplicationToIED(ied, application, model);
                Console.WriteLine("application written to the relay: " + written);
                Console.WriteLine("  IED last modification " + model.LastModification.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                return written ? 0 : 1;
            });
        }
    
        private static void PrintDisplay(IDisplay display)
        {
            Console.WriteLine("  display " + display.Name + ", symbol library " + display.SymbolLibrary);
            foreach (IDisplayPage page in display.Pages)
            {
                Console.WriteLine("    page " + page.PageId + " \"" + page.PageCaption.Text + "\"");
                foreach (IDisplayContainer container in page.Containers)
                {
                    Console.WriteLine("      container " + container.ContainerId + " \"" + container.Caption.Text + "\" at " + container.XPos + "," + container.YPos + " " + container.Width + "x" + container.Height);
                    foreach (IDisplayNode node in container.Nodes)
                    {
                        Console.WriteLine("        symbol " + node.NodeId + " \"" + node.Caption.Text + "\" at " + node.XPos + "," + node.YPos
                            + (node.UnitCaption.Text.Length > 0 ? ", value " + node.FormatCaption.Text + " " + node.UnitCaption.Text + " x" + node.ScaleFactor : string.Empty)
                            + (node.IsConnected() ? ", shows " + string.Join(", ", node.GetTargetObjects().Select(Describe)) : string.Empty));
                        foreach (IDisplayNodeLink link in node.Links)
                            Console.WriteLine("          line to symbol " + link.Destination.NodeId + " (" + link.SourceX + "," + link.SourceY + " -> " + link.DestinationX + "," + link.DestinationY + ")");
                    }
                }
            }
        }

        /// <summary>Display read: the relay's local HMI display is read into the IED's display in the project.</summary>
        [Verb("cfg-display-read")]
        private static int ConfigurationDisplayRead(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                IPCMConfigurationDispatcher_v3 dispatcher = CreateConfigurationDispatcher(ied);
                dispatcher.ReadApplicationFromIED(ied, model.CreateApplication("Main"));
                IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied);
                IDisplay display = ((IEDObject)model).CreateLHMIDisplay("LHMI", typeData.DisplayTypes.Values.OfType<IDisplayType>().First());
                bool read = dispatcher.ReadDisplayConfigurationFromIED(ied, display, model);
                Console.WriteLine("display read from the relay: " + read);
                PrintDisplay(model.LHMIDisplay);
                return read ? 0 : 1;
            });
        }
    
        /// <summary>
        /// Display write: the display read from the relay gets the container caption Caption=... and is
        /// written back (refused when the relay's configuration changed after Modified=...), then read again.
        /// </summary>
        [Verb("cfg-display-write")]
        private static int ConfigurationDisplayWrite(string[] args)
        {
            return RunJob(args, () =>
            {
                IIED model;
                NavigatorObject ied = CreateConfiguredIed(args, out model);
                DateTime modified = model.LastModification;
                IPCMConfigurationDispatcher_v3 dispatcher = CreateConfigurationDispatcher(ied);
                dispatcher.ReadApplicationFromIED(ied, model.CreateApplication("Main"));
                model.LastModification = modified;
                IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied);
                IDisplay display = ((IEDObject)model).CreateLHMIDisplay("LHMI", typeData.DisplayTypes.Values.OfType<IDisplayType>().First());
                dispatcher.ReadDisplayConfigurationFromIED(ied, display, model);
                model.LastModification = modified;
                foreach (IDisplayPage page in display.Pages)
                    foreach (IDisplayContainer container in page.Containers)
                        container.Caption.Text = Arg(args, "Caption", "Feeder 1");
                bool written = CreateConfigurationDispatcher(ied).WriteDisplayConfigurationToIED(ied, display, model);
                Console.WriteLine("display written to the relay: " + written);
                IDisplay back = ((IEDObject)model).CreateLHMIDisplay("LHMI", display.GetTypeDescriptor());
                CreateConfigurationDispatcher(ied).ReadDisplayConfigurationFromIED(ied, back, model);
                Console.WriteLine("read back:");
                PrintDisplay(back);
                return written ? 0 : 1;
            });
        }
    }
}
