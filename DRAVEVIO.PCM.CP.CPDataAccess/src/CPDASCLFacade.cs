/*
 * Reads and writes a relay's IEC 61850 parameters through an SQL-generating channel opened on the
 * relay's "vardata" database. It reads SCL and description XML files through an XML data access
 * object, and moves zipped IEC 61850 files over a separate FTP channel. BeginSession must open the
 * SQL channel before any parameter method is called; the transaction methods and EndSession act on
 * that same channel, and Connection lets callers replace it. Each FTP listing or transfer method
 * opens its own session through IsFTPSessionInitialised and ends it in a finally block. Files
 * fetched from the relay are unzipped into the project folder, and the fetched zip is then
 * deleted.
 */
namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Xml;
    using Communication;
    using Communication.DomainObjects;
    using CommonResources;
    using Core.Classes;
    using Core.Enums;
    using Core.Interfaces;
    using Core.SubSystemFacades.Interfaces;
    using DataAccess;
    using ICSharpCode.SharpZipLib.Zip;

    /// <summary>
    /// PURPOSE: Provides the IEC 61850 configuration facade: the relay's IEC 61850 parameters in
    /// ObjParams (vardata), the IEC 61850 files moved over FTP and zipped, and the IED description file.
    /// FILE NAME: CPDASCLFacade.cs
    /// </summary>
    public class CPDASCLFacade : ICPSCLFacade
    {
        #region Declaration

        /// <summary>
        /// XML reader for the SCL and description files; ExecuteSelect opens it on one file per
        /// query and closes it afterwards.
        /// </summary>
        private IDataAccess dataAccess;
        /// <summary>
        /// Channel used by every ObjParams query and update and by the transaction methods; these
        /// methods check it for null, the parameter methods do not.
        /// </summary>
        private ICPCommunication communicationAutoSqlGen;
        private ICPCommunication communicationViaFTP;
        /// <summary>
        /// Shared address object; IsFTPSessionInitialised overwrites its Server and Port on every
        /// call.
        /// </summary>
        private CPFTPObject cpFTPObject;
        private CPDataAccessHelper cpDAHelper;
        private NativeLangSupport langSupport = new NativeLangSupport();
        private string cultureName = string.Empty;

        /// <summary>
        /// Folder of the IEC 61850 files on the relay, and the one a relay takes new files from.
        /// </summary>
        private const string IEC61850Folder = "iec61850";
        /// <summary>
        /// Put calls always send files here, while listings and gets read IEC61850Folder.
        /// </summary>
        private const string ToolsFolder = "Tools";

        /// <summary>
        /// FTP port of the relays reached by address only.
        /// </summary>
        private const int FTPPort = 21;

        #endregion Declaration

        #region Constructor

        /// <summary>
        /// Both channels come from one factory: SQLAUTOGEN for parameters and FTP for files. No
        /// session is opened here.
        /// </summary>
        public CPDASCLFacade()
        {
            ICPCommunicationFactory communicationFactory = new CPCommunicationFactory();
            communicationAutoSqlGen = communicationFactory.GetPCMCPCommunication(ProtocolEnum.SQLAUTOGEN);
            communicationViaFTP = communicationFactory.GetPCMCPCommunication(ProtocolEnum.FTP);
            dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
            cpFTPObject = new CPFTPObject();
            cpDAHelper = new CPDataAccessHelper();
        }

        #endregion Constructor

        /// <summary>
        /// Replaces only the SQL channel; the FTP channel stays as built. Setting null makes
        /// BeginTransaction, CommitTransaction, CancelTransaction and EndSession return false.
        /// </summary>
        public ICPCommunication Connection
        {
            get { return communicationAutoSqlGen; }
            set { communicationAutoSqlGen = value; }
        }

        #region Session

        /// <summary>
        /// Always throws; callers must use the overload that takes the DSN version and address.
        /// </summary>
        public bool BeginSession(object obj, string uid, string pwd)
        {
            throw new Exception("obsolete method call ");
        }

        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            // The connect string names the "vardata" database on the relay at ip, so the parameter
            // methods see that database's ObjParams table.
            string connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
            return communicationAutoSqlGen.BeginSession(connectString);
        }

        public bool BeginTransaction()
        {
            // True only means a channel was present; the channel's own transaction result is not
            // passed on.
            if (communicationAutoSqlGen != null)
            {
                communicationAutoSqlGen.BeginTransaction();
                return true;
            }
            return false;
        }

        public bool CommitTransaction()
        {
            if (communicationAutoSqlGen != null)
            {
                communicationAutoSqlGen.CommitTransaction();
                return true;
            }
            return false;
        }

        public bool CancelTransaction()
        {
            // Unlike begin and commit, this passes on the channel's own result.
            return communicationAutoSqlGen != null && communicationAutoSqlGen.CancelTransaction();
        }

        public bool EndSession()
        {
            // Any exception from the channel is logged and turned into false, so callers never see
            // it thrown.
            try
            {
                if (communicationAutoSqlGen != null)
                {
                    communicationAutoSqlGen.EndSession();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Write("CPDASCLFacade-->EndSession: " + ex.Message, SeverityLevel.Error);
            }
            return false;
        }

        #endregion Session

        #region IED parameters

        /// <summary>
        /// The ObjParams rows of the IED's name, version and revision parameters that the
        /// description file names.
        /// </summary>
        public DataRow[] GetIEDVersion(string filepath)
        {
            // Each lookup reads the description file again, and each throws if that ConnPack name
            // is missing, so no query is sent unless all three names exist.
            string iedName = GetConnPackParamName(filepath, "IED.Name");
            string iedVersion = GetConnPackParamName(filepath, "IED.Version");
            string iedRevision = GetConnPackParamName(filepath, "IED.Revision");
            // The three OIDs go into one IN list. The rows come back in the channel's order, so
            // callers should match them by ObjAttrOid, not by position.
            return communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid in ('" + EscapeFilterValue(iedRevision) + "', '"
                + EscapeFilterValue(iedVersion) + "', '" + EscapeFilterValue(iedName) + "')");
        }

        /// <summary>
        /// The ObjParams row of the given parameter (none when the relay lacks it).
        /// </summary>
        public DataRow[] GetIEC61850Parameter(string parameterOid)
        {
            // The OID is quoted and escaped, so "a'b" is sent as 'a''b'.
            return communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(parameterOid) + "'");
        }

        /// <summary>
        /// Writes value to the relay's parameter parameterOid; true when the row was updated.
        /// </summary>
        public bool UpdateIEC61850Parameter(string parameterOid, string value)
        {
            // Only ParamValue is written; a zero update count, for example for an OID the relay
            // lacks, gives false.
            return communicationAutoSqlGen.UpdateRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(parameterOid) + "'",
                new string[] { "ParamValue" }, value) > 0;
        }

        #endregion IED parameters

        #region XML files

        /// <summary>
        /// The name of the first AccessPoint element of the given SCL file.
        /// </summary>
        public string GetAccessPoint(string fileName)
        {
            // Streams the file instead of loading it whole. Only the first AccessPoint element
            // that has attributes counts; if it lacks a name attribute, GetAttribute returns null.
            XmlTextReader reader = new XmlTextReader(fileName);
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "AccessPoint" && reader.HasAttributes)
                    {
                        return reader.GetAttribute("name");
                    }
                }
            }
            finally
            {
                // Runs on the early return as well, so the file is released in every case.
                reader.Close();
            }
            return string.Empty;
        }

        public DataSet ReadXMLFile(string Filename, string Nodename)
        {
            // Makes a descendant query, so "IED" becomes "//IED" and matches such nodes at any
            // depth.
            string query = "//" + Nodename;
            return ExecuteSelect(ref query, Filename);
        }

        /// <summary>
        /// The connection is closed in finally even when the select throws; only the returned
        /// DataSet outlives the call.
        /// </summary>
        public DataSet ExecuteSelect(ref string query, string fileName)
        {
            try
            {
                dataAccess.OpenConnection(fileName);
                return dataAccess.ExecuteSelect(query);
            }
            finally
            {
                dataAccess.CloseConnection();
            }
        }

        /// <summary>
        /// Value of the named ConnPack element of the given description file; throws when it has none.
        /// </summary>
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            // The query result must hold a table "Element" with Name and Value columns; indexing
            // [0] throws IndexOutOfRangeException when no row matches.
            string query = "//ConnPack";
            using (DataSet ds = ExecuteSelect(ref query, fileName))
            {
                return ds.Tables["Element"].Select("Name='" + EscapeFilterValue(paramValue) + "'")[0]["Value"].ToString();
            }
        }

        public bool IsSoftIED(string iedDescFile)
        {
            // The value must be integer text: "1" gives true, "0" false, any other nonzero number
            // true; non-numeric text throws FormatException.
            return Convert.ToBoolean(Convert.ToInt16(GetConnPackParamName(iedDescFile, "IsSoftIED")));
        }

        #endregion XML files

        #region FTP

        public bool IsFTPSessionInitialised(string ftpServer, int ftpPort, string userID, string passWord)
        {
            cpFTPObject.Server = ftpServer;
            cpFTPObject.Port = ftpPort;
            // LogIn returns nothing, so true reports only that the session began, not that the
            // login was accepted.
            if (communicationViaFTP.BeginSession(cpFTPObject))
            {
                communicationViaFTP.LogIn(userID, passWord);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the relay's IEC 61850 folder holds the given file.
        /// </summary>
        public bool IsZipFileExists(string iedAddress, string UploadProjPath, string fileName, string username, string password, bool isSoftIED)
        {
            try
            {
                // The finally block still ends the FTP session on this early return.
                if (!IsFTPSessionInitialised(iedAddress, FTPPort, username, password))
                {
                    return false;
                }
                // Entries are compared by their string form, ignoring case, so "CFG.ZIP" matches
                // "cfg.zip". For a soft IED the folder is "/flash/iec61850".
                foreach (object file in communicationViaFTP.GetDirFileList(RelayFolder(IEC61850Folder, isSoftIED)))
                {
                    if (file.ToString().Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                communicationViaFTP.EndSession();
            }
        }

        /// <summary>
        /// Puts the local file filePath\fileName into the relay's Tools folder.
        /// </summary>
        public bool DownloadIEC61850FileToIED(object nso, string fileName, string iedAddress, string filePath, string username, string password, bool isSoftIED)
        {
            return PutIEC61850FileToIED(iedAddress, FTPPort, username, password, filePath, fileName, isSoftIED);
        }

        /// <summary>
        /// Gets the file from the relay's IEC 61850 folder into UploadProjPath and unzips it there.
        /// </summary>
        public void UploadIEC61850FileFromIED(string iedAddress, string UploadProjPath, string fileName, string username, string password, bool isSoftIED)
        {
            try
            {
                // Unlike the other FTP methods, this throws instead of returning false.
                if (!IsFTPSessionInitialised(iedAddress, FTPPort, username, password))
                {
                    throw new Exception("FTP Session could not be started for uploading the file");
                }
                // GetFile reads fileName from the relay folder into UploadProjPath, passing 0 for
                // the file size.
                if (!communicationViaFTP.GetFile(fileName, RelayFolder(IEC61850Folder, isSoftIED), UploadProjPath, 0))
                {
                    throw new Exception("File transfer from IED was unsuccessful.");
                }
            }
            finally
            {
                // The session ends before unzipping; any exception above skips the unzip.
                communicationViaFTP.EndSession();
            }
            // The fetched zip, e.g. proj\cfg.zip, is extracted into proj and then deleted.
            UnZipSingleFile(UploadProjPath, UploadProjPath + Path.DirectorySeparatorChar + fileName);
        }

        /// <summary>
        /// Puts the local file targetFolder\fileName into the relay's Tools folder.
        /// </summary>
        public bool PutIEC61850FileToIED(string server, int port, string userName, string passWord, string targetFolder, string fileName, bool isSoftIED)
        {
            try
            {
                if (!IsFTPSessionInitialised(server, port, userName, passWord))
                {
                    return false;
                }
                // The local file targetFolder\fileName goes to Tools, or to "/flash/Tools" on a
                // soft IED.
                return communicationViaFTP.PutFile(fileName, targetFolder, RelayFolder(ToolsFolder, isSoftIED));
            }
            finally
            {
                communicationViaFTP.EndSession();
            }
        }

        /// <summary>
        /// A soft IED keeps its folders under /flash.
        /// </summary>
        private static string RelayFolder(string folder, bool isSoftIED)
        {
            // ("Tools", true) gives "/flash/Tools"; ("Tools", false) gives the relative "Tools".
            return isSoftIED ? "/flash/" + folder : folder;
        }

        #endregion FTP

        #region Zip

        /// <summary>
        /// Zips the file into zipFileName and deletes the file.
        /// </summary>
        public void ZipSingleFile(string zipFileName, string fileToZip)
        {
            // File.Create overwrites an existing zip of the same name.
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFileName)))
            {
                // Level 5 on the library's 0–9 scale trades speed for size.
                zipStream.SetLevel(5);
                // The entry holds only the file name, so the source folder is not stored in the
                // zip.
                zipStream.PutNextEntry(new ZipEntry(Path.GetFileName(fileToZip)));
                using (FileStream input = File.OpenRead(fileToZip))
                {
                    input.CopyTo(zipStream);
                }
                // Finish writes the zip directory before the stream is disposed.
                zipStream.Finish();
            }
            // The source is deleted only after the zip is complete; if zipping throws, the source
            // file stays.
            File.Delete(fileToZip);
        }

        /// <summary>
        /// Extracts the zip fileToUnZip into the folder UnzipFileName and deletes the zip.
        /// </summary>
        public void UnZipSingleFile(string UnzipFileName, string fileToUnZip)
        {
            try
            {
                using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(fileToUnZip)))
                {
                    ZipEntry entry;
                    while ((entry = zipStream.GetNextEntry()) != null)
                    {
                        // Folders inside an entry name are kept under the target, so "a/b.xml"
                        // lands in target\a\b.xml.
                        string pathToStore = Path.Combine(UnzipFileName, Path.GetDirectoryName(entry.Name));
                        string fileToStore = Path.Combine(pathToStore, Path.GetFileName(entry.Name));
                        // Full paths are compared so that an entry such as "../x.cid", which
                        // resolves outside the target, stops the extraction.
                        if (!Path.GetFullPath(fileToStore).StartsWith(Path.GetFullPath(UnzipFileName), StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Zip entry '" + entry.Name + "' is outside of the target folder.");
                        }
                        Directory.CreateDirectory(pathToStore);
                        // An entry that names only a folder creates that folder and writes no
                        // file.
                        if (Path.GetFileName(entry.Name) != string.Empty)
                        {
                            using (FileStream output = File.Create(fileToStore))
                            {
                                zipStream.CopyTo(output);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Every failure, including the outside-folder check, is rethrown as the localized
                // message plus the zip's file name; the original exception is not kept.
                throw new Exception(langSupport.GetMessages("670265", cultureName) + " " + Path.GetFileName(fileToUnZip));
            }
            finally
            {
                // The zip is deleted whether or not extraction succeeded.
                File.Delete(fileToUnZip);
            }
        }

        #endregion Zip

        /// <summary>
        /// Doubling single quotes keeps a value inside the quoted filter literal, so "it's" becomes
        /// "it''s"; null passes through unchanged.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
