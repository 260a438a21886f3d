using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.CP.ObjectTypeFactory;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>The shipped package as the host loads it, and IED objects of its object types.</summary>
    public static class Package
    {
        static Package()
        {
            // The factory's package path is relative to the root folder.
            Directory.SetCurrentDirectory("/");
        }

        /// <summary>The package folder the build fills (two levels above the tests' assembly).</summary>
        public static string ShippedPackage
        {
            get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Package).Assembly.Location), "..", "..")); }
        }

        /// <summary>
        /// Starts the relay stand-in (stubs/ied/start.sh, idempotent), which loads its databases afresh: a test class
        /// that changes the relay calls it once from its static constructor.
        /// </summary>
        public static void StartRelay()
        {
            ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(ShippedPackage, "..", "stubs", "ied", "start.sh"))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException("relay stand-in did not start: " + output);
            }
        }

        /// <summary>A factory of a package laid out in a folder of the test's own, as a relay series subclasses it.</summary>
        public class Factory : CPObjectTypeFactory
        {
            private readonly string _assemblyFolder;
            public Factory(string packageRoot) { _assemblyFolder = Path.Combine(packageRoot, "Bin", "PlugIns"); }
            protected override string GetTypeLocation() { return "file:" + _assemblyFolder; }
        }

        /// <summary>A copy of the shipped package's data with one text replaced in one file.</summary>
        public static string CopyPackage(string file, string oldText, string newText)
        {
            string root = Path.Combine(Path.GetTempPath(), "cp" + Guid.NewGuid().ToString("N"));
            foreach (string source in Directory.GetFiles(ShippedPackage, "*", SearchOption.AllDirectories))
            {
                string relative = source.Substring(ShippedPackage.Length).TrimStart(Path.DirectorySeparatorChar);
                if (relative.StartsWith("Bin")) continue;
                string target = Path.Combine(root, relative);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(source, target);
            }
            Directory.CreateDirectory(Path.Combine(root, "Bin", "PlugIns"));
            string changed = Path.Combine(root, file);
            string text = File.ReadAllText(changed);
            if (!text.Contains(oldText)) throw new ArgumentException(file + " holds no " + oldText);
            File.WriteAllText(changed, text.Replace(oldText, newText));
            return root;
        }

        /// <summary>The shipped package's object types, loaded through a series factory as the host loads them.</summary>
        public static IPCMObjectType[] LoadObjectTypes()
        {
            return new DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630.Factory().GetObjectTypes();
        }

        /// <summary>An IED object of the shipped relay type FDR_630 at 127.0.0.1, with the host's service tools.</summary>
        public static NavigatorObject CreateIed()
        {
            return CreateIed(LoadObjectTypes());
        }

        /// <summary>An IED object of relay type FDR_630 of the given object types.</summary>
        public static NavigatorObject CreateIed(IPCMObjectType[] objectTypes)
        {
            Kernel kernel = new Kernel();
            kernel.ServiceTools["ParameterDataServer"] = new ParameterDataServer();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            kernel.ServiceTools["ConfigurationDataServer"] = new ConfigurationDataServer();
            IPCMObjectType objectType = objectTypes.Single(t => t.Name == "FDR_630");
            NavigatorObject project = new NavigatorObject("Project", DataStructureObjectType.Project, null, kernel, null);
            NavigatorObject ied = new NavigatorObject("IED1", DataStructureObjectType.Ied, objectType, kernel, project);
            foreach (PropertyDescriptor property in objectType.GetProperties(ied))
                ied.Dso.SetPropertyValue(property.Name, property.GetValue(objectType));
            ied.Dso.SetPropertyValue("IP", "127.0.0.1");
            ied.Dso.SetPropertyValue("FilterInfo", string.Empty);
            ied.Dso.SetPropertyValue("FilterInfoWithFlagNames", string.Empty);
            return ied;
        }
    }
}
