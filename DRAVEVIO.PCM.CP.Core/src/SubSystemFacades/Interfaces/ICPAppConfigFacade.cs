using System;
using System.Data;
using System.Collections.Generic;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    /// <summary>
    /// Facade used by the application configuration tool; it brackets device work in a session and,
    /// where writes are grouped, a transaction.
    /// </summary>
    public interface ICPAppConfigFacade
    {
        /// <summary>
        /// Opens the session from a navigator structure object; the overload below connects with an
        /// explicit DSN version and IP address.
        /// </summary>
        bool BeginSession(object obj, string uid, string pwd);

        /// <summary>
        /// Opens the database conenction for CRW tool
        /// </summary>
        /// <param name="dsnVersion"></param>
        /// <param name="ipAddress"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);

        /// <summary>
        /// Call only after BeginSession; finish with EndTransaction, CommitTransaction or
        /// CancelTransaction.
        /// </summary>
        bool BeginTransaction();

        bool EndSession();

        bool EndTransaction();

        bool CommitTransaction();

        bool CancelTransaction();

        /// <summary>
        /// Extracts ConfigData and FirmwareVersion from IED
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        DataRow[] GetIEDVersion(string filepath);

        /// <summary>
        /// Records one connection line of an object with its source.
        /// </summary>
        bool WriteConnections(string objOid, int lineID, string sourceID);

        bool SetUserDefinedName(string udnAttrOid, string udName);

        /// <summary>
        /// ResetFilter and UpdateFilter write filter values into the device parameters.
        /// </summary>
        bool ResetFilter(string paramValue);

        bool UpdateFilter(string objAttrIds, string paramValue);

        /// <summary>
        /// Returns the checksum parameter used for the safe copy of the connection package file.
        /// </summary>
        string GetSafeFileCopyParameter(string checkSumParam);

        string GetSafeFileCopyFileNameParameter(string IEDDescriptionFileName, string SafeFileCopyFilenameParam);

        string GetUserDefinedName(string udnAttrOid);

        /// <summary>
        /// Removes the connection line that matches both the object and the line ID.
        /// </summary>
        bool DeleteConnections(string objOid, int lineId);

        /// <summary>
        /// Aside from returning the DataSet Object, this only takes a dom document and returns
        /// DataSet Document for the specified full qualified XPath Query.
        /// </summary>
        /// <param name="xmlDocResource"></param>
        /// <param name="xPathQuery"></param>
        /// <returns></returns>
        DataSet GetXMLNodes(string filePath, string xPathQuery);
        
        /// <summary>
        /// Checking whether the Connection package configuration supports writing to HW
        /// </summary>
        ///<param name="filePath"></param>
        ///<returns></returns>
        bool IsHWWritePossible(string filePath);

        /// <summary>
        /// Get the display configuration.
        ///     1) Check for the display module whether it is a 
        ///         a)Text Module
        ///         b)Graphical Module
        ///         c)Display with Module
        /// </summary>
        ///<param name="filePath"></param>
        /// <returns>string containing the display configuration</returns>
        string GetDispalyConfiguration(string filePath);

        /// <summary>
        /// Returns the housing rows read from the description file.
        /// </summary>
        DataRow[] GetHousingInfo(string filePath);

        DataRow[] GetInstalledHWNames();

        /// <summary>
        /// Returns the installed hardware for one hardware configuration OID.
        /// </summary>
        DataRow[] GetInstalledHWInfo(string hwcfgOid);

        /// <summary>
        /// This method is used to fetch HiddenOnHMI tag.
        /// 
        /// 1) check whether an OID for each element there is HMI element with the attribute called
        ///  "HiddenOnHMI". 
        /// 2) Add this Element name with attribute names to a dictionary
        ///  object and return the "Dictionary" object.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        Dictionary<string, List<string>> GetFilterInfo(string filePath);

        /// <summary>
        /// Only for SDT(.net) tools.
        /// This method will be called only for .NET tools.
        /// The following details are gathered for the .Net tool and is stored in a
        /// dictionary.
        /// 
        /// Dictionary -> <Structure variable name, List of variable names -> with corresponding OID
        /// 
        /// Simply returns a list of all OIDs from the basicinfo table..
        /// </summary>
        /// <returns></returns>
        DataRow[] GetVisibleInfo();

        /// <summary>
        /// Write all the Libary Connections used in the IED to the HMIWrFlags table
        /// </summary>
        /// <returns></returns>
        DataRow[] GetConnections();

        /// <summary>
        /// Set the status as true for softied
        /// </summary>
        /// <param name="filePath"></param>
        bool IsSoftIED(string iedDescFile);

        /// <summary>
        /// Fetches the graphical display file over a file transfer session; the isSoftIED flag
        /// selects the soft IED folder layout.
        /// </summary>
        bool GetGraphicalFile(string server, int port, string userName, string passWord, string sourceFolder, string IEDGraphFileName, bool isSoftIED);

        /// <summary>
        /// Sends the graphical display file to the device, the reverse of GetGraphicalFile.
        /// </summary>
        bool PutGraphicalFile(string server, int port, string userName, string passWord, string targetFolder, string fileName, bool isSoftIED);

        /// <summary>
        /// Works on a single file only; zipping a whole folder is not part of this call.
        /// </summary>
        void ZipSingleFile(string zipFileName, string fileToZip);

        void UnZipSingleFile(string UnzipFileName, string fileToUnZip);

        /// <summary>
        /// Forces a signal on the device given by the navigator structure object.
        /// </summary>
        object ForceSignal(object nso, object param);

        /// <summary>
        /// Gets the ValueCode from SAPC file corresponding to given signalName.
        /// First, it will look into the InfoModule.xml parsed using XslTransform. If not found, it looks
        /// into the SPACode strings.
        /// </summary>
        /// <param name="moduleTable"></param>
        /// <param name="signalName"></param>
        /// <returns></returns>
        string ValueCode(DataTable moduleTable, string signalName);

        /// <summary>
        /// This overload reads the code from the SPA code file path given for the OID name.
        /// </summary>
        string ValueCode(string spaCodePath, string OidName);

        /// <summary>
        /// FilterInfo has hashtable of dictObjects and FBNames(List<string>)
        /// </summary>
        Dictionary<string, List<string>> FilterInfoWithSwFlags { get; set; }

        /// <summary>
        /// The flag bits and type index together describe the visibility of one OID.
        /// </summary>
        bool WriteVisibility(string Oid, int FlagBits, int TypeIndex);

        bool ClearVisibilityInfo();

        /// <summary>
        /// POU rows are cleared, written and updated through the methods that follow.
        /// </summary>
        DataRow[] GetPOUInfo();

        bool WritePOUInfo(string AppId, int POUId, string ObjOid, int Type);

        bool ClearPOUInfo();

        bool UpdatePOUInfo(int POUId, string ObjOid, int Type);

        /// <summary>
        /// This Method writes the dateTime into Table with parameter as Key. this will be used for Auto SQL Gen support only.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        bool WriteConfigurationChangedTime(string dateTime, string parameter);

        /// <summary>
        /// This Method reads the configuration changed time from the database with the input parameter as key
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        /// 
        DateTime ReadConfigurationChangedTime(string parameter);

        /// <summary>
        /// Returns the name of the parameter that holds the modification time for the file.
        /// </summary>
        string GetModficationTimeParam(string filename);

        /// <summary>
        /// The communication object that the facade works through; it must be set before any device
        /// call.
        /// </summary>
        ICPCommunication Connection { get; set; }

        /// <summary>
        /// Worksheet info and worksheet object rows are linked by the worksheet ID.
        /// </summary>
        bool WriteWorkSheetInfo(int worksheetId, string worksheetGuid, string name);

        bool WriteWorkSheetObject(int worksheetId, string objOid, int Type);

        bool DeleteWorksheetInfo();

        DataRow[] ReadWorkSheetInfo();

        DataRow[] ReadWorkSheetObject();

        /// <summary>
        /// This function returns the MD5CheckSum for a given file path
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        string ComputeMD5CheckSum(string filePath);

        /// <summary>
        /// This function Updates the parameter table with a new value for the myfcr:ConnectionPackageSafeFileCopy attr
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        bool UpdateFileSafeCopyParameter(string oid, string paramValue);

        /// <summary>
        /// Gets the name of the copied file of the connection package
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        string GetConnPackParamName(string fileName, string paramValue);

        /// <summary>
        /// This function, reads the main configuration of sw flags
        /// </summary>
        /// <returns>
        ///  The Dictionary with SW Configuration entries. Blank if main config file content
        ///  is not found.
        ///  </returns>
        Dictionary<string, string> GetSwFlagsConfiguration();

        /// <summary>
        /// Gets the UDN from the IED
        /// </summary>
        /// <param name="iNameAttrOid"></param>
        /// <returns></returns>
        string GetUDNFromIED(string iNameAttrOid);

        /// <summary>
        /// Checks if the connection package supports writing the HW config,
        /// and other parameters that needs retain HW config to be enabled
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool IsHWConfigRetainSupported(string filePath);

        /// <summary>
        /// Fetches the nodes from ICD file and schema for the specified query 
        /// </summary>
        /// <param name="fileName">ICD Filename with path</param>
        /// <param name="query">XPath query</param>
        /// <returns>Dataset containing Nodes by ICd filename and schema</returns>
        DataSet GetAssociatedBlocks(string fileName, string query);

        /// <summary>
        /// This Function gets the fbtype corresponding to the lddoname(valueref)
        /// </summary>
        /// <param name="iedDescriptionFilePath">the IED description file full path</param>
        /// <param name="dictFBnameTypeid">string, out :the dictionary with fbname and typeid pair</param>
        /// <returns>Dictionary having the typeId, FBName pair</returns>
        Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath, out Dictionary<string, string> typeIdFBnameDict);
    }
}
