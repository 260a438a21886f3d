/*
 * Declares the IED summary facade over three communication objects: ConnectionAutoSQL,
 * ConnectionODBC and ConnectionSPA. Session and transaction members take an autoSqlGen flag, while
 * the ForSPA members open an SPA session from a navigator object, read name and version, read and
 * write parameters, and begin or roll back a transaction.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPIEDSummaryFacade
    {
        ICPCommunication ConnectionAutoSQL { get; set; }
        ICPCommunication ConnectionODBC { get; set; }
        ICPCommunication ConnectionSPA { get; set; }

        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool autoSqlGen, bool isIEDCommandSupported);
        bool BeginTransaction(bool autoSqlGen);
        bool EndSession(bool autoSqlGen);
        bool CommitTransaction(bool autoSqlGen);
        bool RollBackTransaction(bool autoSqlGen);

        bool EndSessionForSPA();
        bool BeginSessionForSPA(object iedNso);
        string GetIEDNameVersionForSPA(object iedNso);
        object ReadParameterForSPA(object parameter);
        object WriteParameterForSPA(object parameter);
        /// <summary>
        /// This overload adds a read-back delay and a retry count.
        /// </summary>
        object WriteParameterForSPA(object parameter, int readBackDelay, int retryCount);
        bool BeginTransactionForSPA();
        bool RollBackTransactionForSPA();
    }
}
