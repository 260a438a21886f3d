using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    /// <summary>
    /// Facade for the monitoring tool.
    /// </summary>
    public interface ICPMTFacade
    {
        /// <summary>
        /// Opens the session from an object with the given account.
        /// </summary>
        bool BeginSession(object obj, string uid, string pwd);

        /// <summary>
        /// Opens the session with a DSN version, IP address and account.
        /// </summary>
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);
        /// <summary>
        /// Extracts ConfigData and FirmwareVersion from IED Description File if these fields exits
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        DataRow[] GetIEDNameVersion(string filepath);

        /// <summary>
        /// Closes the session.
        /// </summary>
        void EndSession();

        /// <summary>
        /// Returns the values of the node in the file.
        /// </summary>
        DataSet GetValues(string filePath, string nodeName);

        /// <summary>
        /// Returns the value code for the OID name.
        /// </summary>
        string ValueCode(string filePath, string oidName);

        /// <summary>
        /// Description - Command, No Data exchange is required
        /// calls commnad SM0086
        /// Force signals without undo
        /// </summary>
        object ForceSignal(Object nso, Object param);

        /// <summary>
        /// Returns the function list from the file.
        /// </summary>
        DataSet GetFunctionList(string filePath);
        /// <summary>
        /// Returns the hardware list from the file.
        /// </summary>
        DataSet GetHardareList(string filePath);
        /// <summary>
        /// Returns the name stored for the attribute ID.
        /// </summary>
        string SelectIName(string iNameAttrId);
        /// <summary>
        /// Returns the function block parameters from the file.
        /// </summary>
        DataSet GetFBParameters(string fileName);
       
        /// <summary>
        /// Gets the name of the copied file of the connection package
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        string GetConnPackParamName(string fileName, string paramValue);

        /// <summary>
        /// Reads the time stored under the parameter key.
        /// </summary>
        DateTime ReadConfigurationChangedTime(string parameter);
        /// <summary>
        /// The communication object the facade works through.
        /// </summary>
        ICPCommunication Connection { get; set; }
    }
}
