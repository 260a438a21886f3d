/*
 * Declares a facade that opens sessions and transactions over a settable ICPCommunication
 * connection, starts and steers parameter read and write jobs, and reads setting groups, hardware,
 * display, filter and order-option data from description files. The session, transaction and
 * job-control members all return bool. Results come back as DataRow arrays, DataSets, strings,
 * dictionaries or untyped objects.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPParameterInstanceDataFacade
    {
        /// <summary>
        /// Two BeginSession overloads: one takes an untyped object plus credentials, the other a
        /// dsnVersion, an ip, credentials and an isIEDCommandSupported flag.
        /// </summary>
        bool BeginSession(object obj, string uid, string pwd);
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);
        bool BeginTransaction();
        bool EndSession();
        bool CommitSession();
        bool CancelTransaction();
        bool RetryParameterJob();
        bool SkipParameterJob();
        bool StopParameterJob();
        DRAVEVIO.PCM.CP.Core.Interfaces.ICPCommunication Connection { get; set; }
        DataRow[] GetIEDVersion(string filepath);
        /// <summary>
        /// The write job has a batch form taking an array of descriptions and a single form taking
        /// one description and one setting group number, and neither returns a value.
        /// </summary>
        void StartParameterWriteJob(Object[] descArray, Object jobControl);
        void StartParameterWriteJob(Object paramDescription, Object jobControl, int settingGroupNumber);
        void StartParameterReadJob(Object desc, Object jobControl, int settingGroupNumber);
        /// <summary>
        /// In the batch read form, settingGroupNumbers is an array separate from descArray, and the
        /// signature does not tie their lengths together.
        /// </summary>
        void StartParameterReadJob(Object[] descArray, Object jobControl, int[] settingGroupNumbers);
        Int32 ReadParameterViaODBC(string parameter, string uid, string pwd);
        bool WriteParameterViaODBC(string parameter, int value);
        /// <summary>
        /// ReadParameter, CommunicationSynchro, WriteParameter and GetActiveSettings share one
        /// untyped shape, an nso and a param object in and an object out, so callers must cast the
        /// result.
        /// </summary>
        Object ReadParameter(Object nso, Object param);
        Object CommunicationSynchro(Object nso, Object param);
        Object WriteParameter(object nso, object param);
        string GetSPACode(string Filename, string Nodename, string readwrite);
        int SettingGroupsInUse(string location);
        Object GetActiveSettings(Object nso, Object param);
        bool HasFunctionSpecificSettings(string Filename, string Nodename);
        bool WriteNoOfSettings(int value);
        int GetNoOfSettingsFromIED();
        DateTime ReadConfigurationChangedTime(string parameter);
        /// <summary>
        /// Has the same dictionary shape as the result of GetFilterInfo, a string key mapped to a
        /// list of strings.
        /// </summary>
        Dictionary<string, List<string>> FilterInfoWithSwFlags { get; set; }
        Dictionary<string, List<string>> GetFilterInfo(string filePath);
        String GetDispalyConfiguration(string filePath);
        string GetModficationTimeParam(string filename);
        string GetConnPackParamName(string fileName, string paramValue);
        DataRow[] GetHWConfiguration();
        String GetInstalledHWInfo(string hwcfgOid);
        string GetHousingTypename(string filePath);
        /// <summary>
        /// Returns the name and hands back a second value through the displayFlagOID out parameter.
        /// </summary>
        string GetDisplayTypeName(string filePath, out string displayFlagOID);
        DataSet GetOrderOptions(string filePath);
        /// <summary>
        /// Returns one string-to-string dictionary and fills a second one, typeIdFBnameDict,
        /// through an out parameter.
        /// </summary>
        Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath, out Dictionary<string, string> typeIdFBnameDict);
    }
}
