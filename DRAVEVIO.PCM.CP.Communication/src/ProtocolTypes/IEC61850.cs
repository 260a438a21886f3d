/*
 * Implements ICPCommunication by answering every upload/download, database and parameter call with
 * a fixed result and no network or database work. Session and transaction calls report success.
 * File calls report failure, null or an empty list. Parameter reads and writes give null, and the
 * four row-level table operations throw. Response stays null because nothing assigns _response,
 * Status simply holds whatever a caller stores, and CommCompleted is declared but never raised
 * here.
 */
using System;
using System.Collections;
using System.Data;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    public class IEC61850 : ICPCommunication
    {
        #region Fields

        /// <summary>
        /// Backing value for Status; it is neither read nor changed by any method in this class,
        /// only through the property.
        /// </summary>
        private object _status;

        #endregion Fields

        #region Events

        public event CommunicationCompleteHandler CommCompleted;

        #endregion Events

        #region Properties

        /// <summary>
        /// Read-only view of _response, which nothing in this class assigns, so callers always get
        /// null.
        /// </summary>
        public object Response
        {
            get { return this._response; }
        }

        public object Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        #endregion Properties

        #region Methods

        private object _response = null;

        #region UploadDownloadMethods

        /// <summary>
        /// Accepts any session object, including null, and reports success without storing it, so
        /// later calls behave the same whether or not a session was begun.
        /// </summary>
        public bool BeginSession(object NSO)
        {
            return true;
        }

        public void LogIn(string UserName, string Password)
        {
        }

        public bool ChangeWorkDir(string TargetFolder)
        {
            return false;
        }

        /// <summary>
        /// Returns null rather than an empty list, unlike GetFileList, so callers that enumerate
        /// the result must test for null first.
        /// </summary>
        public System.Collections.ArrayList GetDirFileList(string SourceFolder, bool IsSoftIED)
        {
            return null;
        }

        /// <summary>
        /// Delegates with IsSoftIED set to false, so it too yields null.
        /// </summary>
        public System.Collections.ArrayList GetDirFileList(string SourceFolder)
        {
            return GetDirFileList(SourceFolder, false);
        }

        public bool GetFile(string FileName, string TargetFolder, int FileSize)
        {
            return false;
        }

        public bool GetFile(string FileName, string SourceFolder, string TargetFolder, int FileSize)
        {
            return false;
        }

        public System.Collections.ArrayList GetFileList()
        {
            return new System.Collections.ArrayList();
        }

        public System.Collections.ArrayList GetFileList(string SourceFolder)
        {
            return new System.Collections.ArrayList();
        }

        /// <summary>
        /// Always reports false whatever response text is passed.
        /// </summary>
        public bool GetFileSize(string response)
        {
            return false;
        }

        public bool DeleteFiles(string FileName, string SourceFolder)
        {
            return false;
        }

        public bool PutFile(string FileName, string SourceFolder, string TargetFolder)
        {
            return false;
        }

        public void StartWriteJob(object[] description, object jobControl)
        {
        }

        public void StartReadJob(object[] description, object jobControl)
        {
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

        #endregion UploadDownloadMethods

        #region DBMethods

        /// <summary>
        /// Returns a new DataSet with no tables, so code that indexes Tables[0] on the result will
        /// throw.
        /// </summary>
        public DataSet ExecuteSelect(string query)
        {
            return new System.Data.DataSet();
        }

        /// <summary>
        /// The three transaction calls all report success, letting caller sequences of begin,
        /// execute and commit run through without error.
        /// </summary>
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
            return true;
        }

        /// <summary>
        /// Zero stands for no rows affected, whatever the query says.
        /// </summary>
        public int UpdateQuery(string query)
        {
            return 0;
        }

        public void EndSession()
        {
        }

        #endregion DBMethods

        #region Read/Write Parameter

        /// <summary>
        /// All parameter reads and writes return null, including the overload whose delay and retry
        /// arguments are ignored.
        /// </summary>
        public object ReadParameter(object parameter)
        {
            return null;
        }

        public object ReadParam(object[] parameter)
        {
            return null;
        }

        public object WriteParameter(object parameter)
        {
            return null;
        }

        public object WriteParameter(object parameter, int delay, int retry)
        {
            return null;
        }

        #endregion Read/Write Parameter

        #endregion Methods

        #region ICPCommunication Members

        /// <summary>
        /// Each row-level table member throws a general Exception rather than returning a value, so
        /// callers must catch it.
        /// </summary>
        public int DeleteRows(string iedTableName, string filterExpression)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DataRow[] SelectRows(string iedTableName, string filterExpression)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void InsertOneRow(string iedTableName,params object[] rowMemberValues)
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
