using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Resources;
using DRAVEVIO.PCM.CP.Core.NodeElements;

using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.ParameterReader.ParamDataElements;
using DRAVEVIO.PCM.CP.Core.Classes;


namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// Defines the authority management sub-system which provides database access.
    /// </summary>
    public class CPDAAuthorityFacade : ICPAuthorityFacade
    {
        private IDataAccess dataAccess;
        private ICPCommunication cpCommunication;
        private string connectString;
        private string uid;
        private ICPCommunication communicationAutoSqlGen;
        private ICPCommunication communicationViaSPA = null;
        private BaseNode dbDataBaseNode = null;
        private BaseNode stringDataBaseNode = null;
        private CPDataAccessHelper cpDAHelper = null;

        
        /// <summary>
        /// Initialises a new instance of the CPDAAuthorityFacade class.
        /// </summary>
        public CPDAAuthorityFacade()
        {
            ICPCommunicationFactory commFactory = new CPCommunicationFactory();
            cpCommunication = commFactory.GetPCMCPCommunication(ProtocolEnum.ODBC);
            communicationAutoSqlGen = commFactory.GetPCMCPCommunication(ProtocolEnum.SQLAUTOGEN);
            dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
            communicationViaSPA = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.SPA);
            cpDAHelper = new CPDataAccessHelper();
        }

        /// <summary>
        /// Doubles single quotes so that a value can be used inside a quoted SQL literal.
        /// </summary>
        /// <param name="value">value to escape</param>
        /// <returns>escaped value</returns>
        private static string EscapeLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #region SQL Generation

        /// <summary>
        /// Initiates communication with ied
        /// </summary>
        /// <param name="nso"> communication node</param>
        /// <param name="uid">user ID</param>
        /// <param name="pwd">password</param>
        /// <returns>true if communication is started successfully</returns>
        public bool BeginSession(object nso, string uid, string pwd)
        {
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// Initiates communication with ied
        /// </summary>
        /// <param name="dsnVersion">dsn version</param>
        /// <param name="ip">ip address</param>
        /// <param name="uid">uid</param>
        /// <param name="pwd">password</param>
        /// <param name="isIEDCommandSupported">to indicate the command support</param>
        /// <returns>true if communication is started successfully</returns>

        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool autoSqlGen, bool isIEDCommandSupported)
        {
            bool result = false;
            try
            {
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                if (autoSqlGen)
                {
                    result = communicationAutoSqlGen.BeginSession(connectString);
                    communicationAutoSqlGen.Status = true;
                }
				else
				{
					result = cpCommunication.BeginSession(connectString);
					cpCommunication.Status = true;
				}
			}
			catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Start transaction
        /// </summary>
        /// <param name="autoSqlGen">transaction support status</param>
        /// <returns>retrun a boolean value according with transaction statement (true if supported)</returns>
        public bool BeginTransaction(bool autoSqlGen)
        {
            bool result = false;
            try
            {
                if (autoSqlGen)
                {
                    if (communicationAutoSqlGen != null)
                    {
                        result = communicationAutoSqlGen.BeginTransaction();
                    }
                }
                else
                {
                    if (cpCommunication != null)
                    {
                        result = cpCommunication.BeginTransaction();
                    }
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
        /// Stops communication with ied
        /// </summary>
        /// <param name="autoSqlGen">autoSqlGen</param>
        /// <returns>true if closure of operation is successful</returns>
        public bool EndSession(bool autoSqlGen)
        {
            bool sessionResult = false;
            try
            {
                if (autoSqlGen)
                {
                    if (communicationAutoSqlGen != null)
                    {
                        communicationAutoSqlGen.EndSession();
                    }
                }
				else
				{
					if (cpCommunication != null)
					{
						cpCommunication.EndSession();
					}
				}
                sessionResult = true;
            }
            catch (Exception)
            {
                sessionResult = false;
                throw;
            }
            return sessionResult;
        }

        /// <summary>
        /// Stops transaction
        /// </summary>
        /// <param name="autoSqlGen">autoSqlGen</param>
        /// <returns>true if transaction operation is successful</returns>
        public bool CommitTransaction(bool autoSqlGen)
        {
            bool result = false;
            try
            {
                if (autoSqlGen)
                {
                    if (communicationAutoSqlGen != null)
                    {
                        result = communicationAutoSqlGen.CommitTransaction();
                    }
                }
                else
                {
                    if (cpCommunication != null)
                    {
                        result = cpCommunication.CommitTransaction();
                    }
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
        /// Checks whether any user exists
        /// </summary>
        /// <returns>True if is ok</returns>
        public bool IsUserExist()
        {
            bool result = false;
            DataRow[] rows = communicationAutoSqlGen.SelectRows("Users", String.Empty);
            if (rows.Length != 0)
            {
                result = true;
            }
            return result;

        }

        /// <summary>
        /// checks IED's authority file and score user validation
        /// </summary>
        /// <param name="account">account</param>
        /// <param name="password">password</param>
        /// <returns>true if exactly one matching user exists, false otherwise</returns>
        public bool ValidateUser(string account, string password)
        {
            bool result = false;
            DataRow[] rows = communicationAutoSqlGen.SelectRows("Users", "Account = '" + EscapeLiteral(account) + "' And Password = '" + EscapeLiteral(password) + "' ");


            // only one user must exist
            if (rows.Length == 1)
            {
                uid = rows[0]["UID"].ToString();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// get Categories Per User
        /// </summary>
        /// <returns>the categories per user</returns>
        public DataRow[] GetCategoriesPerUser()
        {
            // query selects all data from table "CategoriesPerUser" which has the same UID
            return communicationAutoSqlGen.SelectRows("CategoriesPerUser", "UID = " + uid);
        }

        /// <summary>
        /// Get user UID
        /// </summary>
        /// <returns>User UID</returns>
        public string GetUserUID(string account)
        {
            string mUID = string.Empty;
            DataRow[] rows = communicationAutoSqlGen.SelectRows("Users", "Account = '" + EscapeLiteral(account) + "' ");
            if (rows != null && rows.Length != 0)
                mUID = rows[0]["UID"].ToString();

            return mUID;
        }

        /// <summary>
        /// get Categories Per User
        /// </summary>
        /// <param name="uid">User ID</param>
        /// <returns>the categories per user</returns>
        public DataRow[] GetCategoriesPerUser(string uid)
        {
            // query selects all data from table "CategoriesPerUser" which has the same UID
            return communicationAutoSqlGen.SelectRows("CategoriesPerUser", "UID = '" + EscapeLiteral(uid) + "' ");
        }

        /// <summary>
        /// Getting the category definitions
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <param name="previligeID">Previlege ID</param>
        /// <returns></returns>
        public DataRow[] GetCategoryDefinitions(string categoryID, string previligeID)
        {
            // query selects all data from table "CategoryDefinitions" which has the same CID and PID
            return communicationAutoSqlGen.SelectRows("CategoryDefinitions", "CID = " + categoryID + " And PID = " + previligeID);
        }

        /// <summary>
        /// Determines whether [is user is administrator] [the specified user].
        /// </summary>
        /// <param name="UserManagementFile">The user management file.</param>
        /// <param name="accountName">The account name.</param>
        /// <returns></returns>
        public bool IsUserIsAdministrator(string UserManagementFile, string accountName)
        {
            bool isAdmin = false;
            DataSet umt = null;
            ArrayList privilegeIds = new ArrayList();
            DataRow[] categoryPerUserRows = null;
            ArrayList operationIds = new ArrayList();
            string mUID = string.Empty;
            bool isUserHaveAllOperationsPerCategory = true;

            try
            {

                umt = ReadXMLFile(UserManagementFile, "UMT");

                foreach (DataRow drPre in umt.Tables["Privilege"].Rows)
                {
                    if (drPre["PrivilegeType"].ToString() == "Administrator")
                    {
                        privilegeIds.Add(drPre["PID"].ToString());

                    }

                }

                foreach (DataRow drPre in umt.Tables["Operation"].Rows)
                {

                    operationIds.Add(drPre["OID"].ToString());
                }

                mUID = GetUserUID(accountName);

                //find categories per user
                categoryPerUserRows = GetCategoriesPerUser(mUID);

                foreach (DataRow drCatPerUser in categoryPerUserRows)
                {
                    isUserHaveAllOperationsPerCategory = true;
                    // for each privilage
                    foreach (string privId in privilegeIds)
                    {
                        DataRow[] cataDefRows = GetCategoryDefinitions(drCatPerUser["CID"].ToString(), privId);
                        if (cataDefRows != null && cataDefRows.Length == operationIds.Count)
                        {
                            isAdmin = true;
                        }
                        else
                        {
                            isUserHaveAllOperationsPerCategory = false;
                            isAdmin = false;
                            continue;

                        }

                    }


                    if (isUserHaveAllOperationsPerCategory && isAdmin)
                        break;

                }

                if (isUserHaveAllOperationsPerCategory && isAdmin)
                {
                    isAdmin = true;

                }
                else
                    isAdmin = false;


                return isAdmin;

            }

            catch (Exception)
            {
                throw;

            }

        }

        /// <summary>
        /// Gets the IED version.
        /// </summary>
        /// <returns>returns IEDversion number and IED Plant ID</returns>
        public DataRow[] GetIEDVersion()
        {
            return communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid in ('Sys.ProdInfo.1.PARAM.3.Value','Sys.TermId.1.PARAM.1.Value',  'Sys.TermId.1.PARAM.9.Value' )");
        }

        #endregion

        #region For Authority Release 4.5 or above

        /// <summary>
        /// GetSPACode
        /// </summary>
        /// <returns>returns SPA Code</returns>
        public string GetSPACode(string filename, string nodename)
        {

            DataSet dsSpaCode = new DataSet();
            string SPACode = string.Empty;
            try
            {
                dataAccess.OpenConnection(filename);
                dsSpaCode = dataAccess.ExecuteSelect("//" + nodename);
                dataAccess.CloseConnection();
                SPACode = dsSpaCode.Tables["Element"].Select("Name='UserManagementEnabled'")[0]["Value"].ToString();
            }
            finally
            {
                if (dsSpaCode != null)
                {
                    dsSpaCode.Dispose();
                }
            }

            return SPACode;
        }


        /// <summary>
        /// Writes to the parameters.
        /// </summary>
        /// <param name="nso">The nso.</param>
        /// <param name="parm">The parm.</param>
        /// <returns></returns>
        public object WriteParam(object nso, object parm)
        {
            object result = null;
            communicationViaSPA.BeginSession(nso);
            try
            {
                result = communicationViaSPA.WriteParameter(parm);
            }
            finally
            {
                communicationViaSPA.EndSession();
            }
            return result;
        }

        /// <summary>
        /// Reads the parameters.
        /// </summary>
        /// <param name="nso">The nso.</param>
        /// <param name="parm">The parm.</param>
        /// <returns></returns>
        public object ReadParam(object nso, object parm)
        {
            object result = null;
            communicationViaSPA.BeginSession(nso);
            result = communicationViaSPA.ReadParameter(parm);
            communicationViaSPA.EndSession();
            return result;

        }

        /// <summary>
        /// Reads XML File
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="tablename">table name</param>
        /// <returns>return data table</returns>
        public DataTable ReadCategoryFile(string filePath, string tablename)
        {
            IDataAccess dataAccess;
            BaseNode node = null;
            DataTable newTable = new DataTable(tablename);
            MenuData nodeData;
            DataRow newRow;
            DataColumn dcol_Para;
            bool isNewColumn = false;
            dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.PCMReader);
            dataAccess.OpenConnection(filePath);
            node = dataAccess.ExecuteParamReader();
            foreach (BaseNode n in node.GetChildNodes())
            {

                if (n.Name == "authoritydb")
                {
                    dbDataBaseNode = n;
                }

                if (n.Name == "string")
                {
                    stringDataBaseNode = n;
                }

            }
            try
            {
                foreach (BaseNode DataBlock in dbDataBaseNode.GetChildNodes())
                {
                    if (DataBlock.Name == tablename)
                    {
                        foreach (BaseNode attributeBlock in DataBlock.GetChildNodes())
                        {
                            if (attributeBlock.Name == "DATA")
                            {
                                newRow = newTable.NewRow();

                                if (!isNewColumn)
                                {
                                    foreach (BaseNode dataBlock in attributeBlock.GetChildNodes())
                                    {
                                        nodeData = (MenuData)dataBlock.Tag;
                                        dcol_Para = new DataColumn(nodeData.Name);
                                        newTable.Columns.Add(dcol_Para);
                                    }
                                    isNewColumn = true;
                                }
                                foreach (BaseNode node1 in attributeBlock.GetChildNodes())
                                {
                                    nodeData = (MenuData)node1.Tag;
                                    newRow[nodeData.Name] = nodeData.Id;
                                }

                                newTable.Rows.Add(newRow);
                            }
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " in ReadXMLFile()");
            }

            return newTable;

        }

        /// <summary>
        /// Reads XML File
        /// </summary>
        /// <param name="filename">file name</param>
        /// <param name="nodeName">node name</param>
        /// <returns>data set</returns>
        public DataSet ReadXMLFile(string filename, string nodeName)
        {
            DataSet ds = new DataSet();
            dataAccess.OpenConnection(filename);
            ds = dataAccess.ExecuteSelect("//" + nodeName);
            dataAccess.CloseConnection();
            return ds;

        }


        /// <summary>
        /// Reads the XML file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>returning dataset</returns>
        public DataSet ReadXMLFile(string filename)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(filename);
            return ds;
        }

        #endregion For Release 4.5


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
                communicationAutoSqlGen = value;
            }
        }

        /// <summary>
        /// cpCommunication
        /// </summary>
        public ICPCommunication ConnectionODBC
        {
            get
            {
                return cpCommunication;
            }
            set
            {
                cpCommunication = value;
            }
        }

        /// <summary>
        /// Read Authority Access
        /// </summary>
        /// <returns>returns authority access value</returns>
        public string ReadAuthorityAccessValue(string parameter, bool autoSqlGen)
        {
            string result = String.Empty;
            if (autoSqlGen)
            {
                DataRow[] rows = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeLiteral(parameter) + "'");
                result = rows[0]["ParamValue"].ToString();
            }
            else
            {
                DataSet resultSet = new DataSet();
                try
                {
                    resultSet = cpCommunication.ExecuteSelect("select ParamValue from ObjParams Where ObjAttrOid = '" + EscapeLiteral(parameter) + "'");
                    result = resultSet.Tables[0].Rows[0][0].ToString();
                }
                finally
                {
                    if (resultSet != null)
                    {
                        resultSet.Dispose();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Write Authority Access
        /// </summary>
        /// <param name="parameter">parameter object id</param>
        /// <param name="value">access Value(0 or 1)</param>
        /// <param name="autoSqlGen">autoSqlGen</param>
        /// <returns>true if write is operation is successful</returns>
        public bool WriteAuthorityAccessValue(string parameter, int value, bool autoSqlGen)
        {
            int result = 0;
            try
            {
                if (autoSqlGen)
                {
                    result = communicationAutoSqlGen.UpdateRows("ObjParams", "ObjAttrOid = '" + EscapeLiteral(parameter) + "'", new string[] { "ParamValue" }, new object[] { value });
                }
                else
                {
                    result = cpCommunication.UpdateQuery("Update ObjParams set ParamValue = '" + value + "' where ObjAttrOid = '" + EscapeLiteral(parameter) + "'");
                }
                if (result > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Cancel transaction
        /// </summary>
        /// <param name="autoSqlGen">autoSqlGen</param>
        /// <returns>true if Cancel transaction operation is successful</returns>
        public bool CancelTransaction(bool autoSqlGen)
        {
            bool result = false;
            try
            {
                if (autoSqlGen)
                {
                    if (communicationAutoSqlGen != null)
                    {
                        result = communicationAutoSqlGen.CancelTransaction();
                    }
                }
                else
                {
                    if (cpCommunication != null)
                    {
                        result = cpCommunication.CancelTransaction();
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }
}
