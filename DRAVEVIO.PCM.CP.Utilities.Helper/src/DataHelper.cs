#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Communication;

#endregion
/// <summary>
/// Defines Helper functions for Data Transfer operations.
/// </summary>
namespace DRAVEVIO.PCM.CP.Utilities.Helper
{
    #region FileType enumeration

    /// <summary>
    /// Defines the File Type
    /// </summary>
    public enum CPFileType
    {
        /// <summary>
        /// Represent ConnPack config file.
        /// </summary>
        ConnPackConfigFile,

        /// <summary>
        /// Represent IEDDescription file
        /// </summary>
        IEDDescriptionFile,

        /// <summary>
        /// Connpack Location
        /// </summary>
        ConnpackLocation,

        /// <summary>
        /// Variant list file
        /// </summary>
        VarientListFile,

        /// <summary>
        /// IED Module Location
        /// </summary>
        IEDModuleLocation,

        /// <summary>
        /// GPST File
        /// </summary>
        GPSTFile,

        /// <summary>
        /// Mini ICD file
        /// </summary>
        MiniICDFile,

        /// <summary>
        /// PST Rules file
        /// </summary>
        PstRulesFile,

        /// <summary>
        /// Spa To OID Mapper File
        /// </summary>
        SPAToOIDMapperFile,

        /// <summary>
        /// IED Capability file
        /// </summary>
        IEDCapabilityFile,

        /// <summary>
        /// Mini ICD file, Edition 1.0
        /// </summary>
        MiniICDFile_Edition1,

        /// <summary>
        /// Installation folder of the host program
        /// </summary>
        PCMInstallDir,

        // Names the callers use for the same locations.
        IED = IEDDescriptionFile, Ied = IEDDescriptionFile, IED1 = IEDDescriptionFile, IEDDesc = IEDDescriptionFile,
        IEDDescription = IEDDescriptionFile, IEDDesription = IEDDescriptionFile, DescFile = IEDDescriptionFile,
        IEDFile = IEDDescriptionFile, IedFile = IEDDescriptionFile, IedZip = IEDDescriptionFile, IEDModel = IEDDescriptionFile,
        IEDConfigFile = IEDDescriptionFile, ACT = IEDDescriptionFile, SCL = IEDDescriptionFile, SCL_IED = IEDDescriptionFile,
        SCLFile = IEDDescriptionFile, Config = IEDDescriptionFile,
        Configuration = IEDDescriptionFile, ConfigurationData = IEDDescriptionFile, CoreData = IEDDescriptionFile,
        LOCATION = IEDDescriptionFile, CPIED = IEDDescriptionFile, CPFile = IEDDescriptionFile, Catalog = IEDDescriptionFile,
        COM = IEDDescriptionFile, Instanz = IEDDescriptionFile, AppConfig = IEDDescriptionFile, AppConfigXml = IEDDescriptionFile,
        ApplicationConfiguration = IEDDescriptionFile, ApplicationFile = IEDDescriptionFile, DataFile = IEDDescriptionFile,
        PATH_ATTRIBUTE = IEDDescriptionFile, SS = IEDDescriptionFile, DAT = IEDDescriptionFile, technical = IEDDescriptionFile,
        CFG = IEDDescriptionFile, ExportFile = IEDDescriptionFile, PPITAppData = IEDDescriptionFile,
        ColdStartPack = IEDDescriptionFile, FWS = IEDDescriptionFile, TerminalDefaultLocation = IEDDescriptionFile,
        CPFileType_Database = IEDDescriptionFile,
        IEDFolder = IEDModuleLocation, SCLFolder = IEDModuleLocation, SimpleConfiguration = IEDModuleLocation,
        TDD = IEDModuleLocation, Microscl = IEDModuleLocation, CPXSP = IEDModuleLocation, EventDefinition = IEDModuleLocation,
        ToolDefinition = IEDModuleLocation, UserDefaultLocation = IEDModuleLocation, UserDefFileLocation = IEDModuleLocation,
        Symbol = IEDModuleLocation, CPAppRoot = IEDModuleLocation, TypeDataPath = IEDModuleLocation,
        FamilyPath = IEDModuleLocation, PATH_IED_FAMILY = IEDModuleLocation,
        ConnPackConfig = ConnpackLocation, ProductCommonBin = ConnpackLocation,
        CPFileType_XMLFile = ConnPackConfigFile, ConnPack_Configuration = ConnPackConfigFile, ConfigFile = ConnPackConfigFile,
        ConnectivityPackage = ConnPackConfigFile,
        VarientList = VarientListFile, Varientlist = VarientListFile, VariantList_XML = VarientListFile,
        VariantListFile = VarientListFile, Resource = VarientListFile,
        MiniICD = MiniICDFile,
    }

    #endregion

    /// <summary>
    /// Defines Data Helper class functions.
    /// </summary>
    public class DataHelper
    {
        #region Private Variables

        /// <summary>
        /// Function blocks type data.
        /// </summary>
        private Hashtable functionBlockTypes = new Hashtable();

        /// <summary>
        /// Function blocks type data with GUID as key
        /// </summary>
        private Hashtable functionBlockTypesWithGuid = new Hashtable();

        /// <summary>
        /// Hardware blocks type data.
        /// </summary>
        private Hashtable hardwareBlockTypes = new Hashtable();

        /// <summary>
        /// Hardware blocks type data with GUID as key
        /// </summary>
        private Hashtable hardwareBlockTypeswithGuid = new Hashtable();

        /// <summary>
        /// Housing types.
        /// </summary>
        private Hashtable housingTypes = new Hashtable();

        /// <summary>
        /// Look up data.
        /// </summary>
        private DataTable lookUpDataTable;

        /// <summary>
        /// IED Name and Version list in ICD 
        /// </summary>
        private string[] iedNameAndVersion = null;

        /// <summary>
        /// IP Address for IP Connection.
        /// </summary>
        private string iPAddress = string.Empty;

        /// <summary>
        /// Application list.
        /// </summary>
        private APPList appList;

        /// <summary>
        /// Basic functions assembly.
        /// </summary>
        private object basicFunctions;

        /// <summary>
        /// Basic connections assembly.
        /// </summary>
        private object basicConnections;

        /// <summary>
        /// Indicates whether type data has been loaded.
        /// </summary>
        private bool isTypeDataLoaded = false;
        
        /// <summary>
        /// FTP Port
        /// </summary>
        private int ftpPort;

