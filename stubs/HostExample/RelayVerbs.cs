// Stand-in for the host engineering tool's part in the relay jobs: it makes an
// IED object of the package's object type (properties from the command line, e.g. IP=127.0.0.1), registers
// the host's service tools (configuration data server, SCL data server), reaches each job's entry class by
// its class name as the host does (by reflection, internal ones too), runs it and prints what came back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;

namespace HostExample
{
    public static partial class Program
    {
        /// <summary>The kernel with the host's service tools the relay jobs use (those of the type-data jobs, the CDS, the SCL data server).</summary>
        public static Kernel CreateRelayKernel()
        {
            Kernel kernel = CreateTypeDataKernel();
            kernel.ServiceTools["ConfigurationDataServer"] = new ConfigurationDataServer();
            kernel.ServiceTools["SCLDataServer"] = new SCLDataServer();
            return kernel;
        }

        /// <summary>
        /// Makes the IED object and hands it to its object type as the host does when an IED is opened:
        /// InitializeGlobalNSO, then LoadCPServices (authority service: none; change-semantics service: on).
        /// </summary>
        public static NavigatorObject CreateRelayIed(string[] args, Kernel kernel)
        {
            NavigatorObject ied = CreateIed(args, kernel);
            foreach (string filter in new[] { "FilterInfo", "FilterInfoWithFlagNames" })
                if (ied.Dso.GetPropertyValue(filter) == null) ied.Dso.SetPropertyValue(filter, string.Empty);
            if (ied.Dso.GetPropertyValue("Name") == null) ied.Dso.SetPropertyValue("Name", ied.Dso.GetPropertyValue("IEDNameForConnPack"));
            Invoke(ied.PCMObjectType, "InitializeGlobalNSO", ied);
            Invoke(ied.PCMObjectType, "LoadCPServices", new object[] { new bool[] { false, true } });
            return ied;
        }

