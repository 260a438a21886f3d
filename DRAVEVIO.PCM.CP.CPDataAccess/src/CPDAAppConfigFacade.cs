/*
 * Serves as the application-configuration data layer: it reads device description XML through one
 * shared XML data-access object, and reads and writes configuration tables (ObjParams,
 * RTConnections, VisibilityInfo, POUInfo, WorksheetInfo, WorksheetObjects) through an ODBC-style
 * communication channel. Session and transaction calls pick a channel from the isAutoSQLGenMode
 * flag; the table methods assume BeginSession has already opened the ODBC channel. XML lookups
 * often supply the ObjAttrOid names that are then queried in ObjParams, as GetFilterInfo does when
 * it merges software and hardware flag results. Separate helpers handle FTP and SPA transfers, zip
 * packing and unpacking with SharpZipLib, MD5 checksums, and a CFBInstanceData.xml file built up
 * in a temp folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using DRAVEVIO.PCM.Communication.ICommunicationManager;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.PCMInterfaces;
using ICSharpCode.SharpZipLib.Zip;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    public class CPDAAppConfigFacade : ICPAppConfigFacade
    {
        private IDataAccess dataAccess;                 //Common for both AutoSQLGen & FTP&SPA communications
        private ICPCommunication cpCommunication;       //Used only when communication type is FTP&SPA
        /// <summary>
        /// Communication channel for file transfers; GetGraphicalFile and PutGraphicalFile each
        /// open and close their own session on it.
        /// </summary>
        private ICPCommunication communicationViaFTP = null;
        /// <summary>
        /// Communication channel used only by ForceSignal, which opens a new session for every
        /// write.
        /// </summary>
        private ICPCommunication communicationViaSPA = null;
        private string connectString;                   //Used only when communication type is AutoSQLGen
        /// <summary>
        /// ODBC channel behind every ObjParams, RTConnections, VisibilityInfo, POUInfo and
        /// Worksheet query; the Connection property can replace it.
        /// </summary>
        private ICPCommunication autoSQLGenODBCCommunication;
        /// <summary>
        /// Holds server and port between calls and is overwritten by each FTP transfer before its
        /// session starts.
        /// </summary>
        CPFTPObject cpFTPObject = null;
        /// <summary>
        /// Selects the ODBC channel (true) or cpCommunication (false) in the transaction and
        /// session methods; it starts true and no method here assigns it.
        /// </summary>
        private bool isAutoSQLGenMode = true;
        /// <summary>
        /// Filter map keyed "flag*appId*typeId"; it must be set through FilterInfoWithSwFlags
        /// before GetFilterInfo runs.
        /// </summary>
        private Dictionary<string, List<string>> filterInfoWithFlagName = null;

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted filter literal, e.g. O'Neil
        /// becomes O''Neil; null is returned as null so the caller's concatenation gives an empty
        /// literal.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks that path resolves to baseFolder itself or to something beneath it. Both are made
        /// absolute and trailing separators are trimmed, and the comparison ignores case. The
        /// separator added after the base stops a sibling matching on prefix: with base C:\out,
        /// C:\out\a passes but C:\outside fails. An empty or null argument resolves to the current
        /// directory.
        /// </summary>
        private static bool IsWithinFolder(string baseFolder, string path)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(full, baseFull, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(baseFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads every ObjParams row whose ObjAttrOid contains Sys.FLAGS into a case-insensitive
        /// map of ObjAttrOid to trimmed ParamValue. Two rows whose names differ only in case make
        /// Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> GetSwFlagsConfiguration()
        {
            Dictionary<string, string> swFlags = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            DataRow[] swFlagInfo = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid LIKE '%Sys.FLAGS%'");
            foreach (DataRow row in swFlagInfo)
            {
                swFlags.Add(row["ObjAttrOid"].ToString(), row["ParamValue"].ToString().Trim());
            }
            return swFlags;
        }

        /// <summary>
        /// Finds the display flag name from the first Flag row under OrderOptions/Display in the
        /// XML file, then returns that flag's trimmed ParamValue from ObjParams. If several rows
        /// match, the last one wins; if none match, the empty string is returned. A missing Flag
        /// table or row throws.
        /// </summary>
        public string GetDispalyConfiguration(string filePath)
        {
            string display_config_value = "";
            try
            {
                dataAccess.OpenConnection(filePath);
                DataSet dataSetVisibleInfo = dataAccess.ExecuteSelect("//OrderOptions//Display");
                string visibleInfoObjAttrOidName = dataSetVisibleInfo.Tables["Flag"].Rows[0]["Name"].ToString();
                DataRow[] swFlagInfo = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(visibleInfoObjAttrOidName) + "'");

                foreach (DataRow row in swFlagInfo)
                {
                    display_config_value = row["ParamValue"].ToString().Trim();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return display_config_value;
        }

        /// <summary>
        /// Builds a case-insensitive map of hardware flag names to trimmed values. The display flag
        /// (first Flag row under OrderOptions/Display) is looked up first, then each FSEL row under
        /// OrderOptions/HW. A name found in both places, or twice, makes Add throw. The XML
        /// connection opened here is left open.
        /// </summary>
        private Dictionary<string, string> GetHwFlagsConfiguration(string filePath)
        {
            Dictionary<string, string> FlagsandValues = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            dataAccess.OpenConnection(filePath);
            DataSet dataSetVisibleInfo = dataAccess.ExecuteSelect("//OrderOptions//Display");

            string visibleInfoObjAttrOidName = dataSetVisibleInfo.Tables["Flag"].Rows[0]["Name"].ToString();
            DataRow[] swFlagInfo = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(visibleInfoObjAttrOidName) + "'");

            foreach (DataRow row in swFlagInfo)
            {
                FlagsandValues.Add(row["ObjAttrOid"].ToString(), row["ParamValue"].ToString().Trim());
            }

            // The FSEL table exists only when the HW section has FSEL nodes, hence the null check
            // before looping.
            dataSetVisibleInfo = dataAccess.ExecuteSelect("//OrderOptions//HW");
            if (dataSetVisibleInfo.Tables["FSEL"] != null)
            {
                foreach (DataRow row in dataSetVisibleInfo.Tables["FSEL"].Rows)
                {
                    swFlagInfo = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(row["Name"].ToString()) + "'");

                    foreach (DataRow row1 in swFlagInfo)
                    {
                        FlagsandValues.Add(row1["ObjAttrOid"].ToString(), row1["ParamValue"].ToString().Trim());
                    }
                }
            }
            return FlagsandValues;
        }

        /// <summary>
        /// Returns function blocks tied to one flag value, keyed by FBName Name, each with AppID,
        /// Name and InstanceNumber strings. It returns null when no FBName nodes match. Flag and
        /// value go into the XPath unescaped, so a quote inside either produces an invalid
        /// expression.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetAssociatedHWFunctionBlocks(string FselFlag, string FselFlagValue, string iedDescriptionFile)
        {
            Dictionary<string, Dictionary<string, string>> fbNamesAndParameters = null;
            DataSet dataSetHWInfo = null;
            try
            {
                dataAccess.OpenConnection(iedDescriptionFile);
                dataSetHWInfo = dataAccess.ExecuteSelect("//OrderOptions//HW//FSEL[@Name='" + FselFlag + "']//HWName[@Value='" + FselFlagValue + "']");
            }
            catch (XmlException)
            {
                dataSetHWInfo = dataAccess.ExecuteSelect("//OrderOptions//Display//Flag[@Name='" + FselFlag + "']//DisplayName[@Value='" + FselFlagValue + "']");
            }
            if (dataSetHWInfo != null && dataSetHWInfo.Tables["FBName"] != null)
            {
                fbNamesAndParameters = new Dictionary<string, Dictionary<string, string>>();
                Dictionary<string, string> TempdictFBNamesAndParams = null;
                foreach (DataRow row in dataSetHWInfo.Tables["FBName"].Rows)
                {
                    TempdictFBNamesAndParams = new Dictionary<string, string>();
                    TempdictFBNamesAndParams.Add("AppID", row["AppID"].ToString());
                    TempdictFBNamesAndParams.Add("Name", row["Name"].ToString());
                    TempdictFBNamesAndParams.Add("InstanceNumber", row["InstanceNumber"].ToString());
                    // Keyed by block name, so two FBName rows with the same Name make Add throw
                    // ArgumentException.
                    fbNamesAndParameters.Add(row["Name"].ToString(), TempdictFBNamesAndParams);
                }
            }
            dataAccess.CloseConnection();
            return fbNamesAndParameters;
        }

        /// <summary>
        /// Creates every channel up front from one factory: SPA, secure FTP, an unknown-protocol
        /// channel, and the ODBC channel. It also creates the XML reader, the FTP settings object
        /// and the connect-string helper. No session is opened here.
        /// </summary>
        public CPDAAppConfigFacade()
        {
            ICPCommunicationFactory ICPComfactory = new CPCommunicationFactory();
            dataAccess = (new DataAccessFactory().GetDataAccessObject(DataAccessEnum.Xml));
            communicationViaSPA = ICPComfactory.GetPCMCPCommunication(ProtocolEnum.SPA);
            communicationViaFTP = ICPComfactory.GetPCMCPCommunication(ProtocolEnum.SecureFTP);
            cpCommunication = ICPComfactory.GetPCMCPCommunication(ProtocolEnum.Unknown);
            autoSQLGenODBCCommunication = ICPComfactory.GetPCMCPCommunication(ProtocolEnum.AutoSQLGenODBC);
            cpFTPObject = new CPFTPObject();
            cpDAHelper = new CPDataAccessHelper();
        }

        public bool BeginSession(object obj, string uid, string pwd)
        {
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// Builds the connect string from the DSN version, IP and credentials, then opens the ODBC
        /// session and starts a transaction at once. It returns true only when both succeed;
        /// short-circuit &amp;&amp; skips BeginTransaction if the session fails. Exceptions
        /// propagate. connectString is kept in the field.
        /// </summary>
        public bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool bResult = false;
            try
            {
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                if ((autoSQLGenODBCCommunication.BeginSession(connectString)) && (autoSQLGenODBCCommunication.BeginTransaction()))
                    bResult = true;
                else
                    bResult = false;
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Starts a transaction on the channel chosen by isAutoSQLGenMode. It returns false without
        /// error when that channel is null, and otherwise returns whatever the channel reports.
        /// </summary>
        public bool BeginTransaction()
        {
            bool bResult = false;
            try
            {
                //We use AutoSQLGen ODBC driver for AC800M protocol
                if (isAutoSQLGenMode)
                {
                    if (autoSQLGenODBCCommunication != null)
                    {
                        bResult = autoSQLGenODBCCommunication.BeginTransaction();
                    }
                }
                //We use FTP and SPA for AC460, AC960, AC450 protocols
                else
                {
                    if (cpCommunication != null)
                    {
                        bResult = cpCommunication.BeginTransaction();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Ends the session on the selected channel and returns true once EndSession returns. A
        /// null channel gives false; exceptions propagate.
        /// </summary>
        public bool EndSession()
        {
            bool bResult = false;
            try
            {
                //We use AutoSQLGen ODBC driver for AC800M protocol
                if (isAutoSQLGenMode)
                {
                    if (autoSQLGenODBCCommunication != null)
                    {
                        autoSQLGenODBCCommunication.EndSession();
                        bResult = true;
                    }
                }
                //We use FTP and SPA for AC460, AC960, AC450 protocols
                else
                {
                    if (cpCommunication != null)
                    {
                        cpCommunication.EndSession();
                        bResult = true;
                    }
                }
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Commits on the selected channel exactly as CommitTransaction does; true means only that
        /// the commit call did not throw.
        /// </summary>
        public bool EndTransaction()
        {
            bool bResult = false;
            try
            {
                //We use AutoSQLGen ODBC driver for AC800M protocol
                if (isAutoSQLGenMode)
                {
                    if (autoSQLGenODBCCommunication != null)
                    {
                        autoSQLGenODBCCommunication.CommitTransaction();
                        bResult = true;
                    }
                }
                //We use FTP and SPA for AC460, AC960, AC450 protocols
                else
                {
                    if (cpCommunication != null)
                    {
                        cpCommunication.CommitTransaction();
                        bResult = true;
                    }
                }
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        public bool CommitTransaction()
        {
            bool bResult = false;
            try
            {
                //We use AutoSQLGen ODBC driver for AC800M protocol
                if (isAutoSQLGenMode)
                {
                    if (autoSQLGenODBCCommunication != null)
                    {
                        autoSQLGenODBCCommunication.CommitTransaction();
                        bResult = true;
                    }
                }
                //We use FTP and SPA for AC460, AC960, AC450 protocols
                else
                {
                    if (cpCommunication != null)
                    {
                        cpCommunication.CommitTransaction();
                        bResult = true;
                    }
                }
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Rolls back on the selected channel and returns the channel's own result, or false when
        /// that channel is null.
        /// </summary>
        public bool CancelTransaction()
        {
            bool bResult = false;
            try
            {
                //We use AutoSQLGen ODBC driver for AC800M protocol
                if (isAutoSQLGenMode)
                {
                    if (autoSQLGenODBCCommunication != null)
                    {
                        bResult = autoSQLGenODBCCommunication.CancelTransaction();
                    }
                }
                //We use FTP and SPA for AC460, AC960, AC450 protocols
                else
                {
                    if (cpCommunication != null)
                    {
                        bResult = cpCommunication.CancelTransaction();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return bResult;
        }

        public Dictionary<string, List<string>> FilterInfoWithSwFlags
        {
            get { return filterInfoWithFlagName; }
            set { filterInfoWithFlagName = value; }
        }

        /// <summary>
        /// Builds a map of "appId*typeId" to instance numbers from FilterInfoWithSwFlags, whose
        /// keys are "flag*appId*typeId". A key is taken when its flag is a software flag equal to
        /// "1", or a nonzero hardware flag whose associated block matches the key's AppID, type and
        /// instance numbers. If neither flag set has any entries, the empty map is returned at
        /// once.
        /// </summary>
        public Dictionary<string, List<string>> GetFilterInfo(string filePath)
        {

            Dictionary<string, List<string>> result = null;
            try
            {
                result = new Dictionary<string, List<string>>();
                Dictionary<string, string> typeIdFBDict = new Dictionary<string, string>();
                // typeIdFBDict maps TypeId to block name. The hardware match needs it, and a
                // missing TypeId or a null map (no FBName nodes) throws there.
                var fBTypeIds = GetFBTypeIds(filePath, out typeIdFBDict);

                Dictionary<string, string> swFlagsAndValues = GetSwFlagsConfiguration();
                Dictionary<string, string> hwFlagsAndValues = GetHwFlagsConfiguration(filePath);
                Dictionary<string, Dictionary<string, Dictionary<string, string>>> dictFlaginfoNamesAndParams = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
                if (swFlagsAndValues.Count == 0 && hwFlagsAndValues.Count == 0)
                {
                    return result;
                }
                foreach (var key in FilterInfoWithSwFlags.Keys)
                {

                    // Requires at least three '*' parts, e.g. "FLAG1*APP2*T5" gives flag FLAG1 and
                    // result key "APP2*T5"; fewer parts throw IndexOutOfRangeException.
                    string[] keyData = key.Split('*');
                    string flagName = keyData[0].ToString().Trim();
                    // swFlagsAndValues holds full ObjAttrOid names, so flagName must be the whole
                    // oid; the dictionary ignores case but the value must be exactly "1".
                    if (swFlagsAndValues.ContainsKey(flagName) && swFlagsAndValues[flagName].ToString() == "1")
                    {
                        if (result.ContainsKey(keyData[1].Trim() + "*" + keyData[2].Trim()))
                        {
                            // The list is joined and re-split so that entries holding several
                            // numbers are flattened: ["1,2","3"] becomes "1", "2", "3". Each is
                            // added only if it is not already in the list. This split keeps empty
                            // strings, while the new-list branch below drops them.
                            var uniqueValues = string.Join(",", FilterInfoWithSwFlags[key]).Split(',');
                            foreach (var instance in uniqueValues)
                            {
                                if (!result[keyData[1].Trim() + "*" + keyData[2].Trim()].Contains(instance))
                                {
                                    result[keyData[1].Trim() + "*" + keyData[2].Trim()].Add(instance);
                                }
                            }

                        }
                        else
                        {
                            List<string> newList = new List<string>();
                            newList.AddRange(string.Join(",", FilterInfoWithSwFlags[key]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                            result.Add(keyData[1].Trim() + "*" + keyData[2].Trim(), newList);
                        }
                    }

                    if (hwFlagsAndValues != null && hwFlagsAndValues.Count > 0)
                    {
                        if (hwFlagsAndValues.ContainsKey(flagName) && hwFlagsAndValues[flagName].ToString() != "0")
                        {
                            // Function blocks are fetched from the XML once per flag and cached; a
                            // null result is cached too, and the null check below then skips the
                            // flag.
                            if (!dictFlaginfoNamesAndParams.ContainsKey(flagName))
                            {
                                dictFlaginfoNamesAndParams.Add(flagName, GetAssociatedHWFunctionBlocks(flagName, hwFlagsAndValues[flagName], filePath));
                            }
                            if (dictFlaginfoNamesAndParams.ContainsKey(flagName) && dictFlaginfoNamesAndParams[flagName] != null)
                            {
                                // The block is found by mapping the key's TypeId to a block name.
                                // It matches when its AppID equals the untrimmed appId part and
                                // its InstanceNumber equals the joined values: values ["1","2"]
                                // match only an InstanceNumber of exactly "1,2".
                                if (dictFlaginfoNamesAndParams[flagName].ContainsKey(typeIdFBDict[keyData[2]]) && dictFlaginfoNamesAndParams[flagName][typeIdFBDict[keyData[2]]]["AppID"] == keyData[1] && dictFlaginfoNamesAndParams[flagName][typeIdFBDict[keyData[2]]]["InstanceNumber"] == string.Join(",", FilterInfoWithSwFlags[key]))
                                {
                                    if (result.ContainsKey(keyData[1].Trim() + "*" + keyData[2].Trim()))
                                    {
                                        var uniqueValues = string.Join(",", FilterInfoWithSwFlags[key]).Split(',');
                                        foreach (var instance in uniqueValues)
                                        {
                                            if (!result[keyData[1].Trim() + "*" + keyData[2].Trim()].Contains(instance))
                                            {
                                                result[keyData[1].Trim() + "*" + keyData[2].Trim()].Add(instance);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> newList = new List<string>();
                                        newList.AddRange(string.Join(",", FilterInfoWithSwFlags[key]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        result.Add(keyData[1].Trim() + "*" + keyData[2].Trim(), newList);
                                    }
                                }
                            }
                        }
                    }
                    // Any key containing "$" also stores its list, unmerged, under "$"; a second
                    // such key makes Add throw ArgumentException.
                    if (key.Contains("$") == true)
                    {
                        result.Add("$", FilterInfoWithSwFlags[key]);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Get IED Version, Revision, Name Information which is required for UpgradeRetainInformation Object while CCDImportOfflineConfiguration process.
        /// </summary>
        /// <param name="filepath">IEDDescription File Path</param>
        /// <returns>List of DataRow Tuples having Parameter Information</returns>
        public DataRow[] GetIEDVersion(string filepath)
        {
            // The XML ConnPack elements IED.Name, IED.Version and IED.Revision hold ObjAttrOid
            // names, not values. Their ObjParams rows are fetched with one IN query. Rows come
            // back in whatever order the channel gives, so callers should tell them apart by
            // ObjAttrOid. A missing element throws IndexOutOfRangeException.
            DataSet dataSetIEDVersion = new DataSet();
            DataRow[] iedVer = null;
            try
            {
                dataAccess.OpenConnection(filepath);
                dataSetIEDVersion = dataAccess.ExecuteSelect("//ConnPack");
                string iedName = dataSetIEDVersion.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
                string iedVersion = dataSetIEDVersion.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();
                string iedRevision = dataSetIEDVersion.Tables["Element"].Select("Name='IED.Revision'")[0]["Value"].ToString();
                iedVer = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid in ('" + EscapeFilterValue(iedRevision) + "', '" + EscapeFilterValue(iedVersion) + "', '" + EscapeFilterValue(iedName) + "')");
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Closes the XML connection whether or not the lookup succeeded, so the next XML
                // read starts clean.
                dataAccess.CloseConnection();
                if (dataSetIEDVersion != null)
                {
                    dataSetIEDVersion.Dispose();
                }
            }
            return iedVer;
        }

        /// <summary>
        /// Inserts a connection row for the given Target Object and LineId.
        /// </summary>
        /// <param name="objOid">Target Object OId</param>
        /// <param name="lineID">Line Id of Connection</param>
        /// <param name="sourceID">Source Id of Connection</param>
        /// <returns>Whether Insert Operation is Success or Not</returns>

        public bool WriteConnections(string objOid, int lineID, string sourceID)
        {
            bool bResult = false;
            // Both identifiers are required; lineID is not checked and may be any value.
            if (string.IsNullOrEmpty(sourceID) || string.IsNullOrEmpty(objOid))
            {
                throw new ArgumentException();
            }
            //Assumption of static row entries, So no row delete option
            //row[targetIdx] formal-argument objectOid and row[lineIdx] will be equal to count+1 to identify unique information
            try
            {
                // Values are passed in the order the RTConnections columns expect: object oid,
                // line id, source id.
                autoSQLGenODBCCommunication.InsertOneRow("RTConnections", objOid, lineID, sourceID);
                bResult = true;
            }
            catch (Exception)
            {
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Method is used to set the User Defined Name for the given Object Attribute OId.
        /// </summary>
        /// <param name="udnAttrOid">User Defined Name Attribute OId</param>
        /// <param name="udName">User Defined Name Node Value</param>
        /// <returns>Whether Update Operation is Success or Not</returns>

        public bool SetUserDefinedName(string udnAttrOid, string udName)
        {
            bool bResult = false;
            try
            {
                // Returns false, not an exception, when no row has this ObjAttrOid.
                int updatedRows = autoSQLGenODBCCommunication.UpdateRows("ObjParams", "ObjAttrOid='" + EscapeFilterValue(udnAttrOid) + "'",
                                                      new string[] { "ParamValue" }, new object[] { udName });
                if (updatedRows > 0)
                {
                    bResult = true;
                }

            }
            catch (Exception)
            {
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Method is used to Set the Fitler to the given Attribute OId Name in CFG File.
        /// </summary>
        /// <param name="paramValue">Value Parameter</param>
        /// <returns>Whether Update Operation is Success or Not</returns>

        public bool ResetFilter(string paramValue)
        {
            bool bResult = false;
            int updatedRows;
            try
            {
                // The pattern has no trailing wildcard, so every ObjParams row whose ObjAttrOid
                // ends in Filter gets the same value; the result is true if at least one row
                // changed.
                updatedRows = autoSQLGenODBCCommunication.UpdateRows("ObjParams", "ObjAttrOid LIKE '%Filter'",
                                                  new string[] { "ParamValue" }, new object[] { paramValue });
                if (updatedRows > 0)
                    bResult = true;
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Method is used to Set the Fitler to the given Attribute OId Name in CFG File.
        /// </summary>
        /// <param name="objAttrIds">Object Attribute OIDs</param>
        /// <param name="paramValue">Value Parameter</param>
        /// <returns>Whether Update Operation is Success or Not</returns>
        public bool UpdateFilter(string objAttrIds, string paramValue)
        {
            bool bResult = false;
            int updatedRows = 0;
            try
            {
                // objAttrIds goes into the IN list exactly as given, so the caller supplies
                // quoted, comma-separated oids such as 'A.Filter','B.Filter'.
                updatedRows = autoSQLGenODBCCommunication.UpdateRows("ObjParams", "ObjAttrOid IN(" + objAttrIds + ")",
                                                  new string[] { "ParamValue" }, new object[] { paramValue });
                if (updatedRows > 0)
                    bResult = true;
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Method is used to Get the User Defined Name for the given Object Attribute OId.
        /// </summary>
        /// <param name="udnAttrOid">User Defined Name Attribute OId</param>
        /// <returns>User Defined Name Node Value</returns>
        public string GetUserDefinedName(string udnAttrOid)
        {
            DataRow[] dr;
            string udName = null;
            try
            {
                dr = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(udnAttrOid) + "'");
                if (dr.Length != 0)
                {
                    // With several matches, only the first row's value is returned; null means no
                    // row was found.
                    udName = dr[0]["ParamValue"].ToString();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return udName;
        }

        /// <summary>
        /// Delete the Connections of the Given Target Object Oid And LineId
        /// </summary>
        /// <param name="objOid">Object OId</param>
        /// <param name="lineId">Line Id of Connections</param>
        /// <returns>whether Connection Point Information Deleted Successfully or not</returns>
        public bool DeleteConnections(string objOid, int lineId)
        {
            bool bRetValue = false;
            try
            {
                // lineId is an integer and is placed in the filter unquoted; the result is false
                // when no row matched both conditions.
                int deletedRows = autoSQLGenODBCCommunication.DeleteRows("RTConnections", "ObjOid = '" + EscapeFilterValue(objOid) + "' " + "AND " + " LineId = " + lineId + "");
                if (deletedRows > 0)
                    bRetValue = true;
            }
            catch (Exception)
            {
                bRetValue = false;
                throw;
            }
            return bRetValue;
        }

        public DataRow[] GetHousingInfo(string filePath)
        {
            DataRow[] housingInfo = null;
            // The first Flag under OrderOptions/Housing names the oid. Only its row is returned,
            // and only if ParamValue compares at or above '1'; otherwise the array is empty.
            DataSet dataSetVisibleInfo = GetXMLNodes(filePath, "OrderOptions//Housing");

            string visibleInfoObjAttrOidName = dataSetVisibleInfo.Tables["Flag"].Rows[0]["Name"].ToString();
            housingInfo = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(visibleInfoObjAttrOidName) + "' AND ParamValue >= '1'");
            return housingInfo;
        }

        public DataRow[] GetInstalledHWNames()
        {
            DataRow[] hWName = null;
            // Both substrings must appear in the same ObjAttrOid, so this returns installed HWCFG
            // FSEL selections with ParamValue at or above '1'.
            hWName = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid LIKE '%HWCFG%' AND ObjAttrOid LIKE '%FSEL%' AND ParamValue >= '1'");
            return hWName;
        }

        public DataRow[] GetInstalledHWInfo(string hwcfgOid)
        {
            return autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeFilterValue(hwcfgOid) + "'");
        }

        /// <summary>
        /// Method is used to Read the given Node from the XML File
        /// </summary>
        /// <param name="filePath">XML File with Path</param>
        /// <param name="xPathQuery">Node Name</param>
        /// <returns>DataSet Object Containing Node Information</returns>
        public DataSet GetXMLNodes(string filePath, string xPathQuery)
        {
            DataSet ds = new DataSet();
            //pass the file path here
            dataAccess.OpenConnection(filePath);

            // "//" is prepended, so callers pass a path without leading slashes:
            // "OrderOptions//Housing" runs as "//OrderOptions//Housing".
            ds = dataAccess.ExecuteSelect("//" + xPathQuery + "");

            dataAccess.CloseConnection();
            return ds;
        }

        /// <summary>
        /// Check Whether hardware write possible or not for  the device
        /// </summary>
        /// <param name="filePath">File containing path</param>
        /// <returns>True or False, depends on the HWT.WritePossible Flag set in the database</returns>
        public bool IsHWWritePossible(string filePath)
        {
            string val;
            DataSet ds;
            DataRow[] drNodes;
            string sTagName = string.Empty;
            sTagName = "ConnPack";
            ds = GetXMLNodes(filePath, sTagName);
            // The value must be an integer string: "0" gives false and any other integer gives
            // true. A missing element throws IndexOutOfRangeException and non-numeric text throws
            // FormatException.
            drNodes = ds.Tables["Element"].Select("Name='HWT.WritePossible'");
            val = drNodes[0]["Value"].ToString();
            return (Convert.ToBoolean(Convert.ToInt32(val)));
        }

        public bool IsHWConfigRetainSupported(string filePath)
        {
            bool isHWConfigRetainSupported = false;
            DataSet ds;
            DataRow[] drNodes;
            string sTagName = string.Empty;
            sTagName = "ConnPack";
            ds = GetXMLNodes(filePath, sTagName);
            // Unlike IsHWWritePossible, this value is the text "true" or "false", and a missing
            // element means false instead of an error.
            drNodes = ds.Tables["Element"].Select("Name = 'HWT.IsHardwareConfigRetainSupported'");
            if (drNodes.Length != 0)
            {
                isHWConfigRetainSupported = Convert.ToBoolean(drNodes[0]["Value"].ToString().ToLower());
            }
            return isHWConfigRetainSupported;
        }

        /// <summary>
        /// Method is used to read all the Rows in the RTConnections Table
        /// </summary>
        /// <returns>List of DataRows in the Object where each Row Contains Tuple Elements</returns>
        public DataRow[] GetConnections()
        {
            return autoSQLGenODBCCommunication.SelectRows("RTConnections", "");
        }

        /// <summary>
        /// Get IEDData
        /// </summary>
        /// <param name="iedDescFile">IED Description File containing Path</param>
        /// <returns></returns>
        public bool IsSoftIED(string iedDescFile)
        {
            bool bRetValue = false;
            DataSet ds = new DataSet();

            try
            {
                // The connection is closed as soon as the dataset is read; the table is then used
                // from memory.
                dataAccess.OpenConnection(iedDescFile);//add IED Description path
                ds = dataAccess.ExecuteSelect("//ConnPack");

                dataAccess.CloseConnection();
                DataTable dataTable = ds.Tables["Element"];

                // Parsed as a 16-bit integer, so "1" gives true and "0" gives false; a missing
                // IsSoftIED element throws IndexOutOfRangeException.
                bRetValue = Convert.ToBoolean(Convert.ToInt16(dataTable.Select("Name='IsSoftIED'")[0]["Value"].ToString()));
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }

            return bRetValue;
        }

        /// <summary>
        /// Get File via SPA FTP - Download
        /// </summary>
        /// <returns></returns>
        public bool GetGraphicalFile(string server, int port, string userName, string passWord, string sourceFolder, string graphicalFileName, bool isSoftIED)
        {
            bool bRetValue = false;

            // The shared cpFTPObject is reconfigured per call, so the server and port from the
            // last transfer are not reused.
            cpFTPObject.Server = server;
            cpFTPObject.Port = port;

            communicationViaFTP.BeginSession(cpFTPObject);

            communicationViaFTP.LogIn(userName, passWord);
            string FolderName = "Active";
            // Soft devices keep the active folder under /flash; others use the relative Active
            // folder.
            if (isSoftIED)
            {
                FolderName = "/flash/Active";
            }

            // The session is ended once the get has run, like PutGraphicalFile.
            if (communicationViaFTP.GetFile(graphicalFileName, FolderName, sourceFolder, 0))
            {
                bRetValue = true;
            }

            communicationViaFTP.EndSession();
            return bRetValue;
        }


        /// <summary>
        /// Uploads fileName from targetFolder into Tools (or /flash/Tools on soft devices). True
        /// means PutFile reported success. The finally block ends the FTP session and deletes the
        /// local copy, even when the upload fails or throws, so the caller must not rely on the
        /// file afterwards.
        /// </summary>
        public bool PutGraphicalFile(string server, int port, string userName, string passWord, string targetFolder, string fileName, bool isSoftIED)
        {
            bool isUploadSuccessful = false;
            try
            {
                cpFTPObject.Server = server;
                cpFTPObject.Port = port;

                communicationViaFTP.BeginSession(cpFTPObject);

                communicationViaFTP.LogIn(userName, passWord);
                string FolderName = "Tools";
                if (isSoftIED)
                {
                    FolderName = "/flash/" + FolderName;
                }
                if (communicationViaFTP.PutFile(fileName, targetFolder, FolderName))
                {
                    isUploadSuccessful = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                communicationViaFTP.EndSession();
                File.Delete(targetFolder + Path.DirectorySeparatorChar + fileName);
            }
            return isUploadSuccessful;
        }

        public string ValueCode(System.Data.DataTable moduleTable, string signalName)
        {
            string valCode = string.Empty;
            // Takes the valueCode of the first row named signalName; no match throws
            // IndexOutOfRangeException.
            valCode = moduleTable.Select("Name='" + EscapeFilterValue(signalName) + "'")[0]["valueCode"].ToString();
            return valCode;
        }

        public string ValueCode(string spaCodePath, string oidName)
        {
            string val = string.Empty;
            string valCode = string.Empty;
            DataSet ds = new DataSet();
            try
            {
                string fileName = string.Empty;
                val = "SPACODES";
                // Reads every SPACODES node from the file; the Value of the first SPACode named
                // oidName is returned, or the empty string when none matches.
                ds = GetValues(spaCodePath, val);
                DataRow[] drNodes = ds.Tables["SPACode"].Select("Name='" + EscapeFilterValue(oidName) + "'");
                if (drNodes.Length != 0)
                    valCode = drNodes[0]["Value"].ToString();
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return valCode;
        }

        public DataSet GetValues(string fileName, string nodeName)
        {
            DataSet ds = new DataSet();
            dataAccess.OpenConnection(fileName);
            // Unlike GetXMLNodes, the connection stays open after the select.
            ds = dataAccess.ExecuteSelect("//" + nodeName + "");
            return ds;
        }

        public object ForceSignal(object nso, object param)
        {
            object result = null;
            // BeginSession sits outside the try, so a failing start skips EndSession; once the
            // session is open, it is always ended, even if the write throws.
            communicationViaSPA.BeginSession(nso);
            try
            {
                result = communicationViaSPA.WriteParameter(param);
            }
            finally
            {
                communicationViaSPA.EndSession();
            }
            return result;
        }

        /// <summary>
        /// This method Zips the single file
        /// <param name="zipFileName">Zip file name</param>
        /// <param name="fileToZip">File name to Zip</param>        
        /// </summary>
        public void ZipSingleFile(string zipFileName, string fileToZip)
        {

            // Both streams are opened before the try, so a failure opening the input leaves the
            // created zip file open and not finished.
            ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFileName));
            FileStream fsInput = File.OpenRead(fileToZip);
            try
            {
                // SharpZipLib compression level 5, on its 0 to 9 scale.
                zipStream.SetLevel(5);


                // The whole input is read into one buffer sized to the file length, so memory use
                // grows with the file.
                byte[] buffer = new byte[fsInput.Length];
                fsInput.Read(buffer, 0, buffer.Length);


                // The entry keeps only the file name, so the archive has no folder structure.
                ZipEntry entry = new ZipEntry(Path.GetFileName(fileToZip));
                zipStream.PutNextEntry(entry);
                zipStream.Write(buffer, 0, buffer.Length);

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                fsInput.Close();
                zipStream.Finish();
                zipStream.Close();
                // The source file is deleted even if zipping failed.
                System.IO.File.Delete(fileToZip);
                
            }

        }

        /// <summary>
        /// This method UnZips the single file
        /// <param name="unzipFileName">UnZip target</param>
        /// <param name="fileToUnZip">File to UnZip</param>        
        /// </summary>
        public void UnZipSingleFile(string unzipFileName, string fileToUnZip)
        {

            // Unpacks every entry under the folder unzipFileName and keeps each entry's
            // subfolders. The zip file is deleted afterwards, whether or not extraction worked.
            ZipInputStream zipStream = new ZipInputStream(File.OpenRead(fileToUnZip));
            FileStream streamwriter = null;
            try
            {
                ZipEntry theEntry;
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    string entryFileName = Path.GetFileName(theEntry.Name);
                    string pathToStore = Path.Combine(unzipFileName, Path.GetDirectoryName(theEntry.Name));
                    // Entries whose folder resolves outside the target are refused: "..\x\a.txt"
                    // under C:\out resolves to C:\x and throws before anything is written.
                    if (!IsWithinFolder(unzipFileName, pathToStore))
                    {
                        throw new IOException("Zip entry '" + theEntry.Name + "' is outside of the target folder.");
                    }
                    if (!Directory.Exists(pathToStore))
                    {
                        Directory.CreateDirectory(pathToStore);
                    }
                    string fileToStore = Path.Combine(pathToStore, entryFileName);
                    // Folder entries have an empty file name; they only create the directory
                    // above.
                    if (entryFileName != string.Empty)
                    {
                        streamwriter = File.Create(fileToStore);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            size = zipStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamwriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamwriter.Close();
                    }
                }

            }
            catch (Exception)
            {
                // Every failure, including the outside-folder IOException, is replaced by a
                // localized message plus the zip name, so the original exception detail is not
                // passed on.
                throw new Exception(langSupport.GetMessages("670265", cultureName) + " " + Path.GetFileName(fileToUnZip));
            }
            finally
            {
                if (streamwriter != null)
                {
                    streamwriter.Close();
                }
                zipStream.Close();
                System.IO.File.Delete(fileToUnZip);
            }
        }

        public DataRow[] GetVisibleInfo()
        {
            try
            {
                return autoSQLGenODBCCommunication.SelectRows("VisibilityInfo", "");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Rejects an empty oid or a negative type index with ArgumentException before inserting;
        /// flagBits is stored as given.
        /// </summary>
        public bool WriteVisibility(string oid, int flagBits, int typeIndex)
        {
            bool bResult = false;
            try
            {
                if ((typeIndex < 0) || (string.IsNullOrEmpty(oid)))
                {
                    throw new ArgumentException();
                }
                autoSQLGenODBCCommunication.InsertOneRow("VisibilityInfo", oid, flagBits, typeIndex);
                bResult = true;
            }
            catch (Exception)
            {

                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Removes all VisibilityInfo rows by passing an empty filter; true means the delete did
        /// not throw, not that rows existed.
        /// </summary>
        public bool ClearVisibilityInfo()
        {
            bool bResult = false;
            try
            {
                autoSQLGenODBCCommunication.DeleteRows("VisibilityInfo", "");
                bResult = true;
            }
            catch (Exception)
            {

                throw;
            }
            return bResult;
        }

        public DataRow[] GetPOUInfo()
        {
            return autoSQLGenODBCCommunication.SelectRows("POUInfo", "");
        }

        public bool WritePOUInfo(string appId, int pouId, string objOid, int type)
        {
            bool bResult = false;
            try
            {
                // Argument order differs from the signature: the row is written as appId, type,
                // pouId, objOid to follow the POUInfo column order.
                autoSQLGenODBCCommunication.InsertOneRow("POUInfo", appId, type, pouId, objOid);
                bResult = true;
            }
            catch (Exception)
            {

                throw;
            }
            return bResult;
        }
        public bool UpdatePOUInfo(int pouId, string objOid, int type)
        {

            bool bResult = false;
            try
            {

                // Sets POUId on the rows matching both the object oid and the type index; the
                // result is true even when no row matched.
                autoSQLGenODBCCommunication.UpdateRows("POUInfo",
                                                       "ObjOid = '" + EscapeFilterValue(objOid) + "'" + " And " + "TypeIndex = " + type + "", new string[] { "POUId" },
                                                       new object[] { (pouId) });
                bResult = true;

            }
            catch (Exception)
            {

                throw;
            }
            return bResult;
        }

        public bool ClearPOUInfo()
        {
            bool bResult = false;
            try
            {
                autoSQLGenODBCCommunication.DeleteRows("POUInfo", "");
                bResult = true;
            }
            catch (Exception)
            {

                throw;
            }
            return bResult;
        }

        /// <summary>
        /// Replacing the channel redirects every ObjParams, RTConnections, VisibilityInfo, POUInfo
        /// and Worksheet method, and the ODBC branch of the transaction methods, to the new object.
        /// </summary>
        public ICPCommunication Connection
        {
            get
            {
                return autoSQLGenODBCCommunication;
            }

            set
            {
                autoSQLGenODBCCommunication = value;
            }
        }


        public bool WriteConfigurationChangedTime(string dateTime, string parameter)
        {
            bool isConfigurationChanged = false;
            if (string.IsNullOrEmpty(dateTime))
            {
                throw new ArgumentException();
            }
            try
            {
                // The date is stored as the caller's string unchanged;
                // ReadConfigurationChangedTime must later be able to parse that text.
                int updatedRows = autoSQLGenODBCCommunication.UpdateRows("ObjParams", "ObjAttrOid='" + EscapeFilterValue(parameter) + "'",
                                                     new string[] { "ParamValue" }, new object[] { dateTime });
                if (updatedRows > 0)
                    isConfigurationChanged = true;

            }
            catch (Exception)
            {
                isConfigurationChanged = false;
                throw;
            }
            return isConfigurationChanged;
        }

        /// <summary>
        /// Parses the first matching ParamValue with Convert.ToDateTime using the current culture.
        /// A missing row or unparsable text is logged and the current time is returned instead of
        /// an error.
        /// </summary>
        public DateTime ReadConfigurationChangedTime(string parameter)
        {
            DateTime dtResult = new DateTime();
            DataRow[] dr;
            try
            {
                dr = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid='" + EscapeFilterValue(parameter) + "'");
                dtResult = Convert.ToDateTime(dr[0]["ParamValue"].ToString());
            }
            catch (Exception ex)
            {
                dtResult = DateTime.Now;
                Log.Write(ex, SeverityLevel.Error);
            }
            return dtResult;
        }

        /// <summary>
        /// Get ModificationTime Param from Settings.XML File.
        /// </summary>
        /// <param name="filename">XML File with Path</param>
        /// <returns>ObjAttroid which holds the Configuration Modification Time</returns>
        public string GetModficationTimeParam(string filename)
        {
            string modTimeParam = string.Empty;
            DataSet ds = new DataSet();
            try
            {
                dataAccess.OpenConnection(filename);
                ds = dataAccess.ExecuteSelect("//ConnPack");

                // Returns the ObjAttrOid name kept in AppConfig.ModificationTimeParam; a missing
                // element throws IndexOutOfRangeException.
                modTimeParam = ds.Tables["Element"].Select("Name='AppConfig.ModificationTimeParam'")[0]["Value"].ToString();
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return modTimeParam;
        }


        public bool WriteWorkSheetInfo(int worksheetId, string worksheetGuid, string name)
        {

            bool bResult = false;
            try
            {
                // GUID and name must be non-empty and the id non-negative; otherwise
                // ArgumentException is thrown before any insert.
                if (string.IsNullOrEmpty(worksheetGuid) || string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException();
                }
                if (worksheetId < 0)
                {
                    throw new ArgumentException();
                }
                autoSQLGenODBCCommunication.InsertOneRow("WorksheetInfo", worksheetId, worksheetGuid, name);
                bResult = true;
            }
            catch (System.Data.ConstraintException)
            {
                /* Add instance name in case of Duplicate instance names which would throw ConstraintException.*/
                bResult = false;
                throw;
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        public bool WriteWorkSheetObject(int worksheetId, string objOid, int type)
        {

            bool bResult = false;

            try
            {
                if (string.IsNullOrEmpty(objOid))
                {
                    throw new ArgumentException();
                }
                // The type index and worksheet id must both be zero or more.
                if (type < 0 || worksheetId < 0)
                {
                    throw new ArgumentException();
                }
                autoSQLGenODBCCommunication.InsertOneRow("WorksheetObjects", worksheetId, objOid, type);
                bResult = true;
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }

        public DataRow[] ReadWorkSheetInfo()
        {
            return autoSQLGenODBCCommunication.SelectRows("WorksheetInfo", "");
        }

        public DataRow[] ReadWorkSheetObject()
        {
            return autoSQLGenODBCCommunication.SelectRows("WorksheetObjects", "");
        }

        public Boolean DeleteWorksheetInfo()
        {
            Boolean bResult = false;
            try
            {
                // Objects are removed before the worksheets themselves. If the first delete
                // throws, WorksheetInfo is left untouched and the exception propagates.
                autoSQLGenODBCCommunication.DeleteRows("WorksheetObjects", "");
                bResult = true;
                if (bResult)
                {
                    bResult = false;
                    autoSQLGenODBCCommunication.DeleteRows("WorksheetInfo", "");
                    bResult = true;
                }
            }
            catch (Exception)
            {
                bResult = false;
                throw;
            }
            return bResult;
        }


        /// <summary>
        /// Method is used to Set the Safe File Copy Parameter for the given Attribute OId in CFG File.
        /// </summary>
        /// <param name="oid">Object Attribute OID</param>
        /// <param name="paramValue">Value Parameter</param>
        /// <returns>Whether Update Operation is Success or Not</returns>
        public bool UpdateFileSafeCopyParameter(string oid, string paramValue)
        {
            bool bResult = false;
            try
            {
                // True means the update call did not throw; it is true even when no row has this
                // oid.
                autoSQLGenODBCCommunication.UpdateRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(oid) + "'",
                                                  new string[] { "ParamValue" }, new object[] { paramValue });
                bResult = true;
            }
            catch
            {
                throw;
            }
            return bResult;
        }


        /// <summary>
        /// This method reads Safe FileCopy File Name Parameter and validaties to default FileName
        /// </summary>
        /// <param name="paramValue">param value</param>
        /// <returns>Safe FileCopy FileName Parameter.</returns>
        public string GetSafeFileCopyFileNameParameter(string fileName, string paramValue)
        {
            DataSet ds = new DataSet();
            string xSafeFileCopyFileNameParameter = string.Empty;
            try
            {
                //pass the file path here
                dataAccess.OpenConnection(fileName);
                ds = dataAccess.ExecuteSelect("//ConnPack");

                xSafeFileCopyFileNameParameter = ds.Tables["Element"].Select("Name='" + EscapeFilterValue(paramValue) + "'")[0]["Value"].ToString();
                return xSafeFileCopyFileNameParameter;
            }
            catch (Exception)
            {
                return "Conf.SAFEFILECOPY.1.PARAM.3.Value";
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// This method reads Safe FileCopy File Name Parameter and validaties to default FileName
        /// </summary>
        /// <param name="paramValue">param value</param>
        /// <returns>Safe FileCopy FileName Parameter.</returns>
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            DataSet ds = new DataSet();
            string connPackParamName = string.Empty;
            try
            {
                //pass the file path here
                dataAccess.OpenConnection(fileName);
                ds = dataAccess.ExecuteSelect("//ConnPack");

                connPackParamName = ds.Tables["Element"].Select("Name='" + EscapeFilterValue(paramValue) + "'")[0]["Value"].ToString();
                return connPackParamName;
            }
            catch (Exception)
            {
                return "Conf.SAFEFILECOPY.1.PARAM.0.Value";
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Method is used to Get the Parameter.
        /// </summary>
        /// <param name="checkSumParam">Safe file copy param</param>
        /// <returns>parameter Node Value</returns>
        public string GetSafeFileCopyParameter(string checkSumParam)
        {
            // Returns the first matching row's value; no matching row throws
            // IndexOutOfRangeException.
            DataRow[] dr = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(checkSumParam) + "'");
            return dr[0]["ParamValue"].ToString();
        }

        /// <summary>
        /// Method is used to Get the Parameter.
        /// </summary>
        /// <param name="safeFileCopyFileNameParam">Safe file copy param</param>
        /// <returns>parameter Node Value</returns>
        public string GetSafeFileCopyFileNameParameter(string safeFileCopyFileNameParam)
        {
            DataRow[] dr = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(safeFileCopyFileNameParam) + "'");
            return dr[0]["ParamValue"].ToString();
        }

        /// <summary>
        /// Returns MD5 checksum value of the file.
        /// </summary>
        /// <param name="filePath">filepath where static file is configured.</param>
        /// <returns>string</returns>
        public string ComputeMD5CheckSum(string filePath)
        {
            string ret = string.Empty;
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                FileStream file = File.OpenRead(filePath);
                byte[] hash = md5.ComputeHash(file);
                file.Close();
                ret = BitConverter.ToString(hash).Replace("-", "").ToLower();


            }
            return ret;
        }

        public string GetUDNFromIED(string iNameAttrOid)
        {
            DataRow[] iName = autoSQLGenODBCCommunication.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeFilterValue(iNameAttrOid) + "'");
            // The first row wins; no row throws IndexOutOfRangeException.
            return iName[0]["ParamValue"].ToString();
        }

        public DataSet GetAssociatedBlocks(string fileName, string query)
        {
            DataSet ds = new DataSet();
            dataAccess.OpenConnection(fileName);
            // The query is run exactly as given, with no "//" prefix, unlike GetXMLNodes.
            ds = dataAccess.ExecuteSelect(query);
            dataAccess.CloseConnection();
            return ds;
        }

        /// <summary>
        /// Reads FBName rows under ACT/FBList and returns a map of block name to TypeId, with the
        /// reverse map of TypeId to name in the out parameter. The first occurrence wins in both. A
        /// repeated name is logged as a warning, while a repeated TypeId is skipped silently.
        /// Without FBName nodes, both results are null.
        /// </summary>
        public Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath, out Dictionary<string, string> typeIdFBnameDict)
        {
            Dictionary<string, string> getFBTypeId = null;
            try
            {
                dataAccess.OpenConnection(iedDescriptionFilePath);

                DataSet dataSetFBList;
                dataSetFBList = dataAccess.ExecuteSelect("//ACT//FBList");
                typeIdFBnameDict = null;
                if (dataSetFBList.Tables.Contains("FBName"))
                {
                    getFBTypeId = new Dictionary<string, string>();
                    typeIdFBnameDict = new Dictionary<string, string>();
                    foreach (DataRow fbRow in dataSetFBList.Tables["FBName"].Rows)
                    {
                        if (!getFBTypeId.ContainsKey(fbRow["Name"].ToString()))
                        {
                            getFBTypeId.Add(fbRow["Name"].ToString(), fbRow["TypeId"].ToString());
                        }
                        else
                        {
                            Log.Write("The function block" + fbRow["Name"].ToString() + "exists multiple times in ied description file", SeverityLevel.Warning);
                        }
                        if (!typeIdFBnameDict.ContainsKey(fbRow["TypeId"].ToString()))
                        {
                            typeIdFBnameDict.Add(fbRow["TypeId"].ToString(), fbRow["Name"].ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dataAccess != null)
                {
                    // Closes the XML connection on success and on failure.
                    dataAccess.CloseConnection();
                }
            }
            return getFBTypeId;
        }

        /// <summary>
        /// Method is used to Zip a Files using zipstream utility of SharpZipLib
        /// </summary>
        /// <param name="filesToZip">filestozip</param>
        /// <param name="zipFileName">zipfilename</param>
        public void ZipMultipleFiles(string[] filesToZip, string zipFileName)
        {
            ZipEntry entry = null;
            try
            {
                // An empty list throws here, but the catch below rewraps it as the generic zipping
                // error.
                if (filesToZip.Length == 0)
                {
                    throw new Exception("Input files couldnot be specified!");
                }

                //Use using block to protect against exceptions  
                using (FileStream fsOutStream = File.Open(zipFileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (ZipOutputStream zipStream = new ZipOutputStream(fsOutStream))
                    {

                        //Write files in zip folder  
                        foreach (string filePath in filesToZip)
                        {
                            // Paths that do not exist are skipped without error, so the archive
                            // may hold fewer entries than were passed in.
                            if (File.Exists(filePath))
                            {
                                entry = new ZipEntry(Path.GetFileName(filePath));
                                zipStream.PutNextEntry(entry);
                                // FileShare.ReadWrite lets a file that another process still has
                                // open be read; it is copied in 2048-byte chunks.
                                using (FileStream fsInStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                {
                                    byte[] buffer = new byte[2048];
                                    int bytesRead;
                                    while ((bytesRead = fsInStream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        zipStream.Write(buffer, 0, bytesRead);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
                throw new Exception("Zipping file '" + zipFileName + "' couldnot be done successfully!");
            }
            finally
            {
                //Remove created file
                foreach (string filePath in filesToZip)
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                }
                if (entry != null)
                {
                    entry = null;
                }
            }
        }

        /// <summary>
        /// This method Unzip the mentioned file from Zip
        /// </summary>
        /// <param name="tempFolder">TempFolder</param>
        /// <param name="fileNames">FileNames with Path</param>
        /// <param name="fileToUnZip">UnZip file name</param>
        public void UnZipMultipleFiles(string tempFolder, string[] fileNames, string fileToUnZip)
        {
            if (fileNames == null || fileNames.Length == 0)
                return;


            // fileToUnZip is a name relative to tempFolder, joined with a backslash.
            fileToUnZip = (tempFolder + @"\" + fileToUnZip);

            using (ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(fileToUnZip)))
            {
                FileStream streamwriter = null;
                try
                {

                    // The names are written in the given order, each taking the next entry of the
                    // zip in sequence.
                    foreach (string fileName in fileNames)
                    {
                        // The entry's own name is ignored; its data is written to
                        // tempFolder\fileName from the list, so the names must follow the
                        // archive's entry order.
                        ZipStream.GetNextEntry();
                        string filePath = tempFolder + @"\" + fileName;
                        string pathToStore = filePath;

                        #region Create the directory if not exists
                        if (Directory.Exists(pathToStore))
                        {
                            Directory.CreateDirectory(pathToStore);
                        }
                        #endregion

                        string fileToStore = Path.Combine(pathToStore, fileName);
                        if (string.Empty != fileName)
                        {
                            streamwriter = File.Create(pathToStore);
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = ZipStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamwriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamwriter.Close();
                        }
                    }

                }
                catch (Exception)
                {
                    throw new Exception("UnZipping file '" + fileToUnZip + "' couldnot be done successfully!");
                }
                finally
                {
                    ZipStream.Close();
                    if (File.Exists(fileToUnZip))
                        File.Delete(fileToUnZip);
                    if (streamwriter != null)
                    {
                        streamwriter.Dispose();
                        streamwriter = null;
                    }
                }
            }
        }

        /// <summary>
        /// This method Unzip the all files 
        /// </summary>
        /// <param name="tempFolder">TempFolder</param>
        /// <param name="fileToUnZip">UnZip file name</param>
        public void UnZipMultipleFiles(string tempFolder, string fileToUnZip)
        {

            // Extracts every entry flat into tempFolder, using only each entry's file name. Two
            // entries with the same name in different folders overwrite each other, and the later
            // one wins. The zip is deleted afterwards, whether or not extraction worked.
            fileToUnZip = (tempFolder + @"\" + fileToUnZip);

            using (ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(fileToUnZip)))
            {
                FileStream streamwriter = null;
                try
                {
                    ZipEntry theEntry;
                    while ((theEntry = ZipStream.GetNextEntry()) != null)
                    {
                        string fileName = Path.GetFileName(theEntry.Name);
                        string filePath = tempFolder + @"\" + fileName;
                        string pathToStore = filePath;

                        #region Create the directory if not exists
                        if (Directory.Exists(pathToStore))
                        {
                            Directory.CreateDirectory(pathToStore);
                        }
                        #endregion

                        string fileToStore = Path.Combine(pathToStore, fileName);
                        // Folder entries have an empty file name and are skipped.
                        if (string.Empty != fileName)
                        {
                            streamwriter = File.Create(pathToStore);
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = ZipStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamwriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamwriter.Close();
                        }

                    }

                }
                catch (Exception)
                {
                    throw new Exception("UnZipping file '" + fileToUnZip + "' couldnot be done successfully!");
                }
                finally
                {
                    ZipStream.Close();
                    if (File.Exists(fileToUnZip))
                        File.Delete(fileToUnZip);
                    if (streamwriter != null)
                    {
                        streamwriter.Dispose();
                        streamwriter = null;
                    }
                }
            }
        }

        /// <summary>
        /// This method CheckFileExistinZipFile
        /// </summary>
        /// <param name="tempFolder">TempFolder</param>
        /// <param name="unZipFileName">File Name</param>
        /// <param name="fileToUnZip">UnZip file name</param>
        public bool CheckFileExistinZipFile(string tempFolder, string unZipFileName, string fileToUnZip)
        {
            // Scans every entry of the zip at the full path fileToUnZip and compares only the
            // file-name part, case-sensitively, with unZipFileName. The zip is left in place, and
            // any read error is rethrown as a generic exception.
            bool isExists = false;
            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(fileToUnZip));
            try
            {
                ZipEntry theEntry;
                while ((theEntry = ZipStream.GetNextEntry()) != null)
                {
                    string fileName = Path.GetFileName(theEntry.Name);
                    if (fileName.Equals(unZipFileName))
                    {
                        isExists = true;
                    }
                }

            }
            catch (Exception)
            {
                isExists = false;
                throw new Exception("Zipping file '" + fileToUnZip + "' couldnot be done successfully!");
            }
            finally
            {
                ZipStream.Close();
            }
            return isExists;
        }



        /// <summary>
        /// Import Wize, InstanceData file is used to communicate between Configuration tool and Composite Function Block.
        /// CFBInstanceData file created during import process.
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <param name="tempFolder">TempFolder</param>
        /// <param name="typeID">FunctionBlock / Element Type ID</param>
        /// <param name="instanceID">InstanceId</param>
        /// <param name="name">Function Block Name</param>
        /// <param name="visibility">Visisbility value for FB</param>
        /// <param name="worksheetName">Worksheet Name</param>
        /// <param name="worksheetOrder">Worksheet Order</param>
        public bool CreateCFBInstanceData(IPCMNavigatorStructureObject nso, string tempFolder, string typeID, string instanceID, string name, int visibility, string worksheetName, string worksheetOrder)
        {
            bool status = false;
            FileStream fs = null;
            XmlWriter xmlBuilder = null;
            XmlDocument doc = null;
            try
            {
                if ((string.IsNullOrEmpty(typeID)) || (string.IsNullOrEmpty(instanceID)) || string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException();
                }
                if (!File.Exists(tempFolder + "\\CFBInstanceData.xml"))
                {
                    fs = File.Create(tempFolder + "\\CFBInstanceData.xml");
                    // Passing null encoding makes XmlTextWriter write UTF-8, and
                    // WriteStartDocument(true) marks the document standalone.
                    xmlBuilder = new XmlTextWriter(fs, null);
                    xmlBuilder.WriteStartDocument(true);
                    xmlBuilder.WriteStartElement("CFBConfiguration");
                    xmlBuilder.WriteEndElement();
                    xmlBuilder.WriteEndDocument();
                    xmlBuilder.Close();
                    fs.Dispose();
                }

                doc = new XmlDocument();
                doc.Load(tempFolder + "\\CFBInstanceData.xml");

                XmlNode cfbInstance = doc.CreateElement("CompositeFunctionBlock");

                XmlAttribute typeIDAttr = doc.CreateAttribute("TypeID");
                typeIDAttr.Value = typeID.ToString();
                cfbInstance.Attributes.Append(typeIDAttr);

                XmlAttribute instIDAttr = doc.CreateAttribute("InstanceID");
                instIDAttr.Value = instanceID;
                cfbInstance.Attributes.Append(instIDAttr);

                XmlAttribute nameAttr = doc.CreateAttribute("Name");
                nameAttr.Value = name;
                cfbInstance.Attributes.Append(nameAttr);

                //Optional Attributes in case of Extended CFB
                XmlAttribute visibilityAttr = doc.CreateAttribute("Visibility");
                visibilityAttr.Value = visibility.ToString();
                cfbInstance.Attributes.Append(visibilityAttr);

                XmlAttribute worksheetNameAttr = doc.CreateAttribute("AssociatedWorkSheetName");
                worksheetNameAttr.Value = worksheetName.ToString();
                cfbInstance.Attributes.Append(worksheetNameAttr);

                XmlAttribute worksheetOrdereAttr = doc.CreateAttribute("AssociatedWorkSheetOrder");
                worksheetOrdereAttr.Value = worksheetOrder.ToString();
                cfbInstance.Attributes.Append(worksheetOrdereAttr);
                //Optional Attributes in case of Extended CFB

                doc.SelectSingleNode("CFBConfiguration").AppendChild(cfbInstance);

                // The whole document is rewritten on every call, so each append costs a full load
                // and save.
                doc.Save(tempFolder + "\\CFBInstanceData.xml");

                status = true;
            }
            catch (Exception)
            {
                //Unable to create cfb instance file
                new PCMToolMessage(langSupport.GetMessages("900805", cultureName), Category.Error);
                status = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                    fs = null;
                }
                if (xmlBuilder != null)
                {
                    xmlBuilder = null;
                }
                if (doc != null)
                {
                    doc = null;
                }
            }
            return status;
        }

        /// <summary>
        /// Import Wize, InstanceData file is used to communicate between Configuration tool and Composite Function Block.
        /// CFBInstanceData file created during import process as blank file.
        /// </summary>
        /// <param name="tempFolder">TempFolder</param>
        public bool CreateEmptyCFBInstanceData(string tempFolder)
        {
            bool status = false;
            FileStream fs = null;
            XmlWriter xmlBuilder = null;
            XmlDocument doc = null;
            try
            {
                if (!File.Exists(tempFolder + "\\CFBInstanceData.xml"))
                {
                    fs = File.Create(tempFolder + "\\CFBInstanceData.xml");
                    xmlBuilder = new XmlTextWriter(fs, null);
                    xmlBuilder.WriteStartDocument(true);
                    xmlBuilder.WriteStartElement("CFBConfiguration");
                    xmlBuilder.WriteEndElement();
                    xmlBuilder.WriteEndDocument();
                    xmlBuilder.Close();
                    fs.Dispose();
                }
                doc = new XmlDocument();
                doc.Load(tempFolder + "\\CFBInstanceData.xml");
                doc.Save(tempFolder + "\\CFBInstanceData.xml");
                status = true;
            }
            catch (Exception)
            {
                //Unable to create cfb instance file
                new PCMToolMessage(langSupport.GetMessages("900805", cultureName), Category.Error);
                status = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                    fs = null;
                }
                if (xmlBuilder != null)
                {
                    xmlBuilder = null;
                }
                if (doc != null)
                {
                    doc = null;
                }
            }
            return status;
        }

        /// <summary>
        /// This method creates first level subelements
        /// </summary>
        /// <param name="tempFolder">TempFolder</param>
        /// <param name="cfbTypeId">CFB Type Id</param>
        /// <param name="cfbInstancdId">CFB InstanceId</param>
        /// <param name="elementTypeId">Element / FunctionBlock TypeId</param>
        /// <param name="name">Element / Function Block Name</param>
        public bool CreateCFBInstanceDataElements(string tempFolder, string cfbTypeId, string cfbInstancdId, string elementTypeId, string name)
        {
            bool status = false;
            XmlDocument doc = null;
            try
            {
                if ((string.IsNullOrEmpty(cfbTypeId)) || (string.IsNullOrEmpty(cfbInstancdId)) || (string.IsNullOrEmpty(elementTypeId)) || (string.IsNullOrEmpty(name)))
                {
                    throw new ArgumentException();
                }

                if (!File.Exists(tempFolder + "\\CFBInstanceData.xml"))
                {
                    throw new FileNotFoundException("\\CFBInstanceData.xml File not found in " + tempFolder);
                }

                doc = new XmlDocument();
                doc.Load(tempFolder + "\\CFBInstanceData.xml");

                XmlNode root = doc.SelectSingleNode("CFBConfiguration/CompositeFunctionBlock[@TypeID='" + cfbTypeId + "' and @InstanceID='" + cfbInstancdId + "']");

                if (root != null)
                {
                    // The duplicate check matches on the block TypeID alone, so an Element of this
                    // type under any instance of that block type prevents the add and returns
                    // false.
                    XmlNode element = doc.SelectSingleNode("CFBConfiguration/CompositeFunctionBlock[@TypeID='" + cfbTypeId + "']/Element[@TypeID='" + elementTypeId + "']");
                    if (element == null)
                    {
                        XmlNode subElement = doc.CreateElement("Element");

                        XmlAttribute typeIDAttr = doc.CreateAttribute("TypeID");
                        typeIDAttr.Value = elementTypeId;
                        subElement.Attributes.Append(typeIDAttr);

                        XmlAttribute nameAttr = doc.CreateAttribute("Name");
                        nameAttr.Value = name;
                        subElement.Attributes.Append(nameAttr);

                        root.AppendChild(subElement);

                        doc.Save(tempFolder + "\\CFBInstanceData.xml");
                        status = true;
                    }
                }
                else
                {
                    //Either CFB not exists in file or file not found
                    new PCMToolMessage(langSupport.GetMessages("900806", cultureName), Category.Information);
                }
            }
            catch (Exception)
            {
                status = false;
                throw;
            }
            finally
            {
                if (doc != null)
                {
                    doc = null;
                }
            }
            return status;
        }

        /// <summary>
        /// This method checks if File exists through SecureFTP utility
        /// </summary>
        /// <param name="nso">Entire Node Structure</param>
        /// <param name="server">Host Name</param>
        /// <param name="port">Port Number</param>
        /// <param name="userName">UserName</param>
        /// <param name="passWord">Password</param>
        /// <param name="fileName">File Name</param>
        /// <param name="isIEDCommandSupported">IsIEDCommandSupported</param>
        /// <param name="directoryName">DirectoryName</param>
        /// <returns></returns>
        public bool CheckFileExistanceUsingSecureFTP(IPCMNavigatorStructureObject nso, string server, int port, string userName, string passWord, string fileName, bool isIEDCommandSupported, string directoryName)
        {
            bool isExists = false;
            ArrayList contentArray = null;
            try
            {
                secureFTP = new Common.FTPClient.FTPClient(nso);
                string folderName = directoryName;

                SecurityMode secMode = SecurityMode.None;
                if (isIEDCommandSupported)
                {
                    secMode = SecurityMode.Explicit;
                }

                if (secureFTP.InitialiseFTPSession(server, port, userName, passWord, secMode))
                {
                    contentArray = secureFTP.GetDirectoryFiles(folderName);
                }
                if (contentArray == null || contentArray.Count <= 0)
                {
                    //Directory Not exists
                    isExists = false;
                }
                else
                {
                    if (contentArray.Contains(fileName))
                    {
                        //File exists
                        isExists = true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The client is disconnected and cleared whether the check succeeded or threw, so
                // each call starts a fresh connection.
                if (secureFTP != null)
                {
                    secureFTP.Disconnect();
                    secureFTP = null;
                }
            }
            return isExists;
        }

        /// <summary>
        /// Supplies the localized texts for the unzip error and the CFBInstanceData messages;
        /// cultureName stays empty, and that empty value is passed to every lookup.
        /// </summary>
        private NativeLangSupport langSupport = new NativeLangSupport();
        private string cultureName = string.Empty;
        private Common.FTPClient.FTPClient secureFTP = null;
        CPDataAccessHelper cpDAHelper = null;
    }
}