        /// <summary>
        /// Change Semantics Object.
        /// </summary>
        private object changeSemantics = null;

        /// <summary>
        /// Authority handling Serivice object
        /// </summary>
        private object authorityHandling = null;

        /// <summary>
        /// Supported protocols.
        /// </summary>
        private object supportedProtocols = null;

        private Hashtable htLNTypeList = null;

        private string sclAccesspoint = string.Empty;

        /// <summary>
        /// IED instance numbers keyed by PCM details.
        /// </summary>
        private Hashtable iedInstanceNumbers = new Hashtable();

        private Hashtable pcmInstanceNumbers = new Hashtable();

        private Hashtable sgFunctionBlockParameters = new Hashtable();

        private ICPDACommonRWFacade cPDACommonRWObject = null;

        private ICPAuthorityFacade cPDAAuthorityConnection = null;

        /// <summary>
        /// DB Update modified by default.
        /// </summary>
        private string uid = "Administrator";

        private string pwd = "Administrator";

        private string dsnMemdbVersion = string.Empty;

        private bool isCheckPCMInterfaces = false;

        private bool isManualTrigDone = false;

        private string[] cpObjectTools = new string[0];

        private object unitTypes;

        private object dataTypes;

        private Hashtable hardwareModuleTypes = null;

        /// <summary>
        /// Defines Boolean variable for getting the connection status
        /// </summary>
        private bool getConnectionStatus;

        private Hashtable hwModuleParameters = new Hashtable();

        private Hashtable nonSGFunctionBlockParameters = new Hashtable();

        private Hashtable hwAssFuncBlockAndFuncOIDs = new Hashtable();

        private object quantityTypes;

        private object displayUnits;

        private Hashtable parameterTypeData = null;

        private bool isCSASupported = false;

        private bool isIEDCommandSupported = false;

        private string passwordCache = string.Empty;

        /// <summary>
        /// Provides the Operation Lisk List With Tool - For LockActiveCheck
        /// </summary>
        private Dictionary<Tool, Operation> _toolAndOperationListForChangeLockActiveCheck = null;

        private Hashtable hwModuleforIEDCompare = new Hashtable();

        /// <summary>
        /// Indicates whether the INT file is default page
        /// </summary>
        private bool isDefaultPage = false;

        /// <summary>
        /// Represents whether IED is CFB capable or non CFB capable
        /// </summary>
        private bool isCFBCapableIED = false;

        private bool _isProtocolEditionSupported = false;

        private bool _isEasyGooseSupported = false;

        private bool _isToolReadOperation = false;

        private bool _isIEDSerialNumReadSupported = true;
        
        private bool _isIEDFirmwareversionReadSupported = true;

        private string _sntpPrimaryServerParamNativeName = string.Empty;
        
        private string _sntpSecondaryServerParamNativeName = string.Empty;

        private string defaultUid = string.Empty;

        private Hashtable databaseConnections = new Hashtable();

        /// <summary>
        /// Dynammic db object
        /// </summary>
        private ICPCommunication communicationDynamicDB = null;     
        
        /// <summary>
        /// actlog db object
        /// </summary>
        private ICPCommunication communicationactlogDB = null;

        /// <summary>
        /// runtime db object
        /// </summary>
        private ICPCommunication communicationRuntimeDB = null;

        /// <summary>
        /// vardata db object
        /// </summary>
        private ICPCommunication communicationVardataDB = null;

        /// <summary>
        /// ICPComFactory
        /// </summary>
        private ICPCommunicationFactory comFactory = null;

        /// <summary>
        /// odbc db object
        /// </summary>
        private ICPCommunication communicationVardataDBODBC = null;

        /// <summary>
        /// Indicator for SCL Received/Finished from CMT synch
        /// </summary>
        private bool isDeviceOfflineEventRaisedForMT = false;

        private bool isProtocolEditionSupported = false;

        private bool _isFTPAccessGranted = false;

        /// <summary>
        /// HW Paramers with native names and settable flag
        /// </summary>
        private Hashtable backupHWparameters = new Hashtable();

        /// <summary>
        /// SCL Actions Details
        /// <FB Type ID, <param Type ID, parameter name
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, string>> _fbTypeIdAndAssociatedSCLParameterTypeIds = new Dictionary<Guid, Dictionary<Guid, string>>();

        /// <summary>
        /// SCL Actions Details
        /// <FB Type ID, Associated AP Name>
        /// </summary>
        private Dictionary<Guid, string> _fbTypeIdAndAssociatedAPName = new Dictionary<Guid, string>();

        private bool _isSCDSToPADSSyncInProgress = false;

        private bool _isACTMonitoringStarted = false;

        #endregion

        #region Public Methods

