/*
 * Reads single-line-diagram and IED data from two kinds of source: XML description files, through
 * an XML data-access object, and a configuration database, through a communication object. Callers
 * first open the database with the five-argument BeginSession, which builds a connection string
 * and starts a session. They then run the Read, Write and Clear table methods, optionally between
 * BeginTransaction and CommitTransaction or CancelTransaction, and finish with EndSession. Every
 * database call goes through the single communicatonwithAutoGenSQL field, which the Connection
 * property can swap out. The XML methods open the file they are given, select one node and read
 * rows from the tables of the resulting DataSet.
 */
using System;
using System.Net.Sockets;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// This is a facade class for CPGDE commands and its job is to hide the complexity of CPGDE from this class
    /// </summary>
    public class CPDAGDEFacade : ICPGDEFacade
    {
        #region Fields

        /// <summary>
        /// Shared by every XML read. Each read reopens it on its own file path, so whichever file
        /// was opened last is the one that stays open.
        /// </summary>
        IDataAccess accessXMLData = null;
        ICPCommunication communicationWithFTP = null;
        /// <summary>
        /// Holds the connection string built by BeginSession. It keeps that value until the next
        /// BeginSession call replaces it.
        /// </summary>
        String confDBConnectionString = String.Empty;
        ICPCommunication communicationWithSPA = null;
        /// <summary>
        /// Every table read, write, clear and transaction in this class goes through this object.
        /// It is created for the ODBCDAL protocol and can be replaced through Connection.
        /// </summary>
        ICPCommunication communicatonwithAutoGenSQL = null;
        CPDataAccessHelper cpDAHelper = null;

        #endregion

        #region constructor

        /// <summary>
        /// The constructor only creates the access objects; no file or database is opened here. A
        /// database session starts only when BeginSession(string, string, string, string, bool) is
        /// called.
        /// </summary>
        public CPDAGDEFacade()
        {
            //Instantiation is done according to requirement.
            accessXMLData = new DataAccess.DataAccessFactory().GetDataAccessObject(Core.Enums.DataAccessEnum.XML);
            communicatonwithAutoGenSQL = new CPCommunicationFactory().GetPCMCPCommunication(
                Core.Enums.ProtocolEnum.ODBCDAL);
            communicationWithFTP = new CPCommunicationFactory().GetPCMCPCommunication(
                Core.Enums.ProtocolEnum.FTP);
            communicationWithSPA = new CPCommunicationFactory().GetPCMCPCommunication(
                Core.Enums.ProtocolEnum.SPA);
            cpDAHelper = new CPDataAccessHelper();
        }

        #endregion

        /// <summary>
        /// Replacing the connection here redirects all later table operations. If a session is
        /// already open on the old object, it is left as it is.
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                return communicatonwithAutoGenSQL;
            }
            set
            {
                communicatonwithAutoGenSQL = value;
            }
        }
        #region private Methods

        /// <summary>
        /// This method gets data from IED Desc/Spacode file in XML format
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        private DataSet GetInnerXML(string filePath, string nodeName)
        {
            DataSet retDataSet = new DataSet();
            // The data-access object is left open after the select. The next call to
            // OpenConnection points it at another file.
            accessXMLData.OpenConnection(filePath);
            // The leading "//" turns the node name into a path that matches the node anywhere in
            // the document. For example, nodeName "ConnPack" becomes "//ConnPack".
            retDataSet = accessXMLData.ExecuteSelect("//" + nodeName);
            return retDataSet;
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            // Each quote is doubled so that the value cannot end the SQL literal early. For
            // example, it's becomes it''s, which the database reads back as it's. A null input
            // returns null, and concatenation then inserts an empty string.
            return value.Replace("'", "''");
        }
        #endregion

        #region ICPGDEFacade Members

        public bool BeginSession(object nso, string uid, string pwd)
        {
            throw (new Exception("obsolete methid call "));
        }
        
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool retVal = false;
            
            try
            {
                // The fixed "vardata" argument is passed together with the caller's DSN version,
                // address and credentials. The helper returns the full connection string, which is
                // kept in confDBConnectionString.
                confDBConnectionString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                retVal = true;
                
              
                // The method's result depends only on whether the communication object accepts the
                // session. Exceptions from building the string or from opening the session are
                // rethrown unchanged.
                if (communicatonwithAutoGenSQL.BeginSession(confDBConnectionString))
                {
                    retVal = true;
                }
                else retVal = false;
                
            }
            catch (Exception)
            {
                retVal = false;
                throw;
            }
            return retVal;
        }

        public bool BeginTransaction()
        {
           return communicatonwithAutoGenSQL.BeginTransaction();
        }
        
        public bool CommitTransaction()
        {
           return communicatonwithAutoGenSQL.CommitTransaction();
        }

        public DataRow[] GetIEDNameVersion1(string filepath)
        {
            DataRow[] retRow = null;
            DataSet dsIEDDesc = new DataSet();
            try
            {
                // Reads the ConnPack node into a DataSet. The IED name, version and revision are
                // then taken from rows of its Element table, matched by their Name column.
                accessXMLData.OpenConnection(filepath);
                dsIEDDesc = accessXMLData.ExecuteSelect("//ConnPack");
                // Select returns matching rows, and [0] takes the first. If an entry is missing,
                // the index throws, and the catch below rethrows it with a method suffix.
                string strIEDName = dsIEDDesc.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
                string strIEDVersion = dsIEDDesc.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();
                string strIEDRevision = dsIEDDesc.Tables["Element"].Select("Name='IED.Revision'")[0]["Value"].ToString();
                // The three values are escaped and placed in one IN list. The rows returned come
                // from the database, not from the XML DataSet disposed in finally, so they stay
                // usable after that.
                retRow = communicatonwithAutoGenSQL.SelectRows("ObjParams", "ObjAttrOid IN ( '" + EscapeSqlValue(strIEDRevision) + "', '" + EscapeSqlValue(strIEDVersion) + "', '" + EscapeSqlValue(strIEDName) + "')");
            }
            catch (Exception ex)
            {
                // Any failure is replaced by a new Exception. Its message is the original message
                // followed by " in GetIEDNameVersionFromDB()", and callers see only that text.
                throw new Exception(ex.Message + " in GetIEDNameVersionFromDB()");
            }
            finally
            {
                if (dsIEDDesc != null)
                {
                    dsIEDDesc.Dispose();
                }
            }
            return retRow;
        }

        public void EndSession()
        {
            try
            {
                // The null check lets EndSession run even if Connection was set to null. Errors
                // from closing come back with " in End Session" added to the message.
                if (communicatonwithAutoGenSQL != null)
                {
                    communicatonwithAutoGenSQL.EndSession();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " in End Session");
            }
        }

        public DateTime ReadConfigurationChangedTime(String parameter)
        {
            DateTime retChangeTime;
            retChangeTime = DateTime.MinValue;
            DataRow[] configChangeRow;
            try
            {
                // The parameter is matched against ObjAttrOid, and the first row's ParamValue is
                // parsed as a date.
                configChangeRow = communicatonwithAutoGenSQL.SelectRows("ObjParams", "ObjAttrOid='" + EscapeSqlValue(parameter) + "'");
                retChangeTime = Convert.ToDateTime(configChangeRow[0]["ParamValue"].ToString());
            }
            catch (Exception)
            {
                // Every failure falls back to the current time, including no matching row, a value
                // that cannot be parsed or a closed session. For example, with no row, [0] throws
                // and the method returns DateTime.Now instead of DateTime.MinValue.
                retChangeTime = DateTime.Now;
            }
            return retChangeTime;
        }

        public DataSet GetSLDRelatedInfo(string filePath)
        {

            String nodeName = String.Empty;
            DataSet retDataSet = new DataSet();

            nodeName = "ConnPack";
            // The same ConnPack node that GetIEDNameVersion1 reads is returned here as a whole
            // DataSet. The caller owns the returned DataSet.
            retDataSet = GetInnerXML(filePath, nodeName);

            return retDataSet;
        }

        /// <summary>
        /// This method retrieves element value/bland value in XML file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public DataSet GetDataSet(string filePath, string nodeName)
        {
            DataSet retDataSet = new DataSet();
            // The node name gets a "//" prefix from GetInnerXML. The caller owns the returned
            // DataSet.
            retDataSet = GetInnerXML(filePath, nodeName);
            return retDataSet;
        }

        /// <summary>
        /// Function Description :
        /// This method reads the attribute group list from the XML file at the passed file path
        /// and returns its attribute group table.
        /// </summary>
        public DataTable GetAttributeTypeData(string filePath)
        {
            DataSet dsAttributeType;
            string nodeName = String.Empty;
            nodeName = "AttributeGroupList";
            dsAttributeType = GetInnerXML(filePath, nodeName);
            // The DataTableCollection indexer returns null when the file has no AttributeGroup
            // table, so callers can receive null.
            return dsAttributeType.Tables["AttributeGroup"];
        }

        public DataTable ReadAttributeGroupAttributes()
        {
            return null;
        }

        public DataRow[] ReadPageAttributesUsingODBC()
        {
            DataRow[] retDataRow = null;
            try
            {
                // An empty condition is how these read methods ask for rows with no filter.
                retDataRow = communicatonwithAutoGenSQL.SelectRows("PageTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in ReadPageAttributesUsingODBC()");
            }
            return retDataRow;
        }

        public DataRow[] ReadContainerAttributesUsingODBC(string pageId)
        {
            DataRow[] retDataRow = null;
            try
            {
                // Containers are read per page. Page rows come from ReadPageAttributesUsingODBC,
                // and each container's ContId is passed on to ReadSymbolAttributesUsingODBC.
                retDataRow = communicatonwithAutoGenSQL.SelectRows("ContTab", "PageId='" + EscapeSqlValue(pageId) + "'");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in ReadContainerAttributesUsingODBC()");
            }

            return retDataRow;
        }

        public DataRow[] ReadSymbolAttributesUsingODBC(string containerId)
        {

            DataRow[] retDataRow = null;
            try
            {
                retDataRow = communicatonwithAutoGenSQL.SelectRows("SymTab", "ContId='" + EscapeSqlValue(containerId) + "'");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in  ReadSymbolAttributesUsingODBC()");
            }
            return retDataRow;
        }

        public DataRow[] ReadSymbolLineAttributesUsingODBC(string nodeId)
        {
            DataRow[] retDataRow = null;
            try
            {
                // Lines are matched only by their starting symbol, FromSymId. A line is found when
                // its from-symbol's id is passed, not its to-symbol's id.
                retDataRow = communicatonwithAutoGenSQL.SelectRows("SymLineTab", "FromSymId='" + EscapeSqlValue(nodeId) + "'");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ReadSymbolLineAttributesUsingODBC()");
            }
            return retDataRow;
        }

        public DataRow[] ReadMeasurandAttributesUsingODBC(string nodeId)
        {
            DataRow[] retDataRow = null;
            try
            {
                retDataRow = communicatonwithAutoGenSQL.SelectRows("MeasurandTab", "SymId='" + EscapeSqlValue(nodeId) + "'");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in ReadMeasurandAttributesUsingODBC()");
            }
            return retDataRow;
        }

        public DataRow[] ReadSldStringAttributesUsingODBC(string pageCaptionId)
        {
            DataRow[] retDataRow = null;
            try
            {
                // StrId links to the caption and label string ids stored by the page, container
                // and symbol writers.
                retDataRow = communicatonwithAutoGenSQL.SelectRows("SldStringTab", "StrId='" + EscapeSqlValue(pageCaptionId) + "'");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in ReadSldStringAttributesUsingODBC()");
            }
            return retDataRow;
        }

        public DataRow[] ReadAttributeGroupAttributesUsingODBC()
        {
            DataRow[] retDataRow = null;
            try
            {
                retDataRow = communicatonwithAutoGenSQL.SelectRows("AttrGrpTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in  ReadAttributeGroupAttributesUsingODBC()");
            }
            return retDataRow;
        }

        public DataRow[] ReadSymbolLibraryAttributesUsingODBC()
        {
            DataRow[] retDataRow = null;
            try
            {
                // The ObjAttrOid key here is a fixed literal.
                // WriteSymbolLibraryAttributesUsingODBC updates the row whose key the caller
                // supplies.
                retDataRow = communicatonwithAutoGenSQL.SelectRows("ObjParams", "ObjAttrOid = 'Conf.HMI.1.Param.14.Value'");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ReadSymbolLibraryAttributesUsingODBC()");
            }
            return retDataRow;
        }

        public void WritePageAttributesUsingODBC(long pageId, int pageType, long captionStrId)
        {
            try
            {
                // Values go in as one positional array, in the same order as the method's
                // parameters. Other write methods follow the same pattern with their own tables.
                communicatonwithAutoGenSQL.InsertOneRow("PageTab",
                                                        new object[] { pageId, pageType, captionStrId });
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in WritePageAttributesUsingODBC");
            }
        }

        public void WriteContainerAttributesUsingODBC(long contId, long pageId, long sortIdx, int xPos,
                                                      int yPos, int width, int height, long captionStrId)
        {
            try
            {
                // The pageId stored here is the key that ReadContainerAttributesUsingODBC later
                // filters on.
                communicatonwithAutoGenSQL.InsertOneRow("ContTab",
                                                        new object[] { contId, pageId, sortIdx, xPos, yPos, width, height, captionStrId });
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in WriteContainerAttributesUsingODBC");
            }

        }

        public void WriteSymbolAttributesUsingODBC(long symId, long contId, long sortIdx, int xPos, int yPos,
                                                    int symType, int symOrientation, int symSize, long labelStrId,
                                                    int labelXPos, int labelYPos, long attrGrpId)
        {
            try
            {
                // contId is the key that ReadSymbolAttributesUsingODBC filters on. labelStrId
                // refers to a string row written by WriteSldStringAttributesUsingODBC.
                communicatonwithAutoGenSQL.InsertOneRow("SymTab",
                                                        new object[] { symId, contId, sortIdx, xPos, yPos, symType, symOrientation, symSize, labelStrId, labelXPos, labelYPos, attrGrpId });
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in  WriteSymbolAttributesUsingODBC");
            }
        }

        public void WriteMeasurandAttributesUsingODBC(long symId, int valueXPos, int valueYPos, long formatStrId,
                                                       long unitStrId, string scaleFactorStr)
        {
            try
            {
                // scaleFactorStr is stored as a string, unlike the numeric ids and positions
                // around it.
                communicatonwithAutoGenSQL.InsertOneRow("MeasurandTab",
                                                        new object[] { symId, valueXPos, valueYPos, formatStrId, unitStrId, scaleFactorStr });

            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in WriteMeasurandAttributesUsingODBC ");
            }
        }

        public void WriteSymbolLineAttributesUsingODBC(long fromSymId, int fromXPos, int fromYPos, long toSymId, int toXPos, int toYPos, int width)
        {
            try
            {
                communicatonwithAutoGenSQL.InsertOneRow("SymLineTab",
                                                        new object[] { fromSymId, fromXPos, fromYPos, toSymId, toXPos, toYPos, width });
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in WriteSymbolLineAttributesUsingODBC ");
            }
        }

        public void WriteSldStringAttributesUsingODBC(long strId, long fontId, string str)
        {
            try
            {
                communicatonwithAutoGenSQL.InsertOneRow("SldStringTab",
                                                        new object[] { strId, fontId, str });
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in WriteSldStringAttributesUsingODBC");
            }
        }

        public void WriteSymbolLibraryAttributesUsingODBC(string objAttrOid, string dataType, string paramValue, long scaleId, long changeSemantics)
        {
            try
            {
                // Only the ParamValue column of rows whose ObjAttrOid matches is updated. This is
                // an update of existing rows, not an insert, so a key with no row changes nothing.
                communicatonwithAutoGenSQL.UpdateRows("ObjParams",
                                                        "ObjAttrOid='" + EscapeSqlValue(objAttrOid) + "'",
                                                        new string[] { "ParamValue" },
                                                        new object[] { paramValue });
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in WriteSymbolLibraryAttributesUsingODBC");
            }
        }

        public void WriteAttributeGroupAttributesUsingODBC(long attrGrpId, long attrIdx, string objOid, string attrOidStr)
        {

            try
            {
                // attrGrpId is the value that symbols reference through the attrGrpId column of
                // SymTab.
                communicatonwithAutoGenSQL.InsertOneRow("AttrGrpTab",
                                                        new object[] { attrGrpId, attrIdx, objOid, attrOidStr });
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in WriteAttributeGroupAttributeUsingODBC");
            }
        }

        public void ClearContTab()
        {
            try
            {
                // Passes an empty condition string, the same form the read methods use when they
                // apply no filter. Each Clear method adds its own name to the message of any
                // error.
                communicatonwithAutoGenSQL.DeleteRows("ContTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ClearContTab()");
            }
        }

        public void ClearPageTab()
        {
            try
            {
                communicatonwithAutoGenSQL.DeleteRows("PageTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ClearPageTab()");
            }
        }

        public void ClearMeasurandTab()
        {
            try
            {
                communicatonwithAutoGenSQL.DeleteRows("MeasurandTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ClearMeasurandTab()");
            }
        }


        public void ClearSldStringTab()
        {
            try
            {
                communicatonwithAutoGenSQL.DeleteRows("SldStringTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ClearSldStringTab()");
            }
        }

        public void ClearSymLineTab()
        {
            try
            {
                communicatonwithAutoGenSQL.DeleteRows("SymLineTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ClearSymLineTab()");
            }
        }

        public void ClearSymTab()
        {
            try
            {
                communicatonwithAutoGenSQL.DeleteRows("SymTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + "in ClearSymTab()");
            }
        }

        public void ClearAttrGrpTab()
        {
            try
            {
                communicatonwithAutoGenSQL.DeleteRows("AttrGrpTab", "");
            }
            catch (Exception error)
            {
                throw new Exception(error.Message + " in AttrGrpTab()");
            }
        }

        public bool CancelTransaction()
        {
            Boolean retBool = false;
            try
            {
                // Unlike the other transaction calls, any exception here is swallowed and reported
                // as false. This lets a caller roll back from inside its own error handling
                // without a second throw.
                retBool = communicatonwithAutoGenSQL.CancelTransaction();
            }
            catch
            {
                retBool = false;
            }
            return retBool;
            
        }

        public string GetFileName(String filePath, String fileNameParameter)
        {
            string retValue = String.Empty;
            DataSet dsSpaCode = new DataSet();
            try
            {
                accessXMLData.OpenConnection(filePath);
                dsSpaCode = accessXMLData.ExecuteSelect("//ConnPack");
                // The caller's parameter is matched against the Name column of ConnPack's Element
                // table. With no match, [0] throws, and the exception reaches the caller unchanged
                // because there is no catch.
                retValue = dsSpaCode.Tables["Element"].Select("Name='" + fileNameParameter + "'")[0]["Value"].ToString();
            }
            finally
            {
                if (dsSpaCode != null)
                {
                    // The DataSet is disposed only after its value has been copied into the
                    // returned string.
                    dsSpaCode.Dispose();
                }
            }
            return retValue;
        }
        #endregion
    }
}
