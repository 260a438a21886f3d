using System;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Data;
using System.Xml;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Globalization;
using System.Text;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{


    /// <summary>
    /// Facade for disturbance records: the vardata session for SPA parameters, FTP and SPA
    /// transfer, reading XML descriptions and headers, and unzipping record files.
    /// </summary>
    public class CPDADRFacade : ICPDRFacade
    {



        #region Variable Declaration
        ICPCommunication communicationWithFTP = null;
        ICPCommunication communicationWithSPA = null;
        DRAVEVIO.PCM.CP.Communication.DomainObjects.CPFTPObject ftpHelper;

        IDataAccess accessXMLData = null;
        string confDBConnectionString = string.Empty;
        string debugMessage = string.Empty;
        Object communicationResponse = null;

        ICPCommunication fileTransferProtocol = null;
        ICPCommunication communicationViaAutoSQLGenODBC = null;
        ICPCommunication cpCommunication = null;

        private bool isAutoSQLGenMode = true;
        CPDataAccessHelper cpDAHelper = null;
        #endregion

        public CPDADRFacade()
        {


            accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
            communicationWithFTP = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.FTP);
            communicationWithSPA = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.SPA);
            // The flag is always true at construction, so only the AutoSQLGen connection is
            // created here and the other connection stays null unless Connection is set.
            if (isAutoSQLGenMode)
            {
                communicationViaAutoSQLGenODBC = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutoSQLGenODBC);
            }
            else
            {
                cpCommunication = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.AutomationSQLODBC);
            }
            cpDAHelper = new CPDataAccessHelper();

        }

        #region "Vardata Database - Secure Plugin - Public Methods"

        /// <summary>
        /// This method begins communication session with Configuartion database.
        /// 
        /// </summary>
        /// <param name="nso">Namespace Object</param>
        /// <param name="uid">user ID</param>
        /// <param name="pwd">password</param>
        /// <returns>true if successful and otherwise false</returns>
        public bool BeginSession(object nso, string uid, string pwd)
        {
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// This method begins communication session with Configuartion database.
        /// </summary>
        /// <param name="dsnVersion">DSN Version</param>
        /// <param name="uid">user ID</param>
        /// <param name="pwd">pwd</param>
        /// <param name="isIEDCommandSupported">is IED Command Supported</param>
        /// <returns>true if successful and otherwise false</returns>
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {

            bool retValue = false;
            string dsnconnectString = string.Empty;
            try
            {
                dsnconnectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                if (isAutoSQLGenMode)
                {
                    retValue = communicationViaAutoSQLGenODBC.BeginSession(dsnconnectString);
                }
                else
                {
                    retValue = cpCommunication.BeginSession(dsnconnectString);
                }
                // Records the last operation for the DebugMessage property; it is only set when
                // the call does not throw.
                debugMessage = " vardata" + "  Begin Session";
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method begins the communication transaction with the database where the queries are being executed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool BeginTransaction()
        {
            bool retValue = false;
            try
            {
                if (isAutoSQLGenMode)
                {
                    retValue = communicationViaAutoSQLGenODBC.BeginTransaction();
                }
                else
                {
                    retValue = cpCommunication.BeginTransaction();
                }
                debugMessage = " vardata" + " Begin Transaction";
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// This method commits the communication transaction with the database where the queries are being executed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool CommitTransaction()
        {
            bool retValue = false;
            try
            {
                if (isAutoSQLGenMode)
                {
                    retValue = communicationViaAutoSQLGenODBC.CommitTransaction();
                }
                else
                {
                    retValue = cpCommunication.CommitTransaction();
                }
                debugMessage = "vardata" + " Commit Transaction";
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method cancels all the transaction performed
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool RollBackTransaction()
        {
            bool retValue = false;
            try
            {
                if (isAutoSQLGenMode)
                {
                    retValue = communicationViaAutoSQLGenODBC.CancelTransaction();
                }
                else
                {
                    retValue = cpCommunication.CancelTransaction();
                }
                debugMessage = " vardata" + " Rollback Transaction";
            }
            catch (System.Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// This method ends the connection with the access database
        /// </summary>
        /// <returns>true if successful and otherwise false</returns>
        public bool EndSession()
        {
            bool retValue = false;
            try
            {
                if (isAutoSQLGenMode)
                {
                    if (communicationViaAutoSQLGenODBC != null)
                    {
                        communicationViaAutoSQLGenODBC.EndSession();
                        retValue = true;
                    }
                }
                else
                {
                    if (cpCommunication != null)
                    {
                        cpCommunication.EndSession();
                        retValue = true;
                    }
                }
                debugMessage = "vardata" + " End Session";
            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;
        }


        #endregion

        #region "Secure Plugin - Version 1.1.3.1 Changes - Starts"
        public string ReadSPAActivateValue(string parameter)
        {
            string Result = string.Empty;
            DataRow[] dr;

            try
            {
                dr = communicationViaAutoSQLGenODBC.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeSqlValue(parameter) + "'");

                // Assumes at least one ObjParams row matches; no match throws an index error,
                // which is passed up.
                Result = dr[0]["ParamValue"].ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
            return Result;
        }

        /// <summary>
        /// This method writes spa activate value
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteSPAActivateValue(string parameter, int value)
        {
            int result = 0;
            try
            {
                result = communicationViaAutoSQLGenODBC.UpdateRows("ObjParams", "ObjAttrOid = '" + EscapeSqlValue(parameter) + "'", new string[] { "ParamValue" }, new object[] { value });
                // True only when at least one row was updated, so an unknown parameter returns
                // false rather than throwing.
                if (result > 0)
                    return true;
                else return false;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        #endregion

        #region  Methods for Reading Variable values from Xml files
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            DataSet allDetails;

            string nodeName = string.Empty;
            string retValue = string.Empty;

            try
            {
                nodeName = "ConnPack";
                allDetails = GetInnerXML(fileName, nodeName);
                // The name is quoted for the DataTable filter; the first element with that Name
                // supplies the value, and a missing name throws.
                retValue = allDetails.Tables["Element"].Select("Name='" + EscapeSqlValue(paramValue) + "'")[0]["Value"].ToString();

            }
            catch (System.Exception)
            {
                throw;
            }
            return retValue;

        }

        public bool IsSoftIED(string iedDescFile)
        {
            DataSet allDetails;
            DataTable sourceTable;
            string nodeName = string.Empty;

            nodeName = "ConnPack";
            allDetails = GetInnerXML(iedDescFile, nodeName);
            sourceTable = allDetails.Tables["Element"];

            // The stored value has to parse as an integer: "0" gives false and any other number
            // gives true. Text such as "true" throws.
            return Convert.ToBoolean(Convert.ToInt16(sourceTable.Select("Name='IsSoftIED'")[0]["Value"].ToString()));

        }

        #region Read DR Possibilities

        public DataTable GetDRPossibilityTable(string iedDesFilePath)
        {
            string nodeName = "DR";
            DataSet drPossibilityDS = GetInnerXML(iedDesFilePath, nodeName);
            return drPossibilityDS.Tables["DRInfo"];
        }

        public string GetDRPossibility(DataTable drPossibilityTable, string columnName)
        {
            string retValue = string.Empty;
            retValue = drPossibilityTable.Rows[0][columnName].ToString();
            return retValue;
        }

        #endregion

        public void GetSPAAddressValue(string iedDescFile, string jobName, ref string address, ref string value)
        {
            string nodeName = "DR//DRCon";
            DataSet spaDS = GetInnerXML(iedDescFile, nodeName);
            // jobName selects a table of the DataSet read from DR/DRCon; its first row holds both
            // the address and the value.
            address = spaDS.Tables[jobName].Rows[0]["Address"].ToString();
            value = spaDS.Tables[jobName].Rows[0]["Value"].ToString();

        }

        #endregion

        #region Read Header Informations

        public string GenerateUniqueFileName(string headerFilePath)
        {
            DataSet headerDataSet;
            string trigDateTime, recordingNumber;
            StringBuilder fulldateTime = new StringBuilder("_DR");
            trigDateTime = string.Empty;
            recordingNumber = string.Empty;
            headerDataSet = new DataSet();
            CultureInfo cultureInfo;
            string retValue = string.Empty;

            try
            {
                #region "Secure Plugin - Version 1.1.3.1 Changes - Starts"

                XmlDocument xmldoc = new XmlDocument();
                // With no resolver set, external entities and DTDs referenced by the header file
                // are not fetched while loading.
                xmldoc.XmlResolver = null;

                xmldoc.Load(headerFilePath);

                // TrigDateTime is parsed in the ru-RU culture, so its text has to follow that
                // culture's date order.
                cultureInfo = new CultureInfo("ru-RU");
                XmlNodeList nodeList = xmldoc.GetElementsByTagName("general");

                foreach (XmlNode node in nodeList)
                {
                    if (node.Attributes.GetNamedItem("name").Value == "TrigDateTime")
                    {
                        trigDateTime = node.Attributes.GetNamedItem("value").Value.ToString();
                    }

                    if (node.Attributes.GetNamedItem("name").Value == "RecordingNumber")
                    {
                        recordingNumber = node.Attributes.GetNamedItem("value").Value.ToString();
                        // The loop stops at RecordingNumber, so a TrigDateTime that comes after it
                        // in the file is never read.
                        break;
                    }
                }
                #endregion

                // The name is "_DR", then the recording number as an integer, an underscore and
                // the trigger time as yyyyMMddHHmmss. Recording number 7 gives "_DR7_" followed by
                // fourteen digits. Leading zeros of the number are dropped.
                fulldateTime.Append(Convert.ToInt32(recordingNumber));
                fulldateTime.Append("_");
                fulldateTime.Append(Convert.ToDateTime(trigDateTime, cultureInfo).ToString("yyyyMMddHHmmss"));
                retValue = fulldateTime.ToString();
                return retValue;
            }
            catch (System.Exception exc)
            {
                // Any failure while reading or parsing, including a missing attribute, is rethrown
                // with the same leading text and the inner message appended.
                throw new Exception("Unable to Get " + '"' + "TrigDateTime" + '"' + " & " + '"' + "RecordingNumber" + '"' + " From DR Header File." + exc.Message);
            }
            finally
            {
                if (headerDataSet != null)
                {
                    headerDataSet.Dispose();
                }
            }
        }
        #endregion

        #region Read Map Details
        public DataTable GetMapFileDetails(string mapFilePath)
        {

            // A blank path is rejected before the file check, and a missing file throws with its
            // path in the message.
            if (mapFilePath.Trim().Length > 0)
            {
                string nodeName = "General";
                DataSet dataSetValues;
                FileInfo fileInfo = new FileInfo(mapFilePath);
                if (fileInfo.Exists)
                {
                    dataSetValues = GetInnerXML(mapFilePath, nodeName);

                    return dataSetValues.Tables["GeneralTag"];
                }
                else
                {
                    throw new Exception(mapFilePath + " does not Exists");
                }
            }
            else
            {
                throw new Exception(mapFilePath + " is not a Valid Path");
            }
        }
        #endregion

        #region Read Header details
        public DataTable GetHeaderFileDetails(string headerFilePath)
        {
            string nodeName = "generals";
            DataSet dataSetValues = GetInnerXML(headerFilePath, nodeName);

            return dataSetValues.Tables["general"];
        }
        #endregion

        #region Unzip
        public string[] UnzipOneFile(string zipFilePath, string targetFolder)
        {
            ZipInputStream zipStream = new ZipInputStream(File.OpenRead(zipFilePath));

            try
            {
                string fileName; //fileName to Dump
                ZipEntry zipEntry; //Represents the Zip Entry
                string filePath; //absoluteFilePath of the file to be created
                FileStream fileStream;
                List<string> retValue = new List<string>();
                while ((zipEntry = zipStream.GetNextEntry()) != null)
                {
                    //Get the Current file Name
                    fileName = string.Empty;
                    filePath = string.Empty;
                    fileName = zipEntry.Name;

                    //Join the TargetFolder and FileName To get AbsoluteFilePath
                    filePath = Path.Combine(@targetFolder, fileName);

                    //Check if the fileName is empty
                    if (fileName != string.Empty)
                    {
                        //The file has to stay inside the TargetFolder
                        if (!IsInsideFolder(@targetFolder, filePath))
                        {
                            throw new Exception("Zip entry " + fileName + " lies outside the target folder.");
                        }

                        //Get the FileStream Object
                        fileStream = File.Create(filePath);

                        //File Read and Dump Buffer Size
                        int bufferSize = 2048;

                        //Define the Byteray
                        byte[] byteBuffer = new byte[2048];
                        while (true)
                        {
                            //Read the zip file content and store it in the buffer
                            bufferSize = zipStream.Read(byteBuffer, 0, byteBuffer.Length);
                            if (bufferSize > 0)
                            {
                                //Send the Buffer to the file
                                fileStream.Write(byteBuffer, 0, bufferSize);
                            }
                            else
                            {
                                break;
                            }
                        }
                        //Close the FileStream
                        fileStream.Close();
                        retValue.Add(filePath);

                    }
                }

                zipStream.Close();
                return retValue.ToArray();
            }
            catch (System.Exception exc)
            {
                // Every failure, including the folder check above, reaches the caller as "Cannot
                // open the Zip File." with the inner message appended.
                throw new Exception("Cannot open the Zip File." + exc.Message);
            }
            finally
            {
                if (zipStream != null)
                {
                    zipStream.Dispose();
                }
            }
        }
        #endregion

        #region "FTP Methods"
        /// <summary>
        /// This methods invokes the communication object's beginsession method. 
        /// It passes the AXAccess Namespace Object. 
        /// Sets the AXAccess in the Raptor and begins the session.
        /// </summary>
        /// <param name="nso">Namespace Object</param>
        /// <returns></returns>
        public bool SPABeginSession(object nso)
        {
            // The object passed in is handed straight to the SPA communication object as the
            // session argument.
            return communicationWithSPA.BeginSession(nso);
        }

        /// <summary>
        /// This method invokes the SPA communication objects EndSession method to end all the communication settings.
        /// Resets the AXAccess and makes it null.
        /// </summary>
        public void SPAEndSession()
        {
            if (communicationWithSPA != null)
            {
                communicationWithSPA.EndSession();
            }
        }

        public object CommunicationReadJob(object nso, object param)
        {
            communicationResponse = communicationWithSPA.ReadParameter(param);
            return communicationResponse;
        }

        public object CommunicationWriteJob(object nso, object param)
        {
            communicationResponse = communicationWithSPA.WriteParameter(param);
            return communicationResponse;
        }

        public object CommunicationWriteJob(object nso, object param, int delay, int retry)
        {
            communicationResponse = communicationWithSPA.WriteParameter(param, delay, retry);
            return communicationResponse;
        }

        public bool InitialiseFTPSession(string ftpServer, int ftpPort, string userID, string passWord)
        {
            bool retVal = false;
            ftpHelper = new DRAVEVIO.PCM.CP.Communication.DomainObjects.CPFTPObject();
            ftpHelper.Port = ftpPort;
            ftpHelper.Server = ftpServer;
            if (communicationWithFTP.BeginSession(ftpHelper))
            {
                // LogIn runs only after the session is open; its own result is not checked, and
                // true is returned once the session has begun.
                communicationWithFTP.LogIn(userID, passWord);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// This Methods Reads the DR Services Table for the IED and Gets the DRs Available on the Directory specified in the 
        /// XML File.
        /// </summary>
        /// <param name="sourceFolder">Path to the Source Folder where the DR files are stored</param>
        /// <returns>Arraylist with DR File Lists</returns>
        #region "Secure Plugin - Version 1.1.3.1 Changes - Starts"

        public ArrayList GetDirectoryList(string sourceFolder, bool isSoftIED)
        {
            return communicationWithFTP.GetDirFileList(sourceFolder, isSoftIED);
        }
        #endregion

        /// <summary>
        /// This method calls the corresponding methods of the FTP Protocol to transfer the DR file to the local folder.
        /// </summary>
        /// <param name="fileName">FileName</param>
        /// <param name="sourceFolder">Source Folder where FTP file is available</param>
        /// <param name="targetFolder">Target Folder where FTP file will be transferred</param>
        /// <param name="fileSize">Size of the File</param>
        /// <returns>True if successful and otherwise false</returns>
        public bool GetDRFile(string fileName, string sourceFolder, string targetFolder, int fileSize)
        {
            bool retValue = false;
            retValue = communicationWithFTP.GetFile(fileName, sourceFolder, targetFolder, fileSize);
            return retValue;
        }

        /// <summary>
        /// This method deletes all the files that are available on the directory.
        /// </summary>
        /// <param name="fileName">FileName</param>
        /// <param name="sourceFolder">Source Folder where FTP file is available</param>
        /// <returns>True if successful and otherwise false</returns>
        public bool DeleteDRFile(string fileName, string sourceFolder)
        {
            bool retValue = false;
            try
            {
                retValue = communicationWithFTP.DeleteFiles(fileName, sourceFolder);
                return retValue;
            }
            catch (System.Exception exc)
            {
                // A server message containing "no access" is reported as an active ChangeLock; any
                // other failure is rethrown with its message only.
                if (exc.Message.Contains("no access"))
                {
                    throw new Exception("ChangeLock is active.Failed to delete records");
                }
                else
                {
                    throw new Exception(exc.Message);
                }
            }
            finally
            {
                // The FTP session always ends here, whether or not the delete succeeded, so
                // another call needs InitialiseFTPSession first.
                if (communicationWithFTP != null)
                    communicationWithFTP.EndSession();
            }
        }

        /// <summary>
        /// This method ends the session with FTP Server.
        /// </summary>
        public void EndFTPSession()
        {
            if (communicationWithFTP != null)
            {
                communicationWithFTP.EndSession();
            }
        }

        public bool AbortFTPSession()
        {
            bool retValue = false;
            if (communicationWithFTP != null)
            {
                communicationWithFTP.EndSession();
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// This method initiates the DR file transfer process with the provided NSO object.
        /// </summary>
        /// <param name="nso">Namespace Object in case of FTP otherwise null</param>
        public void BeginFileTransferProcess(Object nso)
        {

            // A fresh FTP object is created on every call, apart from communicationWithFTP, so it
            // carries none of that object's session state.
            fileTransferProtocol = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.FTP);
            fileTransferProtocol.BeginSession(nso);
            fileTransferProtocol.BeginTransaction();
        }

        /// <param name="fileName">filename</param>
        /// <param name="sourceFile">source folder</param>
        public void BeginFileReadProcess(string fileName, string sourceFile)
        {

            // Uses the object from BeginFileTransferProcess; calling this first throws a
            // NullReferenceException.
            fileTransferProtocol.DeleteFiles(fileName, sourceFile);
        }


        #endregion

        #region CP Client to connect with Raptor
        /// <summary>
        /// Reads and writes whichever connection the mode flag selects. With the flag true, setting
        /// this replaces the AutoSQLGen connection that all vardata methods use.
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                if (isAutoSQLGenMode)
                {
                    return communicationViaAutoSQLGenODBC;
                }
                else
                {
                    return cpCommunication;
                }
            }
            set
            {
                if (isAutoSQLGenMode)
                {
                    communicationViaAutoSQLGenODBC = value;
                }
                else
                {
                    cpCommunication = value;
                }
            }
        }

        public string DebugMessage
        {
            get
            {
                return debugMessage;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads an XML file and retrieves the inner Elements from them
        /// </summary>
        /// <param name="filePath">XML File Path</param>
        /// <param name="nodeName">Node Path</param>
        /// <returns>DataSet with the contenets</returns>
        private DataSet GetInnerXML(string filePath, string nodeName)
        {
            DataSet dsValues = new DataSet();

            // The XML connection is opened, queried and closed in turn. If the select throws,
            // CloseConnection is skipped.
            accessXMLData.OpenConnection(filePath);
            // The node name is used as an XPath after "//", so "DR//DRCon" matches DRCon elements
            // at any depth below a DR element.
            dsValues = accessXMLData.ExecuteSelect("//" + nodeName);
            accessXMLData.CloseConnection();

            return dsValues;

        }

        /// <summary>
        /// Checks that a file path resolves to a location inside the given folder
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath)
        {
            // An empty folder means the current directory, matching how Path.Combine treats it.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : folder);
            // The trailing separator makes a sibling folder fail the prefix test, so "C:\out" does
            // not accept "C:\outside\a.txt".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            // Ordinal, case-insensitive comparison of the two resolved full paths.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Doubles the single quotes of a value that is placed inside a quoted filter literal
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
