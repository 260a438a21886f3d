/*
 * Wraps one ODBC connection and an optional serializable transaction, and caches one IEDDataTable
 * per table name for the life of a transaction. Row operations load a table into memory on first
 * use, then read or change only that in-memory copy. CommitTransaction writes the changes of every
 * cached table through its adapter and then commits, while RollbackTransaction discards them.
 * OpenSession must come before BeginTransaction, and BeginTransaction before any row operation,
 * because the cache exists only between BeginTransaction and the next commit, rollback or
 * CloseSession.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    public class IEDDataBase
    {
        #region Private Variable(s)

        /// <summary>
        /// Refreshed from NativeLangSupport._pcmCulture each time IdentifyException runs, with null
        /// turned into the empty string.
        /// </summary>
        private string cultureName = string.Empty;
        private string iedDataBaseName = string.Empty;
        private string odbcConnectionString = string.Empty;

        private OdbcConnection currentODBCConnection = null;
        private OdbcTransaction currentODBCTransaction = null;

        /// <summary>
        /// Maps each table name to its loaded IEDDataTable. BeginTransaction creates it, and
        /// commit, rollback and CloseSession set it to null, so tables are reloaded in each
        /// transaction.
        /// </summary>
        private Hashtable iedDataTableCollections = null;

        NativeLangSupport langSupport = new NativeLangSupport();

        #endregion

        #region Constructor(s)

        public IEDDataBase()
        {
        }

        /// <summary>
        /// Only stores the values; no connection is made until OpenSession.
        /// </summary>
        public IEDDataBase(string iedDataBaseName, string odbcConnectionString)
        {
            this.iedDataBaseName = iedDataBaseName;
            this.odbcConnectionString = odbcConnectionString;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Opens a connection only when none is held, so a repeated call keeps the existing one.
        /// The field is assigned only after Open succeeds, so a failed open leaves it null.
        /// </summary>
        public void OpenSession()
        {
            try
            {
                if (currentODBCConnection == null)
                {
                    OdbcConnection connection = new OdbcConnection(odbcConnectionString);
                    connection.Open();
                    currentODBCConnection = connection;
                }
            }
            catch (OdbcException odbcE)
            {
                // IdentifyException always throws, so ODBC errors reach the caller as its
                // translated exceptions rather than as the raw OdbcException.
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Close runs first, and the cache and transaction references are cleared only after it
        /// returns; the next OpenSession then creates a new connection.
        /// </summary>
        public void CloseSession()
        {
            try
            {
                if (currentODBCConnection != null)
                {
                    currentODBCConnection.Close();
                    iedDataTableCollections = null;
                    currentODBCTransaction = null;
                    currentODBCConnection = null;
                }
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void BeginTransaction()
        {
            try
            {
                // A second call during a pending transaction, or a call before OpenSession, does
                // nothing. A new cache is created here, so every table opened in this transaction
                // binds its commands to this transaction.
                if (currentODBCTransaction == null && currentODBCConnection != null)
                {
                    currentODBCTransaction = currentODBCConnection.BeginTransaction(IsolationLevel.Serializable);
                    iedDataTableCollections = new Hashtable();
                }
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void RollbackTransaction()
        {
            try
            {
                // A rollback with no pending transaction does nothing.
                if (currentODBCTransaction != null)
                {
                    // Each cached table first disposes its in-memory data and adapter, so nothing
                    // from this transaction can be written later.
                    foreach (IEDDataTable iedDataTable in iedDataTableCollections.Values)
                    {
                        iedDataTable.DiscardChanges();
                    }
                    try
                    {
                        // Any error from the database rollback is swallowed, so the references
                        // below are still cleared and a new transaction can start.
                        currentODBCTransaction.Rollback();
                    }
                    catch
                    {
                        //swallow the exception.
                    }
                    iedDataTableCollections = null;
                    currentODBCTransaction = null;
                }
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void CommitTransaction()
        {
            try
            {
                // A commit with no pending transaction does nothing.
                if (currentODBCTransaction != null)
                {
                    // Changes are sent table by table inside the transaction. If one table fails,
                    // Commit is not reached and the transaction and cache stay set, so
                    // RollbackTransaction can still undo the rows already sent.
                    foreach (IEDDataTable iedDataTable in iedDataTableCollections.Values)
                    {
                        iedDataTable.UpdateChanges();
                    }
                    currentODBCTransaction.Commit();
                    iedDataTableCollections = null;
                    currentODBCTransaction = null;
                }
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The count is of rows that matched and were marked deleted in memory; the database itself
        /// changes only at CommitTransaction.
        /// </summary>
        public int DeleteRows(string iedTableName, string filterExpression)
        {
            int deletedRowCount = 0;

            try
            {
                IEDDataTable iedDataTable = SelectTable(iedTableName);
                deletedRowCount = iedDataTable.DeleteRows(filterExpression);
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }

            return deletedRowCount;
        }

        /// <summary>
        /// The returned rows belong to the cached table, so editing them changes what
        /// CommitTransaction writes.
        /// </summary>
        public DataRow[] SelectRows(string iedTableName, string filterExpression)
        {
            DataRow[] queryResults = null;

            try
            {
                IEDDataTable iedDataTable = SelectTable(iedTableName);
                queryResults = iedDataTable.SelectRows(filterExpression);
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }

            return queryResults;
        }

        /// <summary>
        /// Values are matched to columns by position; if their count differs from the column count,
        /// IEDDataTable throws.
        /// </summary>
        public void InsertOneRow(string iedTableName, params object[] rowMemberValues)
        {
            try
            {
                IEDDataTable iedDataTable = SelectTable(iedTableName);
                iedDataTable.InsertOneRow(rowMemberValues);
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the number of rows that matched the filter, whether or not any value actually
        /// changed.
        /// </summary>
        public int UpdateRows(string iedTableName, string filterExpression, string[] columnNames, params object[] newRowMemberValues)
        {
            int updatedRowCount = 0;

            try
            {
                IEDDataTable iedDataTable = SelectTable(iedTableName);
                updatedRowCount = iedDataTable.UpdateRows(filterExpression, columnNames, newRowMemberValues);
            }
            catch (OdbcException odbcE)
            {
                IdentifyException(odbcE);
            }
            catch (Exception)
            {
                throw;
            }

            return updatedRowCount;
        }

        public string Name
        {
            get { return iedDataBaseName; }
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// Maps the native code of the first ODBC error to a localized message through
        /// NativeLangSupport. Most codes throw a specific exception type with
        /// SeverityLevel.Exception. The -1060, -1070 and -7 codes build a warning text, and any
        /// other code uses the driver's own message; in those cases a plain Exception carrying that
        /// text is thrown at the end, so no path returns normally.
        /// </summary>
        private void IdentifyException(OdbcException ex)
        {
            NativeLangSupport nativeLangSupport = new NativeLangSupport();
            string WarningMessage = string.Empty;
            cultureName = NativeLangSupport._pcmCulture;
            if (cultureName == null)
            {
                cultureName = string.Empty;
            }

            // Only the first entry of ex.Errors is examined; any further errors are not looked at.
            switch (ex.Errors[0].NativeError)
            {
                case -1000: //GENERAL ERROR. IED IS OFFLINE FROM PCM200             
                    throw new IedOfflineException(nativeLangSupport.GetMessages("900888", cultureName), SeverityLevel.Exception);
                case -1001: //PCM SERVICE PROTOCOL HANDSHAKE FAILURE (IED MAYBE OFFLINE)              
                    throw new HandshakeFailureException(nativeLangSupport.GetMessages("900889", cultureName), SeverityLevel.Exception);
                case -1002: //IED DEAD                
                    throw new IEDDeadException(nativeLangSupport.GetMessages("900906", cultureName), SeverityLevel.Exception);
                case -1003: //SERVER TURNED OFFLINE BY ENGINEERING SERVICE.              
                    throw new IedOfflineException(nativeLangSupport.GetMessages("900961", cultureName), SeverityLevel.Exception);
                case -1050: // CANNOT OPEN PC THINK DATA BASE             
                    throw new AccessdeniedException(nativeLangSupport.GetMessages("100110", cultureName), SeverityLevel.Exception);
                case -1051: // READ ONLY LICENSE. CANNOT LOCK IED RECORDS.
                    throw new AccessdeniedException(nativeLangSupport.GetMessages("100826", cultureName), SeverityLevel.Exception);
                case -1060: // CANT ADD RECORD
                    WarningMessage = nativeLangSupport.GetMessages("100822", cultureName);
                    break;
                case -1070: // CANT EDIT RECORD
                    WarningMessage = nativeLangSupport.GetMessages("100834", cultureName);
                    break;
                case -7: // PROPERTIES MENU
                    WarningMessage = nativeLangSupport.GetMessages("100801", cultureName) + "/" + nativeLangSupport.GetMessages("100806 ", cultureName);
                    break;
                case -11:// LOCK FIRST
                    throw new AccessdeniedException(nativeLangSupport.GetMessages("100503", cultureName), SeverityLevel.Exception);
                case -100: // SETTING CHANGE LOCK
                    throw new ChangeLockActiveException(nativeLangSupport.GetMessages("900563", cultureName), SeverityLevel.Exception);
                case -101: // RECORDS LOCKED
                    throw new MultiTransFailureException(nativeLangSupport.GetMessages("900561", cultureName), SeverityLevel.Exception);
                case -102: // EXISTING TRANSSFR
                    throw new IEDBusyException(nativeLangSupport.GetMessages("900564", cultureName), SeverityLevel.Exception);
                case -103: // NO IED RECORD
                    throw new IEDDeadException(nativeLangSupport.GetMessages("900562", cultureName), SeverityLevel.Exception);
                case -104: // IED DEAD
                    throw new IEDDeadException(nativeLangSupport.GetMessages("900906", cultureName), SeverityLevel.Exception);
                default:
                    WarningMessage = ex.Errors[0].Message;
                    break;
            }
            throw new Exception(WarningMessage);
        }

        /// <summary>
        /// Returns the cached table for this name, or opens and caches a new one bound to the
        /// current connection and transaction. Names are used as given as Hashtable keys, so names
        /// that differ only in case load separate copies.
        /// </summary>
        private IEDDataTable SelectTable(string iedDataTableName)
        {
            IEDDataTable iedDataTable = null;

            if (iedDataTableCollections.ContainsKey(iedDataTableName))
            {
                iedDataTable = (IEDDataTable)iedDataTableCollections[iedDataTableName];
            }
            else
            {
                iedDataTable = new IEDDataTable(iedDataBaseName, iedDataTableName, currentODBCConnection, currentODBCTransaction);
                // Open loads all rows before the table is cached; if loading throws, nothing is
                // added and the next call tries again.
                iedDataTable.Open();
                iedDataTableCollections.Add(iedDataTableName, iedDataTable);
            }

            return iedDataTable;
        }
        #endregion        
    }
}
