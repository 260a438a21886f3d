using System;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Communication;
using System.Data.Odbc;
using DRAVEVIO.PCM.CP.Core.Classes;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{

    /// <summary>
    /// Facade over four ODBC sessions to the IED: dynamic (signal monitoring), vardata (IED
    /// commands), runtime (event list) and activity log (security log). Each session has to be
    /// begun before its queries run.
    /// </summary>
    public class CPDADebugFacade : ICPDebugFacade
    {

        #region Varibale declaration

        ICPCommunication communicationDynamicDB = null;
        string dynamicDBConnectionString = string.Empty;
        ICPCommunication communicationVardataDB = null;
        string vardataDBConnectionString = string.Empty;
        ICPCommunication communicationRuntimeDB = null;
        string runtimeDBConnectionString = string.Empty;
        ICPCommunication communicationactlogDB = null;
        CPDataAccessHelper cpDAHelper = null;
        #endregion


        #region  Constructor

        public CPDADebugFacade()
        {
            // Each database gets its own communication object, so sessions and transactions on the
            // dynamic, vardata, runtime and activity-log databases stay independent of each other.
            communicationDynamicDB = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutomationSQLODBC);
            communicationVardataDB = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutomationSQLODBC);
            communicationRuntimeDB = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutomationSQLODBC);
            communicationactlogDB = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutomationSQLODBC);
            cpDAHelper = new CPDataAccessHelper();
        }
        #endregion

        #region Debug Methods Dynamic DB

        /// <summary>
        /// Begins a new session using DSN version,IpAddress,UserName, password,Iscommand support property to connect with ODBC for dynami db.
        /// </summary>
        /// <param name="dsnVersion">DSN version</param>
        /// <param name="ip">IP address</param>
        /// <param name="uid">UserName</param>
        /// <param name="pwd">Password</param>
        /// <param name="isIEDCommandSupported"> IedCommand support property</param>
        /// <returns>true if successful and otherwise false</returns>
        public bool BeginDebugSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool retValue = false;
            string dsnconnectString = string.Empty;
            try
            {
                // The third argument selects the database that the connect string points to; the
                // other session methods pass "vardata", "runtime" and "actlog".
                dsnconnectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "dynamic", uid, pwd, isIEDCommandSupported);
                retValue = communicationDynamicDB.BeginSession(dsnconnectString);
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method begins the communication transaction with the protocol in which the debug query will be executed 
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool BeginDebugTransaction()
        {
            bool retValue = false;
            try
            {
                if (communicationDynamicDB != null)
                {
                    retValue = communicationDynamicDB.BeginTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        ///  This method commits the communication transaction with the protocol where the accessdatabase queries are being executed 
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool CommitDebugTransaction()
        {
            bool retValue = false;
            try
            {
                if (communicationDynamicDB != null)
                {
                    retValue = communicationDynamicDB.CommitTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method rolls back all the transaction happending with the protocol
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool RollBackDebugTransaction()
        {
            bool retValue = false;
            try
            {
                if (communicationDynamicDB != null)
                {
                    retValue = communicationDynamicDB.CancelTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method ends the session 
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool EndDebugSession()
        {
            bool retValue = false;
            try
            {
                if (communicationDynamicDB != null)
                {
                    // The result is true once EndSession returns without throwing; false only when
                    // there is no communication object.
                    communicationDynamicDB.EndSession();
                    retValue = true;
                }
            }
            catch (System.Exception)
            {
                retValue = false;
                throw;
            }
            return retValue;
        }

        #region "Monitoring Tool Specific"

        /// <summary>
        /// Gets a unique Client key from the Debug table of the Dynamic Database.
        /// This key identifies the object uniquely and controls all monitoring\debug
        /// entries for clients exclusively.
        /// </summary>
        /// <returns>ClientKey</returns>
        public int GetNewClientKey()
        {
            // Stays 0 only until the first pass of the loop, which always generates a key, so 0 is
            // never returned as a placeholder.
            int newClientKey = 0;

            int queryTry = 0;

            bool tryQueryAgain = true;

            try
            {
                do
                {
                    newClientKey = CreateUniqueKey();

                    try
                    {
                     // The placeholder row, with Object and Attribute '0' and Action 'I', reserves
                     // the key in ObjAttrMonitor. A failed insert, for example because the key is
                     // already taken, sends the loop back for a fresh key.
                     communicationDynamicDB.ExecuteQuery("INSERT INTO ObjAttrMonitor (ClientKey,Object,Attribute,Action,UserTag) VALUES (" + newClientKey.ToString() + ",'" + "0" + "','" + "0" + "','I',"+"0"+")");
                        tryQueryAgain = false;
                    }

                    catch
                    {
                        // The loop allows up to four inserts: the first try plus three retries.
                        // After the fourth failure the error is passed up to the caller.
                        if (queryTry >= 3)
                        {
                            throw;
                        }
                        ++queryTry;
                    }
                }
                while (tryQueryAgain);
            }
            catch (NullReferenceException exc)
            {
                // A NullReferenceException here is reported as a missing ObjAttrMonitor table,
                // with the original message appended.
                throw new Exception("DataTable ObjAttrMonitor doesn't exists in the Dynamic Database of the IED. Error: " + exc.Message);
            }
            catch (OdbcException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return newClientKey;
        }


        /// <summary>
        /// Add the ObjetOID and AttributeOID in to debug table
        /// </summary>
        public bool StartMonitoring(int clientKey, string objOid, string attrOid, int userTag)
        {
            bool retValue = false;
            try
            {
                // Each monitored signal is a separate 'R' row under the same client key; calling
                // this twice with the same values inserts two rows.
                retValue = communicationDynamicDB.ExecuteQuery("INSERT INTO ObjAttrMonitor (ClientKey,Object,Attribute,Action,UserTag) VALUES (" + clientKey.ToString() + ",'" + EscapeSqlValue(objOid) + "','" + EscapeSqlValue(attrOid) + "','R'," + userTag + ")");
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// This Method sets the Action column as 'D' for the clientkey in the debug table.
        /// </summary>
        /// <param name="clientKey"> Clientkey number</param>
        public bool StopMonitoring(int clientKey)
        {
            bool retValue = false;
            try
            {
                // Marks every row of the client 'D' in one statement, not single signals; use
                // UpdateActionsInDebugTable to change one object and attribute pair.
                retValue = communicationDynamicDB.ExecuteQuery("UPDATE ObjAttrMonitor SET Action = 'D' WHERE ClientKey = " + clientKey + "");
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }


        /// <summary>
        /// This method gets the visible columns like key,result,data from the dynamic database
        /// </summary>
        /// <param name="clientKey">clientKey number</param>
        /// <returns> data in  dataset</returns>
        public DataSet GetSignalValues(int clientKey)
        {

            DataSet DataTableValues = new DataSet();

            try
            {

                // Object and Attribute are joined with '~' into one lookup key, so Object '12' and
                // Attribute '3' give "12~3". Every row of the client is returned, whatever its
                // Action.
                DataTableValues = communicationDynamicDB.ExecuteSelect("SELECT (Object+'~'+Attribute) as \"Key\",Result,Data FROM ObjAttrMonitor WHERE ClientKey=" + clientKey + "");

            }
            catch (NullReferenceException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }

            return DataTableValues;

        }
        /// <summary>
        /// This method update the column action in dynamic database
        /// </summary>
        /// <param name="clientKey">client number</param>
        /// <param name="objOid">objoid</param>
        /// <param name="attrOid">attroid</param>
        /// <param name="userTag">user tag</param>
        /// <param name="action">action r or d</param>
        /// <returns>result as an integer</returns>
        public int UpdateActionsInDebugTable(int clientKey, string objOid, string attrOid, int userTag, string action)
        {
            int retValue = 0;

            try
            {
                // Only the row matching all four of client key, object, attribute and user tag
                // changes. The return value is the number of rows the update reports.
                retValue = communicationDynamicDB.UpdateQuery("UPDATE ObjAttrMonitor SET Action = '" + EscapeSqlValue(action) + "' WHERE ClientKey = " + clientKey + " AND  Object = '" + EscapeSqlValue(objOid) + "' AND  Attribute = '" + EscapeSqlValue(attrOid) + "' AND UserTag = " + userTag + "");

            }
            catch (System.Exception)
            {
                throw;
            }


            return retValue;
        }

        /// <summary>
        /// This methods returns Key,Result and Data columns of ObjAttrMonitoring table
        /// </summary>
        /// <param name="clientKey">Client Key number</param>
        public DataTable GetCurrentSignalValues(int clientKey)
        {

            DataSet DataSetValues = null;
            DataTable DataTableValues = null;
            try
            {

                // Only rows still marked 'R' are returned; rows that StopMonitoring or
                // UpdateActionsInDebugTable set to 'D' are left out. A null DataSet gives a null
                // table.
                DataSetValues = communicationDynamicDB.ExecuteSelect("SELECT (Object+'~'+Attribute) as \"Key\",Result,Data FROM ObjAttrMonitor WHERE ClientKey=" + clientKey + "" + " AND Action='R'");
                if (DataSetValues != null)
                {
                    // Assumes the select produced at least one table; an empty Tables collection
                    // throws here.
                    DataTableValues = DataSetValues.Tables[0];
                }
            }
            catch (NullReferenceException)
            {
                throw;
            }
            catch (PCM.CP.Core.Classes.IedOfflineException)
            {
                throw;
            }
            catch (PCM.CP.Core.Classes.IEDDeadException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return DataTableValues;

        }

        #endregion

        #endregion

        #region Debug Methods For Vardata DB

        /// <summary>
        /// This method makes connection with the protocol for vardata database
        /// </summary>
        /// <param name="dsnVersion">DSN version</param>
        /// <param name="ip">IP address</param>
        /// <param name="uid">UserName</param>
        /// <param name="pwd">Password</param>
        /// <param name="isIEDCommandSupported"> IedCommand support property</param>
        /// <returns>true if successful and otherwise false</returns>
        public bool BeginSessionForVardataDB(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool retValue = false;
            try
            {
                vardataDBConnectionString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);

                if (communicationVardataDB.BeginSession(vardataDBConnectionString))
                {
                    retValue = true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                retValue = false;
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// This method begins the communication transaction with the protocol in which the debug query will be executed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool BeginTransactionForVardataDB()
        {
            bool retValue = false;
            try
            {
                if (communicationVardataDB != null)
                {
                    retValue = communicationVardataDB.BeginTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method commits the communication transaction with the protocol where the accessdatabase queries are being executed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool CommitTransactionForVardataDB()
        {
            bool retValue = false;
            try
            {
                if (communicationVardataDB != null)
                {
                    retValue = communicationVardataDB.CommitTransaction();
                }
            }

            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method rolls back all the transaction happending with the protocol
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool RollBackTransactionForVardataDB()
        {
            bool retValue = false;
            try
            {
                if (communicationVardataDB != null)
                {
                    retValue = communicationVardataDB.CancelTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// This method ends the session with the protocol
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool EndSessionForVardataDB()
        {
            bool retValue = false;
            try
            {
                if (communicationVardataDB != null)
                {
                    communicationVardataDB.EndSession();
                    retValue = true;
                }
            }
            catch (System.Exception)
            {
                retValue = false;
                throw;
            }
            return retValue;
        }
        #endregion

        #region Debug Methods For RUNTIME DB

        /// <summary>
        ///  This method makes connection with the protocol for runtime database
        /// </summary>
        public bool BeginSessionForRunTimeDB(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool retValue = false;
            try
            {
                runtimeDBConnectionString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "runtime", uid, pwd, isIEDCommandSupported);

                if (communicationRuntimeDB.BeginSession(runtimeDBConnectionString))
                {
                    retValue = true;
                }
                else return false;
            }
            catch (System.Exception)
            {
                retValue = false;
                throw;
            }
            return retValue;
        }


        /// <summary>
        /// This method begins the communication transaction with the protocol in which the debug query will be executed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool BeginTransactionForRuntimeDB()
        {
            bool retValue = false;
            try
            {
                if (communicationRuntimeDB != null)
                {
                    retValue = communicationRuntimeDB.BeginTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// This method commits the communication transaction with the protocol where the accessdatabase queries are being executed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool CommitTransactionForRuntimeDB()
        {
            bool retValue = false;
            try
            {
                if (communicationRuntimeDB != null)
                {
                    retValue = communicationRuntimeDB.CommitTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

        /// <summary>
        ///  This method rolls back all the transaction happending with the protocol
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool RollBackTransactionForRuntimeDB()
        {
            bool retValue = false;
            try
            {
                if (communicationRuntimeDB != null)
                {
                    retValue = communicationRuntimeDB.CancelTransaction();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// This method ends the session with the protocol
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool EndSessionForRuntimeDB()
        {
            bool retValue = false;
            try
            {
                if (communicationRuntimeDB != null)
                {
                    communicationRuntimeDB.EndSession();
                    retValue = true;
                }
            }
            catch (System.Exception)
            {
                retValue = false;
                throw;
            }
            return retValue;
        }


        #endregion

        #region IEDCommand Table

        /// <summary>
        /// This method updates the IEDCommand Table of the Vardata Database. 
        /// The CP Client sets the Objoid and AttrOid values repeatedly to the Protocol Driver. 
        /// When the Protocol Driver identifies these values, it send the user desired IED operation
        /// and then updates the result.
        /// </summary>
        /// <param name="objOid">Object Oid</param>
        /// <param name="attrOid">AttributeOid</param>
        /// <param name="value">result</param>
        /// <returns>true if successful and otherwise false</returns>
        public bool UpdateCommandsInIEDCommandTable(string objOid, string attrOid, string value)
        {
            bool retValue = false;
            try
            {
                // Writes the command value that the protocol driver picks up for this object and
                // attribute. The outcome is read back later through GetIEDCommandData.
                retValue = communicationVardataDB.ExecuteQuery("UPDATE IEDCommand SET Data = '" + EscapeSqlValue(value) + "' WHERE ObjOid = '" + EscapeSqlValue(objOid) + "' AND AttrOid='" + EscapeSqlValue(attrOid) + "'");

                return retValue;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the IEDCommand row of the given object and attribute and checks its Result column.
        /// The query is tried again up to three times when it fails or the Result is empty.
        /// </summary>
        /// <param name="objOID">Object Oid</param>
        /// <param name="attrOID">AttributeOid</param>
        /// <returns>true if the Result of the command is zero and otherwise false</returns>
        public bool GetIEDCommandData(string objOID, string attrOID)
        {
            int retValue = 0;
            bool returnData = false;
            int iedCommandQueryCount = 0;

            DataSet ds = new DataSet();
            bool iedCommandQueryTryAgain = true;
            try
            {
                do
                {
                    try
                    {
                        ds = communicationVardataDB.ExecuteSelect("SELECT * FROM IEDCommand WHERE ObjOid = '" + EscapeSqlValue(objOID) + "' AND AttrOid='" + EscapeSqlValue(attrOID) + "'");
                        // Reset on each pass so that only a pass that reads Result 0 returns true.
                        returnData = false;

                        if (ds.Tables != null && ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Select().Length > 0)
                            {

                                // A database null comes back as DBNull.Value, not null, so this
                                // branch is taken for it too. ToString then gives "" and int.Parse
                                // throws, which the general catch below counts as a failed try.
                                if (ds.Tables[0].Rows[0]["Result"] != null)
                                {
                                    retValue = int.Parse(ds.Tables[0].Rows[0]["Result"].ToString());

                                    // A nonzero Result counts as a try, like a null Result or a
                                    // failing query, toward the limit of three.
                                    if (retValue == 0)
                                    {
                                        returnData = true;
                                        iedCommandQueryTryAgain = false;
                                    }
                                    else
                                    {
                                        ++iedCommandQueryCount;
                                        if (iedCommandQueryCount >= 3)
                                        {
                                            iedCommandQueryTryAgain = false;
                                        }
                                    }
                                }
                                else
                                {
                                    ++iedCommandQueryCount;
                                    if (iedCommandQueryCount >= 3)
                                    {
                                        iedCommandQueryTryAgain = false;
                                    }
                                }
                            }
                            else
                            {
                                // No matching command row ends the loop at once and returns false;
                                // it is not retried.
                                iedCommandQueryTryAgain = false;
                            }
                        }
                        else
                        {
                            iedCommandQueryTryAgain = false;
                        }
                    }
                    catch (IedOfflineException)
                    {
                        // Offline and dead IED errors end the poll at once and are passed up to
                        // the caller instead of being counted as a retry.
                        iedCommandQueryTryAgain = false;
                        throw;
                    }
                    catch (IEDDeadException)
                    {
                        iedCommandQueryTryAgain = false;
                        throw;
                    }
                    catch
                    {
                        // Any other failure, including a Result that does not parse as an integer,
                        // counts as one try; the third failure ends the loop and returns false.
                        ++iedCommandQueryCount;
                        if (iedCommandQueryCount >= 3)
                        {
                            iedCommandQueryTryAgain = false;
                        }
                    }
                }
                while (iedCommandQueryTryAgain);

                return returnData;
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }

            }
        }


        #endregion

        #region Monitoring Tool Functionality (Run time Dtabase)

        /// <summary>
        /// This method collect the data from the runtime DB (EventList Table) that holds the data of the process events generated by the IED 
        /// and the Protocol Driver
        /// </summary>
        /// <returns>Process events</returns>
        public DataSet GetProcessEvents()
        {
            DataSet ds = new DataSet();
            try
            {
                // Rows with Channel -1 are excluded from the process events.
                ds = communicationRuntimeDB.ExecuteSelect(" SELECT * FROM EventList WHERE Channel <>-1 ");

                return ds;
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }

            }
        }

        /// <summary>
        /// This method collect the data from the runtime DB (EventList Table) based on the Eventkeys
        /// </summary>
        /// <param name="startEventKey">Event key</param>
        /// <param name="nextEventKey">Event key</param>
        /// <returns>Process events in based on eventkey</returns>
        public DataSet GetProcessEventsByKey(int startEventKey, int nextEventKey)
        {
            DataSet ds = new DataSet();
            // The caller passes the key after the last wanted one, and BETWEEN is inclusive at
            // both ends. Start 10 and next 15 select keys 10 to 14; start 10 and next 10 give the
            // empty range 10 to 9.
            nextEventKey--;

            // Key is quoted as an identifier so the database does not read it as a keyword.
            string queryString = "\"Key\"";
            try
            {

                ds = communicationRuntimeDB.ExecuteSelect("SELECT InputSignal,Value,Time FROM EventList WHERE " + queryString + " between " + startEventKey + " AND " + nextEventKey + "");

                return ds;
            }

            catch (NullReferenceException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }

            }
        }
        /// <summary>
        /// This method collect the value's of the variable used for the monitoring
        /// </summary>
        /// <returns>Rows of the EventListInfo table</returns>
        public DataSet GetEventListInfo()
        {
            DataSet ds = new DataSet();
            try
            {
                ds = communicationRuntimeDB.ExecuteSelect("SELECT * FROM EventListInfo");
                return ds;
            }
            catch (NullReferenceException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }

            }
        }

        /// <summary>
        ///  This method start monitoring on the system events
        /// </summary>
        /// <param name="clientKey">clientKey number</param>
        /// <param name="objOid">objOid</param>
        /// <param name="attrOid">attroid</param>
        /// <param name="userTag">user tag</param>
        /// <param name="clientInfo">client info</param>
        public bool UpdateSystemEvents(int clientKey, string objOid, string attrOid, int userTag, string clientInfo)
        {
            bool retValue = false;
            try
            {
                // Same insert as StartMonitoring, with ClientInfo stored alongside the row.
                retValue = communicationDynamicDB.ExecuteQuery("INSERT INTO ObjAttrMonitor (ClientKey,Object,Attribute,Action,UserTag,ClientInfo) VALUES (" + clientKey.ToString() + ",'" + EscapeSqlValue(objOid) + "','" + EscapeSqlValue(attrOid) + "','R'," + userTag + ",'" + EscapeSqlValue(clientInfo) + "')");
                return retValue;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method gets the ObjAttrMonitor
        /// </summary>
        /// <param name="clientKey">client number</param>
        public DataSet GetSystemEvents(int clientKey)
        {

            DataSet DataTableValues = new DataSet();

            try
            {

                DataTableValues = communicationDynamicDB.ExecuteSelect(" SELECT * FROM ObjAttrMonitor WHERE ClientKey=" + clientKey + " ");

                return DataTableValues;
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (DataTableValues != null)
                {
                    DataTableValues.Dispose();
                    DataTableValues = null;
                }
            }
        }

        #endregion Monitoring Tool Functionality (Run time Dtabase)

        /// <summary>
        /// method to create unique Key
        /// </summary>
        private int CreateUniqueKey()
        {
            // Takes the first four bytes of a fresh GUID as a little-endian Int32. For example,
            // bytes 01 02 03 04 give 0x04030201 = 67305985. The result can be negative or zero,
            // and nothing here proves it unique; the insert in GetNewClientKey is what rejects a
            // key that is already taken.
            byte[] buffer = Guid.NewGuid().ToByteArray();
            return BitConverter.ToInt32(buffer, 0);
        }

        /// <summary>
        /// Doubles the single quotes of a value that is placed inside a quoted SQL literal
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling single quotes keeps a value inside its quoted literal, so O'Brien becomes
            // O''Brien. Null stays null, and concatenating it yields an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        public bool BeginDebugTransaction(string uid, string pwd)
        {
            throw new Exception("obsolete methid call ");
        }


        public bool EndDebugTransaction()
        {
            bool retValue = false;
            try
            {
                // The commit runs before the session is closed, so any pending work on the dynamic
                // database is committed first; if the commit throws, EndSession is not reached.
                retValue = communicationDynamicDB.CommitTransaction();
                communicationDynamicDB.EndSession();
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

        public int GetNewClientKey(string uid, string pwd)
        {
            return 0;
        }
        public DataSet GetSignalValues(int clientKey, string uid, string pwd)
        {
            return null;
        }


        /// <summary>
        /// Replacing the connection here swaps the object that every dynamic-database method uses,
        /// including any open session or transaction on it.
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                return communicationDynamicDB;
            }
            set
            {
                communicationDynamicDB = value;
            }
        }

        public ICPCommunication VardataDBConnection
        {
            get
            {
                return communicationVardataDB;
            }
            set
            {
                communicationVardataDB = value;
            }
        }

        public ICPCommunication RuntimeDBConnection
        {
            get
            {
                return communicationRuntimeDB;
            }
            set
            {
                communicationRuntimeDB = value;
            }
        }

        public ICPCommunication ActLogDBConnection
        {
            get
            {
                return communicationactlogDB;
            }
            set
            {
                communicationactlogDB = value;
            }
        }

        /// <summary>
        /// This method begins the communication session with the protocol in which the debug query will be executed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool BeginSessionForActlogDB(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool retValue = false;
            try
            {

                string dsnconnectString = string.Empty;

                dsnconnectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "actlog", uid, pwd, isIEDCommandSupported);

                if (communicationactlogDB.BeginSession(dsnconnectString))
                {
                    retValue = true;
                }
                else return false;


            }
            catch (System.Exception)
            {

                retValue = false;
                throw;

            }
            return retValue;
        }

        /// <summary>
        /// This method ends the communication session with the protocol
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>

        public bool EndSessionForActlogDB()
        {
            bool retValue = false;
            try
            {
                if (communicationactlogDB != null)
                {
                    communicationactlogDB.EndSession();
                    retValue = true;

                }
            }
            catch (System.Exception)
            {
                retValue = false;
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// This method gets the log information using protocol ODBC
        /// </summary>
        /// <returns>log info dataset</returns>

        public DataSet GetAuditLogEvents()
        {
            DataSet ds = new DataSet();
            try
            {
                ds = communicationactlogDB.ExecuteSelect(" SELECT * FROM SecurityLog");

                return ds;
            }
            catch (System.Exception)
            {
                throw;
            }

            finally
            {
                

            }
        }


        /// <summary>
        /// This method update the Object oid and attribute oid in dynamic database to get the IEDTestmode Values
        /// </summary>
        /// <param name="clientKey"> client number</param>
        /// <param name="objOid"> object oid</param>
        /// <param name="attrOid"> attribute oid</param>
        /// <param name="userTag">userTag</param>
        public bool UpdateIEDTestModeValues(int clientKey, string objOid, string attrOid, int userTag)
        {
            bool retValue = false;
            try
            {
                // Test-mode values use the same ObjAttrMonitor 'R' row as ordinary monitoring, so
                // StopMonitoring or StopForcing for the client also marks these rows 'D'.
                retValue = communicationDynamicDB.ExecuteQuery("INSERT INTO ObjAttrMonitor (ClientKey,Object,Attribute,Action,UserTag) VALUES (" + clientKey.ToString() + ",'" + EscapeSqlValue(objOid) + "','" + EscapeSqlValue(attrOid) + "','R'," + userTag + ")");
                return retValue;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///  This method gets the IEDTestMode Status using client key
        /// </summary>
        public DataSet GetIEDTestModeStatus(int clientKey)
        {

            DataSet DataTableValues = new DataSet();

            try
            {

                DataTableValues = communicationDynamicDB.ExecuteSelect(" SELECT * FROM ObjAttrMonitor WHERE ClientKey=" + clientKey + " ");

                return DataTableValues;
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (DataTableValues != null)
                {
                    DataTableValues.Dispose();
                    DataTableValues = null;
                }
            }
        }


        /// <summary>
        /// This Method sets the Action column as 'D' for the clientkey in the debug table.
        /// </summary>
        /// <param name="clientKey"> Clientkey number</param>
        public bool StopForcing(int clientKey)
        {
            bool retValue = false;
            try
            {
                // Same statement as StopMonitoring: every row of the client key becomes 'D'.
                retValue = communicationDynamicDB.ExecuteQuery("UPDATE ObjAttrMonitor SET Action = 'D' WHERE ClientKey = " + clientKey + "");
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

    }
}
