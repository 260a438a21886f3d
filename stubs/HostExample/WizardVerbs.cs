// Stand-in for the host engineering tool's part in the wizard jobs, the configuration wizard of a new IED
// and the licence update tool: it makes a new IED object of the package's object type (properties from
// the command line, e.g. IP=127.0.0.1), registers the host's service tools (configuration data server, SCL
// data server, localizer, IED user management with the login given as User=/Password=) and its licence-
// validation tool, creates the wizard's main class by its name as the host does (the licence update tool's
// is internal), hands it the host's wizard dialog (SetWizardControl), lets it fill the pages
// (GetWizardPages), gives it the IED (SetTargetObject) and shows the dialog. Afterwards it prints how the
// dialog closed, the IED's properties the wizard writes and the IED model in the configuration data server.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;

namespace HostExample
{
    public static partial class Program
    {
        public const string WizardAssembly = "DRAVEVIO.PCM.CP.ConfigurationWizard.dll";

        /// <summary>The kernel with the host's service tools and tools the wizards use.</summary>
        public static Kernel CreateWizardKernel(string[] args)
        {
            Kernel kernel = CreateRelayKernel();
            kernel.ServiceTools["IEDUMServiceTool"] = new IEDUMServiceTool(Arg(args, "User", null), Arg(args, "Password", null));
            kernel.ToolDescriptors.Add(new LicenseValidationTool());
            kernel.ServiceTools["MappingSerivce"] = new DRAVEVIO.PCM.Tools.HWModuleMappingInterface.MappingService();
            return kernel;
        }

        /// <summary>
        /// Makes a new IED object and hands it to its object type as the host does (InitializeGlobalNSO,
        /// LoadCPServices); a new IED has no filter of its options yet.
        /// </summary>
        public static NavigatorObject CreateWizardIed(string[] args, Kernel kernel)
        {
            // The IED is made in a bay of the plant structure (project, substation, voltage level and its
            // topology, bay), as the host places a new IED; the online pages look through that structure.
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                if (eq > 0) values[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
            }
            IPCMObjectType objectType = Array.Find(LoadObjectTypes(), t => !values.ContainsKey("Type") || t.Name == values["Type"]);
            if (objectType == null) throw new ArgumentException("no object type " + values["Type"]);
            NavigatorObject parent = new NavigatorObject("Project", DataStructureObjectType.Project, null, kernel, null);
            parent = new NavigatorObject("Substation", DataStructureObjectType.Substation, null, kernel, parent);
            parent = new NavigatorObject("Voltage level", DataStructureObjectType.VoltageLevel, null, kernel, parent);
            parent = new NavigatorObject("Topology", DataStructureObjectType.TopoVoltageSystem, null, kernel, parent);
            parent = new NavigatorObject("Bay", DataStructureObjectType.Bay, null, kernel, parent);
            NavigatorObject ied = new NavigatorObject(values.ContainsKey("Caption") ? values["Caption"] : "IED1", DataStructureObjectType.Ied, objectType, kernel, parent);
            foreach (PropertyDescriptor property in objectType.GetProperties(ied))
                ied.Dso.SetPropertyValue(property.Name, property.GetValue(objectType));
            foreach (KeyValuePair<string, string> value in values)
                ied.Dso.SetPropertyValue(value.Key, value.Value);
            Invoke(ied.PCMObjectType, "InitializeGlobalNSO", ied);
            Invoke(ied.PCMObjectType, "LoadCPServices", new object[] { new bool[] { false, true } });
            return ied;
        }

        /// <summary>Opens the wizard of that main class on the IED in the host's wizard dialog and shows it.</summary>
        public static DialogResult ShowWizard(string mainClass, IPCMNavigatorStructureObject ied)
        {
            IPCMConfigurationWizard wizard = (IPCMConfigurationWizard)CreateRelayObject(WizardAssembly, mainClass);
            using (ConfigurationWizardDialog dialog = new ConfigurationWizardDialog())
            {
                wizard.SetWizardControl(dialog);
                wizard.GetWizardPages();
                wizard.SetTargetObject(ied);
                return dialog.ShowDialog();
            }
        }

        private static void PrintIedModel(Kernel kernel, IPCMNavigatorStructureObject ied)
        {
            PrintDso(ied, "IP", "IEDFamily", "TerminalVersion", "IEDRevision", "OrderCode", "FilterInfo", "Description", "IEDSerialNumber", "ConfigurationFinished");
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> filter =
                ied.Dso.GetPropertyValue("FilterInfoWithFlagNames") as System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;
            if (filter != null)
                foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> option in filter)
                    Console.WriteLine("    licensed " + option.Key + ": instances " + string.Join(",", option.Value));
            IIED model = ((ConfigurationDataServer)kernel.ServiceTools["ConfigurationDataServer"]).GetRootIEDObject(ied);
            Console.WriteLine("  housing " + (model.Housing == null ? "(none)" : model.Housing.Name));
            if (model.Housing != null)
                foreach (IHardwareModule module in model.Housing.HardwareModules)
                    Console.WriteLine("    slot " + module.SlotIdentifier + ": " + module.Name);
            Console.WriteLine("  display " + (model.LHMIDisplay == null ? "(none)" : model.LHMIDisplay.Name));
            foreach (IApplication application in model.Applications)
                foreach (ITask task in application.Tasks)
                    foreach (IProgramOrganizationalUnit pou in task.POUs)
                        foreach (IFunctionBlock block in pou.FunctionBlocks)
                            Console.WriteLine("  " + application.Name + "/" + task.Name + "/" + pou.Name + ": " + block);
        }

        /// <summary>The configuration wizard on a new IED (ConfigurationWizard ConfigWizardMain).</summary>
        [Verb("wizard")]
        private static int Wizard(string[] args)
        {
            Kernel kernel = CreateWizardKernel(args);
            NavigatorObject ied = CreateWizardIed(args, kernel);
            DialogResult result = ShowWizard("DRAVEVIO.PCM.CP.ConfigurationWizard.WizardMain.ConfigWizardMain", ied);
            Console.WriteLine("configuration wizard closed: " + result + (ied.Deleted ? " (IED deleted)" : string.Empty));
            PrintIedModel(kernel, ied);
            return result == DialogResult.OK && !ied.Deleted ? 0 : 1;
        }

        /// <summary>The licence update tool (ConfigurationWizard LicenseUpdateToolMain) on a new IED once the configuration wizard has set it up.</summary>
        [Verb("lut")]
        private static int LicenseUpdate(string[] args)
        {
            Kernel kernel = CreateWizardKernel(args);
            NavigatorObject ied = CreateWizardIed(args, kernel);
            // The tool updates a configured IED: the new IED is first set up by the configuration wizard.
            DialogResult setup = ShowWizard("DRAVEVIO.PCM.CP.ConfigurationWizard.WizardMain.ConfigWizardMain", ied);
            Console.WriteLine("configuration wizard closed: " + setup);
            PrintIedModel(kernel, ied);
            if (setup != DialogResult.OK || ied.Deleted) return 1;
            DialogResult result = ShowWizard("DRAVEVIO.PCM.CP.ConfigurationWizard.WizardMain.LicenseUpdateToolMain", ied);
            Console.WriteLine("licence update tool closed: " + result);
            PrintIedModel(kernel, ied);
            return result == DialogResult.OK ? 0 : 1;
        }
    }
}
