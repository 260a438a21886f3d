/*
 * Runs the package's communication channels end to end against a running test relay. Each test
 * builds a channel (an FTP client or session, a channel from CPCommunicationFactory chosen by
 * ProtocolEnum, or the connection-status dispatcher), opens a session, does real reads, writes or
 * transfers, and closes the session in a finally block so a failed assertion still releases the
 * connection. Shared helpers give a unique temporary folder, a minimal IED object whose only
 * property is its IP, and an ODBC connect string. Tests that change relay data use freshly
 * generated names or undo their change by rollback or delete, so they can run again against the
 * same relay. One test uses its own TCP server on a free loopback port instead of the relay.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using DRAVEVIO.PCM.Communication.ICommunicationManager;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.IEDConnection.Dispatchers;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>
    /// The package's channels to the relay (Common.FTPClient FTP, Communication ODBC/AutoSQLGen/SPA, IEDConnection connection status),
    /// run against the relay stand-in started by stubs/ied/start.sh (FTP 127.0.0.1:2121, DSN IEDMemDb_1,
    /// SPA 127.0.0.1:7001). Runs need MONO_IOMAP=all (the FTP session joins local paths with '\').
    /// </summary>
    public class CommunicationTests
    {
        /// <summary>
        /// Address and port of the relay's FTP server. The login pair below serves both FTP and,
        /// base64-encoded, the ODBC connect string.
        /// </summary>
        private const string IP = "127.0.0.1";
        private const int FtpPort = 2121;
        private const string User = "Administrator";
        private const string Password = "Administrator";

        private static string TempFolder()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) makes each call's folder distinct,
            // so one test's downloads never overwrite another's.
            string folder = Path.Combine(Path.GetTempPath(), "comm" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>An IED as the host hands it over: its Dso property IP names the relay.</summary>
        private static IPCMNavigatorStructureObject Ied(string ip)
        {
            // The IED has no object type and a fresh Kernel; the channels under test read only its
            // Dso property IP.
            NavigatorObject ied = new NavigatorObject("IED1", DataStructureObjectType.Ied, null, new Kernel(), null);
            ied.Dso.SetPropertyValue("IP", ip);
            return ied;
        }

        /// <summary>The connect string in the form Utilities.Helper DataHelper.BuildDSNConnectString gives it.</summary>
        private static string ConnectString(string database)
        {
            // User and password are each UTF-8 encoded, base64-encoded and wrapped in square
            // brackets; only the database name differs between callers.
            return "DSN=IEDMemDb_1;DATABASE=" + database + ";SERVER=" + IP
                + ";UID=[" + Convert.ToBase64String(Encoding.UTF8.GetBytes(User)) + "]"
                + ";PWD=[" + Convert.ToBase64String(Encoding.UTF8.GetBytes(Password)) + "]";
        }

        [Fact]
        public void FtpClient_ListsGetsAndPutsRelayFiles()
        {
            string local = TempFolder();
            // The name is upload, then the first 8 hex digits of a GUID, then .zip, so each run
            // uploads a new file instead of overwriting one left on the relay. The content is 1500
            // zero bytes.
            string upload = "upload" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".zip";
            File.WriteAllBytes(Path.Combine(local, upload), new byte[1500]);
            FTPClient client = new FTPClient(Ied(IP));
            try
            {
                // The session is opened in Normal security mode, and every later call in this test
                // reuses it.
                Assert.True(client.InitialiseFTPSession(IP, FtpPort, User, Password, SecurityMode.Normal));

                ArrayList drec = client.GetDirectoryFiles("drec");
                // GetDirectoryFiles also reports its outcome through ListReadyEventStatus:
                // "Completed" here, against "Failed" for the missing folder at the end.
                Assert.Equal("Completed", client.ListReadyEventStatus);
                Assert.Contains("drec1h.zip", drec.ToArray());
                Assert.Contains("drec1.zip", drec.ToArray());

                // Info.xml from the root, then a file of another folder in the same session
                Assert.True(client.GetFile("Info.xml", "/", local));
                XmlDocument info = new XmlDocument();
                info.Load(Path.Combine(local, "Info.xml"));
                Assert.NotNull(info.SelectSingleNode("//IEDConnPackInterface/@Version"));
                Assert.True(client.GetFile("IEC61850.zip", "iec61850", local));
                // A zip archive starts with the bytes PK, so a first byte of 'P' shows that the
                // download holds the start of a zip archive.
                Assert.Equal((byte)'P', File.ReadAllBytes(Path.Combine(local, "IEC61850.zip"))[0]);

                // Uploads into the Tools folder; that folder's listing must then show the new
                // name.
                Assert.True(client.PutFile(upload, local, "Tools"));
                Assert.Contains(upload, client.GetDirectoryFiles("Tools").ToArray());

                // A missing folder raises no exception; only the status property turns to
                // "Failed".
                client.GetDirectoryFiles("nosuchfolder");
                Assert.Equal("Failed", client.ListReadyEventStatus);
            }
            finally
            {
                // Disconnect runs even when an assertion fails, so the relay's session is closed.
                client.Disconnect();
            }
        }

        [Fact]
        public void FtpChannel_GetsWholeFileOfUnknownSizeAndDeletes()
        {
            string local = TempFolder();
            // The factory picks the channel class by protocol; the class-name check ties
            // ProtocolEnum.FTPCommunication to the FTP channel.
            ICPCommunication ftp = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.FTPCommunication);
            Assert.Equal("FTP", ftp.GetType().Name);
            CPFTPObject server = new CPFTPObject();
            server.Server = IP;
            server.Port = FtpPort;
            // BeginSession only connects to the server and port in the CPFTPObject; the login is a
            // separate call.
            Assert.True(ftp.BeginSession(server));
            try
            {
                ftp.LogIn(User, Password);
                // Size 0 (not known) as CPTechKeyAccessFacade asks: the whole file must arrive, not one block
                int listedSize = 0;
                // The size in the /drec listing is the reference for the length check after the
                // download.
                ArrayList files = ftp.GetFileList("/drec");
                foreach (FTPFile file in files)
                {
                    if (file.Name == "drec1.zip")
                    {
                        listedSize = file.Size;
                    }
                }
                // The listed size must be above 256 bytes, so the length comparison can tell a
                // whole file from a short partial one.
                Assert.True(listedSize > 256);
                Assert.True(ftp.GetFile("drec1.zip", "/drec", local, 0));
                // The downloaded file's length must equal the listed size exactly.
                Assert.Equal(listedSize, (int)new FileInfo(Path.Combine(local, "drec1.zip")).Length);

                // A uniquely named 10-byte file is put into /flash, found in its listing and then
                // deleted, which leaves /flash as it was.
                string name = "del" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".zip";
                File.WriteAllBytes(Path.Combine(local, name), new byte[10]);
                Assert.True(ftp.PutFile(name, local, "/flash"));
                Assert.Contains(name, ftp.GetDirFileList("/flash").ToArray());
                Assert.True(ftp.DeleteFiles(name, "/flash"));
                Assert.DoesNotContain(name, ftp.GetDirFileList("/flash").ToArray());
            }
            finally
            {
                ftp.EndSession();
            }
        }

        /// <summary>
        /// A server whose greeting and log-in replies fill more than one 512-byte read: the reply read last
        /// ("230", split over two reads) decides the log-in; a reply without a line end is read as it is.
        /// </summary>
        [Fact]
        public void FtpSession_LogInReadsRepliesSplitOverReads()
        {
            // Port 0 lets the operating system choose a free port; the client reads the real port
            // from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The test's own server writes the greeting at once and every later reply only after
            // reading one command line from the client.
            Task.Run(() =>
            {
                using (TcpClient connection = listener.AcceptTcpClient())
                {
                    NetworkStream stream = connection.GetStream();
                    StreamReader commands = new StreamReader(stream, Encoding.ASCII);
                    // 497 bytes of greeting and 8 of the user reply: "230 logged in" starts at byte 505.
                    foreach (string reply in new[] { "220-" + new string('x', 480) + "\r\n220 ready\r\n", "331 ok\r\n", "230 logged in\r\n" })
                    {
                        // A reply other than the greeting waits for one command line (user, then
                        // password), so each reply answers its own command.
                        if (!reply.StartsWith("220")) commands.ReadLine();
                        byte[] bytes = Encoding.ASCII.GetBytes(reply);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    // Waits for one more line, or for the connection to close, so the server does
                    // not drop the connection while the client is still working.
                    commands.ReadLine();
                }
            });
            // FTPSession is driven directly, below FTPClient: Initialize reads the greeting and
            // LogIn sends the credentials.
            FTPSession session = new FTPSession(IP, ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                Assert.True(session.Initialize());
                Assert.True(session.LogIn(User, Password));
                // SetCurrentResponse parses a raw reply line; code 226 maps to
                // FTPResponses.TransferComplete.
                session.SetCurrentResponse("226 Transfer complete");
                Assert.Equal(DRAVEVIO.PCM.CP.Common.FTPClient.Enums.FTPResponses.TransferComplete, session.CurrentResponse);
            }
            finally
            {
                // The client side is closed before the listener stops.
                session.Dispose();
                listener.Stop();
            }
        }

        [Fact]
        public void FtpClient_RefusedLoginRaisesWrongPassword()
        {
            FTPClient client = new FTPClient(Ied(IP));
            ConnectionException refused = Assert.Throws<ConnectionException>(
                () => client.InitialiseFTPSession(IP, FtpPort, User, "wrong", SecurityMode.Secure, true));
            Assert.Equal(ConnectionException.Type.WrongPassword, refused.ExceptionType);
            // In SecurityMode.None the same refused login shows only as a false return value.
            Assert.False(client.InitialiseFTPSession(IP, FtpPort, User, "wrong", SecurityMode.None));
        }

        [Fact]
        public void OdbcChannel_SelectsAndRollsBackAnUpdate()
        {
            // The SqlNonNativeContinous channel runs raw SQL against the relay's vardata database.
            ICPCommunication odbc = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.SqlNonNativeContinous);
            // CPDataAccess's facades take their raw-SQL branch when the channel's class name equals this name
            Assert.Equal(ProtocolEnum.VDIDProtocol.ToString(), odbc.GetType().Name);
            Assert.Equal(ProtocolEnum.PCMCPParallelTrans.ToString(), odbc.GetType().Name);
            Assert.True(odbc.BeginSession(ConnectString("vardata")));
            try
            {
                const string select = "SELECT ParamValue FROM ObjParams WHERE ObjAttrOid='Sys.TermId.1.PARAM.9.Value'";
                Assert.Equal("FDR", odbc.ExecuteSelect(select).Tables[0].Rows[0][0]);

                // Between BeginTransaction and CancelTransaction, selects on the same session see
                // the update. Cancelling rolls it back, so the stored value is unchanged after the
                // test.
                Assert.True(odbc.BeginTransaction());
                // UpdateQuery returns the number of rows affected; exactly one row has this object
                // attribute id.
                Assert.Equal(1, odbc.UpdateQuery("UPDATE ObjParams SET ParamValue='RLY_X' WHERE ObjAttrOid='Sys.TermId.1.PARAM.9.Value'"));
                Assert.Equal("RLY_X", odbc.ExecuteSelect(select).Tables[0].Rows[0][0]);
                Assert.True(odbc.CancelTransaction());
                Assert.Equal("FDR", odbc.ExecuteSelect(select).Tables[0].Rows[0][0]);
            }
            finally
            {
                odbc.EndSession();
            }
        }

        [Fact]
        public void AutoSqlGenChannel_RowApiCommits()
        {
            // The key is Test.Comm., then 8 hex digits, then .Value. No earlier run has used it,
            // so the insert cannot hit an existing row.
            string oid = "Test.Comm." + Guid.NewGuid().ToString("N").Substring(0, 8) + ".Value";
            ICPCommunication rows = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutoSQLGen);
            // The AutoSQLGen channel works on tables and rows rather than SQL text: SelectRows
            // takes a table and a filter, UpdateRows a filter, column names and a value.
            Assert.Equal("AutoSQLGenODBC", rows.GetType().Name);
            Assert.True(rows.BeginSession(ConnectString("vardata")));
            try
            {
                rows.BeginTransaction();
                DataRow[] name = rows.SelectRows("ObjParams", "ObjAttrOid='Sys.TermId.1.PARAM.9.Value'");
                Assert.Single(name);
                Assert.Equal("FDR", name[0]["ParamValue"]);
                // InsertOneRow gets the table, the key and the value "1"; UpdateRows then changes
                // the one row to "2".
                rows.InsertOneRow("ObjParams", oid, "1");
                Assert.Equal(1, rows.UpdateRows("ObjParams", "ObjAttrOid='" + oid + "'", new string[] { "ParamValue" }, "2"));
                Assert.True(rows.CommitTransaction());
            }
            finally
            {
                rows.EndSession();
            }

            // A separate plain ODBC channel, opened after the AutoSQLGen session has ended, shows
            // that the commit reached the database.
            ICPCommunication check = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.ODBC);
            Assert.True(check.BeginSession(ConnectString("vardata")));
            try
            {
                Assert.Equal("2", check.ExecuteSelect("SELECT ParamValue FROM ObjParams WHERE ObjAttrOid='" + oid + "'").Tables[0].Rows[0][0]);
            }
            finally
            {
                check.EndSession();
            }

            // The same channel object is opened again after EndSession to remove the test row, so
            // the table ends as it began.
            Assert.True(rows.BeginSession(ConnectString("vardata")));
            try
            {
                rows.BeginTransaction();
                Assert.Equal(1, rows.DeleteRows("ObjParams", "ObjAttrOid='" + oid + "'"));
                Assert.True(rows.CommitTransaction());
                // The emptiness check runs in its own transaction, which is cancelled because it
                // changed nothing.
                rows.BeginTransaction();
                Assert.Empty(rows.SelectRows("ObjParams", "ObjAttrOid='" + oid + "'"));
                rows.CancelTransaction();
            }
            finally
            {
                rows.EndSession();
            }
        }

        [Fact]
        public void SpaChannel_WriteThenReadBack()
        {
            ICPCommunication spa = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.SPAprotocol);
            Assert.True(spa.BeginSession(Ied(IP)));
            try
            {
                // Random.Next excludes its upper bound, so the value is a four-digit number from
                // 1000 to 9998. A random value makes it unlikely that a previous run's value
                // passes the read-back.
                string value = new Random().Next(1000, 9999).ToString();
                // A write reports Success while a read reports Done; these are two distinct status
                // values.
                PCMParameterDescription write = (PCMParameterDescription)spa.WriteParameter(new PCMParameterDescription("5V17", value));
                Assert.Equal(ParameterJobStatus.Success, write.Status);

                PCMParameterDescription read = (PCMParameterDescription)spa.ReadParameter(new PCMParameterDescription("5V17", null, ParameterJobStatus.NotSet));
                Assert.Equal(ParameterJobStatus.Done, read.Status);
                Assert.Equal(value, read.Value);

                // An address the relay does not hold is refused
                PCMParameterDescription unknown = (PCMParameterDescription)spa.ReadParameter(new PCMParameterDescription("99V99", null));
                // The refusal comes back as status Failed rather than as an exception.
                Assert.Equal(ParameterJobStatus.Failed, unknown.Status);
            }
            finally
            {
                spa.EndSession();
            }

            // The parameter facade reads the active settings once and then hands back what it read.
            DRAVEVIO.PCM.CP.CPDataAccess.CPDAPSTInstanceDataFacade parameters = new DRAVEVIO.PCM.CP.CPDataAccess.CPDAPSTInstanceDataFacade();
            // The facade opens its own channel to the IED; the first call reads the relay and
            // returns a description with status Done.
            object active = parameters.GetActiveSettings(Ied(IP), new PCMParameterDescription("5V17", null, ParameterJobStatus.NotSet));
            Assert.Equal(ParameterJobStatus.Done, ((PCMParameterDescription)active).Status);
            // The second call, with a new IED object and a new description, returns the very same
            // object as the first. This shows the result is kept rather than read again.
            Assert.Same(active, parameters.GetActiveSettings(Ied(IP), new PCMParameterDescription("5V17", null, ParameterJobStatus.NotSet)));
        }

        [Fact]
        public void ConnectionStatus_ReachableOnlyForValidAddress()
        {
            ConnectionStatus status = new ConnectionStatus();
            // A reachable relay gives health status 0.
            Assert.True(status.GetConnectionStatus(Ied(IP)));
            Assert.Equal(0, status.GetIEDHealthStatus(Ied(IP)));
            // An address with a part above 255 is not a valid IPv4 address, so the connection
            // status is false and the health status is 2.
            Assert.False(status.GetConnectionStatus(Ied("300.1.2.3")));
            Assert.Equal(2, status.GetIEDHealthStatus(Ied("300.1.2.3")));
        }
    }
}
