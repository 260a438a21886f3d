/*
 * Gives one SQL-generating channel to an IED session and transaction calls, and reads function
 * block type ids from an IED description XML file. The constructor builds every channel and the
 * XML reader once from factories. Callers open a session with BeginSession, then use
 * BeginTransaction followed by CommitTransaction or CancelTransaction, and finish with EndSession.
 * All of these calls go through the same communicationAutoSqlGen field, which the Connection
 * property can swap. GetFBTypeIds uses the separate XML data access object, which it opens and
 * closes on each call.
 */
using System;
using System.Data;
using System.Collections.Generic;

using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;
using DRAVEVIO.PCM.CP.Core.Classes;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// CPDACommonRWFacade
    /// </summary>
    public class CPDACommonRWFacade : ICPDACommonRWFacade
    {

        private IDataAccess dataAccess;
        /// <summary>
        /// The one channel that every session, transaction and Connection call in this class uses;
        /// if it is replaced, all later calls go through the new channel.
        /// </summary>
        private ICPCommunication communicationAutoSqlGen;
        private string connectString;
        private ICPCommunication communicationViaFTP = null;
        private ICPCommunication communicationViaSPA = null;
        private CPFTPObject cpFTPObject = null;
        private string filterInfoWithFlagName = string.Empty;
        private CPDataAccessHelper cpDAHelper = null;

        /// <summary>
        /// CPDACommonRWFacade constructor
        /// </summary>
        public CPDACommonRWFacade()
        {
            // A single factory instance supplies the SQL-generating, SPA and FTP channels.
            ICPCommunicationFactory communicationFactory = new CPCommunicationFactory();
            communicationAutoSqlGen = communicationFactory.GetPCMCPCommunication(ProtocolEnum.SQLAUTOGEN);
            dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
            communicationViaSPA = communicationFactory.GetPCMCPCommunication(ProtocolEnum.SPA);
            communicationViaFTP = communicationFactory.GetPCMCPCommunication(ProtocolEnum.FTP);
            cpFTPObject = new CPFTPObject();
            cpDAHelper = new CPDataAccessHelper();
        }

        #region SQL Generation

        /// <summary>
        /// Method to start communication between application and the IED
        /// </summary>
        /// <param name="obj">object</param>
        /// <param name="uid">User I.D.</param>
        /// <param name="pwd">Password.</param>
        /// <returns>true if communication is established</returns>
        public bool BeginSession(object obj, string uid, string pwd)
        {
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// Method to start communication between application and the IED with SQL Generator
        /// </summary>
        /// <param name="dsnVersion">dsnVersion</param>
        /// <param name="ip">IP of the IED</param>
        /// <param name="uid">User I.D.</param>
        /// <param name="pwd">Password.</param>
        /// <param name="isIEDCommandSupported">isIEDCommandSupported</param>
        /// <returns>true if communication is established</returns>
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool result = false;
            try
            {
                // The helper builds the connect string from the caller's values plus the fixed
                // name "vardata"; the resulting format is up to the helper.
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                // The result mirrors the channel's own boolean. On an exception the result is
                // reset and the exception is rethrown, so the caller gets either a boolean or the
                // exception.
                if (communicationAutoSqlGen.BeginSession(connectString))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
                throw;
            }
            return result;
        }

        /// <summary>
        /// Start transaction
        /// </summary>
        /// <returns>retrun a boolean value according with transaction statement (true if supported)</returns>
        public bool BeginTransaction()
        {
            bool result = false;
            try
            {
                if (communicationAutoSqlGen != null)
                {
                    // The channel's return value is ignored, so the result is true whenever the
                    // call completes without throwing, and false only when no channel is set.
                    communicationAutoSqlGen.BeginTransaction();
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
                throw;
            }
            return result;
        }

        /// <summary>
        /// Method to end the communication between application and the IED
        /// </summary>
        /// <returns>true if sucess</returns>
        public bool EndSession()
        {
            bool sessionResult = false;
            try
            {
                // With no channel set, nothing is ended and the method returns false.
                if (communicationAutoSqlGen != null)
                {
                    communicationAutoSqlGen.EndSession();
                    sessionResult = true;
                }
            }
            catch (Exception)
            {
                // Unlike the other session and transaction methods, a failure here is swallowed
                // and reported only as false, so closing a broken session does not throw.
                sessionResult = false;
            }
            return sessionResult;
        }

        /// <summary>
        /// Cancel transaction
        /// </summary>
        /// <returns>true if Cancel transaction operation is successful</returns>
        public bool CancelTransaction()
        {
            bool result = false;
            try
            {
                if (communicationAutoSqlGen != null)
                {
                    // Unlike BeginTransaction and CommitTransaction, this passes through the
                    // channel's own result instead of assuming success.
                    result = communicationAutoSqlGen.CancelTransaction();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Commit transaction
        /// </summary>
        /// <returns>true if commit transaction operation is successful</returns>
        public bool CommitTransaction()
        {
            bool result = false;
            try
            {
                if (communicationAutoSqlGen != null)
                {
                    // As in BeginTransaction, the channel's result is ignored, and true means only
                    // that no exception occurred.
                    communicationAutoSqlGen.CommitTransaction();
                    result = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        #endregion

        /// <summary>
        /// communicationAutoSqlGen
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                return communicationAutoSqlGen;
            }
            set
            {
                // Setting null makes the session and transaction methods return false instead of
                // throwing, because each of them checks for null first.
                communicationAutoSqlGen = value;
            }
        }

        /// <summary>
        /// GetFBTypeIds
        /// </summary>
        /// <param name="iedDescriptionFilePath">iedDescriptionFilePath</param>
        /// <returns>fuction block type id along with function block name</returns>
        public Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath)
        {
            Dictionary<string, string> functionBlockMapper = null;

            try
            {
                // The finally block closes this connection on success and on failure alike,
                // including when opening itself throws.
                dataAccess.OpenConnection(iedDescriptionFilePath);
                // Matching rows come back in a DataSet, and the function block entries are read
                // from its "FBName" table.
                DataSet fbListTableDataSet = dataAccess.ExecuteSelect("//ACT//FBList");

                // When the file has no FBName entries, the method returns null rather than an
                // empty dictionary, so callers must check for null.
                if (fbListTableDataSet.Tables.Contains("FBName"))
                {
                    functionBlockMapper = new Dictionary<string, string>();

                    foreach (DataRow fbListRow in fbListTableDataSet.Tables["FBName"].Rows)
                    {
                        // On a duplicate name the first TypeId wins. For example, rows (Name "X",
                        // TypeId "1") then (Name "X", TypeId "2") give X mapped to "1", and the
                        // second row only produces a warning in the log.
                        if (!functionBlockMapper.ContainsKey(fbListRow["Name"].ToString()))
                        {
                            functionBlockMapper.Add(fbListRow["Name"].ToString(), fbListRow["TypeId"].ToString());
                        }
                        else
                        {
                            Log.Write("The function block" + fbListRow["Name"].ToString() + "exists multiple times in ied description file", SeverityLevel.WARN);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dataAccess != null)
                {
                    dataAccess.CloseConnection();
                }
            }

            return functionBlockMapper;
        }
    }
}
