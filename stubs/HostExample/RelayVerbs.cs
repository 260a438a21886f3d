// Stand-in for the host engineering tool's part in the relay jobs J7-J10, J13, J14, J16 and J21: it makes an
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

        /// <summary>J14: is the relay reachable (017 ConnectionStatus, a ping to the IED's IP).</summary>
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
        /// J10: reboot the relay (What=reboot, SPA 10V43) or restart its applications (What=restart, 10V42)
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
        /// J16: life-cycle traceability: write the site information of the relay (Customer=, Street=, House=,
        /// Zip=, City=, Country=), then ask what the dispatcher offers to read.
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
                Country = Arg(args, "Country", "Nowhere"),
            };
            bool written = lct.WriteLCTSiteInfo(ied, site);
            Console.WriteLine("WriteLCTSiteInfo: " + written);
            DRAVEVIO.PCM.Tools.LCT.ISiteInformation readSite;
            Console.WriteLine("ReadLCTSiteInfo: " + lct.ReadLCTSiteInfo(ied, out readSite) + ", site " + (readSite == null ? "(none)" : readSite.CustomerName));
            bool changed;
            Console.WriteLine("IsLCTSiteInfoChanged: " + lct.IsLCTSiteInfoChanged(ied, out changed) + ", changed " + changed);
            string path;
            Console.WriteLine("GetChangeFlag61850NamespaceLNPath: " + lct.GetChangeFlag61850NamespaceLNPath(out path) + " '" + path + "'");
            return written ? 0 : 1;
        }

        /// <summary>
        /// J7: the common read/write transaction of the whole IED (005 ProxyDispatcher): Mode=read (default)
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
        /// J13: the configuration identifier (016 ConfigurationIdentifierForm, the verb handler the host calls):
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
    }
}
