/*
 * Declares the configuration identifier facade: open a session from DSN version, IP address and
 * credentials, fetch or update the identifier for a description file, commit or roll back, then
 * end the session, which returns nothing.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{

    /// <summary>
    /// Added for Config Identifier
    /// </summary>
    public interface ICPConfigIdentifierFacade
    {
        bool BeginSession(string dsnVersion, string ipAddress, string uid, string pwd, bool isIEDCommandSupported);
        bool BeginTransaction();
        bool CommitTransaction();
        bool RollBackTransaction();
        void EndSession();

        string FetchConfigIdentifierFromIED(string iedDescFilePath);

        bool UpdateConfigIdentifierInIED(string iedDescFilePath, string configIdentifier);

        ICPCommunication Connection { get; set; }
    }
}
