using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    /// <summary>
    /// Facade for debug monitoring; client keys separate the monitoring clients.
    /// </summary>
    public interface ICPDebugFacade
    {
        bool BeginDebugSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);

        bool BeginDebugTransaction();

        bool CommitDebugTransaction();

        bool RollBackDebugTransaction();

        /// <summary>
        /// Updates the rows "UpdateInProgress" and "Action" before and after the debug operation
        /// </summary>
        bool EndDebugSession();

        /// <summary>
        /// Returns a new key that identifies one monitoring client.
        /// </summary>
        int GetNewClientKey();

        /// <summary>
        /// Adds a signal to the client's watch list, tagged with userTag.
        /// </summary>
        bool StartMonitoring(int clientKey, string objOid, string attrOid, int userTag);

        /// <summary>
        /// Returns the signal values for the client.
        /// </summary>
        DataSet GetSignalValues(int clientKey);

        /// <summary>
        /// Stops monitoring for the client.
        /// </summary>
        bool StopMonitoring(int clientKey);

        /// <summary>
        /// Returns the number of rows updated.
        /// </summary>
        int UpdateActionsInDebugTable(int clientKey, string objOid, string attrOid, int userTag, string action);

        /// <summary>
        /// Returns the current values as a table.
        /// </summary>
        DataTable GetCurrentSignalValues(int clientKey);

        /// <summary>
        /// Begins the transaction, saves the database connection
        /// </summary>
        /// <param name="uid">Username</param>
        /// <param name="pwd">Password</param>
        bool BeginDebugTransaction(string uid, string pwd);

        /// <summary>
        /// Cleares all variables, restores the database connection
        /// </summary>
        bool EndDebugTransaction();

        /// <summary>
        /// Gets the value for key column(ClientKey) and increments the value in the SysInformation table
        /// </summary>
        /// <param name="uid">Username</param>
        /// <param name="pwd">Password</param>
        int GetNewClientKey(string uid, string pwd);

        /// <summary>
        /// This overload also takes the account used to log on.
        /// </summary>
        DataSet GetSignalValues(int clientKey, string uid, string pwd);
    }
    
}
