/*
 * The tests drive each relay job of the package through its dispatcher or entry class against one
 * relay process: common read/write transactions, DNP3 point-list write and read-back,
 * configuration migration, reboot, configuration identifier, connection status, site information,
 * technical key and setting-name expansion. Every test builds a fresh IED object with CreateIed,
 * which adds the SCL data server and the relay's key, order code and name to Package.CreateIed and
 * then loads the object type's services. Tests that need a project model call Configure after
 * that. Tests that change the relay's stored identifier or key restore it in a finally block, so
 * the other tests on the same relay still find the values the constants hold.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.PropertyDescriptors;
using DRAVEVIO.PCM.Tools.LCT;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>
    /// The relay jobs through their proxies or entry classes, against the relay
    /// stand-in (stubs/ied/start.sh, started once here): relay type FDR 1.2, technical key RLY_A1, template
    /// identifier RLY_A_TEMPLATE_1, configuration last changed 2026-12-01 08:00:00.
    /// </summary>
    public class RelayJobTests
    {
        /// <summary>
        /// The tests compare what the relay reports with these three values. The key has six
        /// characters, well under the 18-character limit that the write test exceeds.
        /// </summary>
        private const string TechKey = "RLY_A1";
        private const string RelayTemplate = "RLY_A_TEMPLATE_1";
        /// <summary>
        /// Configure stores this value as the model's last modification, so the DNP read finds the
        /// project and the relay in step. One day earlier makes the read refuse with a time-stamp
        /// mismatch.
        /// </summary>
        private static readonly DateTime RelayModified = new DateTime(2026, 12, 1, 8, 0, 0);

        /// <summary>
        /// xUnit makes a new instance for each test, but the static constructor runs once for the
        /// class, so the relay is started and its data reloaded only once, before the first test
        /// here runs.
        /// </summary>
        static RelayJobTests()
        {
            Package.StartRelay();
        }

        /// <summary>An IED of relay type FDR_630 at 127.0.0.1 (Package.CreateIed), opened as the host opens it (services loaded).</summary>
        private static NavigatorObject CreateIed()
        {
            // Package.CreateIed loads the object types from the shipped package again on each
            // call, so no state from an earlier test's IED is carried over.
            NavigatorObject ied = Package.CreateIed();
            ((Kernel)ied.Kernel).ServiceTools["SCLDataServer"] = new SCLDataServer();
            ied.Dso.SetPropertyValue("SCLTechnicalKey", TechKey);
            ied.Dso.SetPropertyValue("OrderCode", "FDR-630-ADBX");
            ied.Dso.SetPropertyValue("Name", "FDR_630");
            // The cast needs the FDR_630 object type to implement ICPObjectType; if it does not,
            // the helper throws InvalidCastException before any job runs. The global object is
            // initialized before the services are loaded.
            ICPObjectType cpObjectType = (ICPObjectType)ied.PCMObjectType;
            cpObjectType.InitializeGlobalNSO(ied);
            cpObjectType.LoadCPServices(false, true);
            return ied;
        }

        /// <summary>The IED's project configuration: OCB 1 and 2 in a 5 ms task, last changed when the relay was.</summary>
        private static IIED Configure(NavigatorObject ied, DateTime lastModification)
        {
            // Type data must be initialized before the CDS root object is requested. The assert
            // stops the test at this point if initialization returns false.
            Assert.True(((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied).InitializeTypeData(ied));
            ConfigurationDataServer cds = (ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer");
            IIED model = cds.GetRootIEDObject(ied);
            // The task is named "5" and gets a cycle time of 5 ms. It holds a single POU,
            // "Default", that takes all the blocks.
            ITask task = model.CreateApplication("Application").CreateTask("5");
            task.CycleTimeMs = 5;
            IProgramOrganizationalUnit pou = task.CreatePOU("Default");
            // The loop creates two OCB blocks, numbered 1 and 2. MapOutputs later takes only
            // instance 1, so the DNP point indexes come from one block's outputs.
            IFunctionBlockType ocb = cds.GetCDSTypeSystem(ied).LookupFBTypeDescriptor("OCB");
            for (int instance = 1; instance <= 2; instance++)
            {
                IFunctionBlock block = pou.CreateFunctionBlock(ocb);
                block.InstanceNumber = instance;
            }
            // The time stamp is set last. ReadProtocolConfigurationFromIed compares it with the
            // relay's own last change and throws when they differ.
            model.LastModification = lastModification;
            return model;
        }

        /// <summary>
        /// Each call returns a new dispatcher. Tests that begin a transaction and then commit or
        /// cancel it keep one instance across those calls.
        /// </summary>
        private static ITransactionDispatcher Crw() { return new DRAVEVIO.PCM.CP.CommonRW.Dispatcher.ProxyDispatcher(); }

        // ------------------------------------------------------------------ common read/write

        [Fact]
        public void ReadTransaction_ListsTheIEDsPartsAndCommitTakesTheRelaysTemplateIdentifier()
        {
            NavigatorObject ied = CreateIed();
            ITransactionDispatcher crw = Crw();
            // Beginning a read returns the configuration parts the IED offers and sets
            // IsCommonRWEnabled. Commit clears the flag again and copies the relay's template
            // identifier into TemplateIdentifier.
            ConfigurationDataType[] parts = crw.BeginReadTransaction(ied);
            Assert.Contains(ConfigurationDataType.IEC_61850_CONFIG, parts);
            Assert.Contains(ConfigurationDataType.IEC_DNP_CONFIG, parts);
            Assert.True((bool)ied.Dso.GetPropertyValue("IsCommonRWEnabled"));
            Assert.True(crw.Commit(ied));
            Assert.False((bool)ied.Dso.GetPropertyValue("IsCommonRWEnabled"));
            Assert.Equal(RelayTemplate, ied.Dso.GetPropertyValue("TemplateIdentifier"));
        }

        [Fact]
        public void WriteTransaction_RefusesATechnicalKeyLongerThan18Characters()
        {
            NavigatorObject ied = CreateIed();
            // This key has 24 characters, more than the 18 allowed, so BeginWriteTransaction
            // returns null instead of a part list and does not throw.
            ied.Dso.SetPropertyValue("SCLTechnicalKey", "KEY_LONGER_THAN_18_CHARS");
            Assert.Null(Crw().BeginWriteTransaction(ied));
        }

        [Fact]
        public void WriteTransaction_StopsOnATemplateIdentifierMismatch()
        {
            NavigatorObject ied = CreateIed();
            // A write first compares the IED's template identifier with the relay's. Any
            // difference throws IdentifierMismatchException before anything is written.
            ied.Dso.SetPropertyValue("TemplateIdentifier", "OTHER_TEMPLATE");
            Assert.Throws<IdentifierMismatchException>(() => Crw().BeginWriteTransaction(ied));
        }

        [Fact]
        public void WriteTransaction_WithTheRelaysIdentifierCommits()
        {
            NavigatorObject ied = CreateIed();
            ied.Dso.SetPropertyValue("TemplateIdentifier", RelayTemplate);
            ITransactionDispatcher crw = Crw();
            Assert.Contains(ConfigurationDataType.IEC_61850_CONFIG, crw.BeginWriteTransaction(ied));
            Assert.True(crw.Commit(ied));
        }

        [Fact]
        public void ReadAfterAWriteOnTheSameDispatcher_IsCommittedAsARead()
        {
            NavigatorObject ied = CreateIed();
            ied.Dso.SetPropertyValue("TemplateIdentifier", RelayTemplate);
            ITransactionDispatcher crw = Crw();
            crw.BeginWriteTransaction(ied);
            Assert.True(crw.Commit(ied));
            // The identifier is cleared so the final assert can only pass if the later read commit
            // took the identifier from the relay, and not from a value left by the write.
            ied.Dso.SetPropertyValue("TemplateIdentifier", "");
            crw.BeginReadTransaction(ied);
            Assert.True(crw.Commit(ied));
            Assert.Equal(RelayTemplate, ied.Dso.GetPropertyValue("TemplateIdentifier"));
        }

        [Fact]
        public void ReadTransaction_StopsOnATechnicalKeyMismatch()
        {
            NavigatorObject ied = CreateIed();
            // The key differs from the relay's RLY_A1, and the exception text must name both keys.
            ied.Dso.SetPropertyValue("SCLTechnicalKey", "OTHERKEY");
            // The read path passes the mismatch on as a plain exception with the mismatch's text.
            Exception ex = Assert.ThrowsAny<Exception>(() => Crw().BeginReadTransaction(ied));
            Assert.Contains("OTHERKEY", ex.Message);
            Assert.Contains(TechKey, ex.Message);
        }

        [Fact]
        public void CancelledTransaction_EndsTheSharedSessionAndStopsTheToolsJob()
        {
            NavigatorObject ied = CreateIed();
            // The model carries the relay's own time stamp, so the CMT read further down can only
            // fail because of the cancel, not because of the time-stamp check.
            Configure(ied, RelayModified);
            ITransactionDispatcher crw = Crw();
            crw.BeginReadTransaction(ied);
            Assert.True(crw.CancelTransaction(ied));
            Assert.False((bool)ied.Dso.GetPropertyValue("IsCommonRWEnabled"));
            // A tool that still runs in the cancelled transaction finds it cancelled.
            ied.Dso.SetPropertyValue("IsCancelOperation", true);
            // A fresh CMT dispatcher is used, so the cancel is read from the IED's
            // IsCancelOperation property and not from any dispatcher state.
            ICMTDispatcher cmt = new DRAVEVIO.PCM.CP.CMT.Dispatcher.ProxyDispatcher();
            Exception ex = Assert.ThrowsAny<Exception>(() => cmt.ReadProtocolConfigurationFromIed(ied, CMTProtocolEnum.DNP, null));
            Assert.Contains("cancelled", ex.Message);
            // A write that is the new dispatcher's first call reports the cancel too.
            ex = Assert.ThrowsAny<Exception>(() => new DRAVEVIO.PCM.CP.CMT.Dispatcher.ProxyDispatcher().WriteProtocolConfigurationToIed(ied, CMTProtocolEnum.DNP, new CMTObjects()));
            Assert.Contains("cancelled", ex.Message);
        }

        // ------------------------------------------------------------------ DNP3 point list

        private static CMTProtocolObjectType DnpPointType()
        {
            // Object has a single allowed value, 1, with default 1. Index and Class are free
            // integers with default 0.
            EnumeratedValueList objects = new EnumeratedValueList { new EnumeratedValue(1, "Binary input") };
            return new CMTProtocolObjectType("DNP3 point", "DNP",
                new ObjectTypePropertyDescriptor("Object", typeof(int), 1, objects),
                new ObjectTypePropertyDescriptor("Index", typeof(int), 0, null),
                new ObjectTypePropertyDescriptor("Class", typeof(int), 0, null));
        }

        /// <summary>
        /// For each output signal of the instance-1 blocks, this makes one CMT signal with the DNP
        /// point type and gives it Object 1, a running Index and Class 2 for every master. With
        /// connect set, the signal is also added to the master for writing. Without it, only the
        /// initial values are set, so the read can match the relay's points to the signals. Index
        /// goes up once per signal and not per master, so all masters share the same index.
        /// Example: OCB outputs OP and START get indexes 0 and 1.
        /// </summary>
        private static void MapOutputs(IIED model, CMTObjects objects, bool connect)
        {
            int index = 0;
            // Applications[0] is the single "Application" that Configure created.
            foreach (IFunctionBlock block in model.GetFunctions(model.Applications[0]).Where(b => b.InstanceNumber == 1))
                foreach (ISignal signal in block.GetSignals(Direction.Output))
                {
                    CMTSignalObject cmtSignal = new CMTSignalObject(signal.ObjectId, block.Name + "." + signal.Name, string.Empty, objects);
                    cmtSignal.BaseSignal.PcmObjectTypeForThis = DnpPointType();
                    foreach (CMTMasterObject master in objects.CMTMasterObjectCollection)
                    {
                        cmtSignal.SetInitialValues(master.Name, new Hashtable { { "Object", 1 }, { "Index", index }, { "Class", 2 } });
                        if (connect) cmtSignal.AddToMaster(master);
                    }
                    index++;
                }
        }

        [Fact]
        public void PointList_WrittenToTheRelayIsReadBackToItsSignals()
        {
            NavigatorObject ied = CreateIed();
            IIED model = Configure(ied, RelayModified);
            ICMTDispatcher cmt = new DRAVEVIO.PCM.CP.CMT.Dispatcher.ProxyDispatcher();
            CMTObjects objects = cmt.GetInitialCMTObjects(ied);
            // The relay reports exactly one master, named Master1, and the write maps the signals
            // onto it.
            Assert.Equal(new[] { "Master1" }, objects.CMTMasterObjectCollection.Select(m => m.Name));
            MapOutputs(model, objects, true);
            cmt.WriteProtocolConfigurationToIed(ied, CMTProtocolEnum.DNP, objects);

            CMTObjects read = cmt.GetInitialCMTObjects(ied);
            // The read-side objects are mapped without connecting them, so any signal found on the
            // master after the read was placed there from the relay's response.
            MapOutputs(model, read, false);
            read = cmt.ReadProtocolConfigurationFromIed(ied, CMTProtocolEnum.DNP, read);
            CMTMasterObject readMaster = read.CMTMasterObjectCollection[0];
            // Each caption is the block name and signal name, followed by the index read from the
            // IED. The expected list gives the two OCB outputs in order, as written.
            Assert.Equal(new[] { "OCB.OP 0", "OCB.START 1" },
                readMaster.Signals.Cast<CMTSignalObject>().Select(s => s.Caption + " " + s.GetPropertyValue(readMaster, "Index", PropertyValueSource.FromIED)));
            Assert.Equal(SignalStatus.AddedFromIED, ((CMTSignalObject)readMaster.Signals.First()).SignalStatus);
        }

        [Fact]
        public void Read_RefusesWhenTheRelaysConfigurationChangedSinceTheProjectsLastWrite()
        {
            NavigatorObject ied = CreateIed();
            // One day before the relay's change time, so the project is older than the relay's
            // configuration and the read throws ConfigurationTimeStampMismatchException.
            Configure(ied, RelayModified.AddDays(-1));
            ICMTDispatcher cmt = new DRAVEVIO.PCM.CP.CMT.Dispatcher.ProxyDispatcher();
            Assert.Throws<ConfigurationTimeStampMismatchException>(() => cmt.ReadProtocolConfigurationFromIed(ied, CMTProtocolEnum.DNP, null));
        }

        // ------------------------------------------------------------------ configuration migration

        [Fact]
        public void Migration_ReimportsTheSCLWithTheNewVersionsIEDAttributesAndMarksTheIED()
        {
            NavigatorObject ied = CreateIed();
            Configure(ied, RelayModified);
            // The file name carries the IED's GUID, so files written for different IED objects do
            // not overwrite each other.
            string project = Path.Combine(Path.GetTempPath(), "migration-" + ied.Dso.GuidValue + ".scd");
            // The SCL declares configVersion 1.1 and has an empty Services element. After
            // migration, the export must show 1.2 and a GetDirectory service, which proves the IED
            // attributes were taken from the new version.
            File.WriteAllText(project, "<SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\"><IED name=\"" + TechKey + "\" type=\"FDR\" manufacturer=\"DRAVEVIO\" configVersion=\"1.1\">"
                + "<Services /><AccessPoint name=\"AP1\"><Server><Authentication none=\"false\" /></Server></AccessPoint></IED></SCL>");
            SCLDataServer scl = (SCLDataServer)ied.Kernel.GetServiceTool("SCLDataServer");
            scl.Load(ied, project);
            DRAVEVIO.PCM.Tools.ICMInterfaces.IIEDConfigurationMigration_V2 icm = new DRAVEVIO.PCM.CP.ConfMigration.Dispatchers.ProxyDispatcher();

            // The relay reports 1.2 as current, and both 1.1 and 1.2 as supported. Completing the
            // update sets IsICMPerformed to the string "true", not a bool.
            Assert.Equal("1.2", icm.GetCurrentIEDVersion(ied));
            Assert.Equal(new[] { "1.1", "1.2" }, icm.GetSupportedIEDVersions(ied));
            Assert.True(icm.CompleteConfigurationUpdate(ied));

            Assert.Equal("true", ied.Dso.GetPropertyValue("IsICMPerformed"));
            Assert.Equal("REx 630", ied.Dso.GetPropertyValue("Family"));
            string export = Path.Combine(Path.GetTempPath(), "migration-" + ied.Dso.GuidValue + "-out.scd");
            scl.ExportSCL(ied, export, null);
            XmlDocument migrated = new XmlDocument();
            migrated.Load(export);
            XmlElement sclIed = (XmlElement)migrated.GetElementsByTagName("IED")[0];
            Assert.Equal(TechKey, sclIed.GetAttribute("name"));
            Assert.Equal("1.2", sclIed.GetAttribute("configVersion"));
            Assert.NotEmpty(sclIed.GetElementsByTagName("GetDirectory").Cast<XmlNode>());
            // The model's StoredBy lists the tool that completed the migration.
            Assert.Equal(new[] { "Dummy ICM Tool" }, ((ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer")).GetModel(ied).StoredBy);
        }

        [Fact]
        public void SetCurrentIEDVersion_TakesOnlyASupportedVersion()
        {
            NavigatorObject ied = CreateIed();
            DRAVEVIO.PCM.Tools.ICMInterfaces.IIEDConfigurationMigration_V2 icm = new DRAVEVIO.PCM.CP.ConfMigration.Dispatchers.ProxyDispatcher();
            // An unsupported version returns false and leaves TerminalVersion at 1.2. A supported
            // one sets it and resets IEDRevision to the string "0".
            Assert.False(icm.SetCurrentIEDVersion(ied, "9.9"));
            Assert.Equal("1.2", ied.Dso.GetPropertyValue("TerminalVersion"));
            Assert.True(icm.SetCurrentIEDVersion(ied, "1.1"));
            Assert.Equal("1.1", ied.Dso.GetPropertyValue("TerminalVersion"));
            Assert.Equal("0", ied.Dso.GetPropertyValue("IEDRevision"));
        }

        // ------------------------------------------------------------------ reboot / restart

        [Fact]
        public void RebootIED_ThroughTheObjectTypesChangeSemanticsService()
        {
            NavigatorObject ied = CreateIed();
            // The change-semantics service comes from the DataHelper that CommonHelper builds for
            // this IED. RebootIED is accepted, and ApplicationSettings is refused with false.
            DataHelper dataHelper = new CommonHelper().InitializeDataHelper(ied);
            ICPChangeSemanticService service = (ICPChangeSemanticService)dataHelper.ChangeSemanticsService;
            Assert.True(service.DoChangeSemantic(ied, ChangeSemanticEnum.RebootIED, new string[0]));
            Assert.False(service.DoChangeSemantic(ied, ChangeSemanticEnum.ApplicationSettings, new string[0]));
        }

        // ------------------------------------------------------------------ configuration identifier

        [Fact]
        public void ConfigurationIdentifier_WrittenToTheRelayIsReadBack()
        {
            NavigatorObject ied = CreateIed();
            DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes.ProxyDispatcher identifier = new DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes.ProxyDispatcher();
            // The identifier starts as the relay's template. The finally block writes it back even
            // when an assert fails, so the transaction tests still match.
            Assert.Equal(RelayTemplate, identifier.GetConfigIdentifierFromIED(ied));
            try
            {
                Assert.True(identifier.SetConfigIdentifierFromIED(ied, "NEW_TEMPLATE_2"));
                Assert.Equal("NEW_TEMPLATE_2", identifier.GetConfigIdentifierFromIED(ied));
            }
            finally
            {
                identifier.SetConfigIdentifierFromIED(ied, RelayTemplate);
            }
        }

        // ------------------------------------------------------------------ connection status

        [Fact]
        public void ConnectionStatus_OnlineAtTheRelaysAddressOnlyWhenItIsValid()
        {
            NavigatorObject ied = CreateIed();
            DRAVEVIO.PCM.CP.IEDConnection.Dispatchers.ConnectionStatus status = new DRAVEVIO.PCM.CP.IEDConnection.Dispatchers.ConnectionStatus();
            // The IED's address reports online. Changing the last octet to 300, which is above
            // 255, makes the status false.
            Assert.True(status.GetConnectionStatus(ied));
            ied.Dso.SetPropertyValue("IP", "127.0.0.300");
            Assert.False(status.GetConnectionStatus(ied));
        }

        // ------------------------------------------------------------------ site information

        [Fact]
        public void SiteInformation_IsWrittenAndReadBackAndAnInvalidAddressRefused()
        {
            NavigatorObject ied = CreateIed();
            ILCTDispatcher lct = new DRAVEVIO.PCM.CP.LCT.LCTDispatcher();
            // All seven site fields must come back unchanged from the relay, in the same order.
            SiteInformation site = new SiteInformation { CustomerName = "Utility", Street = "Grid Road", HouseNumber = "7", ZipCode = "99999", City = "Town", State = "Region", Country = "Land" };
            Assert.True(lct.WriteLCTSiteInfo(ied, site));
            ISiteInformation back;
            Assert.True(lct.ReadLCTSiteInfo(ied, out back));
            Assert.Equal(new[] { "Utility", "Grid Road", "7", "99999", "Town", "Region", "Land" }, new[] { back.CustomerName, back.Street, back.HouseNumber, back.ZipCode, back.City, back.State, back.Country });
            IIEDInformation iedInfo;
            Assert.True(lct.ReadLCTIEDInfo(ied, out iedInfo));
            // Type, software version, serial number and order number are read from the relay and
            // not from the project.
            Assert.Equal(new[] { "FDR", "1.2", "1000001", "FDRA01S1LNNNNNNNNN" }, new[] { iedInfo.IEDType, iedInfo.SWVersion, iedInfo.SerialNumber, iedInfo.OrderNumber });
            // The first octet is 300, so a new LCT dispatcher refuses the write with an exception
            // whose message names IPAddress.
            ied.Dso.SetPropertyValue("IP", "300.1.1.1");
            Exception ex = Assert.ThrowsAny<Exception>(() => new DRAVEVIO.PCM.CP.LCT.LCTDispatcher().WriteLCTSiteInfo(ied, site));
            Assert.Contains("IPAddress", ex.Message);
        }

        // ------------------------------------------------------------------ technical key

        [Fact]
        public void TechnicalKey_ReadFromTheRelayAndSetInIt()
        {
            NavigatorObject ied = CreateIed();
            DRAVEVIO.PCM.CP.TechnicalKey.Classes.ProxyDispatcher keys = new DRAVEVIO.PCM.CP.TechnicalKey.Classes.ProxyDispatcher();
            Assert.Equal(TechKey, keys.GetTechKeyFromIED(ied));
            try
            {
                // The IED's key property is changed before the relay's key, and the finally block
                // restores both in the same order.
                ied.Dso.SetPropertyValue("SCLTechnicalKey", "RLY_B2");
                Assert.True(keys.SetTechKeyInIED(ied, "RLY_B2"));
                Assert.Equal("RLY_B2", keys.GetTechKeyFromIED(ied));
            }
            finally
            {
                ied.Dso.SetPropertyValue("SCLTechnicalKey", TechKey);
                keys.SetTechKeyInIED(ied, TechKey);
            }
        }

        // ------------------------------------------------------------------ GPST setting data

        [Fact]
        public void SettingNames_AreExpandedPerSettingGroup()
        {
            // NumberOfSettingsGroups is set through the base interface. Each name in
            // ZMOPDIS_LineAngValue is then expanded with the suffixes _SG_1 up to _SG_3, one for
            // each group.
            DRAVEVIO.PCM.PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_650 data = new DRAVEVIO.PCM.CP.GPST.Classes.DistanceProtectionSettingData_650();
            ((DRAVEVIO.PCM.PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData)data).NumberOfSettingsGroups = 3;
            data.ZMOPDIS_LineAngValue = new System.Collections.Generic.List<string> { "LineAng" };
            Assert.Equal(new[] { "LineAng_SG_1", "LineAng_SG_2", "LineAng_SG_3" }, data.ZMOPDIS_LineAng);
        }
    }
}
