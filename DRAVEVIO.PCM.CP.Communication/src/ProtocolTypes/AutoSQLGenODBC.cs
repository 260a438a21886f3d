/*
 * Exposes the communication interface over an ODBC database by holding at most one IEDDataBase at
 * a time. BeginSession takes the database name from the connection string and opens the
 * IEDDataBase. BeginTransaction, CommitTransaction and CancelTransaction forward to it, and the
 * row methods pass straight through to its in-memory tables. The calls go in this order:
 * BeginSession, BeginTransaction, row calls, then CommitTransaction or CancelTransaction, and
 * finally EndSession, which closes the connection and frees the slot for a new session.
 */
using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    public class AutoSQLGenODBC : ICPCommunication
    {
        #region Member Variables(s)

        /// <summary>
        /// status is read and written only through the Status property; response backs the
        /// read-only Response property.
        /// </summary>
        object status, response = null;
        /// <summary>
        /// The database of the open session, or null when there is none. The transaction methods
        /// return false while it is null, and the row methods need it set.
        /// </summary>
        IEDDataBase currentIEDDataBase = null;

        #endregion

        #region Method(s)

        public AutoSQLGenODBC()
        {
        }

        /// <summary>
        /// Opens a session only when none is open; a second call while one is open returns false
        /// and leaves the existing database untouched. The argument is converted with ToString, so
        /// any object whose ToString yields the connection string can be passed.
        /// </summary>
        public bool BeginSession(object connectionString)
        {
            bool transactionStatus = false;
            string iedDataBaseName = string.Empty;

            if (currentIEDDataBase == null)
            {
                try
                {
                    // The name is parsed first because IEDDataTable passes it to IEDMetaData to
                    // pick the primary-key columns of each table.
                    iedDataBaseName = GetIEDDataBaseName(connectionString.ToString());

                    currentIEDDataBase = new IEDDataBase(iedDataBaseName, connectionString.ToString());
                    currentIEDDataBase.OpenSession();

                    transactionStatus = true;
                }
                catch (Exception)
                {
                    // Clearing the field on any failure, whether in parsing or in connecting, lets
                    // a later BeginSession try again; the exception is rethrown unchanged to the
                    // caller.
                    currentIEDDataBase = null;
                    throw;
                }
            }
            return transactionStatus;
        }

        /// <summary>
        /// Returns false without a session. With one, IEDDataBase starts a serializable transaction
        /// only if none is pending, so a second call still returns true and keeps the first
        /// transaction.
        /// </summary>
        public bool BeginTransaction()
        {
            bool transactionStatus = false;

            if (currentIEDDataBase != null)
            {
                currentIEDDataBase.BeginTransaction();
                transactionStatus = true;
            }

            return transactionStatus;
        }

        /// <summary>
        /// Returns true once forwarded, even if no transaction was pending, because IEDDataBase
        /// ignores a commit without one; exceptions from writing the changes propagate to the
        /// caller.
        /// </summary>
        public bool CommitTransaction()
        {
            bool transactionStatus = false;

            if (currentIEDDataBase != null)
            {
                currentIEDDataBase.CommitTransaction();
                transactionStatus = true;
            }

            return transactionStatus;
        }

        /// <summary>
        /// Same contract as CommitTransaction, but the pending in-memory changes are dropped, and
        /// an error from the database rollback is swallowed inside IEDDataBase.
        /// </summary>
        public bool CancelTransaction()
        {
            bool transactionStatus = false;

            if (currentIEDDataBase != null)
            {
                currentIEDDataBase.RollbackTransaction();
                transactionStatus = true;
            }

            return transactionStatus;
        }

        /// <summary>
        /// Closes the ODBC connection and clears the field, so the next BeginSession opens a fresh
        /// database; without a session this does nothing.
        /// </summary>
        public void EndSession()
        {
            if (currentIEDDataBase != null)
            {
                currentIEDDataBase.CloseSession();

                currentIEDDataBase = null;
            }
        }

        /// <summary>
        /// The row methods forward with no null check, so they need an open session. They also need
        /// an active transaction, because BeginTransaction creates the table cache they use.
        /// </summary>
        public int DeleteRows(string iedTableName, string filterExpression)
        {
            return currentIEDDataBase.DeleteRows(iedTableName, filterExpression);
        }

        public DataRow[] SelectRows(string iedTableName, string filterExpression)
        {
            return currentIEDDataBase.SelectRows(iedTableName, filterExpression);
        }

        public void InsertOneRow(string iedTableName, params object[] rowMemberValues)
        {
            currentIEDDataBase.InsertOneRow(iedTableName, rowMemberValues);
        }

        public int UpdateRows(string iedTableName, string filterExpression, string[] columnNames, params object[] newRowMemberValues)
        {
            return currentIEDDataBase.UpdateRows(iedTableName, filterExpression, columnNames, newRowMemberValues);
        }

        public System.Data.DataSet ExecuteSelect(string query)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool ExecuteQuery(string Query)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public int UpdateQuery(string query)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public void LogIn(string UserName, string Password)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool ChangeWorkDir(string TargetFolder)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public System.Collections.ArrayList GetDirFileList(string SourceFolder)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        public System.Collections.ArrayList GetDirFileList(string SourceFolder, bool isSoftIED)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        public bool GetFile(string FileName, string TargetFolder, int FileSize)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool GetFile(string FileName, string SourceFolder, string TargetFolder, int FileSize)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public System.Collections.ArrayList GetFileList()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public System.Collections.ArrayList GetFileList(string SourceFolder)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool GetFileSize(string response)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool DeleteFiles(string FileName, string SourceFolder)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool PutFile(string FileName, string SourceFolder, string TargetFolder)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public void StartWriteJob(object[] description, object jobControl)
        {
            throw new System.Exception("The method or operation is not implemented.");

        }

        public void StartReadJob(object[] description, object jobControl)
        {
            throw new System.Exception("The method or operation is not implemented.");

        }

        public event CommunicationCompleteHandler CommCompleted;
        public void OnCommCompleted()
        {
            if (CommCompleted != null)
                throw new NotImplementedException();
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
            throw new NotImplementedException();
        }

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

        #endregion

        /// <summary>
        /// Property to query the current communication object response
        /// </summary>
        public object Response
        {
            get { return response; }
        }

        /// <summary>
        /// Property to set the status of the current communication object
        /// </summary>
        public object Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Takes the first ';'-separated segment whose upper-cased text starts with "DATABASE" and
        /// returns the text between its first and second '=' in the part before any '@'. For
        /// "DSN=x;Database=vardata" the second segment matches and the result is "vardata". With no
        /// matching segment the result is the empty string.
        /// </summary>
        private string GetIEDDataBaseName(string connectionString)
        {
            string iedDataBaseName = string.Empty;

            string[] connectionStringSet = connectionString.Split(';');
            foreach (string connectionStringPartial in connectionStringSet)
            {
                if (connectionStringPartial.ToUpper().StartsWith("DATABASE"))
                {
                    string[] dbs = connectionStringPartial.Split('@');
                    // The loop body runs once and then breaks, so only dbs[0], the text before the
                    // first '@', is used.
                    for (int i = 0; i < dbs.Length; i++)
                    {
                        iedDataBaseName = dbs[i].Split('=')[1];
                        break;
                    }
                    break;
                }
            }

            return iedDataBaseName;
        }
        public DataSet ExecuteSelectWithoutTransaction(string query)
        {
            throw new NotImplementedException();
        }

        public bool ExecuteQueryWithoutTransaction(string Query)
        {
            throw new NotImplementedException();
        }

        public DataSet ReadOrRefreshVTInfoValueWithoutTransaction(string query, bool isIedStaus)
        {
            throw new NotImplementedException();
        }

        public void DisposeObjects()
        {
            throw new NotImplementedException();
        }

    }

}
