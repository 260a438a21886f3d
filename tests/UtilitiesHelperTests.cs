using System;
using System.Collections;
using System.Data;
using System.IO;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>
    /// The shared helpers (Utilities.Helper) and subsystem facades (CPDataAccess): where an IED's files lie, the enum names
    /// the facades ask the factories with, the IEC 61850 facade against the relay stand-in
    /// (stubs/ied/start.sh: DSN IEDMemDb_1 on 127.0.0.1).
    /// </summary>
    public class UtilitiesHelperTests
    {
        /// <summary>
        /// Runs once per test run, before the first test of this class; the null check leaves alone
        /// a table that another test class has already loaded.
        /// </summary>
        static UtilitiesHelperTests()
        {
            // The dispatchers' helper loads its facade through the package's Facade table, as the object type sets it.
            if (CoreHelper.FacadeAssemblyDetails == null)
            {
                // The package root is two folders above the test assembly; for example, an
                // assembly in P/bin/Debug gives P.
                string package = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(UtilitiesHelperTests).Assembly.Location), "..", ".."));
                IDataAccess configuration = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XMLDataAccess);
                configuration.OpenConnection(Path.Combine(package, "ConnPackConfigV13.xml"));
                // The XPath query //Facades gives the Facade rows of the package configuration,
                // which CoreHelper keeps as shared global state.
                CoreHelper.FacadeAssemblyDetails = configuration.ExecuteSelect("//Facades");
            }
        }

        private static string TempFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call makes a folder no
            // other test shares.
            string folder = Path.Combine(Path.GetTempPath(), "utl" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void WriteDescriptionFile(string path, string version)
        {
            // The Value attributes are bare file names; GetLocation joins them to the IED module
            // folder, as the assertions for Mini.icd, MiniEd1.icd and Capability.xml show. The
            // version text goes into its attribute unescaped.
            File.WriteAllText(path, "<IEDDescription><ConnPack>"
                + "<Element Name=\"IED.Version\" Value=\"" + version + "\" />"
                + "<Element Name=\"Release.MiniICDFile\" Value=\"Mini.icd\" />"
                + "<Element Name=\"Release.MiniICDFile_Edition1\" Value=\"MiniEd1.icd\" />"
                + "<Element Name=\"Release.IEDCapability\" Value=\"Capability.xml\" />"
                + "</ConnPack></IEDDescription>");
        }

        /// <summary>An IED of type X_1, version 2.0, revision A, of a package in root whose description files lie in root/ieds.</summary>
        private static NavigatorObject Ied(string root)
        {
            // No object type and no parent; only the properties set below are read by the helper.
            NavigatorObject ied = new NavigatorObject("IED1", DataStructureObjectType.Ied, null, new Kernel(), null);
            ied.Dso.SetPropertyValue("ConnPackLocation", root);
            ied.Dso.SetPropertyValue("CPLocation", Path.Combine(root, "ieds"));
            ied.Dso.SetPropertyValue("IEDNameForConnPack", "X_1");
            ied.Dso.SetPropertyValue("TerminalVersion", "2.0");
            ied.Dso.SetPropertyValue("IEDRevision", "A");
            Directory.CreateDirectory(Path.Combine(root, "ieds"));
            // The name joins IEDNameForConnPack, TerminalVersion and IEDRevision with underscores:
            // X_1, 2.0 and A give X_1_2.0_A.xml, the file asked for in the tests.
            WriteDescriptionFile(Path.Combine(root, "ieds", "X_1_2.0_A.xml"), "2.0");
            return ied;
        }

        [Fact]
        public void GetLocationGivesEachLocationOfTheIED()
        {
            string root = TempFolder();
            NavigatorObject ied = Ied(root);
            string ieds = Path.Combine(root, "ieds");
            string descriptionFile = Path.Combine(ieds, "X_1_2.0_A.xml");
            CommonHelper helper = new CommonHelper();

            Assert.Equal(root, helper.GetLocation(ied, CPFileType.ConnpackLocation));
            Assert.Equal(Path.Combine(root, "ConnPackConfigV13.xml"), helper.GetLocation(ied, CPFileType.ConnPackConfigFile));
            Assert.Equal(descriptionFile, helper.GetLocation(ied, CPFileType.IEDDescriptionFile));
            Assert.Equal(ieds, helper.GetLocation(ied, CPFileType.IEDModuleLocation));
            Assert.Equal(Path.Combine(ieds, "Mini.icd"), helper.GetLocation(ied, CPFileType.MiniICDFile));
            Assert.Equal(Path.Combine(ieds, "MiniEd1.icd"), helper.GetLocation(ied, CPFileType.MiniICDFile_Edition1));
            Assert.Equal(Path.Combine(ieds, "Capability.xml"), helper.GetLocation(ied, CPFileType.IEDCapabilityFile));
            // PCMInstallDir is the application base directory with a trailing separator removed,
            // so C:/app/ would come back as C:/app.
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar), helper.GetLocation(ied, CPFileType.PCMInstallDir));
            // The variant list of the version when the package has one, else the description file's.
            Assert.Equal(descriptionFile, helper.GetLocation(ied, CPFileType.VarientListFile));
            // Once this file exists, the same call returns it, so the helper checks for the file
            // when it is called rather than keeping an earlier answer.
            File.WriteAllText(Path.Combine(ieds, "X_1_2.0_A_VarientList.xml"), "<VarientList />");
            Assert.Equal(Path.Combine(ieds, "X_1_2.0_A_VarientList.xml"), helper.GetLocation(ied, CPFileType.VarientListFile));
            // The description file the object type found for the IED's version comes first.
            ied.Dso.SetPropertyValue("SupportedIEDDescriptionFiles", new Hashtable { { "X_1_2.0_A", Path.Combine(root, "X_1_2.0_A.xml") } });
            // The table entry points into root, not ieds, so this result can only come from
            // SupportedIEDDescriptionFiles.
            Assert.Equal(Path.Combine(root, "X_1_2.0_A.xml"), helper.GetLocation(ied, CPFileType.IED));
        }

        [Fact]
        public void IEDDescriptionFileOfTheVersionTheRelayReports()
        {
            string root = TempFolder();
            NavigatorObject ied = Ied(root);
            // A second version beside the IED's own, so the lookup has to choose between two
            // files.
            WriteDescriptionFile(Path.Combine(root, "ieds", "X_1_2.1_B.xml"), "2.1");
            CommonHelper helper = new CommonHelper();

            // No X_1_3.0_A.xml exists, so the next call gets the 2.0 file named from the IED's own
            // properties.
            Assert.Equal(Path.Combine(root, "ieds", "X_1_2.1_B.xml"), helper.GetIEDDescfile(ied, "X", "2.1", "B"));
            // A version the package has no description file for falls back to the IED's own.
            Assert.Equal(Path.Combine(root, "ieds", "X_1_2.0_A.xml"), helper.GetIEDDescfile(ied, "X", "3.0", "A"));
        }

        /// <summary>Each name asks for the channel of its meaning (aliases share their member's value).</summary>
        private static void AssertChannel(string channelClass, params ProtocolEnum[] protocols)
        {
            foreach (ProtocolEnum protocol in protocols)
            {
                // A new factory for each name; only the simple class name is compared, so the
                // namespace of the channel class is not checked.
                Assert.Equal(channelClass, new CPCommunicationFactory().GetPCMCPCommunication(protocol).GetType().Name);
            }
        }

        [Fact]
        public void ProtocolNamesOfTheFacadesGiveTheirChannel()
        {
            // Names are grouped by the channel they must give; each name is checked on its own, so
            // a name missing from the factory's mapping fails only its own assertion.
            AssertChannel("SPA", ProtocolEnum.SPAprotocol, ProtocolEnum.PCMCP_SERIAL_PROTOCOL);
            AssertChannel("ODBC", ProtocolEnum.AutomationSQLODBC, ProtocolEnum.ODBC_DA, ProtocolEnum.ODBC_CONF, ProtocolEnum.ADNProtocol,
                ProtocolEnum.PCMCPTransParent, ProtocolEnum.SqlNonNativeContinous);
            AssertChannel("AutoSQLGenODBC", ProtocolEnum.SQLAUTOGEN, ProtocolEnum.AUTOSQLGEN, ProtocolEnum.AutoSQLGenODBC_DA, ProtocolEnum.ODBC_AutoSqlGen,
                ProtocolEnum.SQLPathfinderprotocol, ProtocolEnum.ODBCDAL, ProtocolEnum.PCMCP_PROTOCOL_ODBC, ProtocolEnum.SqlNative);
            AssertChannel("FTP", ProtocolEnum.FTPCommunication, ProtocolEnum.SecureFTP);
        }

        [Fact]
        public void DataAccessNamesOfTheFacadesGiveTheirReader()
        {
            foreach (DataAccessEnum xml in new[] { DataAccessEnum.XML, DataAccessEnum.Xml, DataAccessEnum.XMLReaderWriter, DataAccessEnum.CPXMLDA,
                DataAccessEnum.PCMCP_DATAACCESS_XML, DataAccessEnum.XPathNavigatorDataAccess })
            {
                // All six XML names must give the XPath navigator reader.
                Assert.IsType<XPathNavigatorDataAccess>(new DataAccessFactory().GetDataAccessObject(xml));
            }
            // The user-definition files (DATABASE/TABLE/DATA) are read with ExecuteParamReader.
            Assert.IsType<SLDReaderDataAccess>(new DataAccessFactory().GetDataAccessObject(DataAccessEnum.PCMReader));
            // PCMReader and XPathReader both give the SLD reader, not the XPath navigator that the
            // similar names above give.
            Assert.IsType<SLDReaderDataAccess>(new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XPathReader));
        }

        [Fact]
        public void SclFacadeWritesAndReadsAnIEC61850ParameterOfTheRelay()
        {
            ICPSCLFacade scl = new SubSystemFacadeFactory().GetSCLFacade();
            Assert.True(scl.BeginSession("IEDMemDb_1", "127.0.0.1", "Administrator", "Administrator", true));
            try
            {
                // The update happens inside a transaction, so cancelling it in the finally block
                // undoes the write on the relay database.
                scl.BeginTransaction();
                Assert.True(scl.UpdateIEC61850Parameter("Conf.IEC61850.1.PARAM.2.Value", "1"));
                // The result is a set of rows; the first row's ParamValue column holds the value
                // that was just written.
                Assert.Equal("1", scl.GetIEC61850Parameter("Conf.IEC61850.1.PARAM.2.Value")[0]["ParamValue"].ToString());
                // A parameter that is not there gives an empty result rather than an exception.
                Assert.Empty(scl.GetIEC61850Parameter("Conf.IEC61850.1.PARAM.99.Value"));
            }
            finally
            {
                // Runs even when an assertion fails; the transaction is cancelled before the
                // session that owns it ends.
                scl.CancelTransaction();
                scl.EndSession();
            }
        }

        private static string ZipWithFolderEntry(string folder)
        {
            // The archive lies in the same folder it is extracted into.
            string zip = Path.Combine(folder, "IEC61850.zip");
            // Disposing the stream finishes the archive and closes the file, so the zip is
            // complete before it is read.
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zip)))
            {
                // The "scl/" prefix checks that extraction creates the subfolder named in the
                // entry.
                zipStream.PutNextEntry(new ZipEntry("scl/IED1.cid"));
                byte[] content = System.Text.Encoding.ASCII.GetBytes("<SCL />");
                zipStream.Write(content, 0, content.Length);
            }
            return zip;
        }

        [Fact]
        public void UnzipWritesEachEntryIntoItsFolder()
        {
            string folder = TempFolder();
            new SubSystemFacadeFactory().GetSCLFacade().UnZipSingleFile(folder, ZipWithFolderEntry(folder));
            Assert.Equal("<SCL />", File.ReadAllText(Path.Combine(folder, "scl", "IED1.cid")));
            // The SCL facade deletes the archive after extracting it; this is checked only for
            // that facade.
            Assert.False(File.Exists(Path.Combine(folder, "IEC61850.zip")));

            folder = TempFolder();
            new CPDAAppConfigFacade().UnZipSingleFile(folder, ZipWithFolderEntry(folder));
            Assert.Equal("<SCL />", File.ReadAllText(Path.Combine(folder, "scl", "IED1.cid")));

            // Named files take the zip's entries in order.
            folder = TempFolder();
            File.WriteAllText(Path.Combine(folder, "a.xml"), "<A />");
            File.WriteAllText(Path.Combine(folder, "b.xml"), "<B />");
            // Writes ab.zip holding a.xml then b.xml.
            new CPDAAppConfigFacade().ZipMultipleFiles(new[] { Path.Combine(folder, "a.xml"), Path.Combine(folder, "b.xml") }, Path.Combine(folder, "ab.zip"));
            // The archive is named relative to the folder. Entries are written to the given names
            // in order and overwrite the source files with the same content.
            new CPDAAppConfigFacade().UnZipMultipleFiles(folder, new[] { "a.xml", "b.xml" }, "ab.zip");
            Assert.Equal("<A />", File.ReadAllText(Path.Combine(folder, "a.xml")));
            Assert.Equal("<B />", File.ReadAllText(Path.Combine(folder, "b.xml")));
        }
    }
}
