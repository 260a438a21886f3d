using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    /// <summary>
    /// Facade for events and synchrocheck.
    /// </summary>
    public interface ICPEVTFacade
    {
        /// <summary>
        /// Opens the session from an object with the given account.
        /// </summary>
        bool BeginSession(object obj, string uid, string pwd);

        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);

        bool BeginTransaction();

        bool CommitTransaction();

        /// <summary>
        /// Rolls back the open transaction.
        /// </summary>
        bool RollBackTransaction();

        void EndSession();

        /// <summary>
        /// Extracts ConfigData and FirmwareVersion from the XMLData
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        DataRow[] GetIEDVersion(string filepath);

        /// <summary>
        /// Starts synchrocheck communication with the given parameter.
        /// </summary>
        object CommunicationSynchro(object nso, object param);

        /// <summary>
        /// This function starts communication with IED, Loads both Synchrocheck condition and Dead line condition
        /// </summary>
        /// <param name="nso">CPNSO, description of SynchroCheck condition</param>
        /// <param name="param">CPNSO, description of DeadLine condition</param>
        /// <returns></returns>
        object CommunicationSynchro_New(object nso, Object[] param);

        /// <summary>
        /// Returns the values of the node in the file.
        /// </summary>
        DataSet GetValues(string filePath, string nodeName);

        /// <summary>
        /// Returns the event XML file for the event name.
        /// </summary>
        string EventXMLFile(string iedDescFile, string eventName);

        /// <summary>
        /// Reads the events that match the XPath query into the named table.
        /// </summary>
        DataTable ReadEventFile(string filename, string xPathQuery, string eventTableName);

        /// <summary>
        /// Communication Read for SC1 and DL synchrocondition
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        object SynCommunicationBeginAndWriteJob(object nso, object param);
        
        /// <summary>
        /// Returns the SPA address from the file.
        /// </summary>
        string GetSPAAddressValue(string filePath);

        /// <summary>
        /// SPABeginSession must be paired with SPAEndSession.
        /// </summary>
        bool SPABeginSession(object obj);

        void SPAEndSession();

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

        /// <summary>
        /// Returns the parameter name for the connection package file.
        /// </summary>
        string GetConnPackParamName(string fileName, string paramValue);

        /// <summary>
        /// The communication object the facade works through.
        /// </summary>
        ICPCommunication Connection { get; set; }
    }
}
