/*
 * Declares a facade over a settable ICPCommunication connection for reading, checking and updating
 * a tech key. It offers session and transaction control with explicit commit and rollback, a
 * separate FTP session, and updates of the IEC61850 file with a new key.
 */
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPTechKeyAccessFacade
    {
        DRAVEVIO.PCM.CP.Core.Interfaces.ICPCommunication Connection { get; set; }
        bool BeginSession(string dsnVersion, string ipAddress, string uid, string pwd, bool isIEDCommandSupported);
        bool BeginTransaction();
        bool CommitTransaction();
        bool RollBackTransaction();
        /// <summary>
        /// EndSession and EndFTPSession return void, while the begin and initialise members return
        /// bool.
        /// </summary>
        void EndSession();
        bool InitialiseFTPSession(string ftpServer, int ftpPort, string userID, string passWord);
        void EndFTPSession();
        string GetTechKeyValueFromIED(string iedDescFilePath);
        bool UpdateTechKeyValueInIED(string iedDescFilePath, string techKey);
        /// <summary>
        /// iedNameVerRevInPCM is a params array, so callers may pass any number of strings or none.
        /// </summary>
        bool CheckIEDNameVerRev(INativeLangSupport nativeLangSupport, string cultureInfo, string iedDescFilePath, params string[] iedNameVerRevInPCM);
        bool UpdateIEC61850FileInIED(string iedDescFilePath, string tempDirectoryPath, string newTechKey);
        /// <summary>
        /// This variant takes the FTP server, port and credentials directly, plus untyped nso and
        /// mode objects.
        /// </summary>
        bool UpdateIEC61850FileInIEDUsingNewFTP(string iedDescFilePath, string tempDirectoryPath, string newTechKey, object nso, string ftpServer, int ftpPort, string userID, string passWord, object mode);
        string ReadDefaultTechKeyValueFromIED(string iedDescFilePath);
    }
}
