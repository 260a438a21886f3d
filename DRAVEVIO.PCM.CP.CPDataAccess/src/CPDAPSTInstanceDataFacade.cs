using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.ParameterElements;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Communication.ICommunicationManager;
using ICSharpCode.SharpZipLib.Zip;
using DRAVEVIO.PCM.CP.Common.FTPClient;
namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// To perform various operations w.r.t. PST IED and IED Collator file.
    /// </summary>
    public class CPDAPSTInstanceDataFacade : ICPParameterInstanceDataFacade
    {
        private ProtocolEnum protocolType;
        private ICPCommunication communicationAutoSqlGen;
        private ICPCommunication communicationViaSPA = null;
        private IDataAccess dataAccess = null;
        private String connectString = String.Empty;
        private Object spaResponse = null;
        private Dictionary<string, List<string>> filterInfoWithFlagName = null;
        private string iedCaption = string.Empty;
        private CPDataAccessHelper cpDAHelper = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public CPDAPSTInstanceDataFacade() 
        {
            //intialializing auto sql gen communication object and protocol type
            protocolType = ProtocolEnum.PCMCP_PROTOCOL_AUTO_SQL_GEN;
            // Connection uses the ODBC protocol, while protocolType starts as AUTO_SQL_GEN.
            // protocolType only decides whether the read and write jobs touch the database.
            ICPCommunicationFactory cpCommFactory = new CPCommunicationFactory();
            communicationAutoSqlGen = cpCommFactory.GetPCMCPCommunication(ProtocolEnum.PCMCP_PROTOCOL_ODBC);
            // One XML data access object is shared by all description-file reads. Each method
            // reopens it for its own file.
            dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.PCMCP_DATAACCESS_XML);

            //intializing ICPCommunicationcommunicationViaSPA to read SGC.0.100 and SGF.0.101 parameters
            communicationViaSPA = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.PCMCP_SERIAL_PROTOCOL);
            // Builds the DSN connection string used by BeginSession.
            cpDAHelper = new CPDataAccessHelper();
        }

        #region ICPInstanceDataFacade methods
        /// <summary>
        /// Gets or sets the protocol type to be used.
        /// </summary>
        public ProtocolEnum ProtocolType
        {
            get
            {
                return protocolType;
            }
            set
            {
                protocolType = value;
            }
        }

        /// <summary>
        /// Gets or sets ICPCommunication object.
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                return communicationAutoSqlGen;
            }
            set
            {
                communicationAutoSqlGen = value;
            }
        }

        /// <summary>
        /// Creates new session/connection with the IED.
        /// </summary>
        /// <param name="nso">Name space object.</param>
        /// <param name="uid">User name with which the session has to opened.</param>
        /// <param name="pwd">Password with which the session has to opened.</param>
        /// <returns>Bool value indicating whether the session is opened or not.</returns>
        public bool BeginSession(Object nso, String uid, String pwd)
        {
            // This overload always throws. Use the DSN-based overload.
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// Creates new session/connection with the IED.
        /// </summary>
        /// <param name="dsnVersion">DSN version i.e Conf1,Conf2 etc..</param> 
        /// <param name="ip">IP of the system.</param>
        /// <param name="uid">User name with which the session has to opened.</param>
        /// <param name="pwd">Password with which the session has to opened.</param>
        /// <returns>Bool value indicating whether the session is opened or not.</returns>
        public bool BeginSession(string dsnVersion, string ip, String uid, String pwd, Boolean isIEDCommandSupported)
        {
            Boolean result = false;
            try
            {
                // The connection string is kept for the later write and setting-group calls that
                // open their own sessions.
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);

                if (communicationAutoSqlGen.BeginSession(connectString))
                {
                    result = true;
                }
                else
                {                    
                     result = false;
                }
            }
            catch(Exception)
            {
                result = false;
                throw;
            }
            return result;
        }

        /// <summary>
        /// Begins a transaction.
        /// </summary>
        /// <returns>Bool value indicating whether the transaction is open or not.</returns>
        public bool BeginTransaction()
        {
            try
            {
                communicationAutoSqlGen.BeginTransaction();
            }
            catch (Exception)
            {            
              throw;
            }
            return true;
        }

        /// <summary>
        /// Ends the session/connection with the IED
        /// </summary>
        /// <returns>Bool value indicating whether the session is ended or not</returns> 
        public bool EndSession()
        {
            try
            {
               // Ending is skipped when no communication object is set.
               if (communicationAutoSqlGen != null)
               {
                   communicationAutoSqlGen.EndSession();
               }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// To get Configuration modified time from IED collator file.
        /// </summary>
        /// <returns>configuration modified time as string</returns>
        public string GetModficationTimeParam(string filename)
        {
            String modifiedTime = String.Empty;
            try
            {
             
                dataAccess.OpenConnection(filename);
                using (DataSet ds = dataAccess.ExecuteSelect("//ConnPack"))
                {
                    // Throws IndexOutOfRangeException when the element is missing. The failure is
                    // logged and then rethrown.
                    modifiedTime = ds.Tables["Element"].Select("Name='AppConfig.ModificationTimeParam'")[0]["Value"].ToString();
                }
            }
            catch (Exception)
            {
                Log.Write("Failed in Getting Application Configuration Modification Time Param from file: " + filename, SeverityLevel.PCMCP_LOGINFO);
                throw;
            }
            return modifiedTime;
        }

        /// <summary>
        /// Gets the function block name and filter information.
        /// The function blocks which are not valid based on the current IED configuration flags are removed from the list.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <returns>Returns the function block names and its filter info in which groups it is relevant</returns>
        public Dictionary<string, List<string>> GetFilterInfo(string filePath)
        {
            // This value is replaced by the out parameter of GetFBTypeIds, and it becomes null
            // when the file has no FBName table.
            Dictionary<string, string> typeIdFBnameDict = new Dictionary<string, string>();
            Dictionary<string, string> funcBlockNamesTypeIds = GetFBTypeIds(filePath, out typeIdFBnameDict);
            Dictionary<string, List<string>> functionBlocksInfo = new Dictionary<string, List<string>>();

            try
            {
                Dictionary<string, string> flagConfiguration = this.GetSwFlagsConfiguration();
                Dictionary<string, string> hwFlagsConfiguration = this.GetHwFlagsConfiguration(filePath);

                //If both SW and HW flags are 0 then no need to apply this logic[To Prepare the list of shown/valid function blocks 
                //specific to the current IED configuration].
                if (flagConfiguration.Count == 0 && hwFlagsConfiguration.Count == 0)
                {
                    return functionBlocksInfo;
                }

                Dictionary<string, Dictionary<string, Dictionary<string, string>>> associatedHWFBs = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
                //Parsing all values in "FilterInfo" Section which are not empty.
                foreach (String key in this.FilterInfoWithSwFlags.Keys)
                {
                    #region Software Flags
                    // FilterInfo keys are "flag*appId*typeId". The result key drops the flag, for
                    // example "F1*7*42" -> "7*42". A key with fewer than three parts throws
                    // IndexOutOfRangeException.
                    String[] tokens_1 = key.Split('*');
                    String flagName = tokens_1[0].ToString().Trim();


                    // A software flag counts only when its value is exactly "1". Any other value,
                    // such as "2", leaves the block out.
                    if (flagConfiguration.ContainsKey(flagName) && flagConfiguration[flagName].ToString() == "1")
                    {
                        if (functionBlocksInfo.ContainsKey(tokens_1[1].Trim() + "*" + tokens_1[2].Trim()))
                        {
                            // Instances of an existing entry are merged without duplicates,
                            // because several flags can map to the same appId*typeId.
                            String[] instances = String.Join(",", FilterInfoWithSwFlags[key]).Split(',');

                            foreach (string instance in instances)
                            {
                                if (!functionBlocksInfo[tokens_1[1].Trim() + "*" + tokens_1[2].Trim()].Contains(instance))
                                {
                                    functionBlocksInfo[tokens_1[1].Trim() + "*" + tokens_1[2].Trim()].Add(instance);
                                }
                            }
                        }
                        else
                        {
                            List<string> ranges = new List<string>();
                            // Empty entries are removed only when a new list is created. The merge
                            // branch above keeps them.
                            ranges.AddRange(String.Join(",", FilterInfoWithSwFlags[key]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                            functionBlocksInfo.Add((tokens_1[1].Trim() + "*" + tokens_1[2].Trim()), ranges);
                        }
                    }
                    #endregion
                    #region Hardware Flags
                    // A block already added by its software flag can be added again here. The
                    // merge keeps its instance list unique.
                    if (hwFlagsConfiguration != null && hwFlagsConfiguration.Count > 0)
                    {

                        //Check whether flag name extracted from FilterInfo is available in the HWFlags configuration which is extracted from the IED
                        if (hwFlagsConfiguration.ContainsKey(flagName) && hwFlagsConfiguration[flagName].ToString() != "0")
                        {
                            //Get the function block names which are installed based on the extracted HW flag name.
                            if (!associatedHWFBs.ContainsKey(flagName))
                            {
                                associatedHWFBs.Add(flagName, GetAssociatedHWFunctionBlocks(flagName, hwFlagsConfiguration[flagName], filePath));
                            }

                            //Check for extracted function block from FilterInfo is in the related Function Block collection which is extracted based on HW flag
                            if (associatedHWFBs.ContainsKey(flagName) && associatedHWFBs[flagName] != null)
                            {
                                //if the extracted FB,instance and App ID are available in the related List to the HW flags then only add the Function bkock to the List.
                                //check whether HW flag is supported by HMI Application.

                                if (associatedHWFBs[flagName].ContainsKey(typeIdFBnameDict[tokens_1[2]]) &&
                                         associatedHWFBs[flagName][typeIdFBnameDict[tokens_1[2]]]["AppID"] == tokens_1[1] &&
                                           associatedHWFBs[flagName][typeIdFBnameDict[tokens_1[2]]]["InstanceNumber"] == String.Join(",", FilterInfoWithSwFlags[key]))
                                {
                                    if (functionBlocksInfo.ContainsKey(tokens_1[1].Trim() + "*" + tokens_1[2].Trim()))
                                    {
                                        String[] instances = String.Join(",", FilterInfoWithSwFlags[key]).Split(',');

                                        foreach (string instance in instances)
                                        {
                                            if (!functionBlocksInfo[tokens_1[1].Trim() + "*" + tokens_1[2].Trim()].Contains(instance))
                                            {
                                                functionBlocksInfo[tokens_1[1].Trim() + "*" + tokens_1[2].Trim()].Add(instance);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> ranges = new List<string>();
                                        ranges.AddRange(String.Join(",", FilterInfoWithSwFlags[key]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        functionBlocksInfo.Add((tokens_1[1].Trim() + "*" + tokens_1[2].Trim()), ranges);
                                    }
                                }
                            }
                        }
                    }

                    #endregion
                    // Keys containing "$" are copied unchanged under the single key "$".
                    if (key.Contains("$"))
                    {
                        functionBlocksInfo.Add("$", FilterInfoWithSwFlags[key]);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                //Don't want to do any thing.

            }
            catch (Exception)
            {
                throw;
            }
            return functionBlocksInfo;
        }

        /// <summary>
        /// Gets the list of function blocks and their typeIds from IED description file
        /// </summary>
        /// <param name="iedDescriptionFilePath">Connpack file path from which typeids are to be read</param>
        /// <param name="typeIdFBnameDict">Populates typeids and fb names retrieved from xml as dictionary</param>
        /// <returns>Retruns all the function blocks and its type as a dictionary. the fb name defines as key and type id as value</returns>
        public Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath, out Dictionary<string, string> typeIdFBnameDict)
        {
            Dictionary<string, string> funcBlockNamesTypeIds = null;
            try
            {
                dataAccess.OpenConnection(iedDescriptionFilePath);
                DataSet xmlDs = dataAccess.ExecuteSelect("//ACT//FBList");
                typeIdFBnameDict = null;
                // Without an FBName table both dictionaries stay null, and the method returns
                // null.
                if (xmlDs.Tables.Contains("FBName"))
                {
                    funcBlockNamesTypeIds = new Dictionary<string, string>();
                    typeIdFBnameDict = new Dictionary<string, string>();
                    foreach (DataRow fbRow in xmlDs.Tables["FBName"].Rows)
                    {
                        // The first occurrence of a name wins, and later duplicates are only
                        // logged.
                        if (!funcBlockNamesTypeIds.ContainsKey(fbRow["Name"].ToString()))
                        {
                            funcBlockNamesTypeIds.Add(fbRow["Name"].ToString(), fbRow["TypeId"].ToString());
                        }
                        else
                        {
                            Log.Write("The function block" + fbRow["Name"].ToString() + "exists multiple times in ied description file", SeverityLevel.PCMCP_LOGWARN);
                        }


                        // The first name seen for a type id wins, and later ones are ignored
                        // silently.
                        if (!typeIdFBnameDict.ContainsKey(fbRow["TypeId"].ToString()))
                        {
                            typeIdFBnameDict.Add(fbRow["TypeId"].ToString(), fbRow["Name"].ToString());
                        }
                    }
                }
            }
            catch(Exception)
            {
                throw;
            }
            finally
            {
                // The description file is closed on success and on failure, so callers must reopen
                // it before the next query.
                if (dataAccess != null)
                {
                    dataAccess.CloseConnection();
                }
            }

            return funcBlockNamesTypeIds;
        }

        /// <summary>
        /// Commits the session/connection with the IED.
        /// </summary>
        /// <returns>Bool value indicating whether the session is committed or not.</returns>
        public bool CommitSession()
        {
            try
            {
                communicationAutoSqlGen.CommitTransaction();
            }
            catch (IedOfflineException IOEx)
            {
                throw IOEx;
            }
            catch (Exception CPEx)
            {
                throw CPEx;
            }

            return true;
        }       

        /// <summary>
        /// Cancels the existing transaction.
        /// </summary>
        /// <returns>Bool value indicating whether the session is cancelled or not.</returns>
        public bool CancelTransaction()
        {
            bool retValue = false;
            try
            {
                // Any failure is reported as false instead of an exception.
                retValue = communicationAutoSqlGen.CancelTransaction();
            }
            catch(Exception )
            {
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Retries parameter job.
        /// </summary>
        /// <returns>Bool value indicating the parameter job is retried or not.</returns>
        public bool RetryParameterJob()
        {
            // The job is not tracked here, so retry always reports success.
            return true;
        }

        /// <summary>
        /// Skips parameter job.
        /// </summary>
        /// <returns>Bool value indicating the parameter job is skipped or not.</returns>
        public bool SkipParameterJob()
        {
            return true;
        }

        /// <summary>
        /// Gets the display configuration.
        /// </summary>
        /// <param name="filePath">Specifies the file path of the IED Description file i.e. ConnPack.xml.</param>
        /// <returns>Returns the data type name and description of the data type for a specific display flag type.</returns>
        public string GetDispalyConfiguration(string filePath)
        {
            String displayType = "";

            try
            {
                if (File.Exists(filePath))
                {
                    dataAccess.OpenConnection(filePath);
                    DataSet xmlDataSet = dataAccess.ExecuteSelect("//OrderOptions//Display");
                    // The first Flag row under Display names the OID that holds the display value
                    // on the IED.
                    String hwParamName = xmlDataSet.Tables["Flag"].Rows[0]["Name"].ToString();

                    DataRow[] paramFValueDataRows = null; //Reading the HW param value from DB did query 
                    paramFValueDataRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(hwParamName) + "'");
                    // When several rows match, the last one wins. With no row the result stays
                    // empty.
                    foreach (DataRow dataRow in paramFValueDataRows)
                    {
                        displayType = dataRow["ParamValue"].ToString().Trim();
                    }
                }
                else
                {
                    throw new FileNotFoundException(filePath + " file does not exists");
                }
            }
            catch (Exception)
            {
                Log.Write("Failed in Getting Display Configuration from IED or from file: " + filePath, SeverityLevel.PCMCP_LOGINFO);
                throw;
            }

            return displayType;
        }

        /// <summary>
        /// Gets the FilterInfo With SwFlags.
        /// </summary>
        public Dictionary<string, List<string>> FilterInfoWithSwFlags
        {
            get
            {
                return filterInfoWithFlagName;
            }
            set
            {
                filterInfoWithFlagName = value;
            }
        }

        /// <summary>
        /// Retrieves the OID details of the ReportSettings from the "ObjParams" table and gets its last saved timestamp.
        /// </summary>
        /// <param name="parameter">Method Description</param>
        /// <returns>Returns Datetime</returns>
        public DateTime ReadConfigurationChangedTime(string parameter)
        {
            DateTime dtModifiedTime;
            dtModifiedTime = new DateTime();

            try
            {
                DataRow[] Rows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(parameter) + "'");
                dtModifiedTime = Convert.ToDateTime(Rows[0]["ParamValue"].ToString());
            }
            catch (Exception)
            {
                // Any failure, including no row or a value that cannot be parsed, reports the
                // current time. This makes the configuration look just changed.
                dtModifiedTime = DateTime.Now;
            }

            return dtModifiedTime;
        }

        /// <summary>
        /// Stops parameter job. 
        /// </summary>
        /// <returns></returns>
        public bool StopParameterJob()
        {
            return true;
        }

        /// <summary>
        /// To get ied version from the ied description file.
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public System.Data.DataRow[] GetIEDVersion(string filepath)
        {
            DataRow[] dataRows = null;
            try
            {
                if (File.Exists(filepath))
                {
                    dataAccess.OpenConnection(filepath);
                    using (DataSet connPackDS = dataAccess.ExecuteSelect("//ConnPack"))
                    {
                        // All three elements must exist, or IndexOutOfRangeException is thrown.
                        // The rows come back in database order, not in this order.
                        string iedName = connPackDS.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
                        string iedVersion = connPackDS.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();
                        string iedRevision = connPackDS.Tables["Element"].Select("Name='IED.Revision'")[0]["Value"].ToString();
                        dataRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid in ('" + EscapeLiteral(iedRevision) + "', '" + EscapeLiteral(iedVersion) + "', '" + EscapeLiteral(iedName) + "')");
                    }
                }
                else
                {
                    throw new FileNotFoundException(filepath + " file does not exists");
                }
            }
            catch (Exception)
            {
                Log.Write("Failed in Getting IED Version from file: " + filepath, SeverityLevel.PCMCP_LOGINFO);
                throw;
            }
            return dataRows;
        }

        /// <summary>
        /// Starts parameter job to write the parameters to the IED.
        /// </summary>
        /// <param name="paramDescription">Object specifying the parameter description.</param>
        /// <param name="jobControl">Object for job control to get the status of operation.</param>
        /// <returns></returns>
        public void StartParameterWriteJob(object[] paramDescription, object jobControl)
        {
            try
            {
                // Throws InvalidCastException unless the array really is a ParameterDesc[].
                ParameterDesc[] dynamicParameterDescs = (ParameterDesc[])paramDescription;
                // The transaction is opened but not committed here, so CommitSession or
                // CancelTransaction must follow.
                communicationAutoSqlGen.BeginTransaction();
                // Rows are updated only under AUTO_SQL_GEN, but the transaction above is opened
                // regardless.
                if (protocolType == ProtocolEnum.PCMCP_PROTOCOL_AUTO_SQL_GEN)
                {
                    foreach (ParameterDesc paramToWrite in dynamicParameterDescs)
                    {
                        string ParamIdentifier = paramToWrite.ID;
                        string ParamValue = paramToWrite.Value;
                        communicationAutoSqlGen.UpdateRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(ParamIdentifier) + "'",
                          new string[] { "ParamValue" }, new object[] { ParamValue });
                    }
                }
             }
            catch (ThreadAbortException)
            {
                //Don't want to do any thing.
            }
            catch (Exception)
            {
                throw;
            }
        }
   
        /// <summary>
        /// Reads the parameter via odbc.
        /// </summary>
        /// <param name="parameter">Specifies the parameter.</param>
        /// <param name="uid">User name with which the session has to opened.</param>
        /// <param name="pwd">Password with which the session has to opened.</param>
        /// <returns>Parameter value as integer.</returns>
        public int ReadParameterViaODBC(string parameter, string uid, string pwd)
        {
            // This overwrites the connection string that BeginSession set, so later
            // WriteParameterViaODBC and setting-group calls use the Conf1 DSN and these
            // credentials.
            connectString = "Dsn=Conf1;uid=" + uid + ";dbq=vardata;codepage=1252;pwd=" + pwd;
            
            try
            {
                communicationAutoSqlGen.BeginSession(connectString);
                communicationAutoSqlGen.BeginTransaction();
                DataRow[] paramFValueDataRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(parameter) + "'");
                communicationAutoSqlGen.CommitTransaction();
                communicationAutoSqlGen.EndSession();
                return Convert.ToInt32(paramFValueDataRows[0]["ParamValue"].ToString());
            }
            catch
            {
                // Any failure, including a missing row or a non-numeric value, returns 1, so 1
                // cannot be told apart from a real value of 1.
                return 1;
            }
        }

        /// <summary>
        /// Writes the parameter via odbc.
        /// </summary>
        /// <param name="parameter">Specifies the parameter.</param>
        /// <param name="value">Specifies the value to be written.</param>
        /// <returns>Bool value indicating whether the value is written to the IED or not.</returns>
        public bool WriteParameterViaODBC(string parameter, int value)
        {
            // Reuses the connection string from the last BeginSession or ReadParameterViaODBC,
            // which must have run first.
            if (communicationAutoSqlGen != null)
                communicationAutoSqlGen.BeginSession(connectString);

            bool result = false;
            try
            {
                communicationAutoSqlGen.BeginTransaction();
                int recordsAffected = communicationAutoSqlGen.UpdateRows("ObjParams", 
                    "ObjAttrOid='" + EscapeLiteral(parameter) + "'",
                    new string[] { "ParamValue" }, new object[] { value });
                // Zero rows means the OID was not found, and false is returned without an
                // exception.
                if (recordsAffected > 0)
                    result = true;
                communicationAutoSqlGen.CommitTransaction();
            }
            catch (Exception)
            {
                throw;
            }
            // EndSession runs only on success, because an exception leaves this method before it.
            communicationAutoSqlGen.EndSession();
            return result;
        }

        /// <summary>
        /// Writes the no of setting groups to the IED.
        /// </summary>
        /// <param name="value">Specifies the value.</param>
        /// <returns></returns>
        public bool WriteNoOfSettings(int value)
        {
            if (communicationAutoSqlGen != null)
                communicationAutoSqlGen.BeginSession(connectString);

            // The number of setting groups is stored in this fixed parameter.
            // GetNoOfSettingsFromIED reads the same OID.
            string parameter = "Sys.SGC.1.PARAM.1.Value";
            bool result = false;
            try
            {
                communicationAutoSqlGen.BeginTransaction();
                int recordsAffected = communicationAutoSqlGen.UpdateRows("ObjParams", "ObjAttrOid='" + parameter + "'",
                    new String[] { "ParamValue" }, new Object[] { value });
                if (recordsAffected > 0)
                    result = true;
                communicationAutoSqlGen.CommitTransaction();
            }
            catch (Exception)
            {
                throw;
            }
            communicationAutoSqlGen.EndSession();
            return result;
        }

        /// <summary>
        /// Gets no of setting groups from the IED.
        /// </summary>
        /// <returns>No of setting group to write to the IED.</returns>
        public int GetNoOfSettingsFromIED()
        {
            try
            {
                // The session uses connectString, so BeginSession or ReadParameterViaODBC must
                // have run before. A missing row throws IndexOutOfRangeException.
                string parameter = "Sys.SGC.1.PARAM.1.Value";
                if (communicationAutoSqlGen != null)
                    communicationAutoSqlGen.BeginSession(connectString);
                communicationAutoSqlGen.BeginTransaction();
                DataRow[] paramFValueDataRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + parameter + "'");
                communicationAutoSqlGen.CommitTransaction();
                communicationAutoSqlGen.EndSession();
                return Convert.ToInt32(paramFValueDataRows[0]["ParamValue"].ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Starts parameter job to write the parameters to the IED.
        /// </summary>
        /// <param name="paramDescription">Object specifying the parameter description.</param>
        /// <param name="jobControl">Object for job control to get the status of operation.</param>
        /// <param name="settingGroupNumber">Setting group number.</param>
        /// <returns></returns>
        public void StartParameterWriteJob(object paramDescription, object jobControl,int settingGroupNumber)
        {
            String jobType = jobControl.ToString();
            string[] strings; 

            string sqlQueryLineId;
            int no;
            
            int recordsAffected = 0;
            try
            {
                ParameterDesc parameterToWrite = (ParameterDesc)paramDescription;
                ParameterDesc paramToWrite = parameterToWrite;

                // Only the part before the first '*' is the OID. Any kind or group suffix is
                // dropped.
                string ParamIdentifier = paramToWrite.ID.Split('*')[0];
                string ParamValue = paramToWrite.Value;
                // The kind comes from jobControl.ToString(), so jobControl must render as
                // "Parameter" or "UsrDefName" for an ObjParams write. Anything else is treated as
                // a setting.
                if (jobType.Equals("Parameter") || jobType.Equals("UsrDefName"))
                {
                    recordsAffected = communicationAutoSqlGen.UpdateRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(ParamIdentifier) + "'",
                              new String[] { "ParamValue" }, new Object[] { ParamValue });
                    // Zero rows affected means the OID does not exist on the IED, and this is
                    // raised as an error instead of passing silently.
                    if (recordsAffected == 0)
                    {
                        throw new Exception("Failed to write the selected " + jobControl.ToString() +" : "+ ParamIdentifier);
                    }

                }
                else
                {
                    
                    strings = ParamIdentifier.Split('.');
                    no = settingGroupNumber; 
                    // For example, "A.B.C.D.12" gives ObjOid "A.B.C" and line id 12. Fewer than
                    // five parts throws.
                    sqlQueryLineId = strings[0] + "." + strings[1] + "." + strings[2];
                    // Group 0 adds no SettingGroup filter, so the value is written to that line in
                    // every group.
                    if (no == 0)
                    {
                        recordsAffected = communicationAutoSqlGen.UpdateRows("ObjSettings", "ObjOid='" + EscapeLiteral(sqlQueryLineId) +
                        "'AND LineId = " + FormatLineId(strings[4]),
                        new String[] { "SetValue" }, new object[] { ParamValue });//Default setting group is collator based due to no change in interface
                    }
                    else
                    {
                        recordsAffected = communicationAutoSqlGen.UpdateRows("ObjSettings", "ObjOid='" + EscapeLiteral(sqlQueryLineId) + 
                            "'AND LineId = " + FormatLineId(strings[4]) + " AND SettingGroup = " + no,
                            new String[] { "SetValue" }, new object[] { ParamValue });
                    }
                    if (recordsAffected == 0)
                    {
                        throw new Exception("Failed to write the selected " + jobControl.ToString() +" : "+ sqlQueryLineId);
                    }
                }
                            }
             catch (ThreadAbortException)
            {
                //Don't want to do any thing.
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Starts parameter job to read the parameters from the IED.
        /// </summary>
        /// <param name="paramDescription">Object specifying the parameter description.</param>
        /// <param name="jobControl">Object for job control to get the status of operation.</param>
        /// <param name="settingGroupNumber">Sigle setting group number.</param>
        /// <returns></returns>
        public void StartParameterReadJob(object paramDescription, object jobControl, int settingGroupNumber)
        {
            ParameterDesc parameterToRead = (ParameterDesc)paramDescription;
            try
            {
                // Reads happen only under AUTO_SQL_GEN. With any other protocol the descriptor is
                // left untouched without error.
                if (protocolType == ProtocolEnum.PCMCP_PROTOCOL_AUTO_SQL_GEN)
                {
                    string[] strings;
                    string sqlQueryLineId;
                    Int32 no;

                    String paramIdentifier = string.Empty;
                    paramIdentifier = parameterToRead.ID;
                    DataRow[] rows = null;
                    if (jobControl.ToString().Equals("Parameter") || jobControl.ToString().Equals("UsrDefName"))
                    {
                        rows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeLiteral(paramIdentifier) + "'");//objectDescriptionselect
                        // An OID with no row is an error here, unlike the batch read, which only
                        // logs it.
                        if (rows.Length != 0)
                        {
                            parameterToRead.Value = rows[0]["ParamValue"].ToString();
                        }
                        else
                        {
                            throw new Exception("Failed to read the selected "+ jobControl.ToString()  +" : "+ paramIdentifier);
                        }
                    }
                    else
                    {
                        no = settingGroupNumber;
                        strings = paramIdentifier.Split('.');
                        sqlQueryLineId = strings[0] + "." + strings[1] + "." + strings[2];
                        // Group 0 adds no SettingGroup filter, so the first row returned is read,
                        // whichever group it belongs to.
                        if (no == 0)
                        {
                            rows = communicationAutoSqlGen.SelectRows("ObjSettings", "ObjOid = '" + EscapeLiteral(sqlQueryLineId) + "' AND LineId =" + FormatLineId(strings[4]));
                        }
                        else
                        {
                            rows = communicationAutoSqlGen.SelectRows("ObjSettings", "ObjOid = '" + EscapeLiteral(sqlQueryLineId) + "' AND LineId =" + FormatLineId(strings[4]) + " AND SettingGroup = " + no);
                        }
                        if (rows.Length != 0)
                        {
                            parameterToRead.Value = rows[0]["SetValue"].ToString();
                        }
                        else
                            throw new Exception("Failed to read the selected " + jobControl.ToString() + " : " + sqlQueryLineId);
                    }
                }
                
            }
            catch (ThreadAbortException)
            {
                //Don't want to do any thing.
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Starts parameter job to read the parameters from the IED.
        /// </summary>
        /// <param name="paramDescription">Object specifying the parameter description.</param>
        /// <param name="jobControl">Object for job control to get the status of operation.</param>
        /// <param name="settingGroupNumbers">Different setting group numbers.</param>
        /// <returns></returns>
        public void StartParameterReadJob(object[] paramDescription, object jobControl, int[] settingGroupNumbers)
        {
            String[] strings;
            string paramIdentifier;
            string sqlQueryLineId = string.Empty;
            // Collects quoted parameter OIDs such as 'A','B' for a single IN query, so the whole
            // batch reads ObjParams in one round trip.
            string paramOidPart = string.Empty;
            string settingGroup;
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder(10000);
            int count = 0;
            try
            {
                ParameterDesc[] dynamicParameterDescs = (ParameterDesc[])paramDescription;

                Hashtable ParamValueCol = new Hashtable();
                Hashtable SetValueCol = new Hashtable();
                string lineIdValues = string.Empty;

                // Maps each setting ObjOid to a comma-separated list of its line ids. For example,
                // "X.Y.Z.D.3" and "X.Y.Z.D.5" give "X.Y.Z" -> "3,5", so each ObjOid needs only one
                // ObjSettings query.
                Hashtable lineIdVsSettingNumber = new Hashtable();
                foreach (ParameterDesc paramToRead in dynamicParameterDescs)
                {
                    // Each ID is "OID*Kind*...", and kind "Parameter" or "UsrDefName" goes to
                    // ObjParams while any other kind goes to ObjSettings. An ID without a '*'
                    // makes strings[1] throw.
                    strings = paramToRead.ID.Split('*');
                    paramIdentifier = strings[0];
                    if (strings[1].Equals("Parameter") || strings[1].Equals("UsrDefName"))
                    {
                        if (queryBuilder.Length != 0)
                        {
                            queryBuilder.Append(",'" + EscapeLiteral(paramIdentifier) + "'");
                        }
                        else
                        {
                            queryBuilder.Append("'" + EscapeLiteral(paramIdentifier) + "'");
                        }
                    }
                    else
                    {
                        // A setting OID needs at least five dotted parts. The first three form
                        // ObjOid and the fifth is the line id.
                        strings = paramIdentifier.Split('.');
                        paramOidPart = strings[0] + "." + strings[1] + "." + strings[2];
                        if (lineIdVsSettingNumber.ContainsKey(paramOidPart))
                        {
                            lineIdValues = lineIdVsSettingNumber[paramOidPart].ToString();
                            lineIdVsSettingNumber[paramOidPart] = lineIdValues + "," + FormatLineId(strings[4]);
                        }
                        else
                        {
                            lineIdVsSettingNumber.Add(paramOidPart, FormatLineId(strings[4]));
                        }
                    }
                    count++;
                }

                if (queryBuilder.Length != 0)
                {
                    // Keys are upper-cased so that the lookup below matches regardless of the case
                    // returned by the database. A duplicate OID in the result makes Hashtable.Add
                    // throw.
                    DataRow[] rows = communicationAutoSqlGen.SelectRows("ObjParams","ObjAttrOid IN (" + queryBuilder + ")");
                    foreach (DataRow row in rows)
                    {
                        ParamValueCol.Add(row["ObjAttrOid"].ToString().ToUpper(), row["ParamValue"].ToString());
                    }
                }
                                        string strForLineIds = string.Empty;
                foreach (string key in lineIdVsSettingNumber.Keys)
                    {
                        string[] strArray = lineIdVsSettingNumber[key].ToString().Split(',');

                        // The query has no SettingGroup filter, so rows for every group are loaded
                        // and the group is chosen at lookup time through the third key part.
                        DataRow[] settingsRows = communicationAutoSqlGen.SelectRows("ObjSettings",
                             "LineId IN (" + lineIdVsSettingNumber[key].ToString() + ") AND ObjOid IN ('" + EscapeLiteral(key) + "')");
                        foreach (DataRow settingrow in settingsRows)
                        {
                            // The key is OBJOID*LINEID*GROUP, upper-cased, and the lookup below
                            // must build exactly the same text.
                            SetValueCol.Add(settingrow["ObjOid"].ToString().ToUpper() + "*" + settingrow["LineId"].ToString().ToUpper() + "*" + settingrow["SettingGroup"].ToString().ToUpper(), settingrow["SetValue"].ToString());
                        }
                    }               
                // settingGroupNumbers is indexed by descriptor position, parameters included, so
                // it must hold at least one entry per descriptor or IndexOutOfRangeException is
                // thrown.
                int strCounter = 0;
                foreach (ParameterDesc paramToRead in dynamicParameterDescs)
                {
                    strings = paramToRead.ID.Split('*');
                    paramIdentifier = strings[0];
                    if (strings[1].Equals("Parameter") || strings[1].Equals("UsrDefName"))
                    {
                        // An OID with no row gives null from the Hashtable. Null is not
                        // string.Empty, so it is assigned, and the warning below then reports it.
                        string tempValue = (string)ParamValueCol[paramIdentifier.ToUpper()];
                        if (tempValue != string.Empty)
                        {
                            paramToRead.Value = tempValue;
                        }
                    }
                    else
                    {
                        if (strings[3] != string.Empty)
                        {
                            settingGroup = strings[3].Remove(0, strings[3].Length - 1);
                        }
                        strings = strings[0].Split('.');
                        sqlQueryLineId = strings[0] + "." + strings[1] + "."+ strings[2];
                        // The group comes from settingGroupNumbers at the same position as this
                        // descriptor, not from the ID's fourth '*' part.
                        string tempValue = (string)SetValueCol[sqlQueryLineId.ToUpper() + "*" + strings[4].ToUpper() + "*" + settingGroupNumbers[strCounter].ToString().ToUpper()];
                        //Read the corresponding setting group (its neccessary as we need to read the setting group values when ever we need to export the settings otherwise 
                        //user can import the setting values with value different from ied settings. 
                        if (tempValue != string.Empty)
                        {
                            paramToRead.Value = tempValue;
                        }
                    }
                    strCounter++;
                    // A missing value is only logged, so the rest of the batch is still filled.
                    if (paramToRead.Value == null || paramToRead.Value.ToString() == string.Empty)
                    {
                        Log.Write("Parameter " + paramToRead.ID + " not available in IED", SeverityLevel.PCMCP_LOGWARN);
                    }
                }                
            }
            catch (ThreadAbortException)
            {
                //Don't want to do any thing.
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Gets the no of active setting groups.
        /// </summary>
        /// <param name="fileName">Specifies the file name.</param>
        /// <returns>No of active setting groups.</returns>
        public int SettingGroupsInUse(string fileName) 
        {
            if(File.Exists(fileName))
            {
               dataAccess.OpenConnection(fileName);
               using (DataSet ConnPackSettingGroup = dataAccess.ExecuteSelect("//ConnPack"))
               {
                   // The dataset is already loaded, so the file can be closed before the rows are
                   // read.
                   dataAccess.CloseConnection();
                   // Throws when the file has no NoOfSettingGroup table or the table is empty,
                   // even though this row is not used further.
                   DataRow value = ConnPackSettingGroup.Tables["NoOfSettingGroup"].Rows[0];
                   DataRow[] rows = ConnPackSettingGroup.Tables["Element"].Select("Name='NoOfSettingGroup'");
                   // The count is taken from the Element named NoOfSettingGroup. A missing element
                   // throws IndexOutOfRangeException.
                   return Convert.ToInt32(rows[0]["Value"].ToString());
               }
            }
            else
            {
                throw new FileNotFoundException(fileName + " file does not exists");
            }

        }

        /// <summary>
        /// Reads from obj param.
        /// </summary>
        /// <param name="paramIdentifiers">Parameter identifiers.</param>
        /// <param name="settingIdentifiers">Setting identifiers.</param>
        /// <param name="settingLineId">Setting lineid.</param>
        /// <param name="dsParamvalues">Parameter values dataset.</param>
        /// <param name="dsSettingValues">Setting values dataset.</param>
        /// <param name="tempdsParamvalues">Temporary parameter values dataset.</param>
        /// <param name="tempdsSettingValues">Temporary setting values dataset.</param>
        private void ReadFromObjParam(string paramIdentifiers, string settingIdentifiers, string settingLineId, DataSet dsParamvalues, DataSet dsSettingValues, ref DataSet tempdsParamvalues, ref DataSet tempdsSettingValues)
         {

            if (paramIdentifiers != string.Empty)
            {
                DataRow[] rows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid IN (" + paramIdentifiers + ")");
                dsParamvalues.Merge(rows);
            }

            //Here reading setting parameter identifier values from database

            if (settingIdentifiers != string.Empty)
            {              
                DataRow[] rows = communicationAutoSqlGen.SelectRows("ObjSettings", "LineId IN (" + 
                    settingLineId + ") AND ObjOid IN (" + settingIdentifiers + ")");
                dsSettingValues.Merge(rows);
            }
        
        }

        /// <summary>
        /// Reads the parameter via SPA.
        /// </summary>
        /// <param name="nso">Name space object.</param>
        /// <param name="param">Specifies the parameter to be read.</param>
        /// <returns>Object containing the parameter to be read.</returns>
        public object ReadParameter(object nso, object param)
        {
            object result = null;

            // The session is opened and closed around this single read. An exception from
            // ReadParameter leaves the session open.
            communicationViaSPA.BeginSession(nso);
            result = communicationViaSPA.ReadParameter(param);
            communicationViaSPA.EndSession();

            return result;
        }
        /// <summary>
        /// To get the active settings.
        /// </summary>
        /// <param name="nso">Name space object.</param>
        /// <param name="param">Specifies the parameter.</param>
        /// <returns>Active settings as an object.</returns>
        public object GetActiveSettings(object nso, object param)
        {
            // Only the first call reads over the serial link. Once a response is stored, every
            // later call returns it.
            if (spaResponse == null)
            {
                return CommunicationSynchro(nso, param);
            }
            else
            {
                return spaResponse;
            }
        }
        /// <summary>
        /// To synchronize the various communications.
        /// </summary>
        /// <param name="nso">Name space object.</param>
        /// <param name="param">Specifies the parameter.</param>
        /// <returns></returns>
        public object CommunicationSynchro(object nso, object param)
        {
            // A new serial communication object replaces the shared field for every call, so
            // ReadParameter then uses the latest instance.
            communicationViaSPA = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.PCMCP_SERIAL_PROTOCOL);
            communicationViaSPA.BeginSession(nso);
             // The response is kept in spaResponse, and this is what makes GetActiveSettings stop
             // reading afterwards.
             spaResponse = communicationViaSPA.ReadParameter(param);
            communicationViaSPA.EndSession();
            return spaResponse;
        }
        /// <summary>
        /// Writes the parameter.
        /// </summary>
        /// <param name="nso">Specifies the .</param>
        /// <param name="param">Specifies the parameter to be written.</param>
        /// <returns></returns>
        public object WriteParameter(object nso, object param)
        {
            object result = null;
            try
            {
                // A new serial object is created for every write and replaces the shared field.
                communicationViaSPA = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.PCMCP_SERIAL_PROTOCOL);
                communicationViaSPA.BeginSession(nso);
                try
                {
                    result=communicationViaSPA.WriteParameter(param);
                }
                finally
                {
                    communicationViaSPA.EndSession();
                }
            }
            catch(Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Gets the SPA code.
        /// </summary>
        /// <param name="fileName">Specifies the file name i.e. ConnPack.xml.</param>
        /// <param name="nodeName">Name of the xml node within the file.</param>
        /// <param name="readWrite">Specifies the values i.e. Read or Write</param>
        /// <returns></returns>
        public string GetSPACode(string fileName, string nodeName, string readWrite)
        {
            string spaCode = string.Empty;
            dataAccess.OpenConnection(fileName);
            using (DataSet ds = dataAccess.ExecuteSelect("//" + nodeName))
            {
                // Any value other than exactly "Read" selects the write code.
                if (readWrite == "Read")
                {
                    spaCode = ds.Tables["Element"].Select("Name='PST.ReadActiveSettingGroup'")[0]["Value"].ToString();
                }
                else
                {
                    spaCode = ds.Tables["Element"].Select("Name='PST.WriteActiveSettingGroup'")[0]["Value"].ToString();
                }
            }
            return spaCode;
        }

        /// <summary>
        /// To know whether the IED contains function specific settings which are applicable to just a single group.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public bool HasFunctionSpecificSettings(string fileName, string nodeName)
        {
            bool functionSpecSettingsAvailable = false;

            try
            {
                dataAccess.OpenConnection(fileName);
                using (DataSet ds = dataAccess.ExecuteSelect("//" + nodeName))
                {
                    // A missing element or a value that is not "True"/"False" is caught, and false
                    // is returned.
                    functionSpecSettingsAvailable = Convert.ToBoolean(ds.Tables["Element"].Select("Name='HasFunctionSpecificSettings'")[0]["Value"].ToString());
                    return functionSpecSettingsAvailable;
                }
            }
            catch (Exception)
            {
                return functionSpecSettingsAvailable;
            }
        }

        /// <summary>
        /// Gets the conn pack param name.
        /// </summary>
        /// <param name="fileName">Specifies the file name i.e. ConnPack.xml.</param>
        /// <param name="paramValue">Value of the xml element.</param>
        /// <returns></returns>
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            string value = string.Empty;
            try
            {
                dataAccess.OpenConnection(fileName);
                using (DataSet ds = dataAccess.ExecuteSelect("//ConnPack"))
                {
                    // Select throws IndexOutOfRangeException when no element has that name. The
                    // failure is logged before it is rethrown.
                    value = ds.Tables["Element"].Select("Name='" + EscapeLiteral(paramValue) + "'")[0]["Value"].ToString();
                    return value;
                }
            }
            catch (Exception)
            {
                Log.Write("Failed to get ConnPack Element: " + paramValue + " from: " + fileName, SeverityLevel.PCMCP_LOGINFO);
                throw;
            }
        }

        /// <summary>
        /// To get the H/W configuration from the IED.
        /// </summary>
        /// <returns></returns>
        public DataRow[] GetHWConfiguration()
        {
            // Only FSEL rows whose value compares as at least '1' are taken, which means slots
            // with a module selected. This is a text comparison, because the value is quoted.
            DataRow[] paramFValueDataRows = null; //Hardware OID like 'Sys.HWCFG.100.FSEL.0.Value'
            paramFValueDataRows = communicationAutoSqlGen.SelectRows("ObjParams",
                "ObjAttrOid LIKE '%HWCFG%' AND ObjAttrOid LIKE '%FSEL%' AND ParamValue >= '" + 1 + "' ");

            // Indexing [0] throws IndexOutOfRangeException when no slot matches. The extra columns
            // are added to the shared table once.
            if (!paramFValueDataRows[0].Table.Columns.Contains("SlotName"))
            {
                paramFValueDataRows[0].Table.Columns.Add("SlotName");
            }

            if (!paramFValueDataRows[0].Table.Columns.Contains("InstanceNumber"))
            {
                paramFValueDataRows[0].Table.Columns.Add("InstanceNumber");
            }

            foreach (DataRow dataRow in paramFValueDataRows)
            {
                string hwSelParamOid = dataRow["ObjAttrOid"].ToString();
                // For example, "Sys.HWCFG.100.FSEL.0.Value" with value 2 gives
                // "Sys.HWCFG.100.PARAM.0.Value" for the slot name and "Sys.HWCFG.100.CFG.2.LINK"
                // for the link.
                string hwCfgOid = hwSelParamOid.Replace("FSEL", "PARAM");
                string hwCfgLinkOid = hwSelParamOid.Replace("FSEL.0.Value", "CFG." + dataRow["ParamValue"] + ".LINK");
                dataRow["SlotName"] = GetInstalledHWInfo(hwCfgOid);
                // The instance number is the third dotted part of the link value, so for "a.b.3.c"
                // it is "3". Fewer than three parts throws.
                dataRow["InstanceNumber"] = GetInstalledHWInfo(hwCfgLinkOid).Split('.')[2].ToString(); // getting the instance number
            }
            return paramFValueDataRows;
        }

        /// <summary>
        /// Gets the installed HW info.
        /// </summary>
        /// <param name="hwcfgOid">Specifies the HW configuration OID</param>
        /// <returns>Returns installed HW informations.</returns>
        public string GetInstalledHWInfo(string hwcfgOid)
        {
            DataRow[] paramFValueDataRows = null; //Hardware OID like 'Sys.HWCFG.100.FSEL.0.Value'
            paramFValueDataRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(hwcfgOid) + "'");

            // Throws IndexOutOfRangeException when the OID has no row. Only the first row is used.
            return paramFValueDataRows[0]["ParamValue"].ToString(); 
        }

        /// <summary>
        /// Gets the housing type name.
        /// </summary>
        /// <param name="filePath">Specifies the file path.</param>
        /// <returns>Returns/Reads the name of housing type.</returns>
        public string GetHousingTypename(string filePath)
        {
            String HousingOptionName = "";

            try
            {
                if (File.Exists(filePath))
                {
                    dataAccess.OpenConnection(filePath);
                    DataSet xmlDataSet = dataAccess.ExecuteSelect("//OrderOptions//Housing");
                    String FlagParamName = xmlDataSet.Tables["Flag"].Rows[0]["Name"].ToString();

                    DataRow[] paramFValueDataRows = null; //Reading the HW param value from DB did query 
                    paramFValueDataRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(FlagParamName) + "'");
                    string paramValue = string.Empty;
                    foreach (DataRow dataRow in paramFValueDataRows)
                    {
                        paramValue = dataRow["ParamValue"].ToString().Trim();
                    }

                    //Reading the name of Housing type for the value and reading the HW type name based on param value that identitifies the IED housing type
                    if (paramValue != string.Empty)
                    {
                        foreach (DataRow hRow in xmlDataSet.Tables["HousingName"].Rows)
                        {
                            // The first HousingName whose Value equals the IED value gives the
                            // name. With no match the result is empty.
                            if (hRow["Value"].ToString() == paramValue) //optional
                            {
                                HousingOptionName = hRow["Name"].ToString();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    throw new FileNotFoundException(filePath + " file does not exists");
                }
            }
            catch (Exception)
            {
                Log.Write("Failed in Getting Housing Configuration from IED or from file: " + filePath, SeverityLevel.PCMCP_LOGINFO);
                throw;
            }

            return HousingOptionName;
        }

        /// <summary>
        /// Gets the display type name.
        /// </summary>
        /// <param name="filePath">Specifies the file path.</param>
        /// <param name="displayFlagOID"></param>
        /// <returns>Returns/Reads the name of display type.</returns>
        public string GetDisplayTypeName(string filePath, out string displayFlagOID)
        {
            String DisplayTypeName = "";
            displayFlagOID = "";
            try
            {
                if (File.Exists(filePath))
                {
                    dataAccess.OpenConnection(filePath);
                    DataSet xmlDataSet = dataAccess.ExecuteSelect("//OrderOptions//Display");
                    // The flag OID is handed back through displayFlagOID even when no display name
                    // matches.
                    String FlagParamName = xmlDataSet.Tables["Flag"].Rows[0]["Name"].ToString();
                    displayFlagOID = FlagParamName;
                    DataRow[] paramFValueDataRows = null; //Reading the HW param value from DB did query 
                    paramFValueDataRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(FlagParamName) + "'");
                    string paramValue = string.Empty;
                    foreach (DataRow dataRow in paramFValueDataRows)
                    {
                        paramValue = dataRow["ParamValue"].ToString().Trim();
                    }

                    //Reading the name of display type for the value and reading the HW type name based on param value that identitifies the IED display type
                    if (paramValue != string.Empty)
                    {
                        foreach (DataRow hRow in xmlDataSet.Tables["DisplayName"].Rows)
                        {
                            // The first DisplayName whose Value equals the IED value gives the
                            // name. With no match the result is empty.
                            if (hRow["Value"].ToString() == paramValue) //optional
                            {
                                DisplayTypeName = hRow["Name"].ToString();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    throw new FileNotFoundException(filePath + " file does not exists");
                }
            }
            catch (Exception)
            {
                Log.Write("Failed in Getting Housing Configuration from IED or from file: " + filePath, SeverityLevel.PCMCP_LOGINFO);
                throw;
            }

            return DisplayTypeName;
        }

        /// <summary>
        /// Gets the order options of the IED.
        /// </summary>
        /// <param name="filePath">Specifies the file path.</param>
        /// <returns>Order options as DataSet.</returns>
        public DataSet GetOrderOptions(string filePath)
        {
            DataSet orderOptionsDataSet = new DataSet();
            try
            {
                // Opens the given description file on dataAccess and reads its order options.
                dataAccess.OpenConnection(filePath);
                orderOptionsDataSet = dataAccess.ExecuteSelect("//OrderOptions");
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            return orderOptionsDataSet;
        }

        /// <summary>
        /// Gets the sw flags configuration.
        /// </summary>
        /// <returns>SW flag configuration as a dictionary.</returns>
        private Dictionary<string, string> GetSwFlagsConfiguration()
        {
            // Case-insensitive, so that FilterInfo flag names match the OIDs returned by the IED
            // whatever their case.
            Dictionary<string, string> flagConfiguration = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            DataRow[] paramValueRows = null; 
            // Every ObjParams row whose OID contains "Sys.FLAGS" is taken as a software flag,
            // keyed by its full OID.
            paramValueRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid LIKE '%Sys.FLAGS%'");

            foreach (DataRow paramFValueDataRow in paramValueRows)
            {
                flagConfiguration.Add(paramFValueDataRow["ObjAttrOid"].ToString(), paramFValueDataRow["ParamValue"].ToString().Trim());
            }


            return flagConfiguration;
        }

        /// <summary>
        /// Gets the hw flags configuration.
        /// </summary>
        /// <param name="filePath">Specifies the file path.</param>
        /// <returns>HW flag configuration as a dictionary.</returns>
        private Dictionary<string, string> GetHwFlagsConfiguration(string filePath)
        {
           
            // Flag names are compared case-insensitively, so OIDs that differ only by case collide
            // on Add and throw ArgumentException.
            Dictionary<string, string> flagConfiguration = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            dataAccess.OpenConnection(filePath);
            // The display flag is included as a hardware flag so that display-dependent blocks are
            // filtered the same way as slot modules.
            DataSet xmlDataSet = dataAccess.ExecuteSelect("//OrderOptions//Display");
            String hwParamName = xmlDataSet.Tables["Flag"].Rows[0]["Name"].ToString();

            DataRow[] paramValueRows = null; 
            paramValueRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid='" + EscapeLiteral(hwParamName) + "'");

            foreach (DataRow paramFValueDataRow in paramValueRows)
            {
                flagConfiguration.Add(paramFValueDataRow["ObjAttrOid"].ToString(), paramFValueDataRow["ParamValue"].ToString().Trim());
            }

            //Reading the HW configuration settings of the IED from connpack file
            xmlDataSet = dataAccess.ExecuteSelect("//OrderOptions//HW");
            // Description files without an HW section give only the display flag. The connection
            // is left open.
            if (xmlDataSet.Tables["FSEL"] != null)
            {
                foreach (DataRow FSELRow in xmlDataSet.Tables["FSEL"].Rows)//Reading each FSEL.0.Value flag param from the Order options section in ConnPack file
                {
                    paramValueRows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeLiteral(FSELRow["Name"].ToString()) + "'");
                    //Reading the HW flags values from the IED

                    foreach (DataRow paramFValueDataRow in paramValueRows)
                    {
                        flagConfiguration.Add(paramFValueDataRow["ObjAttrOid"].ToString(), paramFValueDataRow["ParamValue"].ToString().Trim());
                    }
                }
            }
            return flagConfiguration;
        }

        /// <summary>
        /// Gets the associated HW function blocks.
        /// </summary>
        /// <param name="FselFlag"></param>
        /// <param name="FselFlagValue">Specifies the FSEL flag value.</param>
        /// <param name="iedDescriptionFile"></param>
        /// <returns>Returns the associated HW function blocks.</returns>
        private Dictionary<string, Dictionary<string, string>> GetAssociatedHWFunctionBlocks(string FselFlag, string FselFlagValue, string iedDescriptionFile)
        {
            Dictionary<string, Dictionary<string, string>> functionBlocklist = null;
            DataSet paramDs = null;
            try
            {
                dataAccess.OpenConnection(iedDescriptionFile);
                // When the HW path fails with XmlException, the same flag and value are looked up
                // under the Display section instead.
                paramDs = dataAccess.ExecuteSelect("//OrderOptions//HW//FSEL[@Name='" + FselFlag + "']//HWName[@Value='" + FselFlagValue + "']");
            }
            catch (XmlException)
            {
                paramDs = dataAccess.ExecuteSelect("//OrderOptions//Display//Flag[@Name='" + FselFlag + "']//DisplayName[@Value='" + FselFlagValue + "']");
            }

            // Null is returned when no FBName rows are found. Function block names must be unique,
            // because Add throws on a repeat.
            if (paramDs != null && paramDs.Tables["FBName"] != null)
            {
                functionBlocklist = new Dictionary<string, Dictionary<string, string>>();
                Dictionary<string, string> FBList_temp = null;
                foreach (DataRow fbRow in paramDs.Tables["FBName"].Rows)
                {
                    FBList_temp = new Dictionary<string, string>();
                    FBList_temp.Add("AppID", fbRow["AppID"].ToString());
                    FBList_temp.Add("Name", fbRow["Name"].ToString());
                    FBList_temp.Add("InstanceNumber", fbRow["InstanceNumber"].ToString());
                    functionBlocklist.Add(fbRow["Name"].ToString(), FBList_temp);
                }
            }
            // The connection is closed here so that the next caller opens the file fresh. An
            // exception from the fallback query skips this.
            dataAccess.CloseConnection();
            return functionBlocklist;
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a quoted query literal.
        /// </summary>
        /// <param name="value">Value to be placed in the query.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes, so "O'Hare" becomes "O''Hare" inside '...'. Null is returned
            // unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Formats a line id taken from a parameter identifier as a numeric query value.
        /// </summary>
        /// <param name="value">Line id part of the parameter identifier.</param>
        /// <returns>The line id as an integer literal.</returns>
        private static string FormatLineId(string value)
        {
            // Parsing before formatting keeps only digits and sign in the query, for example "007"
            // -> "7". Non-numeric text throws FormatException, and values beyond the long range
            // throw OverflowException.
            return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