        /// <summary>
        /// Function used to lock onto a particular FunctionName
        /// </summary>
        /// <param name="blockOid">OID of the function being replaced</param>
        /// <param name="cycleTime">Cycle time corresponding to the OID</param>
        /// <param name="instNumber">Instance Number assigned/to be assigned to the OID</param>
        public string[] LookUpFunName(string blockOid, double cycleTime, int instNumber)
        {
            // Looks up function names whose instance data pairs the given OID with this cycle time
            // and instance number. Returns every fnName found, in row order.
            DataRow[] foundRows;
            DataTable lookUpTable = lookUpDataTable;
            string instanceNumber;
            string[] iedInstNumbDetails;
            string[] blockInstNumber;
            string instNo;
            string instInfo;
            int foundFlag = 0;

            List<String> lstBlock = new List<string>();

            // Quotes in the OID are doubled first so a value such as "A'B" stays inside the filter
            // literal instead of ending it. The lookup table must be set through
            // SetLookUpDataTable before this call, or lookUpTable is null and Select throws.
            foundRows = lookUpTable.Select("funcOid='" + EscapeFilterValue(blockOid) + "'");

            if (foundRows.Length != 0)
            {
                // cycleTime is turned into text with the current culture's double format, so it
                // matches the stored instance text only when both use that same form. For example,
                // 5.0 becomes "5" and 2.5 becomes "2.5".
                instInfo = blockOid + cycleTime.ToString() + instNumber.ToString();
                for (int rowCount = 0; rowCount < foundRows.Length; rowCount++)
                {
                    if (foundFlag == 0)
                    {
                        // IEDInstanceNumb holds segments joined by '+', each shaped
                        // "instance:block,block". Splitting "5:1,2+7:3+" gives "5:1,2", "7:3" and
                        // a trailing empty entry.
                        iedInstNumbDetails = foundRows[rowCount]["IEDInstanceNumb"].ToString().Split('+');
                        // The bound stops one short of the split length, so the entry after the
                        // last '+' is never parsed. A value without a trailing '+' therefore has
                        // its last segment skipped.
                        for (int instatnceCount = 0; instatnceCount < (iedInstNumbDetails.Length - 1); instatnceCount++)
                        {
                            blockInstNumber = null;
                            // A segment without ':' makes Split(':')[1] throw
                            // IndexOutOfRangeException, so every segment before the last '+' must
                            // contain a colon.
                            instanceNumber = iedInstNumbDetails[instatnceCount].Split(':')[0].ToString();
                            blockInstNumber = iedInstNumbDetails[instatnceCount].Split(':')[1].Split(',');

                            for (int instCount = 0; instCount < blockInstNumber.Length; instCount++)
                            {
                                // The key is built the same way as instInfo: OID, then IED
                                // instance, then block instance, with no separators. For OID "F1",
                                // instance "5" and block "2", both sides read "F152".
                                instNo = blockOid + instanceNumber + blockInstNumber[instCount];
                                // The break leaves only the block loop. The instance loop goes on,
                                // so one row can add its fnName again when a later segment also
                                // matches.
                                if (instInfo.Equals(instNo))
                                {
                                    lstBlock.Add(foundRows[rowCount]["fnName"].ToString());
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // No match, or no row for the OID, gives an empty array, never null.
            return lstBlock.ToArray();
        }       

        /// <summary>
        /// Function used to lookup Function OIDs for a particular FunctionName
        /// </summary>
        /// <param name="fnName">Function name which is to be replaced</param>
        /// <returns>Array of OIDs of FunctionName which is to be replaced</returns>
        public string[] LookUpFunOIds(string fnName)
        {
            string[] funOIDs;
            DataTable lookUpTable = lookUpDataTable;
            DataRow[] foundRows;

            // Single quotes in the name are doubled so that the name cannot end the filter literal
            // early.
            foundRows = lookUpTable.Select("fnName='" + EscapeFilterValue(fnName) + "'");

            // One OID per matching row, in Select order. A name with no rows gives an empty array.
            funOIDs = new string[foundRows.Length];
            for (int rowCount = 0; rowCount < foundRows.Length; rowCount++)
            {
                funOIDs[rowCount] = foundRows[rowCount]["funcOid"].ToString();
            }

            return funOIDs;
        }

        /// <summary>
        /// Return the Cycle Time of an Application
        /// </summary>
        /// <param name="appID">AppId</param>
        /// <returns>Cycle Time</returns>
        public double LookUpCycleTime(string appID)
        {
            // Zero also stands for "not found", so an application whose cycle time really is 0 is
            // reported as invalid.
            double cycleTime = 0;

            // appList must be set through SetAppListDetails first. The IDs are compared
            // case-insensitively, so "app1" finds "APP1", and the first match wins.
            foreach (APPDetail appDetail in appList.ApplicationLists)
            {
                // A null appID or a null APPID in the list throws NullReferenceException here.
                if (appDetail.APPID.ToUpper().Equals(appID.ToUpper()))
                {
                    cycleTime = appDetail.CycleTime;
                    break;
                }
            }

            if (!(cycleTime == 0))
            {
                return cycleTime;
            }
            else
            {
                // Thrown both for an unknown ID and for a known ID whose cycle time is 0.
                throw new Exception("Invalid Application");
            }
        }

        /// <summary>
        /// Return AppId for Given Cycle Time
        /// </summary>
        /// <param name="cycleTime">CycleTime</param>
        /// <param name="appID">appID</param>
        /// <returns></returns>
        public bool LookUpAppId(double cycleTime, ref string appID)
        {
            // Returns true with appID set only when exactly one application has this cycle time.
            // If two or more share it, the method returns false and appID holds the second match.
            // If none has it, the method throws.
            int appCount = 0;
            bool returnFlag = false;

            foreach (APPDetail appDetail in appList.ApplicationLists)
            {
                // The comparison is exact double equality, so a computed value such as 0.1+0.2
                // will not match a stored 0.3.
                if (appDetail.CycleTime == cycleTime)
                {
                    returnFlag = true;
                    appID = appDetail.APPID;
                    appCount++;
                    if (appCount > 1)
                    {
                        // Returns as soon as a second match appears. appID has already been
                        // overwritten by that match, so callers must ignore it when the result is
                        // false.
                        return false;
                    }
                }
            }

            if (!returnFlag)
            {
                // appID is left as passed in when this throws.
                throw new Exception("No such applications having cycleTime " + cycleTime);
            }

            return returnFlag;
        }

        /// <summary>
        /// Function to lookup functionblock type data
        /// </summary>
        /// <param name="functionBlockName">function block name.</param>
        /// <returns>functionblock type data.</returns>
        public object LookUpFunctionBlockTypeFromTypeData(string functionBlockName)
        {
            // Hashtable indexing returns null for an unknown name instead of throwing. A null name
            // throws ArgumentNullException.
            return this.functionBlockTypes[functionBlockName];
        }

        /// <summary>
        /// Get function block type data from typedata on Guid
        /// </summary>
        /// <param name="functionBlockGuid"></param>
        /// <returns></returns>
        public object LookUpFunctionBlockTypeFromTypeData(Guid functionBlockGuid)
        {
            // Returns null when the GUID is not in the table.
            return this.functionBlockTypesWithGuid[functionBlockGuid];
        }

        /// <summary>
        /// Function to lookup hardwareblock type data.
        /// </summary>
        /// <param name="hardwareBlockName">hardware block name.</param>
        /// <returns>hardwareblock type data.</returns>
        public object LookUpHardwareBlockTypeFromTypeData(string hardwareBlockName)
        {
            // Returns null for an unknown name. A null name throws ArgumentNullException.
            return this.hardwareBlockTypes[hardwareBlockName];
        }

        /// <summary>
        /// Get hardware block type data from typedata on Guid
        /// </summary>
        /// <param name="hardwareBlockGuid">Guid Object</param>
        /// <returns></returns>
        public object LookUpHardwareBlockTypeFromTypeData(Guid hardwareBlockGuid)
        {
            // Returns null when the GUID is not in the table.
            return this.hardwareBlockTypeswithGuid[hardwareBlockGuid];
        }

        /// <summary>
        /// Verifies whether Ip has valid format or not.
        /// </summary>
        /// <param name="ip">ip string.</param>
        /// <returns>bool.</returns>
        public bool IsvalidIp(string ip)
        {
            // The pattern only checks for four dotted groups of one to three digits. Range
            // checking is left to IPAddress.Parse below.
            Regex pattern = new Regex(@"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$");
            // A null ip throws ArgumentNullException here rather than returning false.
            System.Text.RegularExpressions.Match match = pattern.Match(ip);
            if (match.Success)
            {
                try
                {
                    System.Net.IPAddress.Parse(ip);
                }
                catch
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lookup for Instance number based on the argument provided
        /// </summary>
        /// <param name="iedDetails">IED details (Type-spec-oid + Instance number + Attribute-group)</param>
        /// <param name="pcmInstanceNo">Instance number in PCM</param>
        /// <param name="pcmDetails">PCM details (Type-spec-oid + Instance number + Attribute-group)</param>
        /// <param name="iedInstanceNo">Instance number in IED</param>
        public void AddAbstractBlockInstanceNumbers(string iedDetails, string pcmInstanceNo, string pcmDetails, string iedInstanceNo)
        {
            // The first value stored for a key wins; later calls with the same key are ignored
            // rather than overwriting it. The two tables map in opposite directions: PCM details
            // to IED instance number, and IED details to PCM details.
            if (!iedInstanceNumbers.ContainsKey(pcmDetails))
            {
                iedInstanceNumbers.Add(pcmDetails, iedInstanceNo);
            }

            // A null iedDetails or pcmDetails throws ArgumentNullException from ContainsKey.
            if (!pcmInstanceNumbers.ContainsKey(iedDetails))
            {
                pcmInstanceNumbers.Add(iedDetails, pcmDetails);
            }
        }

        /// <summary>
        /// Store Block Name for Parameters
        /// </summary>
        /// <param name="parameter">Paramser Name</param>
        /// <param name="blockName">Block Name</param>
        public void StoreBlockNameForParameters(string parameter, string blockName)
        {
            // The first block name stored for a parameter is kept, and later names for it are
            // dropped.
            if (!sgFunctionBlockParameters.ContainsKey(parameter))
            {
                sgFunctionBlockParameters.Add(parameter, blockName);
            }
        }

        /// <summary>
        /// Store Non SG Block Name For Parameters
        /// </summary>
        /// <param name="parameter">Parameter Name</param>
        /// <param name="blockName">Block Name</param>
        public void StoreNonSGBlockNameForParameters(string parameter, string blockName)
        {
            // The first block name stored for a parameter is kept, and later names for it are
            // dropped.
            if (!nonSGFunctionBlockParameters.ContainsKey(parameter))
            {
                nonSGFunctionBlockParameters.Add(parameter, blockName);
            }
        }

        /// <summary>
        /// Store Hardware Module Name for Parameters
        /// </summary>
        /// <param name="parameter">Parameter Name</param>
        /// <param name="blockName">Block Name</param>
        public void StoreHwModuleNameForParameters(string parameter, string blockName)
        {
            // Unlike the other store methods, this one lets the latest block name replace an
            // earlier one for the same parameter.
            if (!hwModuleParameters.ContainsKey(parameter))
            {
                hwModuleParameters.Add(parameter, blockName);
            }
            else
            {
                hwModuleParameters[parameter] = blockName;
            }
        }

        /// <summary>
        /// Store Hardware AssFunBlock and FuncOIDs for Parameters
        /// </summary>
        /// <param name="parameter">Parameter Name</param>
        /// <param name="blockName">Block Name</param>
        public void StoreHwAssFunBlockAndFuncOIDs(string parameter, string blockName)
        {
            // The first value stored for a parameter is kept, and later values for it are dropped.
            if (!hwAssFuncBlockAndFuncOIDs.ContainsKey(parameter))
            {
                hwAssFuncBlockAndFuncOIDs.Add(parameter, blockName);
            }
        }

        /// <summary>
        /// DB connection with Offline DB
        /// </summary>
        /// <param name="dsnVersion">DSN Version with name</param>
        /// <param name="ip">IP Address</param>
        /// <param name="uid">User ID</param>
        /// <param name="pwd">Password</param>
        /// <param name="isIEDCommandSupported">Flag wheather IED Command Supported or Not</param>
        /// <returns>true or false</returns>
        public bool BeginDebugSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool returnbool = false;
            string connectString = string.Empty;
            try
            {                
                // Credentials reach the connect string Base64 encoded. A null uid or pwd throws
                // ArgumentNullException during encoding, before any session is opened.
                connectString = BuildDSNConnectString(dsnVersion, ip, "dynamic", uid, pwd, isIEDCommandSupported);

                // The factory is created once and then shared by all four database sessions.
                if (null == this.comFactory)
                    this.comFactory = new CPCommunicationFactory();

                // The field is replaced before BeginSession runs. A dynamic-db session already
                // held here is no longer reachable through this class after this line.
                this.communicationDynamicDB = this.comFactory.GetPCMCPCommunication(ProtocolEnum.SqlNonNativeContinous);

                // A false result leaves the new, unopened communication object in the field, so
                // EndDebugSession will still call EndSession on it.
                returnbool = this.communicationDynamicDB.BeginSession(connectString);
            }
            catch (Exception)
            {
                throw;
            }

            return returnbool;
        }

        /// <summary>
        /// DB Connection with Actlog DB
        /// </summary>
        /// <param name="dsnVersion">DSN Version with name</param>
        /// <param name="ip">IP Address</param>
        /// <param name="uid">User ID</param>
        /// <param name="pwd">Password</param>
        /// <param name="isIEDCommandSupported">Flag wheather IED Command Supported or Not</param>
        /// <returns>true or false</returns>
        public bool BeginSessionForActlogDB(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool returnbool = false;
            string connectString = string.Empty;
            try
            {
                connectString = BuildDSNConnectString(dsnVersion, ip, "actlog", uid, pwd, isIEDCommandSupported);

                if (null == this.comFactory)
                    this.comFactory = new CPCommunicationFactory();

                // The field is replaced before BeginSession runs. An actlog session already held
                // here is no longer reachable through this class after this line.
                this.communicationactlogDB = this.comFactory.GetPCMCPCommunication(ProtocolEnum.SqlNonNativeContinous);

                // On failure the object stays in communicationactlogDB, so EndSessionForActlogDB
                // still tries to end it.
                if (!(this.communicationactlogDB.BeginSession(connectString)))
                    return false;
                else
                    returnbool = true;
            }
            catch (Exception)
            {
                returnbool = false;
                throw;
            }

            return returnbool;
        }

        /// <summary>
        /// DB connection with Runtime DB
        /// </summary>
        /// <param name="dsnVersion">DSN Version with name</param>
        /// <param name="ip">IP Address</param>
        /// <param name="uid">User ID</param>
        /// <param name="pwd">Password</param>
        /// <param name="isIEDCommandSupported">Flag wheather IED Command Supported or Not</param>
        /// <returns>true or false</returns>
        public bool BeginSessionForRunTimeDB(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool returnbool = false;
            string connectString = string.Empty;
            try
            {
                connectString = BuildDSNConnectString(dsnVersion, ip, "runtime", uid, pwd, isIEDCommandSupported);

                if (null == this.comFactory)
                    this.comFactory = new CPCommunicationFactory();

                // The field is replaced before BeginSession runs. A runtime session already held
                // here is no longer reachable through this class after this line.
                this.communicationRuntimeDB = this.comFactory.GetPCMCPCommunication(ProtocolEnum.SqlNonNativeContinous);

                if (!(this.communicationRuntimeDB.BeginSession(connectString)))
                    return false;
                else
                    returnbool = true;
            }
            catch (Exception)
            {
                returnbool = false;
                throw;
            }

            return returnbool;
        }

        /// <summary>
        /// DB connection with Vardata DB
        /// </summary>
        /// <param name="dsnVersion">DSN Version with name</param>
        /// <param name="ip">IP Address</param>
        /// <param name="uid">User ID</param>
        /// <param name="pwd">Password</param>
        /// <param name="isIEDCommandSupported">Flag wheather IED Command Supported or Not</param>
        /// <param name="isAutoSQL">Flag wheather Auto SQL selected or Not</param>
        /// <returns>true or false</returns>
        public bool BeginSessionForVardataDB(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported, bool isAutoSQL)
        {
            bool returnbool = false;
            string connectString = string.Empty;
            try
            {
                connectString = BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);

                // isAutoSQL picks both the protocol and the field that holds the session. Native
                // SQL goes into communicationVardataDB, the continuous non-native path into
                // communicationVardataDBODBC. EndSessionForVardataDB must be called with the same
                // flag to close the right one.
                if (isAutoSQL)
                {
                    if (null == this.comFactory)
                        this.comFactory = new CPCommunicationFactory();

                    this.communicationVardataDB = this.comFactory.GetPCMCPCommunication(ProtocolEnum.SqlNative);

                    returnbool = this.communicationVardataDB.BeginSession(connectString);
                }
                else
                {
                    if (null == this.comFactory)
                        this.comFactory = new CPCommunicationFactory();

                    // This is a separate field from the native one, so both vardata sessions can
                    // be open at the same time.
                    this.communicationVardataDBODBC = this.comFactory.GetPCMCPCommunication(ProtocolEnum.SqlNonNativeContinous);

                    returnbool = this.communicationVardataDBODBC.BeginSession(connectString);
                }
            }
            catch (Exception)
            {
                returnbool = false;
                throw;
            }

            return returnbool;
        }

        /// <summary>
        /// Ends a debug session.
        /// </summary>
        public bool EndDebugSession()
        {
            bool returnbool = false;
            try
            {
                // Returns false when no session is held, so calling it twice is harmless: the
                // second call only returns false.
                if (null != this.communicationDynamicDB)
                {
                    // The field is cleared only after EndSession returns. If EndSession throws,
                    // the reference stays set and the exception reaches the caller.
                    this.communicationDynamicDB.EndSession();
                    this.communicationDynamicDB = null;

                    returnbool = true;
                }
            }
            catch (Exception)
            {
                returnbool = false;
                throw;
            }
            return returnbool;
        }

        /// <summary>
        /// Terminas DB connection with Actlog DB
        /// </summary>
        public bool EndSessionForActlogDB()
        {
            bool returnbool = false;
            try
            {
                if (null != this.communicationactlogDB)
                {
                    // If EndSession throws, communicationactlogDB is not cleared and the exception
                    // propagates.
                    this.communicationactlogDB.EndSession();
                    this.communicationactlogDB = null;
                    returnbool = true;
                }
            }
            catch (Exception)
            {
                returnbool = false;
                throw;
            }

            return returnbool;
        }

        /// <summary>
        /// Terminas DB connection with Runtime DB
        /// </summary>
        public bool EndSessionForRuntimeDB()
        {
            bool returnbool = false;
            try
            {
                if (null != this.communicationRuntimeDB)
                {
                    // If EndSession throws, communicationRuntimeDB is not cleared and the
                    // exception propagates.
                    this.communicationRuntimeDB.EndSession();
                    this.communicationRuntimeDB = null;
                    returnbool = true;
                }
            }
            catch (Exception)
            {
                returnbool = false;
                throw;
            }

            return returnbool;
        }

        /// <summary>
        /// Terminas DB connection with Vardata DB
        /// </summary>
        public bool EndSessionForVardataDB(bool isAutoSQL)
        {
            bool returnbool = false;
            try
            {
                // Only the session chosen by the flag is ended. The other vardata field is left
                // untouched.
                if (isAutoSQL)
                {
                    if (null != this.communicationVardataDB)
                    {
                        this.communicationVardataDB.EndSession();
                        this.communicationVardataDB = null;
                        returnbool = true;
                    }
                }
                else
                {
                    if (null != this.communicationVardataDBODBC)
                    {
                        this.communicationVardataDBODBC.EndSession();
                        this.communicationVardataDBODBC = null;
                        returnbool = true;
                    }
                }
            }
            catch (Exception)
            {
                returnbool = false;
                throw;
            }

            return returnbool;
        }

        /// <summary>
        /// Terminate DB connection with all DBs
        /// </summary>
        public void EndSessionForAllDB()
        {
            // Each End call rethrows its own failures, so an exception here stops the sequence and
            // the later databases stay open.
            this.EndDebugSession();
            this.EndSessionForActlogDB();
            this.EndSessionForRuntimeDB();
            // Both vardata variants are closed because either, or both, may have been opened.
            this.EndSessionForVardataDB(false);
            this.EndSessionForVardataDB(true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// List of Supported Tools for CP Object.
        /// </summary>
        public string[] CPObjectTools
        {
            get { return this.cpObjectTools; }
            set { this.cpObjectTools = value; }
        }

        /// <summary>
        /// User ID for Users.
        /// </summary>
        public string Uid
        {
            get { return this.uid; }
            set { this.uid = value; }
        }

        /// <summary>
        /// Password for Users.
        /// </summary>
        public string Pwd
        {
            get { return this.pwd; }
            set { this.pwd = value; }
        }

        /// <summary>
        /// Gets or Sets a GetConnectionStatus
        /// </summary>
        public bool GetConnectionStatus
        {
            get { return getConnectionStatus; }
            set { getConnectionStatus = value; }
        }

        /// <summary>
        /// Gets or Sets a GetBlockName
        /// </summary>
        public Hashtable GetBlockNameForParameter
        {
            get { return sgFunctionBlockParameters; }
            set { sgFunctionBlockParameters = value; }
        }

        /// <summary>
        /// Returns the Instance Numbers for IED Instance Number
        /// </summary>
        public Hashtable GetIEDInstanceNumber
        {
            // Filled by AddAbstractBlockInstanceNumbers: PCM details mapped to the IED instance
            // number, first write kept.
            get { return iedInstanceNumbers; }
            set { iedInstanceNumbers = value; }
        }

        /// <summary>
        /// Returns the Instance Numbers for PCM Instance Number
        /// </summary>
        public Hashtable GetPCMInstanceNumber
        {
            // Filled by AddAbstractBlockInstanceNumbers: IED details mapped to PCM details, not to
            // the PCM instance number.
            get { return pcmInstanceNumbers; }
            set { pcmInstanceNumbers = value; }
        }

        /// <summary>
        /// Property to store function blocks type data.
        /// </summary>
        public Hashtable SetFunctionBlockTypes
        {
            // The setter replaces the whole table. Anyone holding the old Hashtable no longer sees
            // entries added afterwards.
            get { return this.functionBlockTypes; }
            set { this.functionBlockTypes = value; }
        }

        /// <summary>
        /// Property to store function blocks type data with GUID as key
        /// </summary>
        public Hashtable SetFunctionBlockTypesWithGuid
        {
            get { return this.functionBlockTypesWithGuid; }
            set { this.functionBlockTypesWithGuid = value; }
        }

        /// <summary>
        /// Property to store hardware blocks type data.
        /// </summary>
        public Hashtable SetHardwareBlockTypes
        {
            get { return this.hardwareBlockTypes; }
            set { this.hardwareBlockTypes = value; }
        }

        /// <summary>
        /// Property to store hardware blocks type data with GUID as key
        /// </summary>
        public Hashtable SetHardwareBlockTypesWithGuid
        {
            get { return this.hardwareBlockTypeswithGuid; }
            set { this.hardwareBlockTypeswithGuid = value; }
        }

        /// <summary>
        /// Property to store housing types.
        /// </summary>
        public Hashtable SetHousingTypes
        {
            get { return this.housingTypes; }
            set { this.housingTypes = value; }
        }

        /// <summary>
        /// Property to store look up data table.
        /// </summary>
        public DataTable SetLookUpDataTable
        {
            // Every lookup method reads this table directly, so it must be assigned before
            // LookUpFunName or LookUpFunOIds is called.
            get { return this.lookUpDataTable; }
            set { this.lookUpDataTable = value; }
        }

        /// <summary>
        /// Application details
        /// </summary>
        public APPList SetAppListDetails
        {
            // LookUpCycleTime and LookUpAppId enumerate this list and throw NullReferenceException
            // if it is unset.
            get { return this.appList; }
            set { this.appList = value; }
        }

        /// <summary>
        /// Property to store basic functions.
        /// </summary>
        public object BasicFunctions
        {
            get { return this.basicFunctions; }
            set { this.basicFunctions = value; }
        }

        /// <summary>
        /// Property to store basic connections.
        /// </summary>
        public object BasicConnections
        {
            get { return this.basicConnections; }
            set { this.basicConnections = value; }
        }

        /// <summary>
        /// Gets the iedname and version in ICD
        /// </summary>
        public string[] IEDNameAndVersion
        {
            get { return iedNameAndVersion; }
            set { iedNameAndVersion = value; }
        }

        /// <summary>
        /// FTP port available.
        /// </summary>
        public int FTPPort
        {
            get { return ftpPort; }
            set { ftpPort = value; }
        }

        /// <summary>
        /// This Property is used to store IP address for IP connection.
        /// </summary>
        public string IEDIPAddress
        {
            get { return this.iPAddress; }
            set { this.iPAddress = value; }
        }

        /// <summary>
        /// Gets or sets the unit types.
        /// </summary>
        public object UnitTypes
        {
            get { return this.unitTypes; }
            set { this.unitTypes = value; }
        }

        /// <summary>
        /// Gets or sets the data types.
        /// </summary>
        public object DataTypes
        {
            get { return this.dataTypes; }
            set { this.dataTypes = value; }
        }

        /// <summary>
        /// Property to indicate whether type data has been loaded.
        /// </summary>
        public bool IsTypeDataLoaded
        {
            get { return this.isTypeDataLoaded; }
            set { this.isTypeDataLoaded = value; }
        }

        /// <summary>
        /// Property to get the change semantics service.
        /// </summary>
        public object ChangeSemanticsService
        {
            get { return changeSemantics; }
            set { changeSemantics = value; }
        }

        /// <summary>
        /// Property to Get Authority Service object
        /// </summary>
        public object AuthorityHandlingService
        {
            get { return authorityHandling; }
            set { authorityHandling = value; }
        }

        /// <summary>
        /// Property to get the supported protocols in CMT.
        /// </summary>
        public object CMTSupportedProtoCols
        {
            get
            {
                return supportedProtocols;
            }
            set
            {
                supportedProtocols = value;
            }
        }

        /// <summary>
        /// Property to get LNTypeFileList.
        /// </summary>
        public Hashtable LNTypeFileList
        {
            get { return this.htLNTypeList; }
            set { this.htLNTypeList = value; }
        }

        /// <summary>
        /// Property to get SCL Access point name.
        /// </summary>
        public string SCLAccessPoint
        {
            get { return sclAccesspoint; }
            set { sclAccesspoint = value; }
        }

        /// <summary>
        /// Property to get DA common connection
        /// </summary>
        public ICPAuthorityFacade CPDAAuthorityConnection
        {
            get { return cPDAAuthorityConnection; }
            set { cPDAAuthorityConnection = value; }
        }

        /// <summary>
        /// Property to get DA common rewrite object
        /// </summary>
        public ICPDACommonRWFacade CPDACommonRWObject
        {
            get { return this.cPDACommonRWObject; }
            set { this.cPDACommonRWObject = value; }
        }

        /// <summary>
        /// Property to set the Dsn version for Memory database.
        /// </summary>
        /// <period>09/23/2010.</period>
        public string DSNMemdbVersion
        {
            get { return this.dsnMemdbVersion; }
            set { this.dsnMemdbVersion = value; }
        }

        /// <summary>
        /// Property to set whether the PCMinterfaces to be checked for SCL.
        /// </summary>
        /// <period>09/23/2010.</period>
        public bool IsCheckPCMInterfaces
        {
            get { return this.isCheckPCMInterfaces; }
            set { this.isCheckPCMInterfaces = value; }
        }

        /// <summary>
        /// Get or Set quantityTypes
        /// </summary>
        public object QuantityTypes
        {
            get { return quantityTypes; }
            set { quantityTypes = value; }
        }

        /// <summary>
        /// Get or Set DisplayUnits
        /// </summary>
        public object DisplayUnits
        {
            get { return displayUnits; }
            set { displayUnits = value; }
        }

        /// <summary>
        /// Property to set whether manual trig is done in SCL Client.
        /// </summary>
        /// <period>10/15/2010.</period>
        public bool IsManualTrigDone
        {
            get { return this.isManualTrigDone; }
            set { this.isManualTrigDone = value; }
        }

        public Hashtable HardwareModuleTypes
        {
            get { return this.hardwareModuleTypes; }
            set { this.hardwareModuleTypes = value; }
        }

        /// <summary>
        /// Property to get the PCM Tool Methods
        /// </summary>
        /// <period>11/9/2010.</period>
        public Hashtable GetNonSGFunctionBlockNameForParameter
        {
            get { return nonSGFunctionBlockParameters; }
            set { nonSGFunctionBlockParameters = value; }
        }

        /// <summary>
        /// Hardware module name for parameter name
        /// </summary>
        /// <period>12/6/2010.</period>
        public Hashtable GetHwModuleNameForParameter
        {
            // StoreHwModuleNameForParameters updates this table with last-write-wins. The other
            // parameter tables here keep the first value stored.
            get { return hwModuleParameters; }
            set { hwModuleParameters = value; }
        }

        /// <summary>
        /// Hardware Associated FunctionBlock and FunctionOID
        /// </summary>
        /// <period>02/03/2011.</period>
        public Hashtable GetHwAssFuncBlockAndFuncOIDs
        {
            get { return hwAssFuncBlockAndFuncOIDs; }
            set { hwAssFuncBlockAndFuncOIDs = value; }
        }

        /// <summary>
        /// SGCB Parameter type informaton
        /// </summary>
        /// <period>02/18/2011.</period>
        public Hashtable ParameterTypeData
        {
            get { return parameterTypeData; }
            set { parameterTypeData = value; }
        }

        /// <summary>
        /// Represent whether os type is XP or not
        /// </summary>
        /// <period>04/27/2011.</period>
        public bool IsCSASupported
        {
            get { return isCSASupported; }
            set { isCSASupported = value; }
        }

        /// <summary>
        /// Represent whether ied commands supported OW Server
        /// </summary>
        /// <period>04/27/2011.</period>
        public bool IsIEDCommandSupported
        {
            get { return isIEDCommandSupported; }
            set { isIEDCommandSupported = value; }
        }

        /// <summary>
        /// Store and retrive current password
        /// </summary>
        /// <period>04/27/2011.</period>
        public string PasswordCache
        {
            get { return passwordCache; }
            set { passwordCache = value; }
        }

        /// <summary>
        /// Provides the Operation Lisk List With Tool - For LockActiveCheck
        /// </summary>
        /// <period>04/27/2011.</period>
        public Dictionary<Tool, Operation> ToolAndOperationListForChangeLockActiveCheck
        {
            get
            {
                return this._toolAndOperationListForChangeLockActiveCheck;
            }
            set
            {
                this._toolAndOperationListForChangeLockActiveCheck = value;
            }
        }

        /// <summary>
        /// Property to hold the hardwaremodules in IED Compare
        /// </summary>
        public Hashtable HWModulesforIEDCompare
        {
            get { return hwModuleforIEDCompare; }
            set { hwModuleforIEDCompare = value; }
        }

        /// <summary>
        /// Property to hold value used to select INT file or not
        /// </summary>
        public bool IsDefaultPage
        {
            get { return this.isDefaultPage; }
            set { this.isDefaultPage = value; }
        }

        /// <summary>
        /// Property to get default Uid
        /// </summary>
        /// <period>06/08/2011.</period>
        public string DefaultUid
        {
            get { return defaultUid; }
            set { defaultUid = value; }
        }

        /// <summary>
        /// Property to get ActLogDBConnection
        /// </summary>
        /// <period>06/08/2011.</period>
        public ICPCommunication ActLogDBConnection
        {
            get { return communicationactlogDB; }
            set { communicationactlogDB = value; }
        }

        /// <summary>
        /// Property to get Connection
        /// </summary>
        /// <period>06/08/2011.</period>
        public ICPCommunication Connection
        {
            // The setter replaces the dynamic-db session directly without ending the one held
            // before; EndDebugSession closes whatever is assigned here.
            get { return communicationDynamicDB; }
            set { communicationDynamicDB = value; }
        }

        /// <summary>
        /// Property to get RuntimeDBConnection
        /// </summary>
        /// <period>06/08/2011.</period>
        public ICPCommunication RuntimeDBConnection
        {
            get { return communicationRuntimeDB; }
            set { communicationRuntimeDB = value; }
        }

        /// <summary>
        /// Property to get VardataDBConnection
        /// </summary>
        /// <period>06/08/2011.</period>
        public ICPCommunication VardataDBConnection
        {
            // This is the native vardata session, closed by EndSessionForVardataDB(true).
            get { return communicationVardataDB; }
            set { communicationVardataDB = value; }
        }

        /// <summary>
        /// Property to get VardataDBConnectionODBC
        /// </summary>
        /// <period>06/08/2011.</period>
        public ICPCommunication VardataDBConnectionODBC
        {
            // This is the non-native vardata session, closed by EndSessionForVardataDB(false).
            get { return communicationVardataDBODBC; }
            set { communicationVardataDBODBC = value; }
        }

        /// <summary>
        /// Property to get flag to make sure protocol edition is supported
        /// </summary>
        /// <period>08/12/2011.</period>
        public bool IsProtocolEditionSupported
        {
            get { return this._isProtocolEditionSupported; }
            set { this._isProtocolEditionSupported = value; }
        }

        /// <summary>
        /// Property to get EasyGoose is supported flag
        /// </summary>
        /// <period>09/22/2011.</period>
        public bool IsEasyGooseSupported
        {
            get { return this._isEasyGooseSupported; }
            set { this._isEasyGooseSupported = value; }
        }

        /// <summary>
        /// Property to get the value Tool to use before tool operation
        /// </summary>
        public bool IsToolReadOperation
        {
            get { return this._isToolReadOperation; }
            set { this._isToolReadOperation = value; }
        }

        public bool IsIEDSerialNumReadSupported
        {
            get { return this._isIEDSerialNumReadSupported; }
            set { this._isIEDSerialNumReadSupported = value; }
        }

        public bool IsIEDFirmwareVersionReadSupported
        {
            get { return this._isIEDFirmwareversionReadSupported; }
            set { this._isIEDFirmwareversionReadSupported = value; }
        }

        /// <summary>
        /// Property to Get IsCFBCapable IED
        /// </summary>
        /// <period>13.01.012.</period>
        public bool IsCFBCapableIED
        {
            get { return this.isCFBCapableIED; }
            set { this.isCFBCapableIED = value; }
        }

        /// <summary>
        /// Property to get the backedup HW parameters info before HW structure change
        /// </summary>
        /// <period>02/03/2011.</period>
        public Hashtable BackupHWParameters
        {
            get { return backupHWparameters; }
            set { backupHWparameters = value; }
        }

        /// <summary>
        /// FTP Access permitation
        /// </summary>
        /// <period>2011-12-05.</period>
        public bool IsFTPAccessGranted
        {
            get { return this._isFTPAccessGranted; }
            set { this._isFTPAccessGranted = value; }
        }

        /// <summary>
        /// SCL Actions Details
        /// <FB Type ID, <param Type ID, parameter name
        /// </summary>
        /// <period>2012-12-31.</period>
        public Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>> FBTypeIdAndAssociatedSCLParameterTypeIds
        {
            get { return this._fbTypeIdAndAssociatedSCLParameterTypeIds; }
            set { this._fbTypeIdAndAssociatedSCLParameterTypeIds = value; }
        }

        /// <summary>
        /// SCL Actions Details
        /// <FB Type ID, Associated AP Name>
        /// </summary>
        /// <period>2012-12-31.</period>
        public Dictionary<System.Guid, string> FBTypeIdAndAssociatedAPName
        {
            get { return this._fbTypeIdAndAssociatedAPName; }
            set { this._fbTypeIdAndAssociatedAPName = value; }
        }

        /// <summary>
        /// Indicator for SCL Received/Finished from CMT synch 
        /// </summary>
        public bool IsDeviceOfflineEventRaisedForMT
        {
            get { return isDeviceOfflineEventRaisedForMT; }
            set { isDeviceOfflineEventRaisedForMT = value; }
        }

        public bool IsSCLDSToPADSSyncInProgress
        {
            get { return this._isSCDSToPADSSyncInProgress; }
            set { this._isSCDSToPADSSyncInProgress = value; }
        }

        public bool IsACTMonitoringStarted
        {
            get { return this._isACTMonitoringStarted; }
            set { this._isACTMonitoringStarted = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds DSN Connection String
        /// </summary>
        /// <param name="dsnName">DSN Name</param>
        /// <param name="ip">IP Address</param>
        /// <param name="database">Database name</param>
        /// <param name="uid">User ID</param>
        /// <param name="pwd">Password</param>
        /// <param name="isCSSupported">Is CS Support</param>
        /// <returns>Connect String</returns>
        public string BuildDSNConnectString(string dsnName, string ip, string database, string uid, string pwd, bool isCSSupported)
        {
            string connectString = string.Empty;
            string targetSpecification = string.Empty;
            string encodedUID = string.Empty;
            string encodedPwd = string.Empty;

            try
            {
                // The TSPEC key is added only when isCSSupported is false; its value is set just
                // below.
                if (!isCSSupported)
                {
                    targetSpecification = "C";
                }

                // Base64 output uses only letters, digits, '+', '/' and '=', so the bracketed UID
                // and PWD values cannot contain the ';' that separates connect-string keys. For
                // example, "ab" encodes as "YWI=".
                encodedUID = this.EncodeBase64(uid);
                encodedPwd = this.EncodeBase64(pwd);

                if (isCSSupported)
                {
                    // Resulting form: DSN=name;DATABASE=dynamic;SERVER=ip;UID=[...];PWD=[...].
                    // dsnName and ip are inserted as given, so they must not contain ';'.
                    connectString = "DSN=" + dsnName + ";" + "DATABASE=" + database + ";" + "SERVER=" + ip + ";" + "UID=[" + encodedUID + "];" + "PWD=[" + encodedPwd + "]";
                }
                else
                {
                    // Same as above with TSPEC=C placed before the credentials.
                    connectString = "DSN=" + dsnName + ";" + "DATABASE=" + database + ";" + "SERVER=" + ip + ";" + "TSPEC=" + targetSpecification + ";" + "UID=[" + encodedUID + "];" + "PWD=[" + encodedPwd + "]";
                }
            }
            catch (Exception)
            {
                throw;
            }

            return connectString;
        }

        /// <summary>
        /// Encodes the passed string in Base64    
        /// </summary>
        /// <param name="textToBeEncoded">Text to encode</param>
        /// <returns>Encoded Text</returns>
        private string EncodeBase64(string textToBeEncoded)
        {
            string encodedText = string.Empty;
            byte[] textBytes = null;

            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

                // A null input throws ArgumentNullException from GetBytes, and the catch rethrows
                // it unchanged.
                textBytes = encoder.GetBytes(textToBeEncoded);

                encodedText = System.Convert.ToBase64String(textBytes);
            }
            catch (Exception)
            {
                throw;
            }

            return encodedText;
        }

        /// <summary>
        /// Escapes a value for use inside a quoted DataTable filter expression.
        /// </summary>
        /// <param name="value">Value to escape</param>
        /// <returns>Escaped value</returns>
        private static string EscapeFilterValue(string value)
        {
            // Doubling a single quote is how DataTable filter literals express a quote. For
            // example, "O'Neil" becomes "O''Neil".
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
