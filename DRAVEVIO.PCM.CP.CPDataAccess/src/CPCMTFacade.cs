/*
 * Gives callers one place for the vardata database over an ODBC communication object and for
 * reading and checking XML files through an XML data-access object. BeginSession builds the
 * connect string and hands it to the communication object, then the transaction, delete, add and
 * select methods act on that same object, and EndSession closes it. The add methods update first
 * and insert only when no row matched, so one call serves as insert or update. Each database
 * method records what it did in debugMessage only after its call returns. ValidateXMLFile and the
 * InValidXmlFile handler share the isXMLValid flag, which carries the result back.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Collections;
using System.Collections.Generic;

using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Enums;

using System.Xml;
using System.Xml.Schema;
namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    public class CPCMTFacade : ICPCMTFacade
    {
        #region Private members

        /// <summary>
        /// Set to true at the start of each ValidateXMLFile call and cleared by InValidXmlFile, so
        /// it only reflects the most recent validation run on this instance.
        /// </summary>
        private bool isXMLValid = false;

        /// <summary>
        /// Used only by ReadXMLFileNode, which opens and closes it around each query.
        /// </summary>
        private IDataAccess accessXMLData = null;
        /// <summary>
        /// Describes the last database operation that returned without throwing; every catch
        /// rethrows, so a failed call leaves the previous text in place.
        /// </summary>
        private string debugMessage = string.Empty;

        /// <summary>
        /// object represents ODBC Communication.
        /// </summary>
        private ICPCommunication autoSQLGenODBCCommunication = null;
        /// <summary>
        /// Needed only by BeginSession to build the connect string.
        /// </summary>
        private CPDataAccessHelper cpDAHelper = null;
        #endregion Private members

        #region Constructor

        /// <summary>
        /// Both the XML access object and the communication object come from factories here; the
        /// Connection setter can later swap the communication object.
        /// </summary>
        public CPCMTFacade()
        {
            DataAccessFactory dataAccessFactoryl = new DataAccessFactory();
            accessXMLData = dataAccessFactoryl.GetDataAccessObject(DataAccessEnum.XMLReaderWriter);

            CPCommunicationFactory cpCommunicationFactoryl = new CPCommunicationFactory();
            autoSQLGenODBCCommunication = cpCommunicationFactoryl.GetPCMCPCommunication(ProtocolEnum.SQLPathfinderprotocol);

            cpDAHelper = new CPDataAccessHelper();
        }

        #endregion Constructor

        #region Public members

        /// <summary>
        /// Function to begin session.
        /// </summary>
        /// <returns>bool</returns>
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool sessionStatus = false;
            string connectString = string.Empty;
            try
            {
                // Connect string for the data base.
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                // The result is whatever the communication object reports, and the debug message
                // is set even when that is false.
                sessionStatus = autoSQLGenODBCCommunication.BeginSession(connectString);
                debugMessage = "DB vardata -> Begin Session";

            }
            catch (Exception) { throw; }

            return sessionStatus;
        }

        public bool BeginTransaction()
        {
            bool sessionStatus = false;

            try
            {
                sessionStatus = autoSQLGenODBCCommunication.BeginTransaction();
                debugMessage = "DB vardata -> Begin Transaction";

            }
            catch (Exception) { throw; }

            return sessionStatus;
        }

        public bool CommitTransaction()
        {
            bool sessionStatus = false;

            try
            {
                sessionStatus = autoSQLGenODBCCommunication.CommitTransaction();
                debugMessage = "DB vardata -> Commit Transaction";
            }
            catch (Exception) { throw; }

            return sessionStatus;
        }

        public bool RollBackTransaction()
        {
            bool sessionStatus = false;

            try
            {
                // Rollback is carried out through CancelTransaction on the communication object.
                sessionStatus = autoSQLGenODBCCommunication.CancelTransaction();
                debugMessage = "DB vardata -> Rollback Transaction";
            }
            catch (Exception) { throw; }

            return sessionStatus;
        }

        /// <summary>
        /// Function to end session.
        /// </summary>
        /// <returns>bool</returns>
        public bool EndSession()
        {
            bool sessionStatus = false;
            try
            {
                // End session only if the communication object is not null.
                if (autoSQLGenODBCCommunication != null)
                {
                    autoSQLGenODBCCommunication.EndSession();
                    // End session successfult.
                    sessionStatus = true;
                    debugMessage = "DB vardata -> End Session";
                }
            }
            catch (Exception) { throw; }
            return sessionStatus;
        }

        /// <summary>
        /// Function to Delete Row in a table based on the primary key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>bool</returns>
        public bool DeleteSignalPointList(params object[] key)
        {
            bool rowsDeleted = false;
            try
            {
                // Only key[0] is used and any further elements are ignored; key {42} gives the
                // filter "SignalKey=42", while an empty array throws IndexOutOfRangeException
                // before any delete.
                int rowsAffected = autoSQLGenODBCCommunication.DeleteRows("Dnp3PointList",
                    "SignalKey=" + key[0].ToString());

                // Zero matching rows is not an error: the result is false but the debug message is
                // still written.
                if (rowsAffected > 0)
                {
                    rowsDeleted = true;
                }
                debugMessage = "DNP3PointList -> Row Deleted -> Key = " + key[0].ToString();

            }
            catch (Exception) { throw; }

            return rowsDeleted;
        }

        /// <summary>
        /// Function to delete point list Master for a specified MasterId and Point list key.
        /// </summary>
        /// <param name="keys">MasterId and point list key.</param>
        /// <returns>bool</returns>
        public bool DeleteMasterPointList(params object[] keys)
        {
            bool rowsDeleted = false;
            try
            {
                // keys[0] is the MasterId and keys[1] the PointListKey; keys {3, 17} give
                // "MasterId=3 AND PointListKey=17", and fewer than two elements throw
                // IndexOutOfRangeException.
                int rowsAffected = autoSQLGenODBCCommunication.DeleteRows("Dnp3MasterPointList",
                    "MasterId=" + keys[0].ToString()
                    + " AND PointListKey="
                    + keys[1].ToString());

                if (rowsAffected > 0)
                {
                    rowsDeleted = true;
                }
                debugMessage = "DNP3MasterPointList -> Row Deleted -> MasterId = " + keys[0].ToString()
                    + " + PointListKey = " + keys[1].ToString();

            }
            catch (Exception) { throw; }

            return rowsDeleted;
        }

        /// <summary>
        /// This function add the DNP3 Point List.
        /// </summary>
        /// <param name="pointListKey">Unique signalpoint id from signalPoint table in the ETK.</param>
        /// <param name="pointType">Type of the point .</param>
        /// <param name="attribOID">Attribute Id.</param>
        /// <returns>Returns true if update is successful.</returns>
        public bool AddSignalPointList(int pointListKey, int pointType, string attribOID)
        {
            int rowsAffected = 0;
            bool rowsInserted = false;
            try
            {
                // Tries an update keyed on SignalKey first; OidToHandleRowId is reset to 0 on both
                // the update and the insert path.
                rowsAffected = autoSQLGenODBCCommunication.UpdateRows("Dnp3PointList",
                    "SignalKey=" + pointListKey,
                    new string[] { "PointType", "ObjAttrOid", "OidToHandleRowId" },
                    new object[] { pointType, attribOID, 0 });

                if (rowsAffected > 0)
                {
                    rowsInserted = true;
                    debugMessage = "DNP3PointList -> Row Updated -> SignalKey = " + pointListKey.ToString();
                }
                else
                {
                    // Insert the row.
                    autoSQLGenODBCCommunication.InsertOneRow("Dnp3PointList",
                        new object[] { pointListKey, pointType, attribOID, 0 });
                    // The insert's own result is not checked, so this path reports true unless
                    // InsertOneRow throws.
                    rowsInserted = true;
                    debugMessage = "DNP3PointList -> Row Inserted -> SignalKey = " + pointListKey.ToString();
                }
            }
            catch (Exception) { throw; }

            return rowsInserted;
        }

        /// <summary>
        /// This function add the DNP3 Master Point List.
        /// </summary>
        /// <param name="masterID">Master id.</param>
        /// <param name="pointListKey">Unique signalpoint id from signalPoint table in the ETK.</param>
        /// <param name="htObjectProperties">Properties of the master point.</param>
        /// <returns>Returns true if update is successful.</returns>
        public bool AddMasterPointList(int masterID, int pointListKey, Hashtable htObjectProperties)
        {
            int rowsAffected = 0;
            bool rowsInserted = false;

            int pntIndex = 0, pntClass = 0, pntEquation = 0, pntDestRegSize = 0;
            int pntJustificaton = 0, pntByteSwap = 0;
            double pntMinSourceVal = 0, pntMaxSourceVal = 0;
            int pntMinDestVal = 0, pntMaxDestVal = 0;

            try
            {
                // Keys are matched case-sensitively, keys not listed are ignored, and any property
                // left out keeps its default of 0. A null table throws NullReferenceException
                // here.
                foreach (string key in htObjectProperties.Keys)
                {
                    switch (key)
                    {
                        case "Index":
                            // Index is converted without ToString, so a null value becomes 0,
                            // while a null value under any other key throws NullReferenceException
                            // on ToString.
                            pntIndex = Convert.ToInt32(htObjectProperties[key]);
                            break;

                        case "Class":
                            // Non-numeric text such as "abc" throws FormatException and aborts the
                            // whole call before any database write.
                            pntClass = Convert.ToInt32(htObjectProperties[key].ToString());
                            break;

                        case "Equation":
                            pntEquation = Convert.ToInt32(htObjectProperties[key].ToString());
                            break;

                        case "DestRegSize":
                            pntDestRegSize = Convert.ToInt32(htObjectProperties[key].ToString());
                            break;

                        case "Justification":
                            pntJustificaton = Convert.ToInt32(htObjectProperties[key].ToString());
                            break;

                        case "ByteSwap":
                            pntByteSwap = Convert.ToInt32(htObjectProperties[key].ToString());
                            break;

                        case "MinSourceVal":
                            // The source limits are doubles parsed from text with the current
                            // culture, so "1.5" reads as 1.5 only where the period is the decimal
                            // separator.
                            pntMinSourceVal = Convert.ToDouble(htObjectProperties[key].ToString());
                            break;

                        case "MaxSourceVal":
                            pntMaxSourceVal = Convert.ToDouble(htObjectProperties[key].ToString());
                            break;

                        case "MinDestVal":
                            // The destination limits are integers, so text like "2.5" throws
                            // FormatException instead of being rounded.
                            pntMinDestVal = Convert.ToInt32(htObjectProperties[key].ToString());
                            break;

                        case "MaxDestVal":
                            pntMaxDestVal = Convert.ToInt32(htObjectProperties[key].ToString());
                            break;
                    }
                }

                // The eleven column names and the eleven values pair up by position, so reordering
                // one array without the other writes values into the wrong columns.
                rowsAffected =
                    autoSQLGenODBCCommunication.UpdateRows("Dnp3MasterPointList",
                    "PointListKey=" + pointListKey
                    + " AND MasterId=" + masterID,
                    new string[] { "PointIndex", "Class",
                    "Equation", "DestRegSize", "Justification",
                    "ByteSwap", "MinSourceVal", "MaxSourceVal",
                    "MinDestVal", "MaxDestVal",
                    "OidToHandleRowId" },
                    new object[] { pntIndex, pntClass, pntEquation, pntDestRegSize, pntJustificaton, pntByteSwap,
                    pntMinSourceVal, pntMaxSourceVal, pntMinDestVal, pntMaxDestVal, 0 }
                    );

                if (rowsAffected > 0)
                {
                    rowsInserted = true;
                    debugMessage = "DNP3MasterPointList -> Row Updated -> MasterId = " + masterID.ToString()
                        + " + PointListKey = " + pointListKey.ToString();
                }
                else
                {
                    // Insert the row.
                    autoSQLGenODBCCommunication.InsertOneRow("Dnp3MasterPointList",
                        new object[] { masterID, pointListKey, pntIndex, pntClass, pntEquation,
                        pntDestRegSize, pntJustificaton, pntByteSwap, pntMinSourceVal, pntMaxSourceVal,
                        pntMinDestVal, pntMaxDestVal, 0 });

                    // As in AddSignalPointList, success here means only that InsertOneRow did not
                    // throw.
                    rowsInserted = true;
                    debugMessage = "DNP3MasterPointList -> Row Inserted -> MasterId = " + masterID.ToString()
                        + " + PointListKey = " + pointListKey.ToString();
                }
            }
            catch (Exception) { throw; }

            return rowsInserted;
        }

        /// <summary>
        /// Function to select rows from Dnp3PointList table.
        /// </summary>
        /// <returns>DataRow[]</returns>
        public DataRow[] GetSignalPointList()
        {
            DataRow[] rows = null;

            try
            {
                // An empty filter selects every row of the table.
                rows = autoSQLGenODBCCommunication.SelectRows("Dnp3PointList", "");
                debugMessage = "Dnp3PointList -> Rows Selected";

            }
            catch (Exception) { throw; }

            return rows;
        }

        /// <summary>
        /// Function to select rows from Dnp3MasterPointList table.
        /// </summary>
        /// <returns>DataRow[]</returns>
        public DataRow[] GetMasterPointList()
        {
            DataRow[] rows = null;
            try
            {
                rows = autoSQLGenODBCCommunication.SelectRows("Dnp3MasterPointList", "");
                debugMessage = "Dnp3MasterPointList -> Rows Selected";

            }
            catch (Exception) { throw; }

            return rows;
        }

        /// <summary>
        /// Narrows the selection to one master; masterId 3 gives the filter "MasterId =3".
        /// </summary>
        public DataRow[] GetMasterPointList(int masterId)
        {
            DataRow[] rows = null;
            try
            {
                rows = autoSQLGenODBCCommunication.SelectRows("Dnp3MasterPointList", "MasterId ="
                    + masterId);
                debugMessage = "Dnp3MasterPointList -> Rows Selected";

            }
            catch (Exception) { throw; }

            return rows;
        }

        /// <summary>
        /// Function to read XML file's <Node /> values.
        /// </summary>
        /// <param name="filename">XML File name which is to be read.</param>
        /// <param name="xPathQuery"> XML format of the node which is to be indentified.</param>
        /// <returns>Dataset.</returns>
        public DataSet ReadXMLFileNode(string filename, string xPathQuery)
        {
            // This empty DataSet is replaced by the one ExecuteSelect returns.
            DataSet data = new DataSet();

            accessXMLData.OpenConnection(filename);
            data = accessXMLData.ExecuteSelect(xPathQuery);
            accessXMLData.CloseConnection();

            return data;
        }

        /// <summary>
        /// Function to read XML file's XML schema and get it validated.
        /// </summary>
        /// <param name="xmlFilePath">XML File path of the file which is to be read and validated.</param>
        /// <param name="schemaFilePath"> XML Schema Definition file to read and get the XML validated.</param>
        /// <returns>Boolean - isXMLValid.</returns>
        public bool ValidateXMLFile(string xmlFilePath, string schemaFilePath)
        {
            System.Xml.Schema.XmlSchemaSet xmlSchemas = null;
            XmlReader XRValidating = null;

            // Reset before reading so events from an earlier run cannot affect this result.
            isXMLValid = true;

            try
            {
                // The XML file is checked before the schema file, so when both are missing the
                // exception names the XML file.
                if (!File.Exists(xmlFilePath))
                {
                    throw new FileNotFoundException(xmlFilePath + " doesn't Exists");
                }
                else if (!File.Exists(schemaFilePath))
                {
                    throw new FileNotFoundException(schemaFilePath + " doesn't Exists");
                }

                xmlSchemas = new System.Xml.Schema.XmlSchemaSet();
                xmlSchemas.Add("", schemaFilePath);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas.Add(xmlSchemas);
                // With a handler attached, schema validation failures go to InValidXmlFile instead
                // of being thrown, while malformed XML still throws XmlException from Read.
                settings.ValidationEventHandler += new ValidationEventHandler(InValidXmlFile);
                XRValidating = XmlReader.Create(xmlFilePath, settings);

                // The empty loop reads the whole document so that every validation event fires
                // before the flag is returned.
                while (XRValidating.Read())
                {
                }
                XRValidating.Close();
            }
            catch (Exception) { throw; }

            return isXMLValid;
        }

        public DateTime ReadConfigurationChangedTime(string parameter)
        {
            DateTime configChangedTime = new DateTime();
            try
            {
                // Single quotes are doubled and null becomes empty, so a parameter O'Neil is sent
                // as 'O''Neil'; only the first matching row's ParamValue is used.
                DataRow[] rows = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid='" + (parameter ?? string.Empty).Replace("'", "''") + "'");
                configChangedTime = Convert.ToDateTime(rows[0]["ParamValue"].ToString());
            }
            catch
            {
                // Any failure, including no matching row, an unparsable date or a communication
                // error, yields the current local time instead of an exception.
                configChangedTime = DateTime.Now;
            }
            return configChangedTime;
        }

        public string GetParamValue(string filePath, string parameterName)
        {
            DataSet data = null;
            string value = string.Empty;

            // Expects the ConnPack nodes to load into a table named "Element" with Name and Value
            // columns; a missing table throws NullReferenceException and no match throws
            // IndexOutOfRangeException.
            data = ReadXMLFileNode(filePath, "//ConnPack");
            // The name is quoted the same way as in ReadConfigurationChangedTime, and the first
            // row with that Name supplies the returned Value.
            value = (data.Tables["Element"].Select("Name='" + (parameterName ?? string.Empty).Replace("'", "''") + "'"))[0]["Value"].ToString();
            return value;
        }

        public DataRow[] GetIEDNameVersion(string filepath)
        {
            // Every call throws, so callers must not route through this method.
            throw new NotImplementedException("Method not implmented, use common helper instead");

        }

        #endregion Public members

        #region Event Handlers

        /// <summary>
        /// Any event raised during reading marks the file invalid, regardless of its severity.
        /// </summary>
        private void InValidXmlFile(object sender, ValidationEventArgs e)
        {
            isXMLValid = false;
        }

        #endregion Event Handlers

        #region Properties

        /// <summary>
        /// This proprty gets the connection object of Autosqlgen ODBC
        /// </summary>
        public ICPCommunication Connection
        {
            // Returns the object all session, transaction and table methods use.
            get
            {
                return autoSQLGenODBCCommunication;
            }
            // Replacing the object redirects all later calls; null makes EndSession return false
            // and the other database methods throw NullReferenceException.
            set
            {
                autoSQLGenODBCCommunication = value;
            }
        }

        /// <summary>
        /// Read-only view of debugMessage, meaningful only after a database call has completed.
        /// </summary>
        public string DebugMessage
        {
            get
            {
                return debugMessage;
            }
        }

        #endregion Properties
    }
}
