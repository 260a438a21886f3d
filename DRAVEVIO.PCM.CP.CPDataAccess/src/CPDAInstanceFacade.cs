/*
 * Carries out IED instance work along four paths: XML reads of IED description, SPA-code and
 * module-code files; ODBC reads and writes of the RTObjects, RTConnections and ObjParams tables;
 * FTP transfer of the graphical zip; and SPA parameter reads and writes. The ODBC path is opened
 * with OpenConfDB or BeginSession using a fixed connection string held in a field. It can be
 * wrapped in BeginTransactionMethod and CommitTransaction and is closed with EndSession. The FTP
 * and SPA methods each open and close their own session per call. One FTP object is shared across
 * calls, and its server and port are reset every time. The zip helpers delete their input file
 * once they succeed.
 */
using System;
using System.IO;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;
using ICSharpCode.SharpZipLib.Zip;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    public class CPDAInstanceFacade
    {

        #region "Fields"

        /// <summary>
        /// One XML data-access object serves every file read. Each read opens it on its own path.
        /// </summary>
        IDataAccess _dataAccess;
        /// <summary>
        /// This object is reused for every FTP transfer. GetGraphicalInfo_FTP and
        /// PutGraphicalInfo_FTP overwrite its Server and Port before each session.
        /// </summary>
        CPFTPObject _cpFTPObject;
        ICPCommunication _communicationViaSPA = null;
        string _connectionString = null;
        ICPCommunication _communicationViaODBC = null;
        ICPCommunication _communicationViaFTP = null;

        #endregion

        #region "constructor"
        public CPDAInstanceFacade()
        {
            ICPCommunicationFactory fact = new CPCommunicationFactory();
            //Instantiation is done according to requirement.
            _dataAccess = new DataAccessFactory().GetDataAccessObject(Core.Enums.DataAccessEnum.XML);
            // Both OpenConfDB and BeginSession use this fixed string. No caller input changes the
            // ODBC target.
            _connectionString = "Dsn=Conf1;uid=#;dbq=vardata;codepage=1252;pwd=PASSWORD_PLACEHOLDER"; 
            _communicationViaODBC = fact.GetPCMCPCommunication(Core.Enums.ProtocolEnum.ODBC_CONF);
            _communicationViaSPA = fact.GetPCMCPCommunication(Core.Enums.ProtocolEnum.SPA);
            _communicationViaFTP = fact.GetPCMCPCommunication(Core.Enums.ProtocolEnum.FTP);
            _cpFTPObject= new CPFTPObject();
        }
        #endregion

        #region private Methods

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
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Tells whether a path lies within the given folder
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            // Both paths are made absolute against the current directory, and an empty input
            // stands for "." The base also gets a trailing separator, so a sibling such as
            // C:\outside does not match C:\out\.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!basePath.EndsWith(separator))
            {
                basePath += separator;
            }
            string fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            // The trailing separator added here lets the base folder itself count as inside.
            // Comparing with OrdinalIgnoreCase matches Windows path rules. For example,
            // C:\out\a\..\..\x resolves to C:\x\, which does not start with C:\out\, so the result
            // is false.
            fullPath = fullPath.TrimEnd(Path.DirectorySeparatorChar) + separator;
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Original methods used in InstanceFacade

       
        public Boolean IsRestartFlag(String iedDescFile)
        {
            _dataAccess.OpenConnection(iedDescFile);
            using (DataSet dsDebug = _dataAccess.ExecuteSelect("//ConnPack"))
            {
                // Closing right after the select works because the DataSet already holds the data
                // that is read below.
                _dataAccess.CloseConnection();
                DataRow drDebugRow = dsDebug.Tables["Debug"].Rows[0];
                // IsRestart must be an integer string. "1" becomes 1 and then true, and "0"
                // becomes false. A value such as "true" throws a FormatException in ToInt16.
                return Convert.ToBoolean(Convert.ToInt16(drDebugRow["IsRestart"].ToString()));
            }
        }

        public Boolean IsSoftIED(String iedDescFile)
        {
            DataTable dtElement;
            _dataAccess.OpenConnection(iedDescFile);
            DataSet dsElement = _dataAccess.ExecuteSelect("//ConnPack");
            try
            {
                _dataAccess.CloseConnection();
                dtElement = dsElement.Tables["Element"];
                // The value uses the same integer rule as IsRestartFlag. A missing IsSoftIED row
                // makes [0] throw. The finally block disposes the DataSet after the bool has been
                // computed.
                return Convert.ToBoolean(Convert.ToInt16(dtElement.Select("Name='IsSoftIED'")[0]["Value"].ToString()));
            }
            finally
            {
                if (dsElement != null)
                    dsElement.Dispose();
            }
        }

        public DataSet GetIEDSupport(String iedDescFile)
        {
            DataSet retDSIEDProp = new DataSet();
            _dataAccess.OpenConnection(iedDescFile);
            // The returned DataSet is not disposed here, so the caller owns it.
            retDSIEDProp = _dataAccess.ExecuteSelect("//IEDProperty");
            _dataAccess.CloseConnection();
            return retDSIEDProp;
        }

        public DataSet GetIEDVersionFromObjParams()
        {
            DataSet retDsIED = new DataSet();
            // Only ParamValue is selected, so the three returned rows do not carry their
            // ObjAttrOid. Their order is whatever the database returns.
            retDsIED = _communicationViaODBC.ExecuteSelect("select ParamValue from ObjParams Where ObjAttrOid in ( 'Sys.TermId.1.PARAM.9.Value', 'Sys.TermId.1.PARAM.1.Value','Sys.ProdInfo.1.PARAM.3.Value')");
            return retDsIED;


        }

        public DataSet GetRTConnectionsFromConfDB(String objOid)
        {
            // This overload filters by one ObjOid and returns SourceOid and LineId. The overloads
            // without arguments return ObjOid and LineId, and GetAllRTConnectionsFromConfDB
            // returns all three columns.
            return _communicationViaODBC.ExecuteSelect("select SourceOid,LineId from RTConnections Where ObjOid = '" + EscapeSqlValue(objOid) + "'");
        }

        public DataSet GetRTConnectionsFromConfDB()
        {
            return _communicationViaODBC.ExecuteSelect("select ObjOid,LineId from RTConnections");
        }

        public DataSet GetAllRTConnectionsFromConfDB()
        {
            return _communicationViaODBC.ExecuteSelect("select ObjOid,LineId,SourceOid from RTConnections");
        }

        public Boolean OpenConfDB()
        {
            try
            {
                return _communicationViaODBC.BeginSession(_connectionString);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public Boolean BeginTransactionMethod()
        {
            try
            {
                return _communicationViaODBC.BeginTransaction();
            }
            catch (Exception)
            {
                throw;
            }

        }


        /// <summary>
        /// This function realizes the method to insert/update/delete the records in RTObjects table based on action
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="objType"></param>
        /// <param name="instId"></param>
        /// <param name="execOrder"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public bool WriteToRTObjects(string appId, string objType, int instId, int execOrder, int action)
        {
            bool status = false;
            try
            {
                switch (action)
                {
                    case 1:
                        // Action 1 replaces the row: it deletes any match on all four keys and
                        // then inserts the row again. The status returned reflects only the
                        // insert. InstId is written as a quoted literal, while ExecOrder is
                        // unquoted.
                        status = _communicationViaODBC.ExecuteQuery("DELETE From RTObjects Where AppId = '" + EscapeSqlValue(appId) + "' AND ObjType = '" + EscapeSqlValue(objType) + "' AND InstId = '" + instId + "' AND ExecOrder = " + execOrder);
                        status = _communicationViaODBC.ExecuteQuery("INSERT INTO RTObjects(AppId,ObjType,InstId,ExecOrder) Values ('" + EscapeSqlValue(appId) + "','" + EscapeSqlValue(objType) + "','" + instId + "'," + execOrder + ")");
                        break;
                    case 2:
                        status = _communicationViaODBC.ExecuteQuery("DELETE From RTObjects Where AppId = '" + EscapeSqlValue(appId) + "' AND ObjType = '" + EscapeSqlValue(objType) + "' AND InstId = '" + instId + "' AND ExecOrder = " + execOrder);
                        break;
                    case 3:
                        // Action 3 filters only on ObjType, so every row of that type, across all
                        // AppIds, gets the new InstId and ExecOrder. Any action outside 1 to 4
                        // runs no query and returns false.
                        status = _communicationViaODBC.ExecuteQuery("UPDATE RTObjects SET InstId = '" + instId + "',ExecOrder = '" + execOrder + "' Where ObjType = '" + EscapeSqlValue(objType) + "'");
                        break;
                    case 4:
                        status = _communicationViaODBC.ExecuteQuery("INSERT INTO RTObjects(AppId,ObjType,InstId,ExecOrder) Values ('" + EscapeSqlValue(appId) + "','" + EscapeSqlValue(objType) + "','" + instId + "'," + execOrder + ")");
                        break;
                }
                
            }
            catch (Exception)
            {
                throw;
            }
            return status;
        }

        /// <summary>
        /// This method writes data to RTConnections table with following schema (ObjOid,LineId,SourceOid)
        /// </summary>
        /// <param name="objOid"></param>
        /// <param name="lineID"></param>
        /// <param name="sourceID"></param>
        /// <returns></returns>
        public bool WriteToRTConnections(string objOid, int lineID, string sourceID)
        {
            bool status = false;
            try
            {
                status = _communicationViaODBC.ExecuteQuery("INSERT INTO RTConnections(ObjOid,LineId,SourceOid) Values ('" + EscapeSqlValue(objOid) + "'," + lineID + ",'" + EscapeSqlValue(sourceID) + "')");
                // The result of ExecuteQuery is overwritten, so the method returns true whenever
                // the insert does not throw.
                status = true;
            }
            catch (Exception)
            {
                throw;
            }
            return status;
        }

        /// <summary>
        /// This function delete a record based on LineId from RTConnections
        /// </summary>
        /// <param name="objOid"></param>
        /// <param name="lineId"></param>
        /// <returns></returns>
        public bool DeleteFromRTConn(string objOid, int lineId)
        {
            bool status = false;


            String strQuery = String.Empty;
            // A row is removed only when both ObjOid and LineId match. This method has no catch,
            // so errors reach the caller as thrown.
            strQuery = "DELETE From RTConnections Where ObjOid = '" + EscapeSqlValue(objOid) + "' AND  LineId = " + lineId;
            status = _communicationViaODBC.ExecuteQuery(strQuery);
            return status;

        }

        public bool CommitTransaction()
        {
            return _communicationViaODBC.CommitTransaction();
        }

        public bool GetGraphicalInfo_FTP(string server, int port, string userName, string passWord, string sourceFolder, string IEDGraphFileName,bool isSoftIED)
        {
            bool status = false;
            _cpFTPObject.Server = server;
            _cpFTPObject.Port = port;
            // Each call opens a new FTP session and ends it once the get has run, like the put path.
            _communicationViaFTP.BeginSession(_cpFTPObject);
            _communicationViaFTP.LogIn(userName, passWord);
            //Tools folder can be referred with out "/flash/" in old IEDs(IED640) and HardIedsVersions.Tools with "/flash" works
            //fine with SoftIED.So appending different keywords depending on IED type
            string targetFolder="Tools";
            if(isSoftIED)
            {
                targetFolder ="/flash/Tools";
            }
            // The method returns true only when GetFile reports success. The session is ended on
            // the next line in either case.
            if (_communicationViaFTP.GetFile("actgraphical.zip", targetFolder, sourceFolder, 0))
                status = true;
            _communicationViaFTP.EndSession();
            return status;
        }

        /// <summary>
        /// This function perform Put operation on FTP server
        /// </summary>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="userName"></param>
        /// <param name="passWord"></param>
        /// <param name="targetFolder"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool PutGraphicalInfo_FTP(string server, int port, string userName, string passWord, string targetFolder, string fileName,bool isSoftIED)
        {
            bool status = false;
            _cpFTPObject.Server = server;
            _cpFTPObject.Port = port;
            _communicationViaFTP.BeginSession(_cpFTPObject);
            _communicationViaFTP.LogIn(userName, passWord);
           //Tools folder can be referred with out "/flash/" in old IEDs(IED640) and HardIedsVersions.Tools with "/flash" works
            //fine with SoftIED.So appending different keywords depending on IED type
            string sourcePath="Tools";
            if(isSoftIED)
            {
                sourcePath ="/flash/Tools";
            }
            // The result is true only when PutFile reports success.
            if (_communicationViaFTP.PutFile(fileName, targetFolder,sourcePath))
                status = true;
            _communicationViaFTP.EndSession();
            string fileToDelete = targetFolder + Path.DirectorySeparatorChar + fileName;
            
            // The local copy at targetFolder plus fileName is deleted after the session ends,
            // whether or not the upload succeeded. For example, targetFolder C:\tmp and fileName
            // g.zip delete C:\tmp\g.zip.
            File.Delete(fileToDelete);

            return status;
        }

        /// <summary>
        /// This function zips the passed file
        /// </summary>
        /// <param name="zipFileName"></param>
        /// <param name="fileToZip"></param>
        public void ZipSingleFile(string zipFileName, string fileToZip)
        {
            
            try
            {
                using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFileName)))
                {
                    s.SetLevel(5); // 0 - store only to 9 - means best compression
                    FileStream fs = File.OpenRead(fileToZip);
                    // The whole input is read into one buffer sized to the file's length with a
                    // single Read call. The buffer is then written as the only entry.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // The entry keeps only the file name, so C:\tmp\a.xml is stored as a.xml and
                    // its folder is dropped.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(fileToZip));
                    s.PutNextEntry(entry);
                    s.Write(buffer, 0, buffer.Length);
                    fs.Close();
                    s.Finish();
                    s.Close();

                    // The source file is deleted only after the zip has been finished and closed,
                    // so a failed zip leaves it in place.
                    File.Delete(fileToZip);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void UnZipSingleFile(string UnzipFileName, string fileToUnZip)
        {
            FileStream fileStreamObj = null;            
            try
            {
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(fileToUnZip)))
                {
                    ZipEntry zipEntryObj;
                    while ((zipEntryObj = s.GetNextEntry()) != null)
                    {
                        // Empty for directory entries.
                        string entryFileName = Path.GetFileName(zipEntryObj.Name);
                        // UnzipFileName is the extraction folder. Each entry's relative folder and
                        // file name are joined onto it before they are checked.
                        string pathToDirectory = Path.Combine(UnzipFileName, Path.GetDirectoryName(zipEntryObj.Name));
                        string fileName = Path.Combine(pathToDirectory, entryFileName);
                        // An entry is rejected if either its folder or its full file path resolves
                        // outside the extraction folder. For example, an entry ..\x.txt under
                        // C:\out gives the folder C:\out\.., which resolves to C:\. That fails
                        // IsInsideFolder, and the entry is refused before anything is written.
                        if (!IsInsideFolder(UnzipFileName, pathToDirectory) || !IsInsideFolder(UnzipFileName, fileName))
                        {
                            throw new IOException("Entry '" + zipEntryObj.Name + "' lies outside the extraction folder.");
                        }
                        if (!System.IO.Directory.Exists(pathToDirectory))
                        {
                            System.IO.Directory.CreateDirectory(pathToDirectory);
                        }

                        //create file
                        if (!entryFileName.Equals(String.Empty))
                        {
                            fileStreamObj = File.Create(fileName);
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                // Data is copied in 2048-byte chunks until Read returns 0, which
                                // marks the end of the current entry. Only the bytes actually read
                                // are written.
                                size = s.Read(data, 0, data.Length);
                                if (size > 0) { fileStreamObj.Write(data, 0, size); }
                                else { break; }
                            }
                            fileStreamObj.Close();
                        }
                    }
                    s.Close();

                    // The archive is deleted only after every entry has been extracted.
                    File.Delete(fileToUnZip);
                }
            }
            catch (Exception)
            {
                // Every failure is replaced by this generic Exception naming the archive,
                // including the IOException from the folder check.
                throw new Exception("Zipping file '" + fileToUnZip + "' couldnot be done successfully!");
            }
            finally
            {
                // This closes the stream of a file left half-written when an exception interrupts
                // the copy loop.
                if (fileStreamObj != null)
                {
                    fileStreamObj.Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// This function takes SPACode file and associated Oid as input and returns the equivalent value for that Oid from the file.
        /// </summary>
        /// <param name="spaCodePath"></param>
        /// <param name="OidName"></param>
        /// <returns></returns>
        public string ValueCode(String spaCodePath, String OidName)
        {
            string retValue = string.Empty;
            String nodeName = String.Empty;

            nodeName = "SPACODES";
            using (DataSet dsSpaCode = GetValues(spaCodePath, nodeName))
            {
                // Looks up the SPACode row by its Name column. With no match, the method returns
                // an empty string instead of throwing.
                DataRow[] drSpacodeRow = dsSpaCode.Tables["SPACode"].Select("Name='" + OidName + "'");
                if (drSpacodeRow.Length != 0)
                    retValue = drSpacodeRow[0]["Value"].ToString();
                return retValue;
            }
        }

        public string ValueCode(DataTable moduleTable, string signalName)
        {
            string returnValue = string.Empty;
            // Unlike the file-based overload, a signal with no matching row makes [0] throw. The
            // value is read from the valueCode column.
            returnValue = moduleTable.Select("Name='" + signalName + "'")[0]["valueCode"].ToString();
            return returnValue;
        }

        public DataTable GetMTCodeTable(string mtLocation, string moduleName, int moduleInstance)
        {
            string nodeName = string.Empty;
            string MTCodeFile = string.Empty;
            DataSet dsMTCode = new DataSet();
            nodeName = "FBCode//Codes";
            // The file path is built from its parts. For example, mtLocation C:\mt, moduleName
            // TRIP and instance 2 give C:\mt//TRIP_2.xml.
            MTCodeFile = mtLocation + "//" + moduleName + "_" + moduleInstance.ToString() + ".xml";
            // GetValues adds "//" to the front, so the node path becomes //FBCode//Codes. The
            // method returns that DataSet's Signals table, or null if there is none.
            dsMTCode = GetValues(MTCodeFile, nodeName);
            return dsMTCode.Tables["Signals"];
        }

        #region "Communication via SPA for the forcing operation"

       /// <summary>
       /// This method forces the signal to the IED
       /// </summary>
       /// <param name="nso"></param>
       /// <param name="param"></param>
       /// <returns></returns>
        public object ForceSignal(object nso, object param)
        {
            object retObject = null;
            // Each force opens its own SPA session on nso. The finally block ends that session
            // even when WriteParameter throws.
            _communicationViaSPA.BeginSession(nso);
            try
            {
                retObject = _communicationViaSPA.WriteParameter(param);
            }
            finally
            {
                _communicationViaSPA.EndSession();
            }
            return retObject;
        }

        #endregion

        #region "Methods used in ForceActFacade"

        public DataSet GetValues(String fileName, String nodeName)
        {
            DataSet ds = new DataSet();
            _dataAccess.OpenConnection(fileName);
            // The connection is left open, and the returned DataSet belongs to the caller.
            // ValueCode's file overload disposes it through its using block.
            ds = _dataAccess.ExecuteSelect("//" + nodeName);
            return ds;
        }

        /// <summary>
        /// Performs read parameter operation via SPA
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public object CommunicationSynchro(object nso, object param)
        {
            object retObject = null;
            _communicationViaSPA.BeginSession(nso);
            // The read runs inside a session that is opened and ended around this single call.
            retObject = _communicationViaSPA.ReadParameter(param);
            _communicationViaSPA.EndSession();
            return retObject;
        }

        /// <summary>
        /// Performs write parameter operation via SPA
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public object BeginSPAWriteJob(object nso, object param)
        {
            object retObject = null;
            _communicationViaSPA.BeginSession(nso);
            try
            {
                retObject = _communicationViaSPA.WriteParameter(param);
            }
            finally
            {
                _communicationViaSPA.EndSession();
            }
            return retObject;
        }

        /// <summary>
        /// Begins ODBC session
        /// </summary>
        /// <returns></returns>
        public bool BeginSession(object nso)
        {
            // Opens the same ODBC session as OpenConfDB, using the fixed connection string.
            return _communicationViaODBC.BeginSession(_connectionString);
        }

        /// <summary>
        /// Ends ODBC session
        /// </summary>
        public void EndSession()
        {
            // The null check is there so that EndSession does not throw when the field is null.
            if (_communicationViaODBC != null)
            {
                _communicationViaODBC.EndSession();
            }
        }

        #endregion

    }
}
