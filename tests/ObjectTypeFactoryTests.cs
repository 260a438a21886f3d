using System;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.CP.ObjectTypeFactory;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    public class ObjectTypeFactoryTests
    {
        static ObjectTypeFactoryTests()
        {
            // The factory's package path is relative to the root folder (see PLAN.md, Toolchain).
            Directory.SetCurrentDirectory("/");
        }

        /// <summary>A factory of a package laid out in a folder of the test's own.</summary>
        private class PackageFactory : CPObjectTypeFactory
        {
            private readonly string _assemblyFolder;
            public PackageFactory(string packageRoot) { _assemblyFolder = Path.Combine(packageRoot, "Bin", "PlugIns"); }
            protected override string GetTypeLocation() { return "file:" + _assemblyFolder; }
        }

        private static string ShippedPackage
        {
            get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ObjectTypeFactoryTests).Assembly.Location), "..", "..")); }
        }

        private static string CopyPackage(params string[] files)
        {
            string root = Path.Combine(Path.GetTempPath(), "cp" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Bin", "PlugIns"));
            foreach (string file in files)
                File.Copy(Path.Combine(ShippedPackage, file), Path.Combine(root, file));
            return root;
        }

        [Fact]
        public void SeriesFactoryGivesOneObjectTypePerRelayTypeWithTheLatestVersion()
        {
            IPCMObjectType[] types = new DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630.Factory().GetObjectTypes();

            Assert.Equal(new[] { "FDR_630", "MOT_630" }, types.Select(t => t.Name).OrderBy(n => n).ToArray());
            IPCMObjectType feeder = types.Single(t => t.Name == "FDR_630");
            var properties = feeder.GetProperties(null);
            Assert.Equal("1.2", properties["TerminalVersion"].GetValue(feeder));
            Assert.Equal("FDR_630", properties["IEDNameForConnPack"].GetValue(feeder));
            Assert.Equal(ShippedPackage.TrimEnd('/'), properties["CPLocation"].GetValue(feeder));
            Assert.Equal(2, ((System.Collections.Hashtable)properties["SupportedIEDDescriptionFiles"].GetValue(feeder)).Count);
        }

        [Fact]
        public void OnlyDescriptionFilesOfFourNamePartsAreOffered()
        {
            string root = CopyPackage("ConnPackConfigV13.xml", "FDR_630_1.1_0.xml");
            File.Copy(Path.Combine(root, "FDR_630_1.1_0.xml"), Path.Combine(root, "BAD_1.0_0.xml"));
            File.Copy(Path.Combine(root, "FDR_630_1.1_0.xml"), Path.Combine(root, "A_B_C_1.0_0.xml"));

            IPCMObjectType[] types = new PackageFactory(root).GetObjectTypes();

            Assert.Equal("FDR_630", Assert.Single(types).Name);
        }

        [Fact]
        public void PackageWithoutObjectTypeRowLoadsNothing()
        {
            string root = CopyPackage("FDR_630_1.1_0.xml");
            string config = File.ReadAllText(Path.Combine(ShippedPackage, "ConnPackConfigV13.xml"));
            File.WriteAllText(Path.Combine(root, "ConnPackConfigV13.xml"), config.Replace("Name=\"ObjectType\"", "Name=\"Other\""));

            Assert.Throws<IndexOutOfRangeException>(() => new PackageFactory(root).GetObjectTypes());
        }
    }
}
