/*
 * Runs SQL against an ODBC data source over one connection held across calls, optionally inside a
 * single serializable transaction. OpenConnection must come first. BeginTransaction then creates
 * the shared command and transaction that ExecuteQuery and UpdateQuery reuse, and
 * CommitTransaction or CancelTransaction disposes and clears both. The two plain select methods
 * build a throwaway adapter per call, while the VT info refresh keeps two adapters alive until
 * DisposeObjects. Every caught OdbcException is routed to IdentifyException, which always throws:
 * it turns the driver's native error code into either a typed exception or a plain Exception with
 * localized text.
 */
using System;
using System.Data;
using System.Data.Odbc;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.NodeElements;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Constants;

namespace DRAVEVIO.PCM.CP.DataAccess
{
    public class ODBCDataAccess : IDataAccess, IDisposable
    {
        #region Local Members

        /// <summary>
        /// Looks up localized error texts by message id inside IdentifyException.
        /// </summary>
        NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// Refreshed from NativeLangSupport._pcmCulture on each IdentifyException call; a null
        /// culture is replaced with an empty string before any lookup.
        /// </summary>
        private string cultureName = string.Empty;
        /// <summary>
        /// Shared by every query method; it is null until OpenConnection and null again after
        /// CloseConnection.
        /// </summary>
        private OdbcConnection connection;
        /// <summary>
        /// Non-null only between BeginTransaction and CommitTransaction, CancelTransaction or
        /// CloseConnection, and its presence is what makes a second BeginTransaction return false.
        /// </summary>
        private OdbcTransaction odbcTransaction;
        /// <summary>
        /// Command reused by ExecuteQuery, UpdateQuery and ExecuteQueryWithoutTransaction; it is
        /// created by BeginTransaction, or lazily by ExecuteQueryWithoutTransaction.
        /// </summary>
        private OdbcCommand odbcCommand;

        /// <summary>
        /// Kept across ReadOrRefreshVTInfoValueWithoutTransaction calls so the same select command
        /// is refilled, and released only by DisposeObjects.
        /// </summary>
        private OdbcDataAdapter dataAdapterforIEDStatus = null;
        private OdbcDataAdapter dataAdapterforIEDCommStatus = null;

        #endregion

        ~ODBCDataAccess()
        {
        }

        /// <summary>
        /// Empty, like the finalizer. The connection is released only through CloseConnection, the
        /// transaction through CommitTransaction or CancelTransaction, and the cached adapters
        /// through DisposeObjects.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #region IDataAccess Members

        /// <summary>
        /// Opens the ODBC connection
        /// </summary>
        /// <param name="connectionString">Connection string used for ODBC connection</param>
        /// <returns>true - connection establishd, false connection failed</returns>
        public bool OpenConnection(string connectionString)
        {
            bool isConnOpen = false;
            try
            {
                connection = new OdbcConnection(connectionString);
                connection.Open();
                isConnOpen = true;
            }
            catch (OdbcException dbException)
            {
                // IdentifyException always throws, so a failed Open surfaces as an exception and
                // not as a false return; non-ODBC exceptions propagate unchanged.
                IdentifyException(dbException);
            }

            return isConnOpen;
        }

