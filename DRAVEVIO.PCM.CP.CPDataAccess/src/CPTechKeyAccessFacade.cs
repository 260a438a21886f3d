using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Data.OleDb;
using System.Data;
using System.Xml;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;

using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Enums;

using DRAVEVIO.PCM.CP.CommonResources;

using DRAVEVIO.PCM.CP.DataAccess;

using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Communication;
using System.Threading;
using System.Globalization;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// Talks to the relay through two channels: communicationObject carries parameter reads and
    /// writes, and communicationViaFTP or a per-call FTPClient moves the IEC 61850 archive. The
    /// parameter object ids come from the IED description file's ConnPack node.
    /// </summary>
    public class CPTechKeyAccessFacade : ICPTechKeyAccessFacade
    {
        #region PRIVATE MEMBERS

        private CultureInfo setCulture;
        private IDataAccess accessXMLData = null;
        private ICPCommunication communicationObject = null;
        private ICPCommunication communicationViaFTP = null;
        
        /// <summary>
        /// Created per call in UpdateIEC61850FileInIEDUsingNewFTP and set back to null in its
        /// finally block, so it is only non-null while that method runs.
        /// </summary>
        FTPClient newFTP = null;
        private NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// Filled once from the navigator object and then reused by later calls on the same
        /// instance, even if a later call passes a different navigator object.
        /// </summary>
        string cultureName = string.Empty;
        private CPDataAccessHelper cpDAHelper = null;
        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Both communication objects are created here. Connection can replace communicationObject
        /// later, so the protocol checks in the methods go by the runtime type, not by this choice.
        /// </summary>
        public CPTechKeyAccessFacade()
        {
            accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XMLDataAccess);
            communicationObject = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.PCMCPTransParent);
            communicationViaFTP = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.FTPCommunication);
            cpDAHelper = new CPDataAccessHelper();
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Begins the IED session.       
        /// </summary>
        /// <param name="dsnVersion">The version of the PCM or Configured DSN </param>
        /// <param name="ipAddress">The IP address of the IED</param>
        /// <param name="uid">The uid of the  IED</param>
        /// <param name="pwd">The password of the IED</param>
        /// <param name="isIEDCommandSupported">Flag to indicate if the IED command is supported</param>
        /// <returns><c>bool</c>Returns the success status of the IED session.</returns>
        public bool BeginSession(string dsnVersion, string ipAddress, string uid, string pwd, bool isIEDCommandSupported)
        {

            bool isSessionInitialized = false;
            string connectionString = string.Empty;
            try
            {
                // The database name is fixed to "vardata"; the other connection parts come from
                // the caller.
                connectionString = cpDAHelper.BuildDSNConnectString(dsnVersion, ipAddress, "vardata", uid, pwd, isIEDCommandSupported);
                isSessionInitialized = communicationObject.BeginSession(connectionString);
            }
            catch (Exception)
            {
                throw;
            }
            return isSessionInitialized;
        }

        /// <summary>
        /// Triggers the begin transaction of the communication object.
        /// </summary>
        /// <returns><c>bool</c>Returns the success status of the BeginTransaction.</returns>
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
        /// Triggers the CommitTransaction of the communication object.
        /// </summary>
        /// <returns><c>bool</c>Returns the success status of the CommitTransaction.</returns>
        public bool CommitTransaction()
        {
            bool isCommitSuccess = false;
            try
            {
                isCommitSuccess = communicationObject.CommitTransaction();
            }
            catch (Exception)
            {
                throw;
            }
            return isCommitSuccess;
        }

        /// <summary>
        /// Triggers the Cancel Transaction of the communication object.
        /// </summary>
        /// <returns><c>bool</c>Returns the success status of the CancelTransaction.</returns>
        public bool RollBackTransaction()
        {
            bool isRollBackSuccess = false;
            try
            {
                isRollBackSuccess = communicationObject.CancelTransaction();
            }
            catch (Exception)
            {
                throw;
            }
            return isRollBackSuccess;
        }

        /// <summary>
        /// Ends the IED session.
        /// </summary>
        public void EndSession()
        {
            if (communicationObject != null)
            {
                communicationObject.EndSession();
            }
        }

        /// <summary>
        /// Gets the tech key value from IED.
        /// </summary>
        /// <param name="iedDescFilePath">The IED desc file path.</param>
        /// <returns><c>string</c>Returns the technical key value which is read from the IED</returns>
        public string GetTechKeyValueFromIED(string iedDescFilePath)
        {
            DataSet filteredDataSet = null;
            // Stays empty only when the lookup finds no row; a missing row throws instead of
            // returning empty.
            string oldTechKey = string.Empty; // to be sent back to the caller
            string objIDForTechKey = string.Empty;

            filteredDataSet = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            // Index [0] throws IndexOutOfRangeException if the description file has no
            // IED.TechnicalKey element.
            objIDForTechKey = filteredDataSet.Tables["Element"].Select("Name='IED.TechnicalKey'")[0]["Value"].ToString();

            // Comparing the runtime class name with the enum name picks the raw SQL path for the
            // parallel-transaction object. Any other communication object goes through the
            // SelectRows table API.
            if (communicationObject.GetType().Name.Equals(ProtocolEnum.PCMCPParallelTrans.ToString()))
            {
                DataSet lockPMDataSet = null;
                // EscapeQuotes doubles single quotes so the value stays inside the SQL literal;
                // for example, O'Key becomes O''Key.
                lockPMDataSet = communicationObject.ExecuteSelect("SELECT ParamValue FROM ObjParams WHERE ObjAttrOid='" + EscapeQuotes(objIDForTechKey) + "'");
                oldTechKey = lockPMDataSet.Tables[0].Rows[0]["ParamValue"].ToString();
            }
            else
            {
                // This branch passes the object id into the filter without doubling quotes.
                oldTechKey = communicationObject.SelectRows("ObjParams", "ObjAttrOid='" + objIDForTechKey + "'")[0]["ParamValue"].ToString();
            }
            return oldTechKey;
        }

        /// <summary>
        /// Updates the tech key value in IED.
        /// </summary>
        /// <param name="iedDescFilePath">The IED desc file path.</param>
        /// <param name="techKey">The tech key.</param>
        /// <returns><c>bool</c> Returns the true if the technical key is updated in the IED</returns>
        public bool UpdateTechKeyValueInIED(string iedDescFilePath, string techKey)
        {
            bool isUpdated = false;
            int rowsAffected = 0;

            DataSet filteredDataSet = null;
            string objIDForTechKey = string.Empty;

            filteredDataSet = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            objIDForTechKey = filteredDataSet.Tables["Element"].Select("Name='IED.TechnicalKey'")[0]["Value"].ToString();

            if (communicationObject.GetType().Name.Equals(ProtocolEnum.PCMCPParallelTrans.ToString()))
            {
                rowsAffected = communicationObject.UpdateQuery("UPDATE ObjParams SET ParamValue = '" + EscapeQuotes(techKey) + "' WHERE ObjAttrOid='" + EscapeQuotes(objIDForTechKey) + "'");
            }
            else
            {
                rowsAffected = communicationObject.UpdateRows("ObjParams", "ObjAttrOid='" + objIDForTechKey + "'", new string[] { "ParamValue" }, new object[] { techKey });
            }
            // An update that matches no row counts as failure. No exception is thrown, so the
            // caller must check the false result.
            if (rowsAffected > 0)
            {
                isUpdated = true;
            }
            return isUpdated;

        }

        /// <summary>
        /// Initializes the FTP session.
        /// </summary>
        /// <param name="ftpServer">The FTP server.</param>
        /// <param name="ftpPort">The FTP port.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="passWord">The pass word.</param>
        /// <returns><c>bool</c> Returns the true/false depends upon the ftp session</returns>
        public bool InitialiseFTPSession(string ftpServer, int ftpPort, string userID, string passWord)
        {
            bool isSessionSuccess = false;
            CPFTPObject ftpObj = new CPFTPObject();
            ftpObj.Port = ftpPort;
            ftpObj.Server = ftpServer;
            // Login is called only after BeginSession succeeds. True is returned without checking
            // a login result, so a failed login shows up only on later FTP calls.
            if (communicationViaFTP.BeginSession(ftpObj))
            {
                communicationViaFTP.LogIn(userID, passWord);
                isSessionSuccess = true;
            }
            return isSessionSuccess;
        }

        /// <summary>
        /// Ends the FTP session.
        /// </summary>
        public void EndFTPSession()
        {
            if (communicationViaFTP != null)
            {
                communicationViaFTP.EndSession();
            }
        }

        /// <summary>
        /// Updates the IEC61850 file in IED.
        /// </summary>
        /// <param name="iedDescFilePath">The IED desc file path.</param>
        /// <param name="tempDirectoryPath">The temp directory path.</param>
        /// <param name="newTechKey">The new tech key.</param>
        /// <returns>True if the checksum parameter was updated in the IED.</returns>
        public bool UpdateIEC61850FileInIED(string iedDescFilePath, string tempDirectoryPath, string newTechKey)
        {
            // Stays false both when the archive is missing on the server and when the checksum row
            // is not updated. The caller cannot tell these two cases apart.
            bool isDownloaded = false;
            string ftpServerSourceDirectory = "iec61850";
            string ftpServerTargetDirectory = "tools";
            string checkSumOfNewConfig = string.Empty;
            string iec61850FileExt = ".ccf";
            string iec61850FileName = "iec61850.zip";
            // Example: a temp path of C:\tmp gives C:\tmp\iec61850.zip. A trailing separator on
            // tempDirectoryPath gives a doubled separator.
            string iec61850FilePath = string.Format("{0}{1}{2}", tempDirectoryPath, Path.DirectorySeparatorChar, iec61850FileName);

            try
            {
                // The file name match is case-insensitive. If the archive is absent, nothing is
                // downloaded and false is returned.
                if (IsFileInServerExists(ftpServerSourceDirectory, iec61850FileName))
                {
                    // iec61850.zip is copied in temp folder
                    communicationViaFTP.GetFile(iec61850FileName, ftpServerSourceDirectory, tempDirectoryPath, 0);

                    // iec61850.zip has to be extracted to get the list of all the files present in it.
                    // update the tech key in CCF and scd or icd file
                    // zip up the files and put it in the FTP server

                    List<string> iec61850ReadFullFilePathList = new List<string>();
                    List<string> iec61850FullFilePathList = new List<string>();
                    iec61850FullFilePathList = ExtractZipFile(iec61850FilePath);

                  

                    foreach (string eachFile in iec61850FullFilePathList)
                    {

                        // Each extracted file is rewritten and renamed to the new key. The list
                        // keeps the renamed paths, so the checksum and zip steps below see the new
                        // names.
                        iec61850ReadFullFilePathList.Add(ChangeTechKeyInSCLFile(eachFile, newTechKey));
                    }
                    // compute check sum for ccf
                    foreach (string ccfFile in iec61850ReadFullFilePathList)
                    {
                        // Extension matching is case-sensitive, so ".CCF" is skipped. With several
                        // .ccf files the last one wins; with none, an empty checksum is written.
                        if (Path.GetExtension(ccfFile).Equals(iec61850FileExt))
                        {
                            checkSumOfNewConfig = ComputeMD5CheckSum(ccfFile);
                        }
                    }
                    // zip up all the files together 
                    ZipMultipleFiles(iec61850FilePath, iec61850ReadFullFilePathList);

                    // The upload goes to "tools", not back to the "iec61850" folder the archive
                    // came from.
                    communicationViaFTP.PutFile(iec61850FileName, tempDirectoryPath, ftpServerTargetDirectory);
                   
                    #region Update Checksum parameter in IED
                    
                    //Fetch checkSumParam from IED Description File
                    string checkSumParamInIEDFile = string.Empty;
                    int rowsAffected = 0;
                    DataSet filteredDataSet = null;

                    filteredDataSet = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

                    // The checksum is stored in the relay parameter whose object id the
                    // description file lists under IEC61850.CheckSumParam.
                    checkSumParamInIEDFile = filteredDataSet.Tables["Element"].Select("Name='IEC61850.CheckSumParam'")[0]["Value"].ToString();

                    if (communicationObject.GetType().Name.Equals(ProtocolEnum.PCMCPParallelTrans.ToString()))
                    {
                        rowsAffected = communicationObject.UpdateQuery("UPDATE ObjParams SET ParamValue = '" + EscapeQuotes(checkSumOfNewConfig) + "' WHERE ObjAttrOid='" + EscapeQuotes(checkSumParamInIEDFile) + "'");
                    }
                    else
                    {
                        rowsAffected = communicationObject.UpdateRows("ObjParams", "ObjAttrOid='" + checkSumParamInIEDFile + "'", new string[] { "ParamValue" }, new object[] { checkSumOfNewConfig });
                    }
                    if (rowsAffected > 0)
                    {
                        isDownloaded = true;
                    }

                    #endregion Update Checksum parameter in IED
                }
            }
            catch (Exception)
            {
                throw;
            }

            return isDownloaded; 
        }

        /// <summary>
        /// Updates the IEC61850 file in IED using FTP Data.
        /// </summary>
        /// <param name="iedDescFilePath">The IED desc file path.</param>
        /// <param name="tempDirectoryPath">The temp directory path.</param>
        /// <param name="newTechKey">The new tech key.</param>
        /// <returns>True if the checksum parameter was updated in the IED.</returns>
        public bool UpdateIEC61850FileInIEDUsingNewFTP(string iedDescFilePath, string tempDirectoryPath, string newTechKey, object nso, string ftpServer, int ftpPort, string userID, string passWord, object mode)
        {
            bool isDownloaded = false;
            string ftpServerSourceDirectory = "iec61850";
            string ftpServerTargetDirectory = "tools";
            string checkSumOfNewConfig = string.Empty;
            string iec61850FileExt = ".ccf";
            string iec61850FileName = "iec61850.zip";
            string iec61850FilePath = string.Format("{0}{1}{2}", tempDirectoryPath, Path.DirectorySeparatorChar, iec61850FileName);
            bool isIEC61850FileInServerExists = false;
            DataSet filteredDataSet = null;
            try
            {
                IPCMNavigatorStructureObject pcmNso = (IPCMNavigatorStructureObject)nso;
                
                 //Setting culture to invariant temporarily
                if (Thread.CurrentThread.CurrentCulture.Name != String.Empty)
                {
                    ResetCulture();
                }

                if (string.IsNullOrEmpty(cultureName))
                {
                    cultureName = langSupport.GetCurrentCulture(pcmNso);
                }

                // Both casts throw InvalidCastException if the caller passes objects of other
                // types.
                DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode securityMode = (DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode)mode;

                newFTP = new FTPClient(pcmNso);
              
                // A port of 0 means "not given". The port is then read from the FTP node of the
                // description file, and stays 0 if that file or node is missing.
                if(ftpPort == 0)
                {
                    if (!string.IsNullOrEmpty(iedDescFilePath))
                    {
                        filteredDataSet = ReadXMLFileNode(iedDescFilePath, "//FTP");
                        if (filteredDataSet != null && filteredDataSet.Tables["FTPInfo"] != null)
                        {
                            // Only the first FTPInfo row is used.
                            ftpPort = Convert.ToInt32(filteredDataSet.Tables["FTPInfo"].Rows[0]["Port"]);
                            Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.Debug, pcmNso.Caption);
                        }
                    }
                }

                // If the session fails to start, the existence flag stays false and the method
                // returns false without an error.
                if (newFTP.InitialiseFTPSession(ftpServer, ftpPort, userID, passWord, securityMode))
                {
                    ArrayList lstFiles = newFTP.GetDirectoryFiles(ftpServerSourceDirectory);
                    string[] arr = (string[])lstFiles.ToArray(typeof(string));
                    foreach (string str in arr)
                    {
                        if (str.ToLower().Equals(iec61850FileName.ToLower()))
                        {
                            isIEC61850FileInServerExists = true;
                            break;
                        }
                    }
                }
                if (isIEC61850FileInServerExists)
                {
                    // iec61850.zip is copied in temp folder

                    newFTP.GetFile(iec61850FileName, ftpServerSourceDirectory, tempDirectoryPath);   
                    // iec61850.zip has to be extracted to get the list of all the files present in it.
                    // update the tech key in CCF and scd or icd file
                    // zip up the files and put it in the FTP server

                    List<string> iec61850ReadFullFilePathList = new List<string>();
                    List<string> iec61850FullFilePathList = null;
                    try
                    {
                        iec61850FullFilePathList = ExtractZipFile(iec61850FilePath);
                    }
                    catch (Exception)
                    {
                        // Any extraction failure, including a missing download, is replaced by a
                        // localized message with message id 670265. The original exception is
                        // dropped.
                        throw new Exception(langSupport.GetMessages("670265", cultureName) + " IEC61850.zip");
                    }

                    foreach (string eachFile in iec61850FullFilePathList)
                    {
                        iec61850ReadFullFilePathList.Add(ChangeTechKeyInSCLFile(eachFile, newTechKey));
                    }
                    // compute check sum for ccf
                    foreach (string ccfFile in iec61850ReadFullFilePathList)
                    {
                        if (Path.GetExtension(ccfFile).Equals(iec61850FileExt))
                        {
                            checkSumOfNewConfig = ComputeMD5CheckSum(ccfFile);
                        }
                    }
                    // zip up all the files together 
                    ZipMultipleFiles(iec61850FilePath, iec61850ReadFullFilePathList);

                    newFTP.PutFile(iec61850FileName, tempDirectoryPath, ftpServerTargetDirectory);
                   
                    #region Update Checksum parameter in IED
                    
                    //Fetch checkSumParam from IED Description File
                    string checkSumParamInIEDFile = string.Empty;
                    int rowsAffected = 0;
                    filteredDataSet = null;

                    filteredDataSet = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

                    checkSumParamInIEDFile = filteredDataSet.Tables["Element"].Select("Name='IEC61850.CheckSumParam'")[0]["Value"].ToString();

                    if (communicationObject.GetType().Name.Equals(ProtocolEnum.PCMCPParallelTrans.ToString()))
                    {
                        rowsAffected = communicationObject.UpdateQuery("UPDATE ObjParams SET ParamValue = '" + EscapeQuotes(checkSumOfNewConfig) + "' WHERE ObjAttrOid='" + EscapeQuotes(checkSumParamInIEDFile) + "'");
                    }
                    else
                    {
                        rowsAffected = communicationObject.UpdateRows("ObjParams", "ObjAttrOid='" + checkSumParamInIEDFile + "'", new string[] { "ParamValue" }, new object[] { checkSumOfNewConfig });
                    }
                    if (rowsAffected > 0)
                    {
                        isDownloaded = true;
                    }

                    #endregion Update Checksum parameter in IED
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Disconnect runs on success and on exception alike, so each call opens and closes
                // its own FTP connection.
                if (newFTP != null)
                {
                    newFTP.Disconnect();
                    newFTP = null;
                }

                //Revert back to the original culture value after the operation.
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return isDownloaded;
        }
       
        /// <summary>
        /// Checks whether the IED name and version read from the IED match the ones in PCM.
        /// </summary>
        /// <param name="nativeLangSupport">The language support used for the messages.</param>
        /// <param name="cultureInfo">The culture of the messages.</param>
        /// <param name="iedDescFilePath">The IED desc file path.</param>
        /// <param name="iedNameVerRevInPCM">The IED name and the IED version in PCM.</param>
        /// <returns>True if both the IED name and version match.</returns>
        public bool CheckIEDNameVerRev(INativeLangSupport nativeLangSupport, string cultureInfo, string iedDescFilePath, params string[] iedNameVerRevInPCM)
        {
            bool isIEDVersionAndIEDNameMatched = false;
            DataSet filteredDataSet = null;
            string iedVersion, iedName;
            iedName = iedVersion = string.Empty;

            filteredDataSet = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            string iedNameFilter = filteredDataSet.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
            string iedVersionFilter = filteredDataSet.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();

            if (communicationObject.GetType().Name.Equals(ProtocolEnum.PCMCPParallelTrans.ToString()))
            {
                // The IN query does not fix the row order, so each row is matched to the name or
                // the version by its object id.
                DataSet lockPMDataSet = communicationObject.ExecuteSelect("SELECT ObjAttrOid, ParamValue FROM ObjParams WHERE ObjAttrOid IN ( '" + EscapeQuotes(iedNameFilter) + "', '" + EscapeQuotes(iedVersionFilter) + "')");
                foreach (DataRow row in lockPMDataSet.Tables[0].Rows)
                {
                    string rowOid = row["ObjAttrOid"].ToString();
                    if (rowOid.Equals(iedNameFilter, StringComparison.OrdinalIgnoreCase))
                    {
                        iedName = row["ParamValue"].ToString();
                    }
                    if (rowOid.Equals(iedVersionFilter, StringComparison.OrdinalIgnoreCase))
                    {
                        iedVersion = row["ParamValue"].ToString();
                    }
                }
            }
            else
            {
                iedName = communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + iedNameFilter + "'")[0]["ParamValue"].ToString();
                iedVersion = communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + iedVersionFilter + "'")[0]["ParamValue"].ToString();
            }

            // The caller must pass at least the name and then the version. Any further values are
            // ignored.
            string iedNameInPCM = iedNameVerRevInPCM[0];
            string iedVersionInPCM = iedNameVerRevInPCM[1];

            // The comparison ignores case. A mismatch throws IEDVersionMismatchException instead
            // of returning false, so this method only ever returns true.
            if (iedNameInPCM.ToLowerInvariant().Equals(iedName.ToLowerInvariant()))
            {
                if (iedVersionInPCM.ToLowerInvariant().Equals(iedVersion.ToLowerInvariant()))
                {
                    isIEDVersionAndIEDNameMatched = true;
                }
                else
                {
                    throw new IEDVersionMismatchException(nativeLangSupport.GetMessages("900701", cultureInfo) + iedVersionInPCM + nativeLangSupport.GetMessages("900700", cultureInfo) + iedVersion, SeverityLevel.Critical);
                }
            }
            else
            {
                throw new IEDVersionMismatchException(nativeLangSupport.GetMessages("900702", cultureInfo) + iedNameInPCM + nativeLangSupport.GetMessages("900700", cultureInfo) + iedName, SeverityLevel.Critical);
            }
            return isIEDVersionAndIEDNameMatched;
        }
       
        /// <summary>
        /// Returns the default key text stored in the description file itself; the IED is not
        /// contacted.
        /// </summary>
        public string ReadDefaultTechKeyValueFromIED(string iedDescFilePath)
        {
            try
            {
                DataSet filteredDataSet = null;
                string defTechKey = string.Empty;
                string objIDForTechKey = string.Empty;

                filteredDataSet = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

                defTechKey = filteredDataSet.Tables["Element"].Select("Name='IED.DefaultTechnicalKey'")[0]["Value"].ToString();

                return defTechKey;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion


        #region Public Properties

        public ICPCommunication Connection
        {
            get
            {
                return communicationObject;
            }
            set
            {
                // Replacing the connection changes which branch the protocol checks take in every
                // later call.
                communicationObject = value;
            }
        }


        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Stores the current culture and switches the current thread to the invariant culture.
        /// </summary>
        private void ResetCulture()
        {
            // A new CultureInfo is built from the name, so user overrides of the current culture
            // are not kept when it is restored.
            setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// Doubles the single quotes of a value that is put into an SQL string literal.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeQuotes(string value)
        {
            // Null passes through as null; the caller's string concatenation then inserts it as an
            // empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Read a particular node from the given XML file
        /// </summary>
        /// <param name="filename">The non-raw file name along with the absolute path. Must not be null.</param>
        /// <param name="xPathQuery">The XPath query for the particular node. Must not be null</param>
        /// <returns>The DataSet with the filtered values.</returns>
        private DataSet ReadXMLFileNode(string filename, string xPathQuery)
        {
            DataSet filteredDataSet = new DataSet();
            // The connection is closed only on success. An exception in ExecuteSelect leaves it
            // open.
            accessXMLData.OpenConnection(filename);
            filteredDataSet = accessXMLData.ExecuteSelect(xPathQuery);
            accessXMLData.CloseConnection();
            return filteredDataSet;
        }

        /// <summary>
        /// Changes the name of the scd or icd file as technical key.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="newTechKey">The new tech key.</param>
        /// <returns>The full path of the written file with technical key as name.</returns>
        private string ChangeTechKeyInSCLFileAsXML(string sourceFilePath, string newTechKey)
        {
            string targetFilePath = string.Empty;
            XmlDocument sclDoc = new XmlDocument();
            sclDoc.Load(sourceFilePath);

            FileInfo sourceFileInfo = new FileInfo(sourceFilePath);
            targetFilePath = string.Format("{0}{1}{2}{3}", sourceFileInfo.DirectoryName, Path.DirectorySeparatorChar, newTechKey, sourceFileInfo.Extension);

            // Only direct children of the root are visited. The code assumes Communication's first
            // child's first child is the ConnectedAP node.
            if (sclDoc.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode node in sclDoc.DocumentElement.ChildNodes)
                {
                    if (node.Name.Equals("Communication"))
                    {
                        XmlNode cAP = node.ChildNodes[0].ChildNodes[0];
                        foreach (XmlAttribute attr in cAP.Attributes)
                        {
                            if (attr.Name.Equals("iedName"))
                            {
                                attr.Value = newTechKey;
                                break;
                            }
                        }
                    }
                    if (node.Name.Equals("IED"))
                    {
                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            if (attr.Name.Equals("name"))
                            {
                                attr.Value = newTechKey;
                                break;
                            }
                        }
                    }
                }
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            
            if (File.Exists(targetFilePath))
            {
                File.SetAttributes(targetFilePath, FileAttributes.Normal);
                File.Delete(targetFilePath);
            }
            XmlWriter writer = XmlWriter.Create(targetFilePath, settings);

            sclDoc.WriteContentTo(writer);
            writer.Flush();
            writer.Close();

            // The source file is deleted after writing, so when the target path equals the source
            // path the new file is lost.
            File.SetAttributes(sourceFilePath, FileAttributes.Normal);
            File.Delete(sourceFilePath);

            return targetFilePath;
        }
        
        /// <summary>
        /// Changes the scl file.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="newTechKey">The new tech key.</param>
        /// <returns>The full path of the modified icd or scd file with technical key as name.</returns>
        private string ChangeTechKeyInSCLFile(string sourceFilePath, string newTechKey)
        {
            string oldTechKey = string.Empty;
            string targetFilePath = string.Empty;
            FileInfo sourceFileInfo = new FileInfo(sourceFilePath);
            targetFilePath = string.Format("{0}{1}{2}{3}", sourceFileInfo.DirectoryName, Path.DirectorySeparatorChar, newTechKey, sourceFileInfo.Extension);

            // When the file is already named after the new key, nothing is rewritten and the path
            // is returned unchanged.
            if (!targetFilePath.Equals(sourceFilePath))
            {
                // The old key is taken from the file name without its extension. Example: ABC.scd
                // gives ABC, which must match the iedName and name attributes for the replacement
                // to take effect.
                oldTechKey = sourceFileInfo.Name.Remove(sourceFileInfo.Name.IndexOf(sourceFileInfo.Extension), sourceFileInfo.Extension.Length);
                // This is a plain text match. It hits only the exact spelling with double quotes,
                // with the attribute directly after the element name and a single space before it.
                string oldStrConAP = "<ConnectedAP iedName=\"" + oldTechKey + "\"";
                string oldStrIED = "<IED name=\"" + oldTechKey + "\"";

                string newStrConAP = "<ConnectedAP iedName=\"" + newTechKey + "\"";
                string newStrIED = "<IED name=\"" + newTechKey + "\"";

                TextReader textReader = new StreamReader(sourceFilePath);
                string fileContent = textReader.ReadToEnd();
                textReader.Close();

                if (fileContent.Contains(oldStrConAP))
                {
                    fileContent = fileContent.Replace(oldStrConAP, newStrConAP);
                }
                if (fileContent.Contains(oldStrIED))
                {
                    fileContent = fileContent.Replace(oldStrIED, newStrIED);
                }

                // The original attributes are captured before being set to Normal, then restored
                // on the renamed file.
                FileAttributes iedFileAttributes = sourceFileInfo.Attributes;

                File.SetAttributes(sourceFilePath, FileAttributes.Normal);
                // The file is rewritten with File.CreateText, which writes UTF-8 whatever encoding
                // the original used.
                TextWriter textWriter = File.CreateText(sourceFilePath);

                textWriter.Write(fileContent);
                textWriter.Flush();
                textWriter.Close();

                // File.Move throws if the target already exists, for example when two archive
                // files differ only in extension case or name the same key.
                File.Move(sourceFilePath, targetFilePath);
                File.SetAttributes(targetFilePath, iedFileAttributes);
               
            }

            return targetFilePath;
        }

        /// <summary>
        /// Zips the multiple files.
        /// </summary>
        /// <param name="targetZipFilePath">The target zip file path.</param>
        /// <param name="sourceFilePathList">The source file path list.</param>
        private void ZipMultipleFiles(string targetZipFilePath, List<string> sourceFilePathList)
        {
            // creating a zip output stream
            if (File.Exists(targetZipFilePath))
            {
                File.SetAttributes(targetZipFilePath, FileAttributes.Normal);
                File.Delete(targetZipFilePath);
            }
            using (ZipOutputStream ctrlOutStream = new ZipOutputStream(File.Create(targetZipFilePath)))
            {
                ctrlOutStream.SetLevel(5); // 0 - store only to 9 - means best compression

                foreach (string sourceFilePath in sourceFilePathList)
                {
                    // Entries are stored by file name only, so files from different folders with
                    // the same name collide in the archive.
                    ZipEntry ctrlZipEntry = new ZipEntry(Path.GetFileName(sourceFilePath));

                    ctrlOutStream.PutNextEntry(ctrlZipEntry);

                    using (FileStream ctrlFileStream = File.OpenRead(sourceFilePath))
                    {
                        int sourceBytes = 4096;
                        byte[] ctrlByteBuffer = new byte[sourceBytes];

                        while (true)
                        {
                            sourceBytes = ctrlFileStream.Read(ctrlByteBuffer, 0, ctrlByteBuffer.Length);
                            if (sourceBytes > 0)
                            {
                                ctrlOutStream.Write(ctrlByteBuffer, 0, sourceBytes);
                            }
                            else
                            {
                                break;
                            }
                        }
                        ctrlOutStream.Flush();
                    }
                }
            }

            // Sources are deleted only after the zip stream is closed, so the archive is complete
            // first.
            foreach (string sourceFilePath in sourceFilePathList)
            {
                File.SetAttributes(sourceFilePath, FileAttributes.Normal);
                File.Delete(sourceFilePath);
            }

        }

        /// <summary>
        /// Extracts the zip file.
        /// </summary>
        /// <param name="sourceZipFilePath">The source zip file path.</param>
        /// <returns>The full paths of the extracted files.</returns>
        private List<string> ExtractZipFile(string sourceZipFilePath)
        {
            List<string> fileList = new List<string>();

            if (File.Exists(sourceZipFilePath))
            {
                // The extraction root ends with a separator so that a sibling folder such as
                // "tmp2" does not pass the prefix check for "tmp".
                string extractRoot = Path.GetDirectoryName(Path.GetFullPath(sourceZipFilePath));
                if (!extractRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    extractRoot += Path.DirectorySeparatorChar;
                }

                using (ZipInputStream ctrlInStream = new ZipInputStream(File.OpenRead(sourceZipFilePath)))
                {  
                    ZipEntry ctrlZipEntry = null;

                    while ((ctrlZipEntry = ctrlInStream.GetNextEntry()) != null)
                    {
                        string targetExtractedFilePath = string.Format("{0}{1}{2}", Path.GetDirectoryName(sourceZipFilePath), Path.DirectorySeparatorChar, ctrlZipEntry.Name);
                        // Entry names that resolve outside the zip's folder, such as "..\x", are
                        // rejected before anything is written.
                        if (!Path.GetFullPath(targetExtractedFilePath).StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Zip entry " + ctrlZipEntry.Name + " is outside the extraction folder.");
                        }
                        if (ctrlZipEntry.IsDirectory)
                        {
                            Directory.CreateDirectory(targetExtractedFilePath);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(targetExtractedFilePath));
                        // Existing files are overwritten, even read-only ones.
                        if (File.Exists(targetExtractedFilePath))
                        {
                            File.SetAttributes(targetExtractedFilePath, FileAttributes.Normal);
                            File.Delete(targetExtractedFilePath);
                        }
                        // extracting the zip entry
                        using (FileStream ctrlTargetFileStream = File.Create(targetExtractedFilePath))
                        {

                            int sourceBytes = 4096;
                            byte[] ctrlByteBuffer = new byte[sourceBytes];

                            while (true)
                            {
                                sourceBytes = ctrlInStream.Read(ctrlByteBuffer, 0, ctrlByteBuffer.Length);
                                if (sourceBytes > 0)
                                {
                                    ctrlTargetFileStream.Write(ctrlByteBuffer, 0, sourceBytes);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            ctrlTargetFileStream.Flush();
                        }

                        fileList.Add(targetExtractedFilePath);
                    }
                }

                // The downloaded zip is deleted after extraction; ZipMultipleFiles recreates it at
                // the same path.
                File.SetAttributes(sourceZipFilePath, FileAttributes.Normal);
                File.Delete(sourceZipFilePath);
            }
            else
            {
                throw new FileNotFoundException(sourceZipFilePath + " doesn't exists.");
            }
            return fileList;
        }

        /// <summary>
        /// Computes the MD5 check sum.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The lower case hexadecimal MD5 hash of the file.</returns>
        private string ComputeMD5CheckSum(string filePath)
        {
            using (var md5 = new MD5CryptoServiceProvider())
            {
                var fileStream = File.OpenRead(filePath);
                var hash = md5.ComputeHash(fileStream);
                fileStream.Close();
                // Example: bytes 0A-FF give "0aff", 32 hex characters for an MD5 hash.
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
           
        }

        /// <summary>
        /// Checks whether IEC61850.ZIP is present in the iec61850 folder in IED
        /// </summary>
        /// <param name="ftpServerSourceDirectory">The FTP server directory to search in.</param>
        /// <param name="fileName">Expected file to search for.</param>
        /// <returns>True if the file is present.</returns>
        private bool IsFileInServerExists(string ftpServerSourceDirectory, string fileName)
        {
            bool isIEC61850FileInServerExists = false;

            ArrayList fileList = null;
            // Uses the communicationViaFTP session; InitialiseFTPSession must have started it
            // first.
            fileList = communicationViaFTP.GetDirFileList(ftpServerSourceDirectory);

            string[] arr = (string[])fileList.ToArray(typeof(string));
            foreach (string str in arr)
            {
                if (str.ToLower().Equals(fileName.ToLower()))
                {
                    isIEC61850FileInServerExists = true;
                    break;
                }
            }

            return isIEC61850FileInServerExists;
        }

        #region Export/Import of IEDs: AutoSSD Changes

        /// <summary>
        /// Method to convert a string to UTF7 encoding.
        /// </summary>
        /// <param name="stringTobeConverted">string to be converted</param>
        /// <returns>Converted string</returns>
        private string ConvertToUTF7(string stringTobeConverted)
        {
            string convertedString = string.Empty;
            try
            {
                byte[] byteArrayForFileNames = Encoding.UTF7.GetBytes(stringTobeConverted);
                // Each UTF-7 byte is mapped back to the character with the same code, giving a
                // string of ASCII characters.
                for (int j = 0; j < byteArrayForFileNames.Length; j++)
                {
                    char utfChar = Convert.ToChar(byteArrayForFileNames[j]);
                    convertedString += utfChar.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception during converting to UTF-7" + ex.Message + ex.StackTrace, SeverityLevel.Critical);
                throw;
            }
            return convertedString;
        }

        #endregion //Export/Import of IEDs: AutoSSD Changes

        #endregion
    }
}