        /// <summary>Creates a package class by its full name from the package's assemblies (public or internal).</summary>
        public static object CreateRelayObject(string assemblyFile, string typeName, params object[] ctorArgs)
        {
            string location = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(location, assemblyFile));
            Type type = assembly.GetType(typeName, true);
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, ctorArgs, null);
        }

        /// <summary>Calls a public method of the object (also one it implements for an interface) by name.</summary>
        public static object Invoke(object target, string method, params object[] arguments)
        {
            MethodInfo found = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == arguments.Length);
            if (found == null) throw new MissingMethodException(target.GetType().FullName, method);
            try
            {
                return found.Invoke(target, arguments);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static object GetProperty(object target, string property)
        {
            return target.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target, null);
        }

        private static string Arg(string[] args, string name, string fallback)
        {
            string prefix = name + "=";
            string found = args.Skip(1).FirstOrDefault(a => a.StartsWith(prefix, StringComparison.Ordinal));
            return found == null ? fallback : found.Substring(prefix.Length);
        }

        private static void PrintDso(IPCMNavigatorStructureObject ied, params string[] names)
        {
            foreach (string name in names)
                Console.WriteLine("  " + name + " = " + (ied.Dso.HasProperty(name) ? Convert.ToString(ied.Dso.GetPropertyValue(name)) : "(none)"));
        }

        /// <summary>Is the relay reachable (IEDConnection ConnectionStatus, a ping to the IED's IP).</summary>
        [Verb("connstatus")]
        private static int ConnStatus(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateRelayIed(args, kernel);
            object status = CreateRelayObject("DRAVEVIO.PCM.CP.IEDConnection.dll", "DRAVEVIO.PCM.CP.IEDConnection.Dispatchers.ConnectionStatus");
            bool online = (bool)Invoke(status, "GetConnectionStatus", (object)ied);
            Console.WriteLine("connection status of " + ied.Caption + " at " + ied.Dso.GetPropertyValue("IP") + ": " + (online ? "online" : "offline"));
            Console.WriteLine("health status: " + Invoke(status, "GetIEDHealthStatus", (object)ied));
            return online ? 0 : 3;
        }

        /// <summary>The package's helper object of the IED (the object type's data-object list, keyed root$ied).</summary>
        private static object GetDataHelper(NavigatorObject ied)
        {
            Hashtable list = (Hashtable)Invoke(ied.PCMObjectType, "GetDataObjectList");
            return list[ied.Kernel.ProjectDataServer.GetRoot().GuidValue + "$" + ied.Dso.GuidValue];
        }

        /// <summary>
        /// Reboot the relay (What=reboot, SPA 10V43) or restart its applications (What=restart, 10V42)
        /// through the change-semantics service the object type loaded for the IED.
        /// </summary>
        [Verb("restart")]
        private static int Restart(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateRelayIed(args, kernel);
            object service = GetProperty(GetDataHelper(ied), "ChangeSemanticsService");
            Type semanticEnum = service.GetType().GetMethod("DoChangeSemantic").GetParameters()[1].ParameterType;
            string what = Arg(args, "What", "reboot");
            object semantic = Enum.Parse(semanticEnum, what == "restart" ? "RestartAllApplication" : "RebootIED");
            bool done = (bool)Invoke(service, "DoChangeSemantic", ied, semantic, new string[0]);
            Console.WriteLine(semantic + " of " + ied.Caption + ": " + (done ? "done" : "failed"));
            return done ? 0 : 1;
        }

        /// <summary>
        /// Life-cycle traceability: write the site information of the relay (Customer=, Street=, House=,
        /// Zip=, City=, State=, Country=), read it back with the IED's identity, then ask what else the dispatcher offers.
        /// </summary>
        [Verb("siteinfo")]
        private static int SiteInfo(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateRelayIed(args, kernel);
            DRAVEVIO.PCM.Tools.LCT.ILCTDispatcher lct = (DRAVEVIO.PCM.Tools.LCT.ILCTDispatcher)CreateRelayObject("DRAVEVIO.PCM.CP.LCT.dll", "DRAVEVIO.PCM.CP.LCT.LCTDispatcher");
            DRAVEVIO.PCM.Tools.LCT.SiteInformation site = new DRAVEVIO.PCM.Tools.LCT.SiteInformation
            {
                CustomerName = Arg(args, "Customer", "Grid Operator"),
                Street = Arg(args, "Street", "Main Street"),
                HouseNumber = Arg(args, "House", "1"),
                ZipCode = Arg(args, "Zip", "12345"),
                City = Arg(args, "City", "Springfield"),
                State = Arg(args, "State", "Central"),
                Country = Arg(args, "Country", "Nowhere"),
            };
            bool written = lct.WriteLCTSiteInfo(ied, site);
            Console.WriteLine("WriteLCTSiteInfo: " + written);
            DRAVEVIO.PCM.Tools.LCT.ISiteInformation readSite;
            Console.WriteLine("ReadLCTSiteInfo: " + lct.ReadLCTSiteInfo(ied, out readSite) + ", site " + (readSite == null ? "(none)" : string.Join(", ",
                readSite.CustomerName, readSite.Street, readSite.HouseNumber, readSite.ZipCode, readSite.City, readSite.State, readSite.Country)));
            DRAVEVIO.PCM.Tools.LCT.IIEDInformation iedInfo;
            Console.WriteLine("ReadLCTIEDInfo: " + lct.ReadLCTIEDInfo(ied, out iedInfo) + ", IED " + (iedInfo == null ? "(none)" : string.Join(", ",
                iedInfo.IEDType, iedInfo.HWRevision, iedInfo.SWVersion, iedInfo.SWRevision, iedInfo.SWBuildDate, iedInfo.SerialNumber, iedInfo.ProductionDate, iedInfo.OrderNumber)));
            bool changed;
            Console.WriteLine("IsLCTSiteInfoChanged: " + lct.IsLCTSiteInfoChanged(ied, out changed) + ", changed " + changed);
            string path;
            Console.WriteLine("GetChangeFlag61850NamespaceLNPath: " + lct.GetChangeFlag61850NamespaceLNPath(out path) + " '" + path + "'");
            return written ? 0 : 1;
        }

        /// <summary>
        /// The host's part in the graphical protection-setting tool (GPST): it fills a distance-protection
        /// setting holder with the number of setting groups (Groups=) and one raw setting name (Name=, none for an
        /// empty list), and reads the names per setting group that the package expands from it.
        /// </summary>
        [Verb("gpst")]
        private static int GraphicalProtectionSettings(string[] args)
        {
            DRAVEVIO.PCM.PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_650 data = (DRAVEVIO.PCM.PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_650)
                CreateRelayObject("DRAVEVIO.PCM.CP.GPST.dll", "DRAVEVIO.PCM.CP.GPST.Classes.DistanceProtectionSettingData_650");
            ((DRAVEVIO.PCM.PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData)data).NumberOfSettingsGroups = int.Parse(Arg(args, "Groups", "4"));
            string name = Arg(args, "Name", null);
            data.ZMOPDIS_LineAngValue = name == null ? new List<string>() : new List<string> { name };
            List<string> names = data.ZMOPDIS_LineAng;
            Console.WriteLine("ZMOPDIS_LineAng: " + (names == null ? "null (no raw name)" : names.Count + " name(s)"));
            foreach (string expanded in names ?? new List<string>())
                Console.WriteLine("  " + expanded);
            return 0;
        }

        /// <summary>
        /// The common read/write transaction of the whole IED (CommonRW.Dispatcher ProxyDispatcher): Mode=read (default)
        /// or write begins it and commits, Mode=cancel begins a read and cancels it.
        /// </summary>
        [Verb("rwtransaction")]
        private static int RwTransaction(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateRelayIed(args, kernel);
            DRAVEVIO.PCM.PCMInterfaces.Tools.CRW.ITransactionDispatcher crw = (DRAVEVIO.PCM.PCMInterfaces.Tools.CRW.ITransactionDispatcher)
                CreateRelayObject("DRAVEVIO.PCM.CP.CommonRW.Dispatcher.dll", "DRAVEVIO.PCM.CP.CommonRW.Dispatcher.ProxyDispatcher");
            string mode = Arg(args, "Mode", "read");
            crw.JobReady(ied);
            DRAVEVIO.PCM.PCMInterfaces.Tools.CRW.ConfigurationDataType[] parts = mode == "write" ? crw.BeginWriteTransaction(ied) : crw.BeginReadTransaction(ied);
            Console.WriteLine((mode == "write" ? "BeginWriteTransaction" : "BeginReadTransaction") + ": " + (parts == null ? "refused (null)" : string.Join(", ", parts)));
            PrintDso(ied, "IsCommonRWEnabled", "IsCancelOperation");
            if (parts == null) return 1;
            bool ended = mode == "cancel" ? crw.CancelTransaction(ied) : crw.Commit(ied);
            Console.WriteLine((mode == "cancel" ? "CancelTransaction" : "Commit") + ": " + ended);
            PrintDso(ied, "IsCommonRWEnabled", "IsCancelOperation", "TemplateIdentifier", "IEDInteractionTimeStamp");
            return ended ? 0 : 1;
        }

        /// <summary>
        /// The configuration identifier (IEDConfigurationIdentifier ConfigurationIdentifierForm, the verb handler the host calls):
        /// reads the relay's identifier and shows it beside the project's; Id=new writes a generated one,
        /// Id=&lt;text&gt; writes that text, no Id only looks.
        /// </summary>
        [Verb("configid")]
        private static int ConfigId(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateRelayIed(args, kernel);
            string id = Arg(args, "Id", null);
            object entry = CreateRelayObject("DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.dll", "DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes.ConfigurationIdentifierForm", ied);
            using (FormDriver driver = new FormDriver())
            {
                driver.On("TemplateIdentifier", form =>
                {
                    if (id == null)
                    {
                        FormDriver.Click(FormDriver.Get<System.Windows.Forms.Button>(form, "btnCancel"));
                        return;
                    }
                    FormDriver.Click(FormDriver.Get<System.Windows.Forms.Button>(form, "btnNew"));
                    if (id == "new") FormDriver.Click(FormDriver.Get<System.Windows.Forms.Button>(form, "btnGenerate"));
                    else FormDriver.Get<System.Windows.Forms.TextBox>(form, "txtIdentifier").Text = id;
                    Console.WriteLine("  new identifier: " + FormDriver.Get<System.Windows.Forms.TextBox>(form, "txtIdentifier").Text);
                    FormDriver.Click(FormDriver.Get<System.Windows.Forms.Button>(form, "btnSave"));
                });
                Invoke(entry, "ShowConfigurationIdentifierForm", null, new PCMVerbEventArgs(ied));
            }
            PrintDso(ied, "TemplateIdentifier");
            return 0;
        }

        /// <summary>
        /// The technical key (TechnicalKey IEDTechnicalKeySetter, the verb handler the host calls): reads the relay's
        /// key, then Use=ied puts it into the project, Use=project writes the project's key (SCLTechnicalKey) to
        /// the relay, Use=user with Key=... sets that key in both; no Use cancels the dialog.
        /// </summary>
        [Verb("techkey")]
        private static int TechKey(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateRelayIed(args, kernel);
            string use = Arg(args, "Use", null);
            object entry = CreateRelayObject("DRAVEVIO.PCM.CP.TechnicalKey.dll", "DRAVEVIO.PCM.CP.TechnicalKey.Classes.IEDTechnicalKeySetter", ied);
            using (FormDriver driver = new FormDriver())
            {
                driver.On("TechKeySetter", form =>
                {
                    string radio = use == "ied" ? "_currentNameRadio" : use == "project" ? "_pcmNameRadio" : use == "user" ? "_uDefinedRadio" : null;
                    if (radio == null)
                    {
                        FormDriver.Click(FormDriver.Get<System.Windows.Forms.Button>(form, "_cancelButton"));
                        return;
                    }
                    FormDriver.Get<System.Windows.Forms.RadioButton>(form, radio).Checked = true;
                    if (use == "user") FormDriver.Get<System.Windows.Forms.TextBox>(form, "_udefinedtxt").Text = Arg(args, "Key", string.Empty);
                    Console.WriteLine("  chosen: " + radio + (use == "user" ? " " + Arg(args, "Key", string.Empty) : ""));
                    FormDriver.Click(FormDriver.Get<System.Windows.Forms.Button>(form, "_okButton"));
                });
                Invoke(entry, "ShowTechnicalKeyForm", null, new PCMVerbEventArgs(ied));
            }
            PrintDso(ied, "SCLTechnicalKey");
            return 0;
        }

        /// <summary>
        /// The IED's configuration in the project as the configuration tools left it, built from its type data:
        /// application "Application", one task per cycle time with POU "Default" holding one instance per
        /// instance number of each creation rule (fixed instances only when asked for), the hardware modules of
        /// the relay's hardware function blocks in their slots, and the time of the last change.
        /// </summary>
        public static void BuildRelayConfiguration(IPCMNavigatorStructureObject ied, bool withFixedInstances, DateTime lastModification)
        {
            LoadTypeData(ied);
            ConfigurationDataServer cds = (ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer");
            IIED model = cds.GetRootIEDObject(ied);
            ICDSTypeSystem types = cds.GetCDSTypeSystem(ied);
            IApplication application = model.CreateApplication("Application");
            foreach (object type in types.TypeData.FunctionBlockTypes.Values)
            {
                IFunctionBlockType fbType = (IFunctionBlockType)type;
                foreach (IFBCreationRule rule in fbType.GetCreationRules())
                {
                    ITask task = application.Tasks.FirstOrDefault(t => t.CycleTimeMs.Equals(rule.CycleTimeMs));
                    if (task == null)
                    {
                        task = application.CreateTask(rule.CycleTimeMs.ToString());
                        task.CycleTimeMs = rule.CycleTimeMs;
                        task.CreatePOU("Default");
                    }
                    foreach (PIDFnInstance instance in rule.GetPIDInstanceList())
                    {
                        if (instance.FixedInstance && !withFixedInstances) continue;
                        IFunctionBlock block = task.POUs[0].CreateFunctionBlock(fbType);
                        block.InstanceNumber = instance.InstanceNumber;
                        block.ExecutionOrder = instance.ExecutionOrder;
                    }
                }
            }
            foreach (object type in types.TypeData.HardwareModuleTypes.Values)
            {
                IHardwareModuleType hwType = (IHardwareModuleType)type;
                IFunctionBlockType function = types.LookupFBTypeDescriptor(hwType.Name);
                if (function == null) continue;
                foreach (IFBCreationRule rule in function.GetCreationRules())
                    foreach (PIDFnInstance instance in rule.GetPIDInstanceList())
                        ((HousingObject)model.Housing).AddHardwareModule(hwType, instance.InstanceNumber);
            }
            model.LastModification = lastModification;
        }

        private static NavigatorObject CreateConfiguredRelayIed(string[] args, Kernel kernel)
        {
            NavigatorObject ied = CreateRelayIed(args, kernel);
            BuildRelayConfiguration(ied, Arg(args, "Fixed", "false") == "true",
                DateTime.Parse(Arg(args, "Modified", "2026-12-01 08:00:00"), System.Globalization.CultureInfo.InvariantCulture));
            return ied;
        }

        /// <summary>
        /// The project's SCL file of the IED as the previous package version made it (IED named by the technical
        /// key, older services and settings), loaded into the SCL data server.
        /// </summary>
        public static void LoadRelaySCL(IPCMNavigatorStructureObject ied)
        {
            string key = Convert.ToString(ied.Dso.GetPropertyValue("SCLTechnicalKey"));
            string path = Path.Combine(Path.GetTempPath(), "project-" + ied.Dso.GuidValue + ".scd");
            File.WriteAllText(path,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\">\n" +
                "  <IED name=\"" + key + "\" type=\"FDR\" manufacturer=\"DRAVEVIO\" configVersion=\"1.1\">\n" +
                "    <Services><DynAssociation /></Services>\n" +
                "    <AccessPoint name=\"AP1\"><Server><Authentication none=\"false\" /><LDevice inst=\"LD0\">" +
                "<LN0 lnClass=\"LLN0\" inst=\"\" lnType=\"LLN0_T\"><SettingControl numOfSGs=\"1\" actSG=\"1\" /></LN0></LDevice></Server></AccessPoint>\n" +
                "  </IED>\n</SCL>\n");
            ((SCLDataServer)ied.Kernel.GetServiceTool("SCLDataServer")).Load(ied, path);
        }

        /// <summary>
        /// IED configuration migration after a package upgrade (ConfMigration.Dispatchers ProxyDispatcher): the IED's current and
        /// supported versions, the configuration update (SCL round trip through the SCL data server, fixed
        /// instances, IED properties, store), and To=&lt;version&gt; sets the IED's version.
        /// </summary>
        [Verb("migrate")]
        private static int Migrate(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateConfiguredRelayIed(args, kernel);
            LoadRelaySCL(ied);
            DRAVEVIO.PCM.Tools.ICMInterfaces.IIEDConfigurationMigration_V2 icm = (DRAVEVIO.PCM.Tools.ICMInterfaces.IIEDConfigurationMigration_V2)
                CreateRelayObject("DRAVEVIO.PCM.CP.ConfMigration.Dispatchers.dll", "DRAVEVIO.PCM.CP.ConfMigration.Dispatchers.ProxyDispatcher");
            Console.WriteLine("GetCurrentIEDVersion: " + icm.GetCurrentIEDVersion(ied));
            Console.WriteLine("GetSupportedIEDVersions: " + string.Join(", ", icm.GetSupportedIEDVersions(ied)));
            bool updated = icm.CompleteConfigurationUpdate(ied);
            Console.WriteLine("CompleteConfigurationUpdate: " + updated);
            ConfigurationDataServer cds = (ConfigurationDataServer)kernel.GetServiceTool("ConfigurationDataServer");
            Console.WriteLine("  stored by: " + string.Join(", ", cds.GetModel(ied).StoredBy));
            foreach (IFunctionBlock block in cds.GetRootIEDObject(ied).GetFunctions(cds.GetRootIEDObject(ied).Applications[0]))
                Console.WriteLine("  function " + block.Name + "-" + block.InstanceNumber + " in task " + block.POU.Task.CycleTimeMs + " ms");
            PrintDso(ied, "IsICMPerformed", "Description", "Family", "IEDSeries");
            string export = Path.Combine(Path.GetTempPath(), "migrated-" + ied.Dso.GuidValue + ".scd");
            ((SCLDataServer)kernel.GetServiceTool("SCLDataServer")).ExportSCL(ied, export, null);
            System.Xml.XmlDocument scl = new System.Xml.XmlDocument();
            scl.Load(export);
            System.Xml.XmlElement sclIed = (System.Xml.XmlElement)scl.GetElementsByTagName("IED")[0];
            Console.WriteLine("  SCL IED " + sclIed.GetAttribute("name") + ": configVersion " + sclIed.GetAttribute("configVersion")
                + ", services " + sclIed.GetElementsByTagName("Services")[0].InnerXml.Length + " chars, numOfSGs "
                + ((System.Xml.XmlElement)sclIed.GetElementsByTagName("SettingControl")[0]).GetAttribute("numOfSGs"));
            string to = Arg(args, "To", null);
            if (to != null)
            {
                bool set = icm.SetCurrentIEDVersion(ied, to);
                Console.WriteLine("SetCurrentIEDVersion(" + to + "): " + set);
                PrintDso(ied, "TerminalVersion", "IEDRevision");
                if (!set) return 1;
            }
            return updated ? 0 : 1;
        }

        /// <summary>The CMT tool's DNP3 point object type (binary or analog input) with the point-list properties.</summary>
        public static DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTProtocolObjectType CreateDnpPointType()
        {
            DRAVEVIO.PCM.PropertyDescriptors.EnumeratedValueList objects = new DRAVEVIO.PCM.PropertyDescriptors.EnumeratedValueList
            {
                new DRAVEVIO.PCM.PropertyDescriptors.EnumeratedValue(1, "Binary input"),
                new DRAVEVIO.PCM.PropertyDescriptors.EnumeratedValue(30, "Analog input"),
            };
            List<DRAVEVIO.PCM.PropertyDescriptors.ObjectTypePropertyDescriptor> properties = new List<DRAVEVIO.PCM.PropertyDescriptors.ObjectTypePropertyDescriptor>
            {
                new DRAVEVIO.PCM.PropertyDescriptors.ObjectTypePropertyDescriptor("Object", typeof(int), 1, objects),
            };
            foreach (string name in new[] { "Index", "Class", "Equation", "DestRegSize", "Justification", "ByteSwap", "MinSourceVal", "MaxSourceVal", "MinDestVal", "MaxDestVal" })
                properties.Add(new DRAVEVIO.PCM.PropertyDescriptors.ObjectTypePropertyDescriptor(name, typeof(int), 0, null));
            return new DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTProtocolObjectType("DNP3 point", "DNP", properties.ToArray());
        }

        /// <summary>
        /// One CMT signal per output signal of the first instance of each function block, mapped to every master
        /// with point index 0, 1, ... and class 1 (as the user sets them up in the CMT tool).
        /// </summary>
        public static void MapOutputSignals(IPCMNavigatorStructureObject ied, DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTObjects objects, bool connect)
        {
            ConfigurationDataServer cds = (ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer");
            IIED model = cds.GetRootIEDObject(ied);
            DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTProtocolObjectType pointType = CreateDnpPointType();
            int index = 0;
            foreach (IFunctionBlock block in model.GetFunctions(model.Applications[0]).Where(b => b.InstanceNumber == 1))
            {
                foreach (ISignal signal in block.GetSignals(Direction.Output))
                {
                    DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTSignalObject cmtSignal = new DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTSignalObject(signal.ObjectId, block.Name + "-" + block.InstanceNumber + "." + signal.Name, string.Empty, objects);
                    cmtSignal.BaseSignal.PcmObjectTypeForThis = pointType;
                    foreach (DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTMasterObject master in objects.CMTMasterObjectCollection)
                    {
                        cmtSignal.SetInitialValues(master.Name, new Hashtable { { "Object", 1 }, { "Index", index }, { "Class", 1 } });
                        if (connect) cmtSignal.AddToMaster(master);
                    }
                    index++;
                }
            }
        }

        private static void PrintPointList(DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTObjects objects, DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.PropertyValueSource source)
        {
            foreach (DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTMasterObject master in objects.CMTMasterObjectCollection)
            {
                Console.WriteLine("  master " + master.Index + " " + master.Name + ": " + master.Signals.Length + " points");
                foreach (DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTSignalObject signal in master.Signals)
                    Console.WriteLine("    " + signal.Caption + " index " + signal.GetPropertyValue(master, "Index", source) + " class " + signal.GetPropertyValue(master, "Class", source)
                        + (signal.SignalStatus == DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.SignalStatus.AddedFromIED ? " (added from the IED)" : ""));
            }
        }

        /// <summary>
        /// The DNP3 point list (CMT.Dispatcher ProxyDispatcher): the initial masters, then the mapped output signals
        /// written to the relay and read back into a fresh set of CMT objects. Modified=... gives the project a
        /// different time of last change than the relay's (the time-stamp check refuses then).
        /// </summary>
        [Verb("dnp3")]
        private static int Dnp3(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            NavigatorObject ied = CreateConfiguredRelayIed(args, kernel);
            DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.ICMTDispatcher cmt = (DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.ICMTDispatcher)
                CreateRelayObject("DRAVEVIO.PCM.CP.CMT.Dispatcher.dll", "DRAVEVIO.PCM.CP.CMT.Dispatcher.ProxyDispatcher");
            cmt.DataTransmissionEvent += e => Console.WriteLine("  progress " + e.MainCompletion + "% " + e.Status);
            DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTObjects objects = cmt.GetInitialCMTObjects(ied);
            Console.WriteLine("GetInitialCMTObjects: " + string.Join(", ", objects.CMTMasterObjectCollection.Select(m => m.Index + " " + m.Name)));
            MapOutputSignals(ied, objects, true);
            cmt.WriteProtocolConfigurationToIed(ied, DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTProtocolEnum.DNP, objects);
            Console.WriteLine("WriteProtocolConfigurationToIed:");
            PrintPointList(objects, DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.PropertyValueSource.FromTool);
            DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTObjects read = cmt.GetInitialCMTObjects(ied);
            MapOutputSignals(ied, read, false);
            read = cmt.ReadProtocolConfigurationFromIed(ied, DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.CMTProtocolEnum.DNP, read);
            Console.WriteLine("ReadProtocolConfigurationFromIed:");
            PrintPointList(read, DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.PropertyValueSource.FromIED);
            return 0;
        }
    }
}
