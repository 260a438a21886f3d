/*
 * Declares a facade for user administration over a settable ICPCommunication connection. It covers
 * session and transaction control, reading users and per-user categories, writing users and
 * category links, deleting users, and reading file names and XML data.
 */
using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPUserMgtFacade
    {
        bool BeginSession(Object obj, string uid, string pwd);
        /// <summary>
        /// Unlike the address-based BeginSession of the other facades, this overload has no
        /// isIEDCommandSupported flag.
        /// </summary>
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd);
        bool BeginTransaction();
        bool EndSession();
        DRAVEVIO.PCM.CP.Core.Interfaces.ICPCommunication Connection { get; set; }
        bool CommitTransaction();
        bool RollBackTransaction();
        DataRow[] GetUsers();
        DataRow[] GetCategoriesPerUser();
        bool WriteCategoriesPerUser(string uid, int cid);
        bool WriteUsers(string uid, string account, string fullname, string description, string password);
        /// <summary>
        /// Takes no argument, so the call names no particular user.
        /// </summary>
        bool DeleteUsers();
        DataRow[] GetIEDVersion(string filepath);
        string GetFileName(string filePath, string fileNameParameter);
        DataSet ReadXMLFile(string Filename, string Nodename);
        DataSet ReadXMLFile(string Filename);
    }
}
