using System.Data;
using System.Collections;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    /// <summary>
    /// Facade for disturbance recording; it holds a database session, a SPA session and a file
    /// transfer session, each opened and closed on its own.
    /// </summary>
    public interface ICPDRFacade
    {
        bool BeginSession(object obj, string uid, string pwd);
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);
        bool BeginTransaction();
        bool CommitTransaction();
        bool RollBackTransaction();
        bool EndSession();

        /// <summary>
        /// SPABeginSession must be paired with SPAEndSession.
        /// </summary>
        bool SPABeginSession(object obj);
        void SPAEndSession();
        bool IsSoftIED(string iedDescFile);
        DataTable GetDRPossibilityTable(string iedDesFilePath);
        /// <summary>
        /// Reads one column of the possibility table.
        /// </summary>
        string GetDRPossibility(DataTable drPossibilityTable, string columnName);
        /// <summary>
        /// The address and value are passed by ref and filled in for the job name.
        /// </summary>
        void GetSPAAddressValue(string iedDescFile, string jobName, ref string address, ref string value);
        /// <summary>
        /// Makes a file name that is unique for the path.
        /// </summary>
        string GenerateUniqueFileName(string filePath);
        DataTable GetMapFileDetails(string filePath);
        

        DataTable GetHeaderFileDetails(string filePath);

        /// <summary>
        /// Read and write jobs are routed through the navigator structure object.
        /// </summary>
        object CommunicationReadJob(object nso, object param);

        object CommunicationWriteJob(object nso, object param);

        /// <summary>
        /// Communication WriteJob
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="param"></param>
        /// <param name="delay"></param>
        /// <param name="retry"></param>
        /// <returns></returns>
        object CommunicationWriteJob(object nso, object param, int delay, int retry);

        /// <summary>
        /// Returns the paths of the unzipped files.
        /// </summary>
        string[] UnzipOneFile(string filePath, string targetFolder);

        /// <summary>
        /// Must be called before GetDirectoryList, GetDRFile and DeleteDRFile, then closed with
        /// EndFTPSession or AbortFTPSession.
        /// </summary>
        bool InitialiseFTPSession(string ftpServer, int ftpPort, string userID, string passWord);

        ArrayList GetDirectoryList(string sourceFolder,bool isSoftIED);

        /// <summary>
        /// The file size lets the transfer check that every byte arrived.
        /// </summary>
        bool GetDRFile(string fileName, string sourceFolder, string targetFolder, int fileSize);

        bool DeleteDRFile(string fileName, string sourceFolder);

        void EndFTPSession();
        bool AbortFTPSession();

        /// <summary>
        /// Gets the name of the copied file of the connection package
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        string GetConnPackParamName(string fileName, string paramValue);

        /// <summary>
        /// Reads the SPA Activation paramater value
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        string ReadSPAActivateValue(string parameter);

        /// <summary>
        /// Writes the SPA Activation paramater value to given value
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool WriteSPAActivateValue(string parameter, int value);

        ICPCommunication Connection { get; set; }

        string DebugMessage { get; }
    }
}
