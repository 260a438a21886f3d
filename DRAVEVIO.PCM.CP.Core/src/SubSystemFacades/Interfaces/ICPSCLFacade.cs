/*
 * Declares a facade that pairs session and transaction control over a settable ICPCommunication
 * connection with file work. It covers XML and select queries against a file, reading and updating
 * IEC61850 parameters by OID, and moving, zipping and unzipping files between a local path and an
 * iedAddress.
 */
using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPSCLFacade
    {
        DRAVEVIO.PCM.CP.Core.Interfaces.ICPCommunication Connection { get; set; }
        string GetAccessPoint(string fileName);
        DataSet ReadXMLFile(string Filename, string Nodename);
        bool IsSoftIED(string iedDescFile);
        /// <summary>
        /// The query is passed by ref, so an implementation may replace the caller's query string.
        /// </summary>
        DataSet ExecuteSelect(ref string query, string fileName);
        bool BeginSession(Object obj, string uid, string pwd);
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);
        bool EndSession();
        bool CancelTransaction();
        bool BeginTransaction();
        bool CommitTransaction();
        DataRow[] GetIEDVersion(string filepath);
        DataRow[] GetIEC61850Parameter(string parameterOid);
        bool UpdateIEC61850Parameter(string parameterOid, string value);
        /// <summary>
        /// IsZipFileExists, DownloadIEC61850FileToIED, UploadIEC61850FileFromIED and
        /// PutIEC61850FileToIED each take an isSoftIED flag alongside credentials.
        /// </summary>
        bool IsZipFileExists(string iedAddress, string UploadProjPath, string fileName, string username , string password, bool isSoftIED);
        bool DownloadIEC61850FileToIED(Object nso, string fileName, string iedAddress, string filePath, string username, string password, bool isSoftIED);
        /// <summary>
        /// Unlike the download, the upload returns void, so it reports nothing through a return
        /// value.
        /// </summary>
        void UploadIEC61850FileFromIED(string iedAddress, string UploadProjPath, string fileName, string username, string password, bool isSoftIED);
        void ZipSingleFile(string zipFileName, string fileToZip);
        void UnZipSingleFile(string UnzipFileName, string fileToUnZip);
        bool IsFTPSessionInitialised(string ftpServer, int ftpPort, string userID, string passWord);
        string GetConnPackParamName(string fileName, string paramValue);
        bool PutIEC61850FileToIED(string server, int port, string userName, string passWord, string targetFolder, string fileName, bool isSoftIED);
    }
}
