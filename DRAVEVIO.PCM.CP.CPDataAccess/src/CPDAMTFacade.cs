using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// This class will provide interface methods for accessing IED resource locked parameters
    /// </summary>
    public class CPDAMTFacade : ICPMTFacade
    {
        /// <summary>
        /// ODBC connection string
        /// </summary>
        private string connectionString = null;

        /// <summary>
        /// Data access object to access XML files
        /// </summary>
        private IDataAccess accessXMLData = null;
        /// <summary>
        /// Communication object for ODBC connection
        /// </summary>
        private ICPCommunication communicationViaODBC = null;
        /// <summary>
        /// Communication object for SPA connection
        /// </summary>
        private ICPCommunication communicationViaSPA = null;
        /// <summary>
        /// Communication object for AutoSQLGen ODBC connection
        /// </summary>
        private ICPCommunication communicationViaAutoSQLGenODBC = null;

        CPDataAccessHelper cpDAHelper = null;
        /// <summary>
        /// Constructor for implements the members of <c>CPDAMTFacade</c>
        /// </summary>
        public CPDAMTFacade()
        {
            ICPCommunicationFactory communicationFactory = new CPCommunicationFactory();
            DataAccessFactory dataAccessFactory = new DataAccessFactory();
            accessXMLData = dataAccessFactory.GetDataAccessObject(DataAccessEnum.XML);
            // Three communication objects are kept. Plain ODBC is used by SelectIName, SPA by
            // ForceSignal, and the AutoSQLGen ODBC object serves the session and its transaction.
            // Only the last one is opened by BeginSession.
            communicationViaODBC = communicationFactory.GetPCMCPCommunication(ProtocolEnum.ODBC_DA);
            communicationViaSPA = communicationFactory.GetPCMCPCommunication(ProtocolEnum.SPA);
            communicationViaAutoSQLGenODBC = communicationFactory.GetPCMCPCommunication(ProtocolEnum.AutoSQLGenODBC_DA);
            cpDAHelper = new CPDataAccessHelper();
        }

        /// <summary>
        /// This method is obsolete and always throws
        /// </summary>
        /// <param name="nso">NSO string</param>
        /// <param name="uid">User id string</param>
        /// <param name="pwd">Password string</param>
        /// <returns>true|false</returns>
        public bool BeginSession(object nso, string uid, string pwd)
        {
            throw new Exception("obsolete methid call ");
        }
        /// <summary>
        /// Unlike the other facade, this one swallows every exception and reports failure as false.
        /// A transaction is opened right away, and EndSession cancels it, so nothing written
        /// through this session is committed here.
        /// </summary>
        public bool BeginSession(string dsnVersion,string ip, string uid, string pwd,bool isIEDCommandSupported)
        {
            bool result = false;
            try
            {
                connectionString = cpDAHelper.BuildDSNConnectString(dsnVersion,ip, "vardata", uid, pwd, isIEDCommandSupported);
                // The transaction starts only if the session opened, because of the
                // short-circuiting &&. A session that opens but fails to start a transaction still
                // returns false and stays open.
                if ((communicationViaAutoSQLGenODBC.BeginSession(connectionString)) && (communicationViaAutoSQLGenODBC.BeginTransaction()))
                    result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// This method reads IED name and version from database.
        /// </summary>
        /// <returns>Rows that corresponds to IED revision,version</returns>
        public DataRow[] GetIEDNameVersion(string filepath)
        {
            DataRow[] drVersions = null;
            DataSet ds = new DataSet();
            try
            {

                // The connection pack file names the OIDs that hold the IED name, version and
                // revision. Those three values are then looked up in the relay database.
                accessXMLData.OpenConnection(filepath);
                ds = accessXMLData.ExecuteSelect("//ConnPack");
                accessXMLData.CloseConnection();
                //Retrieve the IED Name.
                string iedNameValue = ds.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();

                // Retrieve the ied version.
                string iedVersionValue = ds.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();

                // Retrieve the ied revision.
                string iedRevisionValue = ds.Tables["Element"].Select("Name='IED.Revision'")[0]["Value"].ToString();

                drVersions = communicationViaAutoSQLGenODBC.SelectRows("ObjParams", " ObjAttrOid in ( '" + EscapeSqlValue(iedRevisionValue) + "', '" + EscapeSqlValue(iedVersionValue) + "', '" + EscapeSqlValue(iedNameValue) + "')");
            }
            catch (Exception ex)
            {
                // The original exception type and stack trace are lost here. Only the message
                // survives, with the method name appended.
                throw new Exception(ex.Message + " in GetIEDNameVersionFromDB()");
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return drVersions;
        }
        /// <summary>
        /// This method ends session
        /// </summary>
        public void EndSession()
        {
            if (null != communicationViaAutoSQLGenODBC)
            {
                // The transaction opened in BeginSession is cancelled before the session closes,
                // so changes made through this facade are discarded unless they were committed
                // elsewhere.
                communicationViaAutoSQLGenODBC.CancelTransaction();
                communicationViaAutoSQLGenODBC.EndSession();
            }
        }
        /// <summary>
        /// This method gets function block(s)
        /// </summary>
        /// <param name="iedDescFile">IED description file</param>
        /// <returns>Data set containing function blocks</returns>
        public DataSet GetFunctionList(string iedDescFile)
        {

            string node = string.Empty;
            DataSet ds = new DataSet();
            node = "MT//FBList";
            ds = this.GetValues(iedDescFile, node);
            return ds;
        }
        /// <summary>
        /// This method gets hardware list
        /// </summary>
        /// <param name="iedDescFile">IED description file</param>
        /// <returns>Data set containing hardware list</returns>
        public DataSet GetHardareList(string iedDescFile)
        {

            string node = string.Empty;
            DataSet ds = new DataSet();
            node = "MT//HWList";
            ds = this.GetValues(iedDescFile, node);
            return ds;
        }
        /// <summary>
        /// This method gets value code
        /// </summary>
        /// <param name="spaCodePath">spa code path</param>
        /// <param name="oidName">Attribute id name</param>
        /// <returns>Value code</returns>
        public string ValueCode(string spaCodePath, string oidName)
        {
            string node = string.Empty;
            string valueCodeString = string.Empty;
            DataSet ds = new DataSet();
            string xPathValueCodes = string.Empty;
            try
            {
                node = "SPACODES";
                ds = this.GetValues(spaCodePath, node);
                // oidName is placed inside a DataTable filter expression unescaped. A quote in the
                // name breaks the filter.
                DataRow[] dr = ds.Tables["SPACode"].Select("Name='" + oidName + "'");
                // A missing code gives an empty string rather than an exception.
                if (dr.Length != 0)
                {
                    valueCodeString = dr[0]["Value"].ToString();
                }

            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return valueCodeString;
        }
        /// <summary>
        /// This method sends forcing signal parameter to IED
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="param"></param>
        /// <returns>returns response after sending forcing signal</returns>
        public object ForceSignal(object nso, object param)
        {
            object obj = null;
            // Each call opens and closes its own SPA session, also when WriteParameter throws.
            communicationViaSPA.BeginSession(nso);
            try
            {
                obj = communicationViaSPA.WriteParameter(param);
            }
            finally
            {
                communicationViaSPA.EndSession();
            }
            return obj;
        }
        /// <summary>
        /// This method get the function block or i/o mapping
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="nodeName">node name</param>
        /// <returns>returns specified nodes</returns>
        public DataSet GetValues(string filePath, string nodeName)
        {
            DataSet ds = new DataSet();

            accessXMLData.OpenConnection(filePath);
            // nodeName becomes a descendant XPath. For example, "MT//FBList" is run as
            // "//MT//FBList" and matches at any depth.
            ds = accessXMLData.ExecuteSelect("//" + nodeName);
            accessXMLData.CloseConnection();
            return ds;
        }
        /// <summary>
        /// This method selects the configured name
        /// </summary>
        /// <param name="iNameAttrId">Configured name attribute ID</param>
        /// <returns>Returns configured name</returns>
        public string SelectIName(string iNameAttrId)
        {
            string iName = string.Empty;
            DataSet ds;
            string query = string.Empty;
            try
            {
                query = "SELECT * from ObjParams WHERE ObjAttrOid = '" + EscapeSqlValue(iNameAttrId) + "'";
                ds = communicationViaODBC.ExecuteSelect(query);
                // Throws when no row matches the attribute ID, and the exception is passed through
                // unchanged.
                iName = ds.Tables[0].Rows[0]["ParamValue"].ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return iName;
        }
        /// <summary>
        /// This method gets the function block parameters
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <returns>Data set containing function block parameters</returns>
        public DataSet GetFBParameters(string fileName)
        {
            DataSet ds = new DataSet();

            accessXMLData.OpenConnection(fileName);
            ds = accessXMLData.ExecuteSelect("//FBDetail");
            accessXMLData.CloseConnection();
            return ds;
        }
        /// <summary>
        /// This method get the connection pack parameter values
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <param name="paramValue">Parameter value</param>
        /// <returns>Returns the connection pack parameter value</returns>
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            DataSet ds = new DataSet();
            string value = string.Empty;
            try
            {
                accessXMLData.OpenConnection(fileName);
                ds = accessXMLData.ExecuteSelect("//ConnPack");
                accessXMLData.CloseConnection();
                // paramValue is not escaped for the filter expression. A missing element throws
                // IndexOutOfRange without any wrapping.
                value = ds.Tables["Element"].Select("Name='" + paramValue + "'")[0]["Value"].ToString();
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return value;
        }
        /// <summary>
        /// Replaces the AutoSQLGen object used for the session, the transaction and the row
        /// selects. It does not replace the plain ODBC or SPA objects.
        /// </summary>
        public ICPCommunication Connection
        {
            get { return communicationViaAutoSQLGenODBC; }
            set { communicationViaAutoSQLGenODBC = value; }
        }
        public DateTime ReadConfigurationChangedTime(string parameter)
        {
            DateTime dateTime= new DateTime();
            try
            {
                DataRow[] drRelays = communicationViaAutoSQLGenODBC.SelectRows("ObjParams", "ObjAttrOid='" + EscapeSqlValue(parameter) + "'");
                // The stored text is parsed using the current culture.
                dateTime =Convert.ToDateTime( drRelays[0]["ParamValue"].ToString());
            }
            catch
            {
                // Any failure, whether a missing row or an unparsable value, yields the current
                // time, so callers cannot tell a failed read from a real timestamp.
                dateTime = DateTime.Now;
            }
            return dateTime;
        }

        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
