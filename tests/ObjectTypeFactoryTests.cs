/*
 * Checks which object types are loaded from the package. It uses the shipped package, or a temp
 * copy from Package.CopyPackage with one text replaced in one file, read through Package.Factory.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    public class ObjectTypeFactoryTests
    {
        [Fact]
        public void SeriesFactoryGivesOneObjectTypePerRelayTypeWithTheLatestVersion()
        {
            IPCMObjectType[] types = Package.LoadObjectTypes();

            Assert.Equal(new[] { "FDR_630", "MOT_630" }, types.Select(t => t.Name).OrderBy(n => n).ToArray());
            IPCMObjectType feeder = types.Single(t => t.Name == "FDR_630");
            var properties = feeder.GetProperties(null);
            Assert.Equal("1.2", properties["TerminalVersion"].GetValue(feeder));
            Assert.Equal("FDR_630", properties["IEDNameForConnPack"].GetValue(feeder));
            Assert.Equal(Package.ShippedPackage.TrimEnd('/'), properties["CPLocation"].GetValue(feeder));
            // Two description files are listed.
            Assert.Equal(2, ((System.Collections.Hashtable)properties["SupportedIEDDescriptionFiles"].GetValue(feeder)).Count);
        }

        [Fact]
        public void OnlyDescriptionFilesOfFourNamePartsAreOffered()
        {
            // The MOT file, with MOT turned into BAD, is renamed to three name parts and copied to
            // five.
            string root = Package.CopyPackage("MOT_630_1.0_0.xml", "MOT", "BAD");
            File.Move(Path.Combine(root, "MOT_630_1.0_0.xml"), Path.Combine(root, "BAD_1.0_0.xml"));
            File.Copy(Path.Combine(root, "BAD_1.0_0.xml"), Path.Combine(root, "A_B_C_1.0_0.xml"));

            IPCMObjectType[] types = new Package.Factory(root).GetObjectTypes();

            // Neither the BAD nor the A_B_C file gives a type, and MOT_630 is gone with the
            // rename.
            Assert.Equal("FDR_630", Assert.Single(types).Name);
        }

        [Fact]
        public void PackageWithoutObjectTypeRowLoadsNothing()
        {
            string root = Package.CopyPackage("ConnPackConfigV13.xml", "Name=\"ObjectType\"", "Name=\"Other\"");

            // Without a row named ObjectType, GetObjectTypes throws rather than returning an empty
            // array.
            Assert.Throws<IndexOutOfRangeException>(() => new Package.Factory(root).GetObjectTypes());
        }
    }
}
