/*
 * Checks that a DataHelper built from the IED object opens sessions on the relay's databases, and
 * that the version check compares the IED's SCLTechnicalKey with the key the relay holds in its
 * vardata database. xUnit makes a new instance for each test, so each test gets its own IED
 * object. Each test ends every session in a finally block. The key-write test changes the relay
 * itself and writes RLY_A1 back afterwards, so the other tests still find the relay on the project
 * key.
 */
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>
    /// The package's connection to a relay (Utilities.Helper with the object type's DataHelper), against the relay stand-in
    /// started by stubs/ied/start.sh: relay type FDR 1.2 with technical key RLY_A1, default key TEMPLATE.
    /// </summary>
    public class ConnectTests
    {
        /// <summary>
        /// The ObjParams row whose ParamValue holds the relay's technical key; the writes and the
        /// read-back both select by it.
        /// </summary>
        private const string TechnicalKeyOid = "Conf.IEC61850.1.PARAM.1.Value";
        // The IED object comes first: loading its object type sets up the package's facades.
        private readonly NavigatorObject _ied = Package.CreateIed();
        private readonly CommonHelper _common = new CommonHelper();

        /// <summary>
        /// Opens only the vardata session and passes autoSql through unchanged; the version test
        /// passes false and the key-write test passes true.
        /// </summary>
        private DataHelper Connect(IPCMNavigatorStructureObject ied, bool autoSql)
        {
            DataHelper helper = _common.InitializeDataHelper(ied);
            Assert.True(helper.BeginSessionForVardataDB(helper.DSNMemdbVersion, "127.0.0.1", helper.Uid, helper.Pwd, helper.IsIEDCommandSupported, autoSql));
            return helper;
        }

        /// <summary>
        /// Asserting a count of exactly 1 fails the test if the key row is missing or duplicated.
        /// </summary>
        private static void SetRelayKey(ICPCommunication relay, string key)
        {
            relay.BeginTransaction();
            Assert.Equal(1, relay.UpdateRows("ObjParams", "ObjAttrOid='" + TechnicalKeyOid + "'", new[] { "ParamValue" }, key));
            relay.CommitTransaction();
        }

        [Fact]
        public void DataHelperOpensASessionToEachRelayDatabase()
        {
            DataHelper helper = _common.InitializeDataHelper(_ied);
            try
            {
                // All four sessions use the same host, user and password taken from the helper.
                Assert.True(helper.BeginDebugSession(helper.DSNMemdbVersion, "127.0.0.1", helper.Uid, helper.Pwd, helper.IsIEDCommandSupported));
                Assert.True(helper.BeginSessionForActlogDB(helper.DSNMemdbVersion, "127.0.0.1", helper.Uid, helper.Pwd, helper.IsIEDCommandSupported));
                Assert.True(helper.BeginSessionForRunTimeDB(helper.DSNMemdbVersion, "127.0.0.1", helper.Uid, helper.Pwd, helper.IsIEDCommandSupported));
                Assert.True(helper.BeginSessionForVardataDB(helper.DSNMemdbVersion, "127.0.0.1", helper.Uid, helper.Pwd, helper.IsIEDCommandSupported, true));
            }
            finally
            {
                // Runs even when an assertion fails, so no session stays open.
                helper.EndSessionForAllDB();
            }
        }

        [Fact]
        public void VersionCheckAcceptsTheProjectsRelayAndRefusesAnotherTechnicalKey()
        {
            NavigatorObject ied = _ied;
            ied.Dso.SetPropertyValue("SCLTechnicalKey", "RLY_A1");
            DataHelper helper = Connect(ied, false);
            try
            {
                Assert.True(_common.CheckIEDInterfaces(ied, helper));
                Assert.True(_common.CheckIEDVersion(ied, helper.VardataDBConnectionODBC, helper, false));

                // Only the IED's key changes and the relay keeps RLY_A1, so the same check now
                // throws.
                ied.Dso.SetPropertyValue("SCLTechnicalKey", "OTHER1");
                Assert.Throws<TechKeyMismatchException>(() => _common.CheckIEDVersion(ied, helper.VardataDBConnectionODBC, helper, false));
            }
            finally
            {
                helper.EndSessionForAllDB();
            }
        }

        [Fact]
        public void RelayOnItsDefaultKeyGetsTheProjectKeyOnACommonWrite()
        {
            NavigatorObject ied = _ied;
            ied.Dso.SetPropertyValue("SCLTechnicalKey", "RLY_A1");
            DataHelper helper = Connect(ied, true);
            try
            {
                // Puts the relay on its default key TEMPLATE.
                SetRelayKey(helper.VardataDBConnection, "TEMPLATE");

                helper.VardataDBConnection.BeginTransaction();
                // With false the mismatch throws; with true the same check returns true and writes
                // the project key, which the commit keeps.
                Assert.Throws<TechKeyMismatchException>(() => _common.CheckIEDVersion(ied, helper.VardataDBConnection, helper, false));
                Assert.True(_common.CheckIEDVersion(ied, helper.VardataDBConnection, helper, true));
                helper.VardataDBConnection.CommitTransaction();

                helper.VardataDBConnection.BeginTransaction();
                // Read in its own transaction and cancelled, because nothing is written.
                Assert.Equal("RLY_A1", helper.VardataDBConnection.SelectRows("ObjParams", "ObjAttrOid='" + TechnicalKeyOid + "'")[0]["ParamValue"]);
                helper.VardataDBConnection.CancelTransaction();
            }
            finally
            {
                // Restores the project key even after a failure.
                SetRelayKey(helper.VardataDBConnection, "RLY_A1");
                helper.EndSessionForAllDB();
            }
        }
    }
}
