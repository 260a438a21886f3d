/*
 * Gives user-management data access for a device, split between a database session and file work.
 * Table methods run on one ODBC auto-SQL channel that BeginSession opens with a connection string
 * for the "vardata" database. BeginSession must come before the row reads, inserts and deletes,
 * and BeginTransaction with CommitTransaction or RollBackTransaction can bracket them. The other
 * methods read connectivity-pack XML through a shared XPath navigator reader, which each of them
 * reopens on its own file. WriteXML writes a MEMDB XML file from a DataSet and can zip it. The
 * download and upload methods move files to or from the device's /flash directory over FTP on port
 * 21, and uploads are unzipped with a check that each entry stays inside the target folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.ParameterReader.ParamDataElements;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using ICSharpCode.SharpZipLib.Zip;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Classes;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// Handler for all the User Management instance data access from Configuration Data.
    /// </summary>
    public class CPDAUMTInstanceDataFacade : ICPUserMgtFacade
    {
        #region variables
        /// <summary>
        /// Replaced by each FTP transfer method with a new session on port 21, so it only ever
        /// holds the session of the latest transfer.
        /// </summary>
        private FTPSession ftpSession;
        /// <summary>
        /// Shared XPath navigator reader; the methods that use it open their own file first, so one
        /// call's connection does not carry over to the next.
        /// </summary>
        private IDataAccess dataAccess;
        private ICPCommunication communicationViaSPA = null;
        /// <summary>
        /// The channel every table and transaction method uses; it is created in the constructor
        /// and can be swapped through the Connection property.
        /// </summary>
        private ICPCommunication communicationAutoSqlGen;
        /// <summary>
        /// Set by ReadUserDefintionFile to the last child named "authoritydb"; if a later file has
        /// no such child, the node from an earlier file is kept.
        /// </summary>
        private Core.NodeElements.BaseNode dbDataBaseNode = null;
        /// <summary>
        /// Set by ReadUserDefintionFile to the last child named "string"; nothing else here reads
        /// it.
        /// </summary>
        private Core.NodeElements.BaseNode stringDataBaseNode = null;
        //CP Native language support object
        private NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// Left empty and passed to langSupport when the unzip error message is looked up in
        /// UploadFileFromIED.
        /// </summary>
        private string cultureName = string.Empty;
        CPDataAccessHelper cpDAHelper = null;
        /// <summary>
        /// Holds the connection string from the most recent BeginSession call.
        /// </summary>
        string connectString;
        #endregion variables
        /// <summary>
        /// constructor for initializing the objects.
        /// </summary>
        public CPDAUMTInstanceDataFacade()
        {
            // The factory picks the ODBC_AutoSqlGen protocol, which is the channel behind every
            // Select, Insert and Delete call below.
            ICPCommunicationFactory communicationFactory = new CPCommunicationFactory();
            communicationAutoSqlGen = communicationFactory.GetPCMCPCommunication(ProtocolEnum.ODBC_AutoSqlGen);
            // The XPathNavigatorDataAccess kind is what the "//ConnPack" and "//"+node selects
            // rely on.
            dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XPathNavigatorDataAccess);
            cpDAHelper = new CPDataAccessHelper();
        }
        #region ICPUserMgtFacade Members

        /// <summary>
        /// Obsolete session start; always throws.
        /// </summary>
        /// <param name="nso">Communication object.</param>
        /// <returns>True/False</returns>
        public bool BeginSession(object nso, string uid, string pwd)
        {
            // This overload exists only to satisfy the interface and throws unconditionally;
            // callers must use the DSN overload.
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// Opens the database session used by all table methods and returns the channel's own
        /// result.
        /// </summary>
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd)
        {
            bool ret = false;
            try
            {
                // The database name is fixed to "vardata"; the built string is also stored in
                // connectString.
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, false);

                ret = communicationAutoSqlGen.BeginSession(connectString);
            }
            catch (Exception)
            {
                // Setting false before rethrowing never reaches the caller: failures always
                // surface as the original exception, so the return value only reports the
                // channel's answer. The same pattern is used by the session and transaction
                // methods below.
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Ends the database communication with the IED.
        /// </summary>
        /// <returns>True/False</returns>
        public bool EndSession()
        {
            bool ret = false;
            try
            {
                // A null channel is only possible after Connection was set to null; then the
                // method returns false without calling anything.
                if (communicationAutoSqlGen != null)
                {
                    communicationAutoSqlGen.EndSession();
                    // True here means only that EndSession returned without throwing.
                    ret = true;
                }
            }
            catch (Exception)
            {
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Begins Transaction session for the database communication.
        /// </summary>
        /// <returns>True/False</returns>
        public bool BeginTransaction()
        {
            bool ret = false;
            try
            {
                if (communicationAutoSqlGen != null)
                {
                    // The channel's own result is passed through unchanged.
                    ret = communicationAutoSqlGen.BeginTransaction();
                }
            }
            catch (Exception)
            {
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Commits the transaction session for the database communication.
        /// </summary>
        /// <returns>True/False</returns>
        public bool CommitTransaction()
        {
            bool ret = false;
            try
            {
                if (communicationAutoSqlGen != null)
                {
                    // Unlike BeginTransaction, true reports only that the commit call returned
                    // without throwing.
                    communicationAutoSqlGen.CommitTransaction();
                    ret = true;
                }
            }
            catch (Exception)
            {
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Rolls back the transaction session for the database communication.
        /// </summary>
        /// <returns>True/False</returns>
        public bool RollBackTransaction()
        {
            bool ret = false;
            try
            {
                if (communicationAutoSqlGen != null)
                {
                    // Rollback maps onto the channel's CancelTransaction, whose result is returned
                    // as is.
                    ret = communicationAutoSqlGen.CancelTransaction();
                }
            }
            catch (Exception)
            {
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Gets users information from users table.
        /// </summary>
        /// <returns>The user rows.</returns>
        public DataRow[] GetUsers()
        {
            // An empty filter string is passed, so this method adds no condition of its own.
            return communicationAutoSqlGen.SelectRows("Users", "");
        }

        /// <summary>
        /// Gets categories per user information from CategoriesPerUser table.
        /// </summary>
        /// <returns>The categories per user rows.</returns>
        public DataRow[] GetCategoriesPerUser()
        {
            // Same call shape as GetUsers, against the CategoriesPerUser table.
            return communicationAutoSqlGen.SelectRows("CategoriesPerUser", "");
        }

        /// <summary>
        /// Writes users information into users table.
        /// </summary>
        /// <returns>true if writing is sucessful.</returns>
        public bool WriteUsers(string uid, string account, string fullname, string description, string password)
        {
            bool ret = false;
            try
            {
                // Values go in by position, so their order uid, account, fullname, description,
                // password must match the column order the channel inserts into.
                communicationAutoSqlGen.InsertOneRow("Users", new object[] { uid, account, fullname, description, password });
                ret = true;
            }
            catch (Exception)
            {
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Writes categories per user information into categorisperuser table.
        /// </summary>
        /// <returns>true if writing is sucessful.</returns>
        public bool WriteCategoriesPerUser(string uid, int cid)
        {
            bool ret = false;
            try
            {
                // Positional insert of the user id and category id pair.
                communicationAutoSqlGen.InsertOneRow("CategoriesPerUser", new object[] { uid, cid });
                ret = true;
            }
            catch (Exception)
            {
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Deletes users information from users table.
        /// </summary>
        /// <returns>true if deleting is sucessful.</returns>
        public bool DeleteUsers()
        {
            bool ret = false;
            try
            {
                // Users are deleted before CategoriesPerUser; if the first delete throws, the
                // second never runs. Wrapping the call in BeginTransaction and CommitTransaction
                // lets both deletes succeed or fail together.
                communicationAutoSqlGen.DeleteRows("Users", "");
                ret = true;
                if (ret)
                {
                    communicationAutoSqlGen.DeleteRows("CategoriesPerUser", "");
                }
            }
            catch (Exception)
            {
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Gets the IED Version
        /// </summary>
        /// <param name="filepath">Path of the file.</param>
        /// <returns>The DataRow containing the IED version.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Review later")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Review later")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Not dispose multiple times")]
        public DataRow[] GetIEDVersion(string filepath)
        {
            // The placeholder DataSet is replaced by the select result; the finally block disposes
            // whichever one ds holds.
            DataSet ds = new DataSet();
            DataRow[] dr = null;
            try
            {
                dataAccess.OpenConnection(filepath);
                ds = dataAccess.ExecuteSelect("//ConnPack");
                // Each lookup takes the first Element row with the given Name and throws
                // IndexOutOfRangeException when none exists. Single quotes are doubled so the
                // value stays inside its quoted SQL literal, for example A'B becomes A''B.
                string iedName = ds.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString().Replace("'", "''");
                string iedVersion = ds.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString().Replace("'", "''");
                // The three values are combined into one ObjAttrOid IN filter on ObjParams, so the
                // result holds the rows for name, version and revision in whatever order the
                // channel returns them.
                string iedRevision = ds.Tables["Element"].Select("Name='IED.Revision'")[0]["Value"].ToString().Replace("'", "''");
                //Filtering data for matching values
                dr = communicationAutoSqlGen.SelectRows("ObjParams", "ObjAttrOid in ('" + iedRevision + "', '" + iedVersion + "', '" + iedName + "')");
            }
            finally
            {
                if (ds != null)
                    ds.Dispose();
            }

            return dr;
        }

        /// <summary>
        /// Writes the user parameter to the IED.
        /// </summary>
        /// <param name="nso">Communication object.</param>
        /// <param name="parm">User information object.</param>
        /// <returns>The result of write user information.</returns>
        public object WriteParam(object nso, object parm)
        {
            object ret = null;
            //establish the spa connection with device
            communicationViaSPA.BeginSession(nso);
            try
            {
                ret = communicationViaSPA.WriteParameter(parm);
            }
            finally
            {
                communicationViaSPA.EndSession();
            }
            return ret;
        }

        /// <summary>
        /// Reads the user parameter from the IED.
        /// </summary>
        /// <param name="nso">Communication object.</param>
        /// <param name="parm">User information object.</param>
        /// <returns>The user's information.</returns>
        public object ReadParam(object nso, object parm)
        {
            object ret = null;
            //establish the spa connection with device
            communicationViaSPA.BeginSession(nso);
            ret = communicationViaSPA.ReadParameter(parm);
            communicationViaSPA.EndSession();
            return ret;
        }

        /// <summary>
        /// Reads the file (XML) and gets the file name for Categories or Users file.
        /// </summary>
        /// <param name="filePath"> Path of the XML file.</param>
        /// <param name="fileNameParameter">Parameter name to retrieve.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Review later")]
        public string GetFileName(string filePath, string fileNameParameter)
        {
            string ret = string.Empty;
            DataSet dSet = new DataSet();
            try
            {
                // The whole ConnPack node is read and the connection closed before the lookup, so
                // the lookup works only on the in-memory DataSet.
                dataAccess.OpenConnection(filePath);
                dSet = dataAccess.ExecuteSelect("//ConnPack");
                //close the connection since all the data retrieved.
                dataAccess.CloseConnection();
                // Returns the Value of the first Element whose Name equals fileNameParameter; no
                // match throws IndexOutOfRangeException and the finally still disposes the
                // DataSet.
                ret = dSet.Tables["Element"].Select("Name='" + fileNameParameter + "'")[0]["Value"].ToString();
            }
            finally
            {
                if (dSet != null)
                {
                    dSet.Dispose();
                }
            }
            return ret;
        }
        /// <summary>
        /// write the major contents into the xml file with the specific details in it for tranfering to device for user Configurations.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="folderPath"></param>
        /// <param name="filename"></param>
        /// <param name="iedUpdation"></param>
        /// <returns></returns>
        public void WriteXML(DataSet ds, string folderPath, string filename, bool iedUpdation)
        {
            // Open the output stream as UTF-8 Encoding
            string xmlpath = folderPath;
            // The output file is folderPath plus the platform separator plus filename.
            string filepath = xmlpath + Path.DirectorySeparatorChar + filename;
            // The folder must exist before XmlTextWriter can create the file in it.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            // The writer is created before the try, so if creating it throws, the finally is never
            // entered.
            XmlWriter writer = new XmlTextWriter(filepath, System.Text.Encoding.UTF8);
            try
            {
                // Write the XML declaration.
                writer.WriteStartDocument(true);
                // Layout: MEMDB contains one DATABASE, which contains one TABLE per DataTable
                // holding a TUPLE column list, an empty CLEAR element and one DATA element per
                // row.
                writer.WriteStartElement("MEMDB");

                writer.WriteStartElement("DATABASE");
                writer.WriteAttributeString("Name", ds.DataSetName);
                // Mode is always "X" for files written here.
                writer.WriteAttributeString("Mode", "X");//to differentiate the setting with other settings since both are placed in the same folder
                //Write the Tabels Declaration.

                foreach (DataTable dt in ds.Tables)
                {
                    // The column list, names and count are reset for each table.
                    string columnList = String.Empty;
                    List<string> columnNames = new List<string>();
                    int count = 0;

                    writer.WriteStartElement("TABLE");
                    writer.WriteAttributeString("Name", dt.TableName);

                    foreach (DataColumn dc in dt.Columns)
                    {
                        // Builds a comma list with a trailing comma, for example columns Uid and
                        // Account give "Uid,Account," before the trim below.
                        columnList = columnList + dc.ColumnName + ",";
                        count = count + 1;
                        columnNames.Add(dc.ColumnName);
                    }
                    // Drops the trailing comma. A table with no columns gives an empty string,
                    // Remove(-1) then throws ArgumentOutOfRangeException, so every table needs at
                    // least one column.
                    columnList = columnList.Remove(columnList.Length - 1);
                    // Write the Tuples.

                    writer.WriteStartElement("TUPLE");
                    writer.WriteAttributeString("Columns", columnList);
                    writer.WriteEndElement();
                    // CLEAR is written as an empty element ahead of every table's DATA rows.
                    writer.WriteElementString("CLEAR", "");

                    foreach (DataRow dr in dt.Rows) // Now for all the data (Normaldata).
                    {
                        writer.WriteStartElement("DATA");

                        for (int i = 0; i < count; i++)
                        {
                            // The FullName column is written under the element name "Fullname";
                            // every other column uses its own name.
                            if (columnNames[i] == "FullName")
                                writer.WriteStartElement("Fullname");
                            else
                                writer.WriteStartElement(columnNames[i]);
                            // cInx is the zero-based column position and Value is the cell's
                            // ToString; a DBNull cell gives an empty string.
                            writer.WriteAttributeString("cInx", i.ToString());
                            writer.WriteAttributeString("Value", dr[columnNames[i]].ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                // Close the XmlTextWriter.
                writer.WriteEndDocument();
                // Closing here flushes the file to disk before it is zipped; the second Close in
                // the finally has no further effect.
                writer.Close();
                //Compress the file to the zip file
                if (iedUpdation)
                {
                    // The zip name is fixed to IEDUpdationFile.zip, which is the name
                    // DownloadFileToIED sends.
                    string zipFileName = folderPath + "\\" + "IEDUpdationFile.zip";
                    ZipSingleFile(zipFileName, filepath);
                    // This load targets the fixed name IEDUpdationFile.xml and runs after
                    // ZipSingleFile has already read the file it was given.
                    XmlDocument doc1 = new XmlDocument();
                    doc1.Load(folderPath + "\\" + "IEDUpdationFile.xml");
                    XmlDeclaration XmlDec1 = (XmlDeclaration)doc1.FirstChild;
                    // The declaration's encoding attribute is set to "UTF-8" and the document
                    // saved back to the same path.
                    XmlDec1.Encoding = "UTF-8";
                    doc1.Save(folderPath + "\\" + "IEDUpdationFile.xml");
                    doc1 = null;
                }
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }
            }
        }

        /// <summary>
        /// download the xml file to the connectivity pack location for further tranfering the file to device.
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="iedAddress"></param>
        /// <param name="filePath"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool DownloadFileToIED(object nso, string iedAddress, string filePath, string username, string password)
        {
            string uname = username;
            string pwd = password;
            // The file is always sent under the fixed name IEDUpdationFile.zip, matching the zip
            // WriteXML creates.
            string fname = "IEDUpdationFile.zip";
            bool blnRetVal = false;
            try
            {
                ftpSession = new FTPSession(iedAddress, 21);
                ftpSession.Initialize();
                ftpSession.LogIn(uname, pwd);
                // Login counts as successful only when the response name is exactly
                // "UserLoggedIn"; anything else is treated as a failure.
                if (ftpSession.CurrentResponse.ToString() != "UserLoggedIn")
                {
                    //User has not been logged in
                    throw new Exception("User not Logged in for FTP session");
                }
            }
            catch
            {
                ftpSession.End();
                // Any setup failure ends the session and is replaced by this generic message, so
                // the original exception is not passed on.
                throw new Exception("FTP Session could not be started for downloading the file");
            }
            try
            {
                // The file at filePath is put into the /flash directory on the device; only a true
                // result ends the session and returns true.
                blnRetVal = ftpSession.PutFile(fname, filePath, "/flash");
                //call FTP session end since no more data transfer.
                if (blnRetVal)
                {
                    ftpSession.End();
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                // Any exception during the transfer is replaced by this generic message.
                throw new Exception("File transfer to IED was unsuccessful.");
            }
        }

        /// <summary>
        /// upload the file from the device to upload the device with the nexisting details in it.
        /// </summary>
        /// <param name="iedAddress"></param>
        /// <param name="uploadProjPath"></param>
        /// <param name="fileName"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public void UploadFileFromIED(string iedAddress, string uploadProjPath, string fileName, string username, string password)
        {
            bool blnRetVal;
            try
            {
                string uname = username;
                string pwd = password;
                ftpSession = new FTPSession(iedAddress, 21);
                ftpSession.Initialize();
                ftpSession.LogIn(uname, pwd);
                // Same login check as DownloadFileToIED, with its own failure message.
                if (ftpSession.CurrentResponse.ToString() != "UserLoggedIn")
                {
                    //User has not been logged in
                    throw new Exception("User not Logged in for FTP session");
                }
            }
            catch
            {
                ftpSession.End();
                throw new Exception("FTP Session could not be started for uploading the file");
            }

            blnRetVal = false;
            try
            {
                bool bDirExist = false;
                // The directory listing of /flash is tried first; if it returns nothing, the plain
                // file list is used instead.
                ArrayList alFileList = ftpSession.GetDirFileList("/flash", bDirExist);
                if (alFileList.Count < 1)
                    alFileList = ftpSession.GetFileList("/flash");
                // The size comes from the first entry whose name matches fileName exactly,
                // case-sensitive, and stays 0 when the file is not listed.
                int iSizeOfFile = 0;
                foreach (FTPFile file in alFileList)
                {
                    if (file.Name == fileName)
                    {
                        iSizeOfFile = file.Size;
                        break;
                    }
                }
                // Only a true result from GetFile leads to unzipping the received file in place
                // inside uploadProjPath.
                blnRetVal = ftpSession.GetFile(fileName, uploadProjPath, iSizeOfFile);
                if (blnRetVal)
                {
                    try
                    {
                        UnZipSingleFile(uploadProjPath, uploadProjPath + Path.DirectorySeparatorChar + fileName);
                    }
                    catch (Exception)
                    {
                        // Unzip failures are rethrown with localized message 670265 followed by
                        // the file name.
                        throw new Exception(langSupport.GetMessages("670265", cultureName) + " " + fileName);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on every path after a successful login, so the session is ended whether the
                // transfer and unzip succeed or throw.
                ftpSession.End();
            }
        }

        /// <summary>
        /// Writes one entry, named after the source file without its folder, into a new zip at
        /// zipFileName, which is overwritten if it already exists.
        /// </summary>
        public void ZipSingleFile(string zipFileName, string fileToZip)
        {
            // Depending on the directory this could be very large and would require more attention
            //in a commercial package.
            ZipOutputStream ZOut = null;
            try
            {
                ZOut = new ZipOutputStream(File.Create(zipFileName));
                // Level 5 is a middle setting on the 0 to 9 scale.
                ZOut.SetLevel(5); // 0 -9 with 9 being the highest level of compression

                FileStream fStream = File.OpenRead(fileToZip);
                // The whole source file is read into one buffer sized to its length, so memory use
                // grows with the file size.
                byte[] buffer = new byte[fStream.Length];
                fStream.Read(buffer, 0, buffer.Length);
                ZipEntry entry = new ZipEntry(Path.GetFileName(fileToZip));
                ZOut.PutNextEntry(entry);
                ZOut.Write(buffer, 0, buffer.Length);
                fStream.Close();
                // Finish writes the archive's closing records before the stream is closed.
                ZOut.Finish();
                ZOut.Close();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (ZOut != null)
                    ZOut.Dispose();
            }
        }
        /// <summary>
        /// Extracts every entry of the zip into the unzipFileName folder, keeping each entry's
        /// relative subfolders.
        /// </summary>
        public static void UnZipSingleFile(string unzipFileName, string fileToUnZip)
        {
            ZipInputStream ZipIn = new ZipInputStream(File.OpenRead(fileToUnZip));
            ZipEntry entry;
            FileStream OutStream = null;
            try
            {
                while ((entry = ZipIn.GetNextEntry()) != null)
                {
                    // The entry path is split into file name and folder so that folder entries,
                    // which have an empty file name, only create directories.
                    string fileName = Path.GetFileName(entry.Name);
                    string pathName = Path.Combine(unzipFileName, Path.GetDirectoryName(entry.Name));
                    string unZipFileName = Path.Combine(pathName, fileName);
                    // Rejects entries that resolve outside the target, for example entry
                    // "..\a.txt" under C:\out resolves to C:\a.txt and throws before anything is
                    // written.
                    if (!IsInsideFolder(unzipFileName, unZipFileName))
                    {
                        throw new Exception("Zip entry lies outside the target folder: " + entry.Name);
                    }
                    if (!Directory.Exists(pathName))
                    {
                        Directory.CreateDirectory(pathName);
                    }
                    if (fileName != String.Empty)
                    {
                        OutStream = File.Create(unZipFileName);
                        // Copies in 2048-byte chunks until Read returns 0, which marks the end of
                        // the current entry.
                        int totalBytes = 2048;
                        byte[] buffer = new byte[2048];
                        while (true)
                        {
                            totalBytes = ZipIn.Read(buffer, 0, buffer.Length);
                            if (totalBytes > 0)
                            {
                                OutStream.Write(buffer, 0, totalBytes);
                            }
                            else
                            {
                                break;
                            }

                        }
                        // Each entry's stream is closed before the next entry is read, so at most
                        // one output file is open at a time.
                        OutStream.Close();
                    }
                }
                ZipIn.Close();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (OutStream != null)
                    OutStream.Close();
                ZipIn.Close();
                if (ZipIn != null)
                    ZipIn.Dispose();
            }

        }

        /// <summary>
        /// Resolves both paths to full form and trims trailing separators, so "C:\out\" and
        /// "C:\out" compare equal. The path counts as inside when it equals the root or starts with
        /// the root followed by a separator, ignoring case: C:\out\a passes, C:\outside fails. Null
        /// or empty input stands for the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(separators);
            string full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path).TrimEnd(separators);
            return full.Equals(root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses its own XPathReader data access, not the shared field, to build a node tree. It
        /// keeps the "authoritydb" and "string" children, then turns each DATA child of every node
        /// named tablename into one row.
        /// </summary>
        public DataTable ReadUserDefintionFile(string filePath, string tablename)
        {
            IDataAccess dataAccess;
            dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XPathReader);
            dataAccess.OpenConnection(filePath);
            Core.NodeElements.BaseNode baseNode = null;
            baseNode = dataAccess.ExecuteParamReader();
            foreach (Core.NodeElements.BaseNode childNode in baseNode.GetChildNodes())
            {
                if (childNode.Name == "authoritydb")
                {
                    dbDataBaseNode = childNode;
                }
                if (childNode.Name == "string")
                {
                    stringDataBaseNode = childNode;
                }
            }

            DataTable dt = new DataTable(tablename);
            bool columnsAdded = false;

            try
            {
                // If no "authoritydb" node has been found in this or any earlier file, this
                // throws; like every error in the try, it is rethrown with the suffix " in
                // ReadUMTFile()".
                foreach (Core.NodeElements.BaseNode dbNode in dbDataBaseNode.GetChildNodes())
                {
                    if (dbNode.Name == tablename)
                    {
                        foreach (Core.NodeElements.BaseNode dataNode in dbNode.GetChildNodes())
                        {
                            if (dataNode.Name == "DATA")
                            {
                                DataRow dr = dt.NewRow();
                                // Columns come only from the first DATA node's children, named by
                                // each MenuData.Name. A later DATA node with a name not seen there
                                // makes the row assignment throw.
                                if (!columnsAdded)
                                {
                                    foreach (Core.NodeElements.BaseNode Node in dataNode.GetChildNodes())
                                    {
                                        MenuData Value = (MenuData)Node.Tag;
                                        DataColumn dc = new DataColumn(Value.Name);
                                        dt.Columns.Add(dc);
                                    }
                                    columnsAdded = true;
                                }

                                foreach (Core.NodeElements.BaseNode Node in dataNode.GetChildNodes())
                                {
                                    MenuData Value = (MenuData)Node.Tag;
                                    // The cell holds the node's MenuData Id, not its Name.
                                    dr[Value.Name] = Value.Id;
                                }
                                // Several table nodes with the same name all add rows to the one
                                // table; no match returns an empty table with no columns.
                                dt.Rows.Add(dr);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " in ReadUMTFile()");
            }

            return dt;
        }



        public DataSet ReadXMLFile(string fileName, string nodeName)
        {
            DataSet ds = new DataSet();
            dataAccess.OpenConnection(fileName);
            // The node name is prefixed with "//", so matching nodes at any depth of the file are
            // selected.
            ds = dataAccess.ExecuteSelect("//" + nodeName);
            dataAccess.CloseConnection();
            return ds;
        }
        /// <summary>
        ///  The method reads the Users and Categories from XML file
        /// </summary>
        /// <param name="fileName"> The path of the user or category xml file</param>
        /// <returns></returns>
        public DataSet ReadXMLFile(string fileName)
        {
            DataSet ds = new DataSet();
            //Read the xml file and fill in the dataset.
            ds.ReadXml(fileName);
            return ds;
        }
        #endregion

        #region for mstest
        /// <summary>
        /// The object which manages the database communication.
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                // Replacing this channel changes the target of every session, transaction and
                // table method on this instance.
                return communicationAutoSqlGen;
            }
            set
            {
                communicationAutoSqlGen = value;
            }
        }
        #endregion for mstest
    }
}