        /// <summary>
        /// Executes select query and populates the result into the dataset
        /// </summary>
        /// <param name="query">String format of the select query to be executed</param>
        /// <returns>DataSet - contains data from the table(s)</returns>
        public DataSet ExecuteSelect(string query)
        {
            OdbcDataAdapter dataAdapter = new OdbcDataAdapter();
            DataSet ds = null;

            try
            {
                ds = new DataSet();
                // Binding odbcTransaction lets the select see uncommitted changes of an open
                // transaction; with no transaction open it is null and the command runs on its
                // own.
                dataAdapter.SelectCommand = new OdbcCommand(query, connection, odbcTransaction);
                dataAdapter.Fill(ds);
            }
            catch (OdbcException dbException)
            {
                IdentifyException(dbException);
            }
            catch (Exception ex)
            {
                // Non-ODBC failures are rethrown as a plain Exception that carries only the
                // message, so callers lose the original type and stack trace.
                throw(new Exception(ex.Message));
            }
            finally
            {
                // The adapter is disposed on every path, and the filled DataSet stays usable
                // afterwards because it holds its own rows.
                if (dataAdapter != null)
                {
                    dataAdapter.Dispose();
                }               
            }


            // Reached only when Fill succeeded, since both catch blocks end in a throw.
            return ds;
        }
        /// <summary>
        /// Executes select query and populates the result into the dataset
        /// </summary>
        /// <param name="query">String format of the select query to be executed</param>
        /// <returns>DataSet - contains data from the table(s)</returns>
        public DataSet ExecuteSelectWithoutTransaction(string query)
        {
            // Same steps and error handling as ExecuteSelect, including joining any open
            // transaction.
            OdbcDataAdapter dataAdapter = new OdbcDataAdapter();
            DataSet ds = null;

            try
            {
                ds = new DataSet();
                // The command joins the open transaction, if any, as the provider requires.
                dataAdapter.SelectCommand = new OdbcCommand(query, connection, odbcTransaction);
                dataAdapter.Fill(ds);
            }
            catch (OdbcException dbException)
            {
                IdentifyException(dbException);
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
            finally
            {
                if (dataAdapter != null)
                {
                    dataAdapter.Dispose();
                }
            }


            return ds;
        }
        /// <summary>
        /// Specific to reading or refreshing the VT Info Values, reusing the data adapter created on the first call
        /// </summary>
        /// <param name="query">String format of the select query to be executed</param>
        /// <param name="isIedStaus">True: IED status adapter, False: IED communication status adapter</param>
        /// <returns>DataSet - contains data from the table(s)</returns>
        public DataSet ReadOrRefreshVTInfoValueWithoutTransaction(string query, bool isIedStaus)
        {            
            DataSet ds = null;

            try
            {
                ds = new DataSet();
                // isIedStaus selects which of the two cached adapters is used, and each adapter
                // keeps its own command.
                if (isIedStaus)
                {
                    // On the first call for an adapter, the query is stored in its command. Later
                    // calls ignore the query argument and refill from the stored text: for
                    // example, call 1 with query A creates the adapter, and call 2 with query B
                    // still runs A.
                    if (dataAdapterforIEDStatus == null)
                    {
                        dataAdapterforIEDStatus = new OdbcDataAdapter();
                        dataAdapterforIEDStatus.SelectCommand = new OdbcCommand(query, connection, odbcTransaction);
                        dataAdapterforIEDStatus.Fill(ds);
                    }
                    else
                    {
                        // Rebinding on every refresh keeps the cached command pointing at the
                        // current connection and transaction, even after CloseConnection and
                        // OpenConnection replaced the connection or a transaction began or ended.
                        dataAdapterforIEDStatus.SelectCommand.Connection = connection;
                        dataAdapterforIEDStatus.SelectCommand.Transaction = odbcTransaction;
                        dataAdapterforIEDStatus.Fill(ds);
                    }
                }
                else
                {
                    if (dataAdapterforIEDCommStatus == null)
                    {
                        dataAdapterforIEDCommStatus = new OdbcDataAdapter();
                        dataAdapterforIEDCommStatus.SelectCommand = new OdbcCommand(query, connection, odbcTransaction);
                        dataAdapterforIEDCommStatus.Fill(ds);
                    }
                    else
                    {
                        dataAdapterforIEDCommStatus.SelectCommand.Connection = connection;
                        dataAdapterforIEDCommStatus.SelectCommand.Transaction = odbcTransaction;
                        dataAdapterforIEDCommStatus.Fill(ds);
                    }
                }               
            }
            catch (OdbcException dbException)
            {
                IdentifyException(dbException);
            }
            catch (Exception ex)
            {
                // Same translation as the other selects, but the cached adapters are left alive
                // here whatever the outcome.
                throw (new Exception(ex.Message));
            }
            finally
            {                
            }

            return ds;
        }
        /// <summary>
        /// Begins the transaction
        /// </summary>
        /// <returns>true/false</returns>
        public bool BeginTransaction()
        {
            bool isOperationSuccessful = false;

            try
            {
                // Returns false without error when no connection is open or a transaction is
                // already active, so transactions never nest.
                if (connection != null && odbcTransaction == null)
                {
                    odbcCommand = connection.CreateCommand();
                    // Serializable is the strictest isolation level, and locks taken by statements
                    // in this transaction are held until CommitTransaction or CancelTransaction.
                    odbcTransaction = connection.BeginTransaction(IsolationLevel.Serializable);
                    odbcCommand.Connection = connection;
                    // The command is bound to the transaction here so that ExecuteQuery and
                    // UpdateQuery need no setup of their own.
                    odbcCommand.Transaction = odbcTransaction;                    
                    isOperationSuccessful = true;
                }
            }
            catch(OdbcException dbException)
            {
                IdentifyException(dbException);
            }
            return isOperationSuccessful;
        }
       

        /// <summary>
        /// Commits the transaction
        /// </summary>
        /// <returns>true/false</returns>
        public bool CommitTransaction()
        {
            bool isOperationSuccessful = false;

            try
            {
                // Returns false when no transaction is open.
                if (odbcTransaction != null)
                {
                    odbcTransaction.Commit();
                    isOperationSuccessful = true;
                    // The command and transaction are cleared only after a successful Commit. If
                    // Commit throws, both stay set, and CancelTransaction can still roll back.
                    odbcCommand.Dispose();
                    odbcTransaction.Dispose();
                    odbcTransaction = null;                        
                    // With odbcCommand null again, ExecuteQuery and UpdateQuery need a new
                    // BeginTransaction first, while ExecuteQueryWithoutTransaction creates its own
                    // command.
                    odbcCommand = null;
                }
                else
                {
                    isOperationSuccessful = false;
                }
            }
            catch(OdbcException dbException)
            {
                IdentifyException(dbException);
            }

            return isOperationSuccessful;
        }

        /// <summary>
        /// Aborts the transaction
        /// </summary>
        /// <returns>bool true/false</returns>
        public bool CancelTransaction()
        {
            bool isOperationSuccessful = false;
            try
            {
                if (odbcTransaction != null)
                {
                    // Rollback errors are swallowed so the transaction and command are still
                    // disposed and cleared, leaving the object ready for a new BeginTransaction.
                    try
                    {
                        odbcTransaction.Rollback();
                    }
                    catch { }

                    odbcTransaction.Dispose();
                    odbcCommand.Dispose();
                    odbcTransaction = null;
                    odbcCommand = null;                        
                    isOperationSuccessful = true;
                    
                }
                else
                {
                    isOperationSuccessful = false;
                }
            }
            catch (OdbcException dbException)
            {
                // If disposing raises an ODBC error, state is still cleared before
                // IdentifyException throws the translated exception.
                odbcTransaction.Dispose();
                odbcCommand.Dispose();
                odbcTransaction = null;
                odbcCommand = null;                
                isOperationSuccessful = true;
                IdentifyException(dbException);
            }
            return isOperationSuccessful;
        }

        /// <summary>
        /// Execute non query, like; update, insert, delete and any other statements/queries which do not returns any data set
        /// </summary>
        /// <param name="Query">Query to be executed</param>
        /// <returns>bool true/false</returns>
        public bool ExecuteQuery(string Query)
        {
            bool isOperationSuccessful = false;

            try
            {                
                // Precondition: odbcCommand must already exist, from BeginTransaction or an
                // earlier ExecuteQueryWithoutTransaction. Otherwise a NullReferenceException
                // escapes, which the OdbcException handler does not catch.
                odbcCommand.CommandText = Query;
                // Binds whatever transaction is current, which is null when the command was
                // created by ExecuteQueryWithoutTransaction outside a transaction.
                odbcCommand.Transaction = odbcTransaction;
                odbcCommand.ExecuteNonQuery();                
                isOperationSuccessful = true;
            }
            catch (OdbcException dbException)
            {                
                IdentifyException(dbException);
            }

            return isOperationSuccessful;
        }
        /// <summary>
        /// Execute non query, like; update, insert, delete and any other statements/queries which do not returns any data set
        /// </summary>
        /// <param name="Query">Query to be executed</param>
        /// <returns>bool true/false</returns>
        public bool ExecuteQueryWithoutTransaction(string Query)
        {
            bool isOperationSuccessful = false;

            try
            {
                // A command is created only when none exists. An existing one from
                // BeginTransaction still carries the open transaction, so the statement then runs
                // inside it.
                if (odbcCommand == null)
                {
                    // Needs an open connection; if connection is null, this throws a
                    // NullReferenceException that is not translated.
                    odbcCommand = connection.CreateCommand();                    
                    odbcCommand.Connection = connection;
                }
                odbcCommand.CommandText = Query;
                odbcCommand.ExecuteNonQuery();
                isOperationSuccessful = true;
            }
            catch (OdbcException dbException)
            {
                IdentifyException(dbException);
            }

            return isOperationSuccessful;
        }

        /// <summary>
        /// Executes/Updates the query
        /// </summary>
        /// <param name="query">Query to be executed</param>
        /// <returns>Number of rows affected</returns>
        public int UpdateQuery(string query)
        {
            int rowsAffected = 0;
            try
            {
                // Same precondition as ExecuteQuery: odbcCommand must already exist.
                odbcCommand.CommandText = query;
                odbcCommand.Transaction = odbcTransaction;
                // ExecuteNonQuery reports affected rows for INSERT, UPDATE and DELETE and -1 for
                // other statements, so a 0 here means the statement matched no rows.
                rowsAffected =  odbcCommand.ExecuteNonQuery();                
            }
            catch (OdbcException dbException)
            {
                IdentifyException(dbException);
            }
            return rowsAffected;
        }

        /// <summary>
        /// Closes the opened connection
        /// </summary>
        /// <returns>true/false</returns>
        public bool CloseConnection()
        {           
            try
            {
                // Returns false when nothing is open.
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                    // The command and transaction references are dropped here without being
                    // disposed or committed. The cached VT info adapters stay until DisposeObjects
                    // and are rebound to the next connection when used.
                    odbcCommand = null;
                    odbcTransaction = null;                    
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged, keeping the stack trace; no ODBC translation happens in this
                // method.
                throw;
            }
            return true;
        }
        #endregion

        public BaseNode ExecuteParamReader()
        {
            // Returns null because this class builds no BaseNode tree.
            return null;
        }

        /// <summary>
        /// Releases the two adapters cached by ReadOrRefreshVTInfoValueWithoutTransaction, so the
        /// next call for each one rebuilds it from the query it is given.
        /// </summary>
        public void DisposeObjects()
        {
            if (dataAdapterforIEDStatus != null)
            {
                dataAdapterforIEDStatus.Dispose();
                dataAdapterforIEDStatus = null;
            }
            if (dataAdapterforIEDCommStatus != null)
            {
                dataAdapterforIEDCommStatus.Dispose();
                dataAdapterforIEDCommStatus = null;
            }
        }

        /// <summary>
        /// Validating the type of OdbcException being thrown
        /// </summary>
        /// <param name="ex">OdbcException</param>
        private void IdentifyException(OdbcException ex)
        {
            string message = string.Empty;
            cultureName = NativeLangSupport._pcmCulture;

            if (cultureName == null)
            {
                cultureName = string.Empty;
            }

            // Only the first entry in ex.Errors is inspected, and its driver-specific NativeError
            // alone decides the outcome.
            switch (ex.Errors[0].NativeError)
            {
                // Most codes throw a dedicated exception type at Warning severity, carrying text
                // looked up by message id in the current culture.
                case ErrorCode.FAILED_CONNECT:                    
                    throw new IedOfflineException(langSupport.GetMessages("900888", cultureName), SeverityLevel.Warning);

                case ErrorCode.FAILED_HANDSHAKE:
                    throw new HandshakeFailureException(langSupport.GetMessages("900889", cultureName), SeverityLevel.Warning);

                case ErrorCode.FAILED_CONNLOST:
                    throw new IEDDeadException(langSupport.GetMessages("900906", cultureName), SeverityLevel.Warning);

                case ErrorCode.FAILED_DATATRANSFER:
                    throw new IedOfflineException(langSupport.GetMessages("900961", cultureName), SeverityLevel.Warning);

                case ErrorCode.E_DENY:
                    throw new AccessdeniedException(langSupport.GetMessages("100503", cultureName), SeverityLevel.Warning);

                // E_DUP_KEY does not throw here. Its two localized texts are joined as first + "/"
                // + second and thrown below as a plain Exception.
                case ErrorCode.E_DUP_KEY:
                    message = langSupport.GetMessages("100801", cultureName) + "/" + langSupport.GetMessages("100806", cultureName);
                    break;

                case ErrorCode.E_CHANGELOCK_ACTIVE:
                    throw new MultiTransFailureException(langSupport.GetMessages("900561", cultureName), SeverityLevel.Warning);

                // E_MANY_TRANS shares the exception type and message id of E_CHANGELOCK_ACTIVE.
                case ErrorCode.E_MANY_TRANS:
                    throw new MultiTransFailureException(langSupport.GetMessages("900561", cultureName), SeverityLevel.Warning);

                case ErrorCode.E_SRV_BUSY:
                    throw new IEDBusyException(langSupport.GetMessages("900564", cultureName), SeverityLevel.Warning);

                case ErrorCode.E_SRV_DEAD:
                    throw new IEDDeadException(langSupport.GetMessages("900562", cultureName), SeverityLevel.Warning);

                // E_CONNECTION_CLOSED maps to the same IEDDeadException and message id as
                // FAILED_CONNLOST.
                case ErrorCode.E_CONNECTION_CLOSED:
                    throw new IEDDeadException(langSupport.GetMessages("900906", cultureName), SeverityLevel.Warning);

                case ErrorCode.FAILED_AUTHENTICATE:
                    throw new AccessdeniedException(langSupport.GetMessages("100110", cultureName), SeverityLevel.Warning);

                case ErrorCode.FAILED_ACCESS:
                    throw new AccessdeniedException(langSupport.GetMessages("100826", cultureName), SeverityLevel.Warning);

                case ErrorCode.FAILED_OPENDB:
                    message = langSupport.GetMessages("100822", cultureName);
                    break;
                case ErrorCode.FAILED_OPENTABLE:
                    message = langSupport.GetMessages("100834", cultureName);
                    break;
                default:
                    // Unmapped codes pass the driver's own message text through unchanged.
                    message = ex.Errors[0].Message;
                    break;
            }
            // Reached only for E_DUP_KEY, FAILED_OPENDB, FAILED_OPENTABLE and unmapped codes, so
            // every path through this method throws and it never returns to its caller.
            throw new Exception(message);
        }
    }
}
