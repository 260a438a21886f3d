// Stand-in for the host engineering tool's part when it connects a project IED to its relay: the package's
// shared helpers (Utilities.Helper) initialize the IED's DataHelper through the object type, open a session to the relay,
// run the package's interface and version checks, and the host prints what the relay reported.
using System;
using DRAVEVIO.PCM.PCMInterfaces;

namespace HostExample
{
    public static partial class Program
    {
        /// <summary>
        /// Connects the IED (IP=..., SCLTechnicalKey=... as in the project) and prints the relay's name, version,
        /// serial number and technical key.
        /// </summary>
        [Verb("connect")]
        private static int Connect(string[] args)
        {
            NavigatorObject ied = CreateTypeDataIed(args);
            foreach (var tool in CreateRelayKernel().ServiceTools) ((Kernel)ied.Kernel).ServiceTools[tool.Key] = tool.Value;
            object common = CreatePackageObject("DRAVEVIO.PCM.CP.Utilities.Helper", "DRAVEVIO.PCM.CP.Utilities.Helper.CommonHelper");
            object helper = Invoke(common, "InitializeDataHelper", (object)ied);
            string ip = Convert.ToString(ied.Dso.GetPropertyValue("IP"));
            if (!(bool)Invoke(helper, "IsvalidIp", ip))
            {
                Console.WriteLine("not a valid IP address: '" + ip + "'");
                return 1;
            }
            if (!(bool)Invoke(helper, "BeginSessionForVardataDB", GetProperty(helper, "DSNMemdbVersion"), ip, GetProperty(helper, "Uid"),
                GetProperty(helper, "Pwd"), GetProperty(helper, "IsIEDCommandSupported"), false))
            {
                Console.WriteLine("no session with the relay at " + ip);
                return 1;
            }
            try
            {
                object connection = GetProperty(helper, "VardataDBConnectionODBC");
                Console.WriteLine("interfaces of the relay match the package: " + Invoke(common, "CheckIEDInterfaces", ied, helper));
                string[] nameAndVersion = (string[])GetProperty(helper, "IEDNameAndVersion");
                Console.WriteLine("project IED: " + string.Join(" ", nameAndVersion) + ", technical key " + ied.Dso.GetPropertyValue("SCLTechnicalKey"));
                Console.WriteLine("relay matches the project's IED: " + Invoke(common, "CheckIEDVersion", ied, connection, helper, false));
                string[] typeAndVersion = (string[])Invoke(common, "ReadIEDProdyctTypeAndVersion", ied, connection);
                Console.WriteLine("relay name: " + typeAndVersion[0]);
                Console.WriteLine("relay version: " + typeAndVersion[1]);
                Console.WriteLine("serial number: " + ied.Dso.GetPropertyValue("IEDSerialNumber"));
                string descriptionFile = (string)Invoke(common, "GetLocation", ied, Enum.Parse(common.GetType().Assembly.GetType("DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType"), "IEDDescriptionFile"));
                Console.WriteLine("technical key: " + Invoke(common, "ReadTechnicalKeyFromIed", descriptionFile, connection, false));
            }
            finally
            {
                Invoke(helper, "EndSessionForAllDB");
            }
            return 0;
        }
    }
}
