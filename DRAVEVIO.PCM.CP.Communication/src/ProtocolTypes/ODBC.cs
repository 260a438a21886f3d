/*
 * Adapts ODBCDataAccess to ICPCommunication: session start and end map onto the base class's
 * OpenConnection and CloseConnection, and the interface's query and transaction members not
 * declared here are inherited from that base class. Callers can hold it as an ICPCommunication for
 * SQL work only. Even the generic LogIn and StopJob throw here, so code written for any channel
 * must avoid them. CPDASCLFacade's parameter methods call SelectRows and UpdateRows, which also
 * throw, so this channel cannot be set as that facade's Connection.
 */
using System;
using System.Collections;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    /// <summary>
    /// Plain ODBC channel: the session is one ODBCDataAccess connection, opened with the DSN
    /// connection string handed to BeginSession; SQL text and transactions are ODBCDataAccess's.
    /// The FTP, job, parameter and row members of the interface throw here.
    /// </summary>
    public class ODBC : ODBCDataAccess, ICPCommunication
    {
        #region Member Variables(s)

        /// <summary>
        /// Status is whatever a caller last stored; Response is only read here and starts as null.
        /// </summary>
        object status, response = null;

        #endregion

        public event CommunicationCompleteHandler CommCompleted;

        public ODBC()
        {
        }

        /// <summary>
        /// The argument's ToString text is the connection string, so a null argument throws
        /// NullReferenceException. The result is OpenConnection's.
        /// </summary>
        public bool BeginSession(object connectionString)
        {
            return OpenConnection(connectionString.ToString());
        }

        /// <summary>
        /// Returns nothing, so the close result is not passed to the caller.
        /// </summary>
        public void EndSession()
        {
            CloseConnection();
        }

        public object Response
        {
            get { return response; }
        }

        public object Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Unlike SPA, where LogIn does nothing, a generic login after BeginSession fails on this
        /// channel.
        /// </summary>
        public void LogIn(string UserName, string Password)
        {
            throw new Exception("The method or operation is not implemented.");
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

        public object ReadParameter(object parameter)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object ReadParam(object[] parameters)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object WriteParameter(object parameter)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object WriteParameter(object parameter, int delay, int retry)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// SPA treats StopJob, SkipJob and RetryJob as no-ops, but here all three throw.
        /// </summary>
        public void StopJob()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SkipJob()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RetryJob()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int DeleteRows(string iedTableName, string filterExpression)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// SelectRows throws here, so any row lookup made through this channel fails.
        /// </summary>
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
    }
}
