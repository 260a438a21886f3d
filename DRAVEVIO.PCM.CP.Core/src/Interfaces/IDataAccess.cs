/*
 * Declares a database access contract: open a connection from a string, run selects and updates,
 * group changes with begin, commit and cancel transaction, then close.
 */
using System.Data;
using DRAVEVIO.PCM.CP.Core.NodeElements;

namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface IDataAccess
    {
        bool OpenConnection(string ConnectionSting);
        DataSet ExecuteSelect(string Query);
        /// <summary>
        /// Returns a BaseNode rather than a DataSet, and takes no query argument.
        /// </summary>
        BaseNode ExecuteParamReader();
        bool ExecuteQuery(string Query);
        int UpdateQuery(string query);
        bool CloseConnection();
        bool BeginTransaction();
        bool CommitTransaction();
        bool CancelTransaction();

    }
}
