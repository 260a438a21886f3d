using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    /// <summary>
    /// SPA-bus master for one relay, carried over TCP to the relay's address (the IED NSO's Dso
    /// property "IP"). A parameter is a PCMParameterDescription whose Name is the SPA data address
    /// (channel, category, data number, e.g. "10V43"). Read:  ">1R10V43:cs" answered by "&lt;1D:value:cs";
    /// write: ">1W10V43:value:cs" answered by "&lt;1A:cs", a refusal by "&lt;1N:cs". Each message ends with
    /// CR; cs is the sum of the message's characters up to the last ':' modulo 256 in two hex digits.
    /// The parameter comes back with Status Success (and the value read) or Failed.
    /// </summary>
    public class SPA : ICPCommunication
    {
        #region Member Variable (s)

        /// <summary>
        /// TCP port of the relay's SPA-bus gateway
        /// </summary>
        public const int SPAPort = 7001;

        /// <summary>
        /// SPA slave number of the relay behind the gateway
        /// </summary>
        private const string SlaveNumber = "1";

        /// <summary>
        /// Time in ms to wait for the relay's reply when the caller gives none
        /// </summary>
        private const int DefaultReplyTimeout = 5000;

        private TcpClient _client;
        private NetworkStream _stream;
        private object _status;
        private object _response = null;

        #endregion

        public event CommunicationCompleteHandler CommCompleted;

        public SPA()
        {
        }

        /// <summary>
        /// Connects to the relay of the given IED NSO; false when it cannot be reached
        /// </summary>
        public bool BeginSession(object NSO)
        {
            EndSession();
            IPCMNavigatorStructureObject iedNso = (IPCMNavigatorStructureObject)NSO;
            string ip = Convert.ToString(iedNso.Dso.GetPropertyValue("IP"));
            try
            {
                _client = new TcpClient();
                _client.Connect(ip, SPAPort);
                _stream = _client.GetStream();
                return true;
            }
            catch (SocketException)
            {
                EndSession();
                return false;
            }
        }

        public void EndSession()
        {
            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }
            if (_client != null)
            {
                _client.Close();
                _client = null;
            }
        }

        public object ReadParameter(object parameter)
        {
            PCMParameterDescription param = (PCMParameterDescription)parameter;
            string reply = Exchange(">" + SlaveNumber + "R" + param.Name + ":", DefaultReplyTimeout);
            string prefix = "<" + SlaveNumber + "D:";
            if (reply != null && reply.StartsWith(prefix) && reply.LastIndexOf(':') >= prefix.Length)
            {
                param.Value = reply.Substring(prefix.Length, reply.LastIndexOf(':') - prefix.Length);
                param.Status = ParameterJobStatus.Success;
            }
            else
            {
                param.Status = ParameterJobStatus.Failed;
            }
            return param;
        }

        /// <summary>
        /// Reads each parameter in turn; each gets its own status
        /// </summary>
        public object ReadParam(object[] parameters)
        {
            foreach (object parameter in parameters)
            {
                ReadParameter(parameter);
            }
            return parameters;
        }

        public object WriteParameter(object parameter)
        {
            return WriteParameter(parameter, DefaultReplyTimeout, 1);
        }

        /// <summary>
        /// Writes the value, waiting up to delay ms for the acknowledgement, and tries up to retry
        /// times until the relay acknowledges
        /// </summary>
        public object WriteParameter(object parameter, int delay, int retry)
        {
            PCMParameterDescription param = (PCMParameterDescription)parameter;
            string value = Convert.ToString(param.Value, CultureInfo.InvariantCulture);
            param.Status = ParameterJobStatus.Failed;
            for (int attempt = 0; attempt < Math.Max(1, retry); attempt++)
            {
                string reply = Exchange(">" + SlaveNumber + "W" + param.Name + ":" + value + ":", delay);
                if (reply != null && reply.StartsWith("<" + SlaveNumber + "A:"))
                {
                    param.Status = ParameterJobStatus.Success;
                    break;
                }
            }
            return param;
        }

        /// <summary>
        /// Sends one message with its checksum and CR, and returns the reply without CR, or null when
        /// there is no session or no reply in time
        /// </summary>
        private string Exchange(string message, int replyTimeout)
        {
            if (_stream == null)
            {
                return null;
            }
            byte[] request = Encoding.ASCII.GetBytes(message + Checksum(message) + "\r");
            try
            {
                _stream.Write(request, 0, request.Length);
                _stream.ReadTimeout = replyTimeout;
                StringBuilder reply = new StringBuilder();
                int next;
                while ((next = _stream.ReadByte()) != -1 && next != '\r')
                {
                    reply.Append((char)next);
                }
                if (next == -1)
                {
                    return null;
                }
                _response = reply.ToString();
                return reply.ToString();
            }
            catch (System.IO.IOException)
            {
                EndSession();
                return null;
            }
        }

        private static string Checksum(string message)
        {
            int sum = 0;
            foreach (char c in message)
            {
                sum += c;
            }
            return (sum % 256).ToString("X2");
        }

        public object Response
        {
            get { return _response; }
        }

        public object Status
        {
            get { return _status; }
            set { _status = value; }
        }

        #region Members of other protocols

        public void LogIn(string UserName, string Password)
        {
        }

        public bool ChangeWorkDir(string TargetFolder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ArrayList GetDirFileList(string SourceFolder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ArrayList GetDirFileList(string SourceFolder, bool isSoftIED)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool GetFile(string FileName, string TargetFolder, int FileSize)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool GetFile(string FileName, string SourceFolder, string TargetFolder, int FileSize)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ArrayList GetFileList()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ArrayList GetFileList(string SourceFolder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool GetFileSize(string response)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool DeleteFiles(string FileName, string SourceFolder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool PutFile(string FileName, string SourceFolder, string TargetFolder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StartWriteJob(object[] description, object jobControl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StartReadJob(object[] description, object jobControl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StopJob()
        {
        }

        public void SkipJob()
        {
        }

        public void RetryJob()
        {
        }

        public DataSet ExecuteSelect(string query)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool BeginTransaction()
        {
            return true;
        }

        public bool CommitTransaction()
        {
            return true;
        }

        public bool CancelTransaction()
        {
            return true;
        }

        public bool ExecuteQuery(string Query)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int UpdateQuery(string query)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int DeleteRows(string iedTableName, string filterExpression)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DataRow[] SelectRows(string iedTableName, string filterExpression)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void InsertOneRow(string iedTableName, params object[] rowMemberValues)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int UpdateRows(string iedTableName, string filterExpression, string[] columnNames, params object[] newRowMemberValues)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
