/*
 * Declares the facade for CMT database work: a session opened from DSN version, IP address and
 * credentials, with a transaction begun, committed or rolled back around changes. Within it,
 * callers add, read and delete signal point list and master point list rows, validate an XML file
 * against a schema file, query XML nodes, read a configuration changed time and read a parameter
 * value from a file. Connection exposes the communication object and DebugMessage a read-only
 * message.
 */
using System;
using System.Data;
using System.Collections;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPCMTFacade
    {
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);
        bool BeginTransaction();
        bool CommitTransaction();
        bool RollBackTransaction();

        bool EndSession();

        /// <summary>
        /// Extracts ConfigData and FirmwareVersion from IED Description File if these fields exits
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        DataRow[] GetIEDNameVersion(string filepath);
        /// <summary>
        /// Keys arrive as a params array, so any number of them, including none, may be passed.
        /// </summary>
        bool DeleteSignalPointList(params object[] keys);
        bool DeleteMasterPointList(params object[] keys);
        bool AddSignalPointList(int pointListKey, int pointType, string attrOID);
        /// <summary>
        /// Point properties arrive in a non-generic Hashtable, so keys and values are untyped
        /// objects.
        /// </summary>
        bool AddMasterPointList(int masterID, int pointListKey, Hashtable objectProperties);
        DataRow[] GetSignalPointList();
        DataRow[] GetMasterPointList();
        //Gets point values from SPCPointList ,Master string and unit string
        DataRow[] GetMasterPointList(int masterId);
        bool ValidateXMLFile(string xmlFilePath, string schameFilePath);
        DataSet ReadXMLFileNode(string filename, string xPathQuery);
        DateTime ReadConfigurationChangedTime(string parameter);
        string GetParamValue(string filePath, string parameterName);

        ICPCommunication Connection { get; set; }
        string DebugMessage { get; }
    }
}
