using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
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
            // The factory's package path is relative to the root folder (see PLAN.md, Toolchain).
            Directory.SetCurrentDirectory("/");
        }

        /// <summary>An IED object of the shipped relay type FDR_630 at 127.0.0.1, with the host's service tools.</summary>
        public static NavigatorObject CreateIed()
        {
            Kernel kernel = new Kernel();
            kernel.ServiceTools["ParameterDataServer"] = new ParameterDataServer();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            kernel.ServiceTools["ConfigurationDataServer"] = new ConfigurationDataServer();
            IPCMObjectType objectType = new DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630.Factory().GetObjectTypes().Single(t => t.Name == "FDR_630");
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
