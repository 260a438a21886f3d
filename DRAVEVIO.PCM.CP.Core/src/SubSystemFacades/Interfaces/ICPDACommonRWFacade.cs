/*
 * Declares the common read/write facade: a session opened from a navigator object or from DSN
 * version, IP address and credentials, begin, commit and cancel transaction, a settable
 * Connection, and a lookup of function block type ids from a description file.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.CP.Core.Interfaces;
namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPDACommonRWFacade
    {
        bool BeginSession(object obj, string uid, string pwd);

        /// <summary>
        /// Establish the ODBC connection with the IED
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        bool BeginSession(string dsnVersion, string ip, string uid,string pwd, bool isIEDCommandSupported);

        bool BeginTransaction();

        bool EndSession();

        bool CommitTransaction();

        ICPCommunication Connection { get; set; }
       
        bool CancelTransaction();

        Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath);
    }
}
