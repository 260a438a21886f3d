using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;

using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Classes;

using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    public class CPConfigIdentifierFacade : ICPConfigIdentifierFacade
    {
        private IDataAccess accessXMLData = null;
        private ICPCommunication communicationObject = null;
        private ICPCommunication communicationViaFTP = null;
        private CPDataAccessHelper cpDAHelper = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CPConfigIdentifierFacade()
        {
            accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
            // Defaults to the ADN protocol. The Connection property can replace it, which changes
            // the branch taken in the methods below.
            communicationObject = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.ADNProtocol);
            communicationViaFTP = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.FTP);
            cpDAHelper = new CPDataAccessHelper();
        }

        /// <summary>
        /// Establish connection to the IED using the ICPCommunication object
        /// </summary>
        /// <param name="dsnVersion">DSN version used for building the connect string</param>
        /// <param name="ipAddress">IP Address of the IED to be connected</param>
        public bool BeginSession(string dsnVersion, string ipAddress, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool status = false;
            string connectString = string.Empty;
            try
            {
                // The "vardata" value is passed as a fixed argument to the connect string builder.
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ipAddress, "vardata", uid, pwd, isIEDCommandSupported);
                status = communicationObject.BeginSession(connectString);
            }
            catch (Exception)
            {
                throw;
            }
            return status;
        }

        /// <summary>
        /// Begins the explicit transaction
        /// </summary>
        /// <returns></returns>
        public bool BeginTransaction()
        {
            bool status = false;
            try
            {
                status = communicationObject.BeginTransaction();
            }
            catch (Exception)
            {
                throw;
            }
            return status;
        }

        /// <summary>
        /// Commits the currently running transaction
        /// </summary>
        /// <returns></returns>
        public bool CommitTransaction()
        {
            bool status = false;
            try
            {
                status = communicationObject.CommitTransaction();
            }
            catch (Exception) 
            {
                throw;
            }
            return status;
        }

        /// <summary>
        /// Rolls back the transaction 
        /// </summary>
        /// <returns></returns>
        public bool RollBackTransaction()
        {
            bool status = false;
            try
            {
                status = communicationObject.CancelTransaction();
            }
            catch (Exception)
            {
                throw;
            }
            return status;
        }

        /// <summary>
        /// Ends the pending session and subsequently and closes the connection object
        /// </summary>
        public void EndSession()
        {
            // Null-guarded because Connection may have been set to null from outside.
            if (communicationObject != null)
            {
                communicationObject.EndSession();
            }
        }

        /// <summary>
        /// Fetches the config identifier from the IED
        /// OBJECTIVE    :Gets the config identifier running on the IED using the connection object
        /// INPUT        :Name of the IED description file, from which the xml tag is fetched to
        ///               know the key name for config identifier technical parameter
        /// OUTPUT       : Config identifier running on the IED
        /// </summary>
        public string FetchConfigIdentifierFromIED(string iedDescFilePath)
        {
            DataSet dSTagsInDescFile  = null;
            string configIdentTechKey = string.Empty;
            string configIdentValue   = string.Empty;

            dSTagsInDescFile  = ReadXMLFileNode(iedDescFilePath, "//ConnPack");
            // The config identifier is stored on the device under the key named by the
            // IED.TemplateIdentifier entry, the same one GetIEDTemplateIdentifier reads.
            configIdentTechKey = dSTagsInDescFile.Tables["Element"].Select("Name='IED.TemplateIdentifier'")[0]["Value"].ToString();

            if (communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
            {
                DataSet depParams = null;
                depParams = communicationObject.ExecuteSelect(@"SELECT ParamValue FROM ObjParams WHERE ObjAttrOid='" + EscapeQuotes(configIdentTechKey) + "'");

                configIdentValue = depParams.Tables[0].Rows[0]["ParamValue"].ToString();
            }
            else
            {
                configIdentValue = communicationObject.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(configIdentTechKey) + "'")[0]["ParamValue"].ToString();
            }
            return configIdentValue;
        }

        /// <summary>
        /// Updates the config identifier running on the IED with the migration file config identfier value
        /// OBJECTIVE   : Updates the config file running on the IED
        /// INPUT       : Name of the file to ascertain the key name of the config identifier,
        ///              Config Identifier of the migration file
        /// OUTPUT      : Updated status of update trasaction bool
        /// </summary>
        public bool UpdateConfigIdentifierInIED(string iedDescFilePath, string configIdentifier)
        {
            bool result = false;
            int updateCount = 0;
            DataSet dSTagsInDescFile   = null;
            string  configIdentTechKey = string.Empty;

            dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");
            // The key is re-read from the description file on every call, so this method has no
            // dependency on an earlier FetchConfigIdentifierFromIED call.
            configIdentTechKey = dSTagsInDescFile.Tables["Element"].Select("Name='IED.TemplateIdentifier'")[0]["Value"].ToString();

            if (communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
            {
                updateCount = communicationObject.UpdateQuery(@"UPDATE ObjParams SET ParamValue = '" + EscapeQuotes(configIdentifier) + "' WHERE ObjAttrOid='" + EscapeQuotes(configIdentTechKey) + "'");
            }
            else
            {
                updateCount = communicationObject.UpdateRows("ObjParams", 
                                                             "ObjAttrOid='" + EscapeQuotes(configIdentTechKey) + "'",
                                                             new string[] { "ParamValue" }, 
                                                             new object[] { configIdentifier });
            }
            // Success means at least one row changed. An unknown key gives zero and a false
            // result, not an exception.
            if (updateCount > 0)
            {
                result = true;
            }
            return result;
        }

        public ICPCommunication Connection
        {
            get { return communicationObject; }
            set { communicationObject = value; }
        }

        /// <summary>
        /// Load data from xml file
        /// </summary>
        /// <param name="filename">absolute path for the file name</param>
        /// <param name="xPathQuery">predefined XPath queries for fetching nodes</param>
        private DataSet ReadXMLFileNode(string filename, string xPathQuery)
        {
            DataSet dsAttributes = new DataSet();
            accessXMLData.OpenConnection(filename);
            dsAttributes = accessXMLData.ExecuteSelect(xPathQuery);
            accessXMLData.CloseConnection();
            return dsAttributes;
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a quoted query literal
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
