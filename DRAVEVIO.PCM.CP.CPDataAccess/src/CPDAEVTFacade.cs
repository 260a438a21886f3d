using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    public class CPDAEVTFacade : ICPEVTFacade
    {
        private string connectionString = null;

        private IDataAccess accessXMLData = null;

        private ICPCommunication communicationViaSPA = null;

        private ICPCommunication communicationViaAutoSQLGenODBC = null;

        private CPDataAccessHelper cpDAHelper = null;

        public CPDAEVTFacade()
        {
            communicationViaAutoSQLGenODBC = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutoSQLGenODBC);
            accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.CPXMLDA);
            communicationViaSPA = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.SPA);
            cpDAHelper = new CPDataAccessHelper();
        }

        /// <summary>
        /// Obsolete; always throws.
        /// </summary>
        /// <param name="nso">string to be passed as the data source name</param>
        /// <param name="uid">string to be passed as name of the user</param>
        /// <param name="pwd">string to be passed as password of the user</param>
        /// <returns>Never returns</returns>
        public bool BeginSession(object nso, string uid, string pwd)
        {
            // The object-based overload is kept only for the interface. Callers must use the DSN
            // overload below.
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// opens connection to a data source identified by DSN.
        /// </summary>
        /// <param name="dsnVersion">IED version</param>
        /// <param name="ip">IP address of the IED</param>
        /// <param name="uid">string to be passed as name of the user</param>
        /// <param name="pwd">string to be passed as password of the user</param>
        /// <param name="isIEDCommandSupported">Is IEDCommand Supported</param>
        /// <returns>True if connection to a data source is successfull 
        /// False if connection to a data source fails</returns>
        /// <exception cref="System.Data.Odbc.OdbcException">when operation fails. 
        /// This exception logs all the attributes to a log file so that further analysis can be done. 
        /// So no need to catch this exception in callers of the method</exception>
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool isSuccess = false;
            try
            {
                // The catalog name is fixed to "vardata". The resulting string is kept in the
                // field for the life of the session.
                connectionString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);

                // A false result returns at once without reaching the catch. Exceptions are
                // rethrown unchanged, so callers see either false or the original exception.
                if (communicationViaAutoSQLGenODBC.BeginSession(connectionString))
                {
                    isSuccess = true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                isSuccess = false;
                throw;
            }

            return isSuccess;
        }

        /// <summary>
        /// starts a transaction
        /// </summary>
        ///<returns> True if data is updated with transaction started
        ///False if data updation is unsuccessful</returns>
        public bool BeginTransaction()
        {
            bool isSuccess = false;
            try
            {
                // The ODBC session must already be open through BeginSession. Otherwise the
                // outcome depends on the communication object.
                if (communicationViaAutoSQLGenODBC.BeginTransaction())
                {
                    isSuccess = true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                isSuccess = false;
                throw;
            }
            return isSuccess;
        }

        /// <summary>
        /// commits a transaction
        /// </summary>
        ///<returns> True if transaction commit is success
        ///False if transaction commit is not successful</returns>
        public bool CommitTransaction()
        {
            bool isSuccess = false;
            try
            {
                if (communicationViaAutoSQLGenODBC.CommitTransaction())
                {
                    isSuccess = true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                isSuccess = false;
                throw;
            }
            return isSuccess;
        }

        /// <summary>
        /// aborts the executing transaction.
        /// </summary>
        ///<returns> True if transaction abort is success
        ///False if transaction abort is not successful</returns>
        public bool RollBackTransaction()
        {
            bool isSuccess = false;
            try
            {
                // Maps to CancelTransaction on the communication layer. The result is passed
                // through unchanged.
                if (communicationViaAutoSQLGenODBC.CancelTransaction())
                {
                    isSuccess = true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                isSuccess = false;
                throw;
            }
            return isSuccess;
        }

        /// <summary>
        /// Closes connection or callback functions
        /// </summary>
        /// <exception cref="System.Data.Odbc.OdbcException">when operation fails. 
        /// This exception logs all the attributes to a log file so that further analysis can be done. 
        /// So no need to catch this exception in callers of the method</exception>
        public void EndSession()
        {
            // The Connection setter can put null here, so it is checked before ending the session.
            if (communicationViaAutoSQLGenODBC != null)
            {
                communicationViaAutoSQLGenODBC.EndSession();
            }
        }

        /// <summary>
        /// This API Will read an activate value from spaparam file or from ActivateSettings Table
        /// </summary>
        /// <param name="parameter">paramter from which value to be read</param>
        /// <returns>returns value of the object</returns>
        public string ReadSPAActivateValue(string parameter)
        {
            string valToRead = string.Empty;
            try
            {
                // The filter is built by string concatenation, so the parameter is escaped first.
                // If no row matches, dataRow[0] throws IndexOutOfRangeException, which is rethrown
                // to the caller rather than turned into an empty string.
                DataRow[] dataRow = communicationViaAutoSQLGenODBC.
                    SelectRows("ObjParams", "ObjAttrOid = '" + EscapeLiteral(parameter) + "'");
                valToRead = dataRow[0]["ParamValue"].ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return valToRead;
        }

        /// <summary>
        /// This API Will update an activate value into spaparam file or ActivateSettings Table
        /// </summary>
        /// <param name="parameter">parameter to be updated</param>
        /// <param name="value">value to set</param>
        /// <returns>true if update is successful otherwise false</returns>
        public bool WriteSPAActivateValue(string parameter, int value)
        {
            int rowsAffected = 0;
            try
            {
                // Returns true only when at least one row changed. An unknown parameter gives zero
                // rows and false, not an exception.
                rowsAffected = communicationViaAutoSQLGenODBC.
                    UpdateRows("ObjParams", "ObjAttrOid = '" + EscapeLiteral(parameter) + "'",
                    new string[] { "ParamValue" }, new object[] { value });

                if (rowsAffected > 0)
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
        /// This API will read the part after the relay name(RELEASE_1MRS_05801) and returns the implementation value
        /// </summary>
        /// <param name="fileName">IED DESC fileName</param>
        /// <param name="paramValue">Name of the ConnPack element</param>
        /// <returns>Value</returns>
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            string node = string.Empty;
            DataSet ds = new DataSet();
            string value = string.Empty;
            try
            {
                node = "ConnPack";
                // The DataSet created above is replaced here, and only the returned one is
                // disposed in the finally block.
                ds = GetValues(fileName, node);
                // paramValue is placed into the DataTable filter unescaped, so a name containing a
                // single quote breaks the expression. A name with no matching Element row throws
                // IndexOutOfRangeException.
                value = ds.Tables["Element"].Select("Name='" + paramValue + "'")[0]["Value"].ToString();
                return value;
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
                }
            }
        }

        /// <summary>
        /// This API Gets IED Version from DB
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public DataRow[] GetIEDVersion(string filepath)
        {
            DataRow[] iedVerInfo = null;
            DataSet ds = new DataSet();
            try
            {
                // The XML connection is closed right after the select, before the rows are read,
                // so the DataSet must hold everything needed. If ExecuteSelect throws,
                // CloseConnection is skipped.
                accessXMLData.OpenConnection(filepath);
                ds = accessXMLData.ExecuteSelect("//ConnPack");
                accessXMLData.CloseConnection();

                // All three of IED.Name, IED.Version and IED.Revision must be present under
                // ConnPack. Any missing one throws before the database is queried.
                string name = ds.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
                string version = ds.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();
                string revision = ds.Tables["Element"].Select("Name='IED.Revision'")[0]["Value"].ToString();

                // The result may hold zero to three rows in database order, not in name, version,
                // revision order. Callers must match rows by ObjAttrOid.
                iedVerInfo = communicationViaAutoSQLGenODBC.SelectRows("ObjParams",
                        " ObjAttrOid in  ( '" +
                        EscapeLiteral(revision) + "', '" +
                        EscapeLiteral(version) + "', '" + EscapeLiteral(name) + "')");
            }
            catch (Exception e)
            {
                // Rewraps any failure as a plain Exception carrying only the message. The original
                // type and stack trace are lost, so callers cannot catch OdbcException here.
                throw new Exception(e.Message +
                    " in GetIEDNameVersionFromDB()");
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return iedVerInfo;
        }

        /// <summary>
        /// Begins the session
        /// </summary>
        /// <param name="nso">string value as parameter</param>
        public bool SPABeginSession(object nso)
        {
            return communicationViaSPA.BeginSession(nso);
        }

        /// <summary>
        /// Ends the session
        /// </summary>
        public void SPAEndSession()
        {
            // Only ending the session is guarded. SPABeginSession and the SPA read and write calls
            // do not check for null.
            if (communicationViaSPA != null)
            {
                communicationViaSPA.EndSession();
            }
        }

        /// <summary>
        /// Gets the parameter value for setParameter
        /// </summary>
        /// <param name="nso"> string value as parameter</param>
        /// <param name="param">Actual parameter which needs to be read from file</param>
        /// <returns></returns>
        public object CommunicationSynchro(object nso, object param)
        {
            object value = null;
            // The nso argument is ignored. Only param is passed to the SPA session, which must
            // already be begun.
            value = communicationViaSPA.ReadParameter(param);
            return value;
        }

        /// <summary>
        /// Gets the parameter value for setParameterMMI
        /// </summary>
        /// <param name="nso"> string value as parameter</param>
        /// <param name="param">Actual parameter which needs to be read from file</param>
        /// <returns></returns>
        public object CommunicationSynchro_New(object nso, object[] param)
        {
            object value = null;
            value = communicationViaSPA.ReadParam(param);
            return value;
        }

        /// <summary>
        /// This API Gets the values to be populated in treeview
        /// of Parameter management tab based on the document selected
        /// </summary>
        /// <param name="filePath">XML file path</param>
        /// <param name="nodeName">Node name</param>
        /// <returns>Data set</returns>
        public DataSet GetValues(string filePath, string nodeName)
        {
            DataSet ds = new DataSet();
            accessXMLData.OpenConnection(filePath);
            // nodeName is used as an XPath relative to the document root with a "//" prefix, so
            // every matching node at any depth is selected. For example, "EVT//EventList" becomes
            // "//EVT//EventList". The caller owns and should dispose the returned DataSet.
            ds = accessXMLData.ExecuteSelect("//" + nodeName);
            accessXMLData.CloseConnection();
            return ds;
        }

        /// <summary>
        /// To get IED Event XML file from IED Desc
        /// </summary>
        /// <param name="iedDescFile">IED Desc path</param>
        /// <param name="eventName">Event name</param>
        /// <returns>returns event filename</returns>
        public string EventXMLFile(string iedDescFile, string eventName)
        {
            DataSet ds = new DataSet();
            string xPathQuery = string.Empty;
            string eventFileName = string.Empty;
            try
            {
                xPathQuery = "EVT//EventList";
                ds = GetValues(iedDescFile, xPathQuery);
                // A missing EventName table or unknown event name throws here. No empty string is
                // returned in that case.
                eventFileName = ds.Tables["EventName"].
                    Select("Name='" + eventName + "'")[0]["FileName"].ToString();
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return eventFileName;
        }

        /// <summary>
        /// To read IED event file
        /// </summary>
        /// <param name="filename">Event File Path</param>
        /// <param name="xPathQuery">XPath string</param>
        /// <param name="eventTableName">Event table name</param>
        /// <returns>Data table</returns>
        public DataTable ReadEventFile(string filename, string xPathQuery, string eventTableName)
        {
            DataSet dataSet = new DataSet();
            try
            {
                dataSet = GetValues(filename, xPathQuery);
                // The table is returned after its DataSet is disposed in the finally block.
                // Callers get the same DataTable instance that belonged to that set.
                return dataSet.Tables[eventTableName];
            }
            finally
            {
                if (dataSet != null)
                {
                    dataSet.Dispose();
                }
            }
        }

        /// <summary>
        /// Syncommunication Write Job
        /// </summary>
        /// <param name="nso">nso value</param>
        /// <param name="param">parameter value</param>
        /// <returns>Returns whether parameter is written</returns>
        public object SynCommunicationBeginAndWriteJob(object nso, object param)
        {
            object value = null;
            value = communicationViaSPA.WriteParameter(param);
            return value;
        }

        /// <summary>
        /// Replaces the ODBC channel used by the session, transaction and ObjParams methods.
        /// Setting it does not end the previous session.
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                return communicationViaAutoSQLGenODBC;
            }
            set
            {
                communicationViaAutoSQLGenODBC = value;
            }
        }

        /// <summary>
        /// To get SPA Address value
        /// </summary>
        /// <param name="filePath">IED DESC file path</param>
        /// <returns>SPAAddress</returns>
        public string GetSPAAddressValue(string filePath)
        {
            string node = string.Empty;
            DataSet ds = new DataSet();
            string value = string.Empty;
            try
            {
                node = "ConnPack";
                ds = GetValues(filePath, node);
                // Reads the EVT.ClearIEDEventBuffer element under ConnPack. It throws if that
                // element is absent.
                value = ds.Tables["Element"].Select("Name = 'EVT.ClearIEDEventBuffer'")[0]["Value"].ToString();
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
        /// Doubles each single quote so the value can sit inside a quoted SQL literal in the filter
        /// strings built below. For example, O'Neil becomes O''Neil. A null input is returned as
        /// null, so the concatenation then yields an empty literal.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
