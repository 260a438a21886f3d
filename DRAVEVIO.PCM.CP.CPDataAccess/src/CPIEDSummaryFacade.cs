namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    using System;
    using Core.Enums;
    using Core.Interfaces;
    using Communication;
    using DataAccess;
    using Core.SubSystemFacades.Interfaces;
    using Core.Classes;
    using PCMInterfaces.Communication;

    /// <summary>
    /// PURPOSE: Provides IED Summary Facade
    /// FILE NAME: CPIEDSummaryFacade.cs
    /// </summary>
    public class CPIEDSummaryFacade : ICPIEDSummaryFacade
    {
        #region Declaration

        /// <summary>
        /// ICPCommunication object
        /// </summary>
        private ICPCommunication _communicationAutoSqlGen;

        /// <summary>
        /// ICPCommunication object through ODBC
        /// </summary>
        private ICPCommunication _communicationODBC;

        /// <summary>
        /// ICPCommunication object through SPA
        /// </summary>
        private ICPCommunication _communicationSPA;

        /// <summary>
        /// Data Access object
        /// </summary>
        private readonly IDataAccess _dataAccess;
        private readonly CPDataAccessHelper _cpDAHelper = null;

        #endregion  Declaration

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CPIEDSummaryFacade" /> class.
        /// </summary>
        public CPIEDSummaryFacade()
        {
            // Both channels are created up front so each call can pick one by its autoSqlGen flag;
            // nothing is opened until BeginSession runs.
            ICPCommunicationFactory factoryCommunication = new CPCommunicationFactory();
            _communicationAutoSqlGen = factoryCommunication.GetPCMCPCommunication(ProtocolEnum.AUTOSQLGEN);
            _communicationODBC = factoryCommunication.GetPCMCPCommunication(ProtocolEnum.ODBC);
            _communicationSPA = factoryCommunication.GetPCMCPCommunication(ProtocolEnum.SPA);
            // The XML data access object is created here but this facade never reads it.
            _dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
            _cpDAHelper = new CPDataAccessHelper();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        public ICPCommunication ConnectionAutoSQL
        {
            get { return _communicationAutoSqlGen; }
            set { _communicationAutoSqlGen = value; }
        } 

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        public ICPCommunication ConnectionODBC
        {
            get { return _communicationODBC; }
            set { _communicationODBC = value; }
        }

        /// <summary>
        /// Gets or sets the SPA connection.
        /// </summary>
        public ICPCommunication ConnectionSPA
        {
            get { return _communicationSPA; }
            set { _communicationSPA = value; }
        }
        #endregion Properties

        #region Methods

        #region ODBC Methods

        /// <summary>
        /// Begins the session.
        /// </summary>
        /// <param name="dsnVersion">dsn version</param>
        /// <param name="ip">ip</param>
        /// <param name="uid">uid</param>
        /// <param name="pwd">pwd</param>
        /// <param name="autoSqlGen">true to check autoSqlGen is true</param>
        /// <param name="isIEDCommandSupported">true to check whether IED Command is supported</param>
        /// <returns>
        /// true on sucess, false otherwise
        /// </returns>
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool autoSqlGen, bool isIEDCommandSupported)
        {
            bool isSuccessful = false;
            try
            {
                // The catalog is always "vardata", so both drivers get the same connect string;
                // only the driver that opens it differs.
                string ODBCConnectionString = _cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                
                //prepare and open the connection through autoSqlGen driver
                if (autoSqlGen)
                {
                    // Status is set to true even when BeginSession returns false, so Status does
                    // not show whether the session opened.
                    isSuccessful = _communicationAutoSqlGen.BeginSession(ODBCConnectionString);
                    _communicationAutoSqlGen.Status = true;
                }
                //prepare and open the connection through ODBC driver
                else
                {
                    isSuccessful = _communicationODBC.BeginSession(ODBCConnectionString);
                    _communicationODBC.Status = true;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and then rethrown, so callers see the original failure
                // and the false return only covers a refused session.
                Log.Write("CPIEDSummaryFacade-->BeginSession: " + e.Message, SeverityLevel.Error);
                throw;
            }
            return isSuccessful;
        }

        /// <summary>
        /// Function to Begin Transaction
        /// </summary>
        /// <param name="autoSqlGen">Communication Mode</param>
        /// <returns>Status of Transaction</returns>
        public bool BeginTransaction(bool autoSqlGen)
        {
            bool isSuccessful = false;
            try
            {
                //Begin transaction through autoSql driver
                if (autoSqlGen)
                {
                    // A null channel, for example one cleared through the ConnectionAutoSQL
                    // setter, makes this return false instead of throwing.
                    if (null != _communicationAutoSqlGen)
                    {
                        isSuccessful = _communicationAutoSqlGen.BeginTransaction();
                    }
                }
                //Begin transaction through ODBC driver
                else
                {
                    if (null != _communicationODBC)
                    {
                        isSuccessful = _communicationODBC.BeginTransaction();
                    }
                }
            }
            catch (Exception e)
            {
                // This assignment never reaches the caller because the exception is rethrown
                // straight after.
                isSuccessful = false;
                Log.Write("CPIEDSummaryFacade-->BeginTransaction: " + e.Message, SeverityLevel.Error);
                throw;
            }
            return isSuccessful;
        }

        /// <summary>
        /// Function to Commit the Transaction
        /// </summary>
        /// <param name="autoSqlGen">True or false</param>
        /// <returns>status of commit</returns>
        public bool CommitTransaction(bool autoSqlGen)
        {
            bool commit = false;
            try
            {
                //Commit the transaction through autoSql driver
                if (autoSqlGen)
                {
                    // The caller must pass the same autoSqlGen value used in BeginTransaction, or
                    // the commit goes to the other channel.
                    if (null != _communicationAutoSqlGen)
                    {
                        commit = _communicationAutoSqlGen.CommitTransaction();
                    }
                }
                //Commit the transaction through ODBC driver
                else
                {
                    if (null != _communicationODBC)
                    {
                        commit = _communicationODBC.CommitTransaction();
                    }
                }
            }
            catch (Exception e)
            {
                commit = false;
                Log.Write("CPIEDSummaryFacade-->CommitTransaction: " + e.Message, SeverityLevel.Error);
                throw;
            }
            return commit;
        }

        /// <summary>
        /// Function to End Session
        /// </summary>
        /// <param name="autoSqlGen">Communication Mode</param>
        /// <returns>True or False</returns>
        public bool EndSession(bool autoSqlGen)
        {
            bool endSession = false;
            try
            {
                //End session through autoSql driver
                if (autoSqlGen)
                {
                    // A null channel is skipped, and the method still reports true.
                    if (null != _communicationAutoSqlGen)
                    {
                        _communicationAutoSqlGen.EndSession();
                    }
                }
                //End session through ODBC driver
                else
                {
                    if (null != _communicationODBC)
                    {
                        _communicationODBC.EndSession();
                    }
                }
                // True only means no exception was thrown; EndSession on the channel returns
                // nothing to check.
                endSession = true;
            }
            catch (Exception e)
            {
                endSession = false;
                Log.Write("CPIEDSummaryFacade-->EndSession: " + e.Message, SeverityLevel.Error);
                throw;
            }
            return endSession;
        }

        /// <summary>
        /// Function to cancel the Transaction
        /// </summary>
        /// <param name="autoSqlGen">Communication Mode</param>
        /// <returns>True or False</returns>
        public bool RollBackTransaction(bool autoSqlGen)
        {
            bool rollBack = false;
            try
            {
                //Rollback the transaction through autoSql driver
                if (autoSqlGen)
                {
                    // A null channel is skipped, and true is still returned although nothing was
                    // rolled back.
                    if (null != _communicationAutoSqlGen)
                    {
                        _communicationAutoSqlGen.CancelTransaction();
                    }
                }
                //Rollback the transaction through ODBC driver
                else
                {
                    if (null != _communicationODBC)
                    {
                        _communicationODBC.CancelTransaction();
                    }
                }
                rollBack = true;
            }
            catch (Exception e)
            {
                rollBack = false;
                Log.Write("CPIEDSummaryFacade-->RollBackTransaction: " + e.Message, SeverityLevel.Error);
                throw;
            }
            return rollBack;
        }

        #endregion ODBC Methods

        #region SPA Methods

        /// <summary>
        /// Begins the SPA session with the IED of the given navigator structure object.
        /// </summary>
        public bool BeginSessionForSPA(object iedNso)
        {
            try
            {
                return _communicationSPA.BeginSession(iedNso);
            }
            catch (Exception e)
            {
                Log.Write("CPIEDSummaryFacade-->BeginSessionForSPA: " + e.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Ends the SPA session.
        /// </summary>
        public bool EndSessionForSPA()
        {
            try
            {
                if (null != _communicationSPA)
                {
                    _communicationSPA.EndSession();
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Write("CPIEDSummaryFacade-->EndSessionForSPA: " + e.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Reads the IED's type designation (SPA data "F"), which names the IED and its version.
        /// </summary>
        public string GetIEDNameVersionForSPA(object iedNso)
        {
            PCMParameterDescription typeDesignation = new PCMParameterDescription("F", null);
            ReadParameterForSPA(typeDesignation);
            return typeDesignation.Status == ParameterJobStatus.Success ? Convert.ToString(typeDesignation.Value) : string.Empty;
        }

        /// <summary>
        /// Reads one parameter over SPA.
        /// </summary>
        public object ReadParameterForSPA(object parameter)
        {
            try
            {
                return _communicationSPA.ReadParameter(parameter);
            }
            catch (Exception e)
            {
                Log.Write("CPIEDSummaryFacade-->ReadParameterForSPA: " + e.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Writes one parameter over SPA.
        /// </summary>
        public object WriteParameterForSPA(object parameter)
        {
            try
            {
                return _communicationSPA.WriteParameter(parameter);
            }
            catch (Exception e)
            {
                Log.Write("CPIEDSummaryFacade-->WriteParameterForSPA: " + e.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Writes one parameter over SPA, waiting readBackDelay ms for the answer, up to retryCount times.
        /// </summary>
        public object WriteParameterForSPA(object parameter, int readBackDelay, int retryCount)
        {
            try
            {
                return _communicationSPA.WriteParameter(parameter, readBackDelay, retryCount);
            }
            catch (Exception e)
            {
                Log.Write("CPIEDSummaryFacade-->WriteParameterForSPA: " + e.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Begins a transaction on the SPA channel.
        /// </summary>
        public bool BeginTransactionForSPA()
        {
            return null != _communicationSPA && _communicationSPA.BeginTransaction();
        }

        /// <summary>
        /// Rolls back the transaction on the SPA channel.
        /// </summary>
        public bool RollBackTransactionForSPA()
        {
            return null != _communicationSPA && _communicationSPA.CancelTransaction();
        }

        #endregion SPA Methods

        #endregion Methods

    }
}
