/*
 * Declares the authority subsystem facade: opening and closing sessions and transactions, checking
 * whether a user exists, validating an account and password, reading user categories and IED
 * version rows, reading XML and SPA code files, reading or writing parameters, and reading or
 * writing authority access values. Session, transaction and access-value members take an
 * autoSqlGen flag, and two communication objects are exposed, Connection and ConnectionODBC.
 */
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPAuthorityFacade
    {
        bool BeginSession(object NSO, string uid, string pwd);
        /// <summary>
        /// This overload takes the DSN version and IP address directly, plus the autoSqlGen flag
        /// and whether IED commands are supported, instead of a navigator object.
        /// </summary>
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool autoSqlGen, bool isIEDCommandSupported);
        bool EndSession(bool autoSqlGen);

        bool BeginTransaction(bool autoSqlGen);
        bool CommitTransaction(bool autoSqlGen);
        bool CancelTransaction(bool autoSqlGen);
        bool IsUserExist();
        bool ValidateUser(string account, string password);
        DataRow[] GetCategoriesPerUser();
        /// <summary>
        /// Extracts ConfigData and FirmwareVersion from IED
        /// </summary>
        /// <returns></returns>
        DataRow[] GetIEDVersion();
        DataSet ReadXMLFile(string filename);
        DataSet ReadXMLFile(string filename, string nodeName);

        object ReadParam(object nso, object param);
        object WriteParam(object nso, object parm);
        string GetSPACode(string filename, string nodeName);

        string ReadAuthorityAccessValue(string parameter, bool autoSqlGen);
        /// <summary>
        /// Takes the new access value as an int, while ReadAuthorityAccessValue returns it as a
        /// string.
        /// </summary>
        bool WriteAuthorityAccessValue(string paramter, int value, bool autoSqlGen);

        bool IsUserIsAdministrator(string usermanagementFile, string accountName);
        ICPCommunication Connection { get; set; }

        ICPCommunication ConnectionODBC { get; set; }
    }
}
