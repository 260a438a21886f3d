/*
 * Holds the string and number constants that the connectivity package code shares: file and folder
 * names, registry subkeys, XPath queries, attribute and parameter keys, driver table names and
 * status texts. Nothing here runs. Every member is a const, so the C# compiler copies each value
 * into the assemblies that use it, and a changed value reaches another assembly only when that
 * assembly is rebuilt. Several constants are built to be joined, such as a folder and a file name,
 * and a few hold the same text under different names, so editing one leaves the others as they
 * were.
 */
using System;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.PCM.CP.Core.Constants
{
    public static class ConfigInfo
    {
        /// <summary>
        /// Captions for the address, mask and gateway fields; they are compared as written, since
        /// == on strings is ordinal and case-sensitive.
        /// </summary>
        public const string IP_ADDRESS_CAPTION = "IPAddress";
        public const string IP_SUBNET_CAPTION = "IPMask";
        public const string GATEWAY_ADDRESS_CAPTION = "GWAddress";
        /// <summary>
        /// Bare file names with no folder part, so they resolve against whatever folder they are
        /// combined with.
        /// </summary>
        public const string CONNPACK_CONFIG_FILENAME = "ConnPackConfigV13.xml";
        public const string CONNPACK_FACTORY_FILENAME = "SupportedIEDs.xml";
        /// <summary>
        /// XPath queries: the leading // selects matching elements at any depth, so //Family also
        /// finds Family elements that are not under SupportedIEDs. The two constants after these
        /// are bare element names without the //.
        /// </summary>
        public const string CONNPACK_FACTORY_QUERY = "//SupportedIEDs";
        public const string CONNPACK_FACTORY_QUERY_ROOT = "//Family";
        public const string CONNPACK_FACTORY_FAMILY = "Family";
        public const string CONNPACK_FACTORY_IED = "IED";
        /// <summary>
        /// A registry subkey path that names no hive, so it is relative to the root key it is
        /// opened under; the doubled backslashes are C# escapes for single ones, which the @
        /// strings below write directly.
        /// </summary>
        public const string CONNPACK_REGISTRY_KEY = "SOFTWARE\\DRAVEVIO\\Products\\SA Connectivity Packages";
        public const string CONNPACK_CONFIG_PCMFRAME = @"PCMFrame\3.9";
        /// <summary>
        /// The image and icon paths begin with the same text as CONNPACK_CONFIG_PCMFRAME, so moving
        /// that folder means editing all three constants.
        /// </summary>
        public const string CONNPACK_CONFIG_IMAGEFILE = @"PCMFrame\3.9\REx_6xx.JPG";
        public const string CONNPACK_CONFIG_ICONFILENAME = @"PCMFrame\3.9\IED.ico";
        public const string CONNPACK_RESOURCE_FILEPATH = "LanguageSupport";
        public const string CONNPACK_RESOURCE_BASEFILE = "DRAVEVIO.CP.TypeData";
        /// <summary>
        /// ConnectivityPackages\{ConnectivityPackageName}\{Version}\Documentation
        /// </summary>
        public const string CONNPACK_DOCUMENT_PATH = "Documentation";
        /// <summary>
        /// ConnectivityPackages\{ConnectivityPackageName}\{Version}\ToolDefinitions\DR
        /// </summary>
        public const string CONNPACK_DR_HEADERMAP_FILEPATH = @"ToolDefinitions\DR";
        /// <summary>
        /// Same text as the SPA member name of ProtocolEnum, but the two are not linked, so
        /// changing one does not change the other.
        /// </summary>
        public const string CONNPACK_IEDCOMMTYPE_VALUE = "SPA";
        public const string CONNPACK_TYPE_DEFINITION_FOLDER = "TypeDefinitions";
        
        // SPA channel Constants
        public const string CONNPACK_SUBSYSTEM_FACADE = "SubSystemFacade";
        public const string CONNPACK_SETTING_GROUP = "Setting Group";
        /// <summary>
        /// CONNPACK_GENERAL_MENU and CONNPACK_GENERAL_MENUID hold the same text, so a comparison
        /// cannot tell which of the two was meant.
        /// </summary>
        public const string CONNPACK_GENERAL_MENU = "General";
        public const string CONNPACK_GENERAL_MENUID = "General";
        public const string CONNPACK_PARAMETER = "Parameter";
        public const string CONNPACK_SETTING = "Setting";
        public const string CONNPACK_USER_DEFINED_NAME = "UsrDefName";
        /// <summary>
        /// The five parameter type names; a type string that does not match one of them in exact
        /// case is not one of these types.
        /// </summary>
        public const string CONNPACK_PARAMTYPE_NUMERICAL = "Numerical";
        public const string CONNPACK_PARAMTYPE_SINGLECHOICE = "SingleChoice";
        public const string CONNPACK_PARAMTYPE_DATETIME = "DateTime";
        public const string CONNPACK_PARAMTYPE_MULTICHOICE = "MultiChoice";
        public const string CONNPACK_PARAMTYPE_STRING = "String";

        /// <summary>
        /// Three ODBC.INI subkeys that differ only in their last segment; like
        /// CONNPACK_REGISTRY_KEY, they name no hive.
        /// </summary>
        public const string CONNPACK_REGENTRY_ODBCHOST_CONF = "SOFTWARE\\ODBC\\ODBC.INI\\Conf1";
        public const string CONNPACK_REGENTRY_ODBCHOST_DYNAMIC = "SOFTWARE\\ODBC\\ODBC.INI\\Dynamic1"; 
        public const string CONNPACK_REGENTRY_ODBCHOST_AUTHORITY = "SOFTWARE\\ODBC\\ODBC.INI\\Authority1";

        #region Disturbance Recorder Constants
        /// <summary>
        /// Names of disturbance recorder capabilities and commands, kept as strings and matched by
        /// exact text.
        /// </summary>
        public const string CONNPACK_DR_RECORDINGSAVAILABLE = "IsNumberOfRecordingsAvailable";
        public const string CONNPACK_DR_UPLOADRECORDINGSPOSSIBLE = "IsUploadIEDRecordingSubSetPossible";
        public const string CONNPACK_DR_DELETERECORDINGSPOSSIBLE = "IsDeleteRecordingSubSetPossible";
        public const string CONNPACK_DR_CLEARERECORDINGSPOSSIBLE = "IsClearLEDsPossible";
        public const string CONNPACK_DR_MANUALTRIGPOSSIBLE = "IsExecuteManualTriggerPossible";
        public const string CONNPACK_DR_MAPFILEAVAILABLE = "IsMapFileAvailable";
        public const string CONNPACK_DR_MAPFILENAME = "MapFileName";
        public const string CONNPACK_DR_DELETERECORD = "DeleteRec";
        public const string CONNPACK_DR_CLEARLED = "ClearLED";
        public const string CONNPACK_DR_MANUALTRIG = "ManualTrig";
        /// <summary>
        /// The value is the string "1", not the integer, so it compares equal only to text.
        /// </summary>
        public const string CONNPACK_DR_VALUE = "1";
        public const string CONNPACK_DR_HEADER = "h";

        // Plain Tool engine 'CommPicker' Constants
        public const string CONNPACK_DR_PROTOCOL = "IEC61850 IED";

        // Plain Tool engine Constants
        public const string CONNPACK_DR_NEWESTREC = "SelectNewestDisturbance";
        public const string CONNPACK_DR_OLDESTREC = "SelectOldestDisturbance";
        public const string CONNPACK_DR_NEXTDIST = "SelectNextDisturbance";
        public const string CONNPACK_DR_DISTINDEX = "RecordingNumber";
        public const string CONNPACK_DR_SELDIST = "SelectDisturbanceInList";
        public const string CONNPACK_DR_UPLOADHEADER = "UploadHeaderOfDisturbanceData";
        // Plain Tool engine Constants (new drivers)
        public const string CONNPACK_DR_UPLOADNEWLINEHEADER = "UploadLineHeaderDisturbanceData";
        public const string CONNPACK_DR_UPLOADDIST = "UploadOfDisturbanceData";
        public const string CONNPACK_DR_UPLOADNEWLINEDIST = "UploadNewLineOfDisturbanceData";

        // Plain Tool engine sub name Constants
        public const string CONNPACK_DR_ZIPFILEEND = ".zip";
        /// <summary>
        /// The file name prefix drec is also the last segment of CONNPACK_DR_SOURCEFOLDER.
        /// </summary>
        public const string CONNPACK_DR_ZIPFILESTART = "drec";
        /// <summary>
        /// CONNPACK_DR_HEADER plus CONNPACK_DR_ZIPFILEEND gives "h" + ".zip" = "h.zip", the same
        /// text as this constant; the three are separate literals, so editing one does not update
        /// the others.
        /// </summary>
        public const string CONNPACK_DR_HEADERFILE = "h.zip";

        // Plain Tool Engine Comtrade File Constants
        public const string CONNPACK_DR_SOURCEFOLDER = "//flash//drec";
        /// <summary>
        /// This extension and CONNPACK_DR_ZIPFILEEND both keep the leading dot, the form
        /// Path.GetExtension returns, so its result can be compared with them directly.
        /// </summary>
        public const string CONNPACK_DR_COMTRADEEXT = ".hdr";
        public const string CONNPACK_DR_TIME = "DisturbanceTime";

        #endregion

        #region Monitoring Constants
        public const string CONNPACK_MON_HARDWAREMODULE = "Hardware Module";
        public const string CONNPACK_MON_FUNCTIONMODULE = "Functional Module";
        /// <summary>
        /// Begins with the text of CONNPACK_MON_HARDWAREMODULE, so a StartsWith test on that
        /// constant matches this one as well.
        /// </summary>
        public const string CONNPACK_MON_HARDWARE = "Hardware Module (Hardware I/O)";
        #endregion

        #region Event Constants
        public const string CONNPACK_EVT_SYSEVENTS = "SystemEvent";
        public const string CONNPACK_EVT_PROCEVENTS = "ProcessEvent";
        /// <summary>
        /// Has a backslash at both ends, so it can sit between two path parts by plain
        /// concatenation: folder + this + file gives folder\EventDefinitions\file.
        /// </summary>
        public const string CONNPACK_EVT_EVENTS = "\\EventDefinitions\\";
        public const string CONNPACK_EVT_EVENTLIST = "SystemEventList";
        public const string CONNPACK_EVT_PROCEVENTLIST = "ProcessEventList";
        public const string CONNPACK_EVT_CLEARIEDEVENTBUFFER = "ClearAllSystemEvents";
        public const string CONNPACK_EVT_UALEVENTS = "SecurityEvent";
        public const string CONNPACK_EVT_UALEVENTLIST = "UserActivityEventMapping";
        #endregion


        #region IED Status Constants
        public const string CONNPACK_IEDSTATUS_TESTMODE = "TestMode";
        #endregion

        #region UMT - Constants
        /// <summary>
        /// The UMT keys share the dotted UMT. prefix, as the PST., IED. and CAM. keys below share
        /// theirs.
        /// </summary>
        public const string CONNPACK_UMT_ALLOWUSERDEFINABLEPASSWORDPOLICY = "UMT.PasswordPolicyDisable";
        public const string CONNPACK_UMT_PASSWORDPOLICYSPECIFICATION = "UMT.PasswordPolicySpecification";
        public const int CONNPACK_UMT_PASSWORD_MAX_LENGTH_FOR_UTF7 = 25;
        #endregion

        #region SPA Setting Group Constants
        public const string CONNPACK_PST_ACTIVESETTINGGROUP = "PST.ActiveSettingGroup";
        public const string CONNPACK_PST_NOOFSETTINGGROUP = "PST.NoOfSettingGroup";
        #endregion

        #region ODBC - Constants
        public const string CONNPACK_DUMMY_USER_NAME = "%DefUserVerify%";
        public const string CONNPACK_DUMMY_USER_PASSWORD = "xxxx";

        public const string CONNPACK_TEMPFOLDER_NAME = "ConnPackTempFolder";

        /// <summary>
        /// The edition labels Ed1 and Ed2 differ from the values an IED holds for the same
        /// editions, "1" and "2" below, so converting between the two forms needs both pairs.
        /// </summary>
        public const string CONNPACK_SCL_PROTOCOL_EDITION_1 = "Ed1";
        public const string CONNPACK_SCL_PROTOCOL_EDITION_2 = "Ed2";

        public const string CONNPACK_61850_PROTOCOL_EDITION = "61850.ProtocolEdition";

        public const string CONNPACK_SCL_PROTOCOL_EDITION_1_Value_In_IED = "1";
        public const string CONNPACK_SCL_PROTOCOL_EDITION_2_Value_In_IED = "2";
        /// <summary>
        /// A dotted path naming one parameter value, in the same style as the SNTP native names
        /// further down but without their * suffix.
        /// </summary>
        public const string CONNPACK_IEDNAME_OID = "Conf.IEC61850.1.PARAM.1.Value";

        /// <summary>
        /// An int count of days; as a const it is fixed at build time in every caller.
        /// </summary>
        public const int CONNPACK_TEMPFOLDER_RETENTIONDAYS = 3;
        public const string CONNPACK_UMT_PASSWORD_EXPIRY = "UMT.PasswordExpired";
        /// <summary>
        /// The SPA and LON types share one hyphenated prefix; the IEC 61850 type, 8-MMS, is defined
        /// further down and has no such prefix.
        /// </summary>
        public const string SUBNETWORKTYPE_SPA = "DRAVEVIO-SPA";
        public const string SUBNETWORKTYPE_LON = "DRAVEVIO-LON";

        /// <summary>
        /// This constant is used by driver to set TypeName
        /// </summary>
        public const string CONNPACK_CW_DISPLAYTYPE = "Large Integrated";  // Represent basic information of display type
        public const string CONNPACK_CW_HOUSING = "670 series housing";

        /// <summary>
        /// Type IDs kept as strings in the hyphenated GUID form that Guid.Parse accepts; an ordinal
        /// string comparison with them is case-sensitive, while a comparison of parsed Guid values
        /// is not.
        /// </summary>
        public const string CONNPACK_CW_670_SPA_DISPLAYTYPE_TYPEID = "821104ac-60ee-4954-ab9a-60028cabad16";
        public const string CONNPACK_CW_670_SPA_HOUSING_TYPEID = "943dc6b5-9f5b-42b5-bfe0-7e7ab14edc59";

        /// <summary>
        /// Maximum number of report clients on a Control block
        /// </summary>
        public const uint CONNPACK_MAX_NUM_REPORTCLIENTS_RCB = 8;

        /// <summary>
        /// Node to fetch the max no.of concurrent connections supported across both MMS & SA stacks
        /// </summary>
        public const string CONNPACK_61850_MAX_CLIENTS = "61850.Clients";

        /// <summary>
        /// Technical key length limits per edition. The Ed2 limit, 64, is twice the Ed1 limit, 32,
        /// so a 40-character key fits only under Ed2.
        /// </summary>
        public const int CONNPACK_TECHKEY_MAX_LENGTH_ED1 = 32;
        public const int CONNPACK_TECHKEY_MAX_LENGTH_ED2 = 64;
        /// <summary>
        /// The first two keys differ only by a trailing 2, so a StartsWith test on the first one
        /// matches both.
        /// </summary>
        public const string CONNPACK_IED_PCM600VERSION = "IED.PCM600Version";
        public const string CONNPACK_IED_PCM600VERSION2 = "IED.PCM600Version2";
        public const string CONNPACK_IED_CONNPACKVERSION = "IED.ConnPackVersion";
        public const string CONNPACK_IED_SERIALNUMBER = "IED.SerialNumber";
        public const string CONNPACK_IED_FIRMWAREVERSION = "IED.FirmwareVersion";

        public const int CONNPACK_61850_INT32_VALUETYPE = 4;
        public const int CONNPACK_61850_ENUM_VALUETYPE = 12;

        #region SRM - Composite Variables
        /// <summary>
        /// Driver table names take the form AREA:Field; for example, USR:PwdLife joins area USR and
        /// field PwdLife.
        /// </summary>
        public const string CONNPACK_ODBC_DRIVER_VTABLE_COMM_STATUS = "COMM:Status";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_IED_STATUS = "IED:Status";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_USR_STATUS = "USR:Status";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_USR_PWDLIFE = "USR:PwdLife";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_USR_GRACE = "USR:Grace";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_USR_ERROR = "USR:Error";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_USR_EXTERNAL = "USR:External";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_CAM_ENABLED = "CAM:Enabled";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_CAM_ACTIVE = "CAM:Active";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_SUPPORT_POLL = "SUPPORT:Poll";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_SUPPORT_CONTROL = "SUPPORT:Control";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_SUPPORT_TICKET = "SUPPORT:Ticket";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_SUPPORT_CHANGEPASS = "SUPPORT:ChangePass";
        /// <summary>
        /// The response values are upper case, so a reply in any other case does not equal them
        /// under ordinal comparison.
        /// </summary>
        public const string CONNPACK_ODBC_DRIVER_VTABLE_RESPONSE_YES = "YES";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_RESPONSE_NO = "NO";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_RESPONSE_MUSTCHANGE = "MUSTCHANGE";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_IED_RESULT = "IED:Result";
        #endregion

        #region ODBC - Limits
        /// <summary>
        /// The protocol names use the same colon form as the driver table names above.
        /// </summary>
        public const string CONNPACK_ODBC_DRIVER_VTABLE_PROTOCOL_61850 = "Protocol:61850";
        public const string CONNPACK_ODBC_DRIVER_VTABLE_PROTOCOL_DNP3 = "Protocol:DNP3";
        #endregion
        #endregion - ODBC

        #region 61850 User Access and Central Account management
        public const string CONNPACK_61850_CUSTOMER_MODEL = "61850.CustomerModel";
        public const string CONNPACK_61850_CUSTOMER_DATA = "CustomerData";
        public const string CONNPACK_61850_INTERNAL_DATA = "InternalData";

        #region Central Account Management
        /// <summary>
        /// Six base DN keys. The first has no number and the rest run from 2 to 6, so a name built
        /// as prefix + index matches only keys 2 to 6.
        /// </summary>
        public const string CONNPACK_CAM_BASEDN = "CAM.BaseDN";
        public const string CONNPACK_CAM_BASEDN2 = "CAM.BaseDN2";
        public const string CONNPACK_CAM_BASEDN3 = "CAM.BaseDN3";
        public const string CONNPACK_CAM_BASEDN4 = "CAM.BaseDN4";
        public const string CONNPACK_CAM_BASEDN5 = "CAM.BaseDN5";
        public const string CONNPACK_CAM_BASEDN6 = "CAM.BaseDN6";

        public const string CONNPACK_CAM_OPERATION = "CAM.Operation";

        /// <summary>
        /// The replication group keys follow the same pattern: no suffix for the first, then 2 to 6
        /// for the rest.
        /// </summary>
        public const string CONNPACK_CAM_ReplicationGroup = "CAM.ReplicationGroup";
        public const string CONNPACK_CAM_ReplicationGroup2 = "CAM.ReplicationGroup2";
        public const string CONNPACK_CAM_ReplicationGroup3 = "CAM.ReplicationGroup3";
        public const string CONNPACK_CAM_ReplicationGroup4 = "CAM.ReplicationGroup4";
        public const string CONNPACK_CAM_ReplicationGroup5 = "CAM.ReplicationGroup5";
        public const string CONNPACK_CAM_ReplicationGroup6 = "CAM.ReplicationGroup6";

        public const string CONNPACK_CAM_ReplicationInterval = "CAM.ReplicationInterval";

        /// <summary>
        /// Each of the two servers has a URL key and separate IP address and port keys.
        /// </summary>
        public const string CONNPACK_CAM_Server1_URL = "CAM.Server1.URL";
        public const string CONNPACK_CAM_Server2_URL = "CAM.Server2.URL";

        public const string CONNPACK_CAM_Server1_IPAddr = "CAM.Server1.IPAddress";
        public const string CONNPACK_CAM_Server1_Port = "CAM.Server1.Port";

        public const string CONNPACK_CAM_Server2_IPAddr = "CAM.Server2.IPAddress";
        public const string CONNPACK_CAM_Server2_Port = "CAM.Server2.Port";

        public const string CONNPACK_CAM_CHANGE_PASSWORD_IEDCOMMAND = "ChangePassword";
        /// <summary>
        /// Certificate file names; .p12 is the PKCS #12 file extension.
        /// </summary>
        public const string CONNPACK_CAM_INTERNAL_CERT_P12_FileNAME = "Internal.p12";
        public const string CONNPACK_CAM_EXTERNAL_CERT_P12_FileNAME = "External.p12";
        public const string CONNPACK_CAM_SDM_CERT_P12_FileNAME = "CAM.p12";

        //CAM RTU driver vtable names
        public const string CONNPACK_CAMSTATUS_UAMMODE = "UAMMode";
        public const string CONNPACK_CAMSTATUS_CAMSERVER1STATUS = "CAMServer1Status";
        public const string CONNPACK_CAMSTATUS_CAMSERVER2STATUS = "CAMServer2Status";
        public const string CONNPACK_CAMSTATUS_REPLICATION = "Replication";
        public const string CONNPACK_CAMSTATUS_REPLICATIONLASTUPDATE = "ReplicationLastUpdate";
        //CAM RTU driver vtable values
        public const string CONNPACK_CAMSTATUSSTRING_UAMMODE_LOCAL = "Local";
        /// <summary>
        /// The status texts include spaces and mixed case, for example Not configured, and are
        /// matched as exact strings.
        /// </summary>
        public const string CONNPACK_CAMSTATUSSTRING_UAMMODE_CENTRAL = "Central";
        public const string CONNPACK_CAMSTATUSSTRING_SERVER_NOTCONFIGURED = "Not configured";
        public const string CONNPACK_CAMSTATUSSTRING_SERVER_ONLINE = "Online";
        public const string CONNPACK_CAMSTATUSSTRING_SERVER_OFFLINE = "Offline";
        public const string CONNPACK_CAMSTATUSSTRING_REPLICATION_NOTREPLICATED = "Not replicated";
        public const string CONNPACK_CAMSTATUSSTRING_REPLICATION_GOOD = "Good";
        public const string CONNPACK_CAMSTATUSSTRING_REPLICATION_FAILED = "Failed";
        #endregion
        #endregion

        #region SFX COMM40
        /// <summary>
        /// The archive name and the directory name differ in case, IEC61850 against iec61850, which
        /// matters on case-sensitive file systems.
        /// </summary>
        public const string CONNPACK_IEC61850_FILENAME = "IEC61850.zip";
        public const string CONNPACK_IEC61850_FILEDIRECTORY = "iec61850";
        #endregion

        #region IED Status Constants
        /// <summary>
        /// The config state names are capitalised, while the IED status values below are lower
        /// case; an ordinal comparison against the wrong case fails.
        /// </summary>
        public const string CONNPACK_CONFIGSTATE_BIND = "Bind";
        public const string CONNPACK_CONFIGSTATE_IEC61850 = "IEC61850";
        public const string CONNPACK_CONFIGSTATE_DNP = "DNP";
        public const string CONNPACK_CONFIGSTATE_UNKNOWN = "Unknown";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_STARTING = "starting";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_CONFIG = "config";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_RUNNING = "running";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_RTXCOMMIT = "rtxcommit";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_DBCOMMIT = "dbcommit";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_RESTART = "restart";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_REBOOT = "reboot";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_UNKNOWN = "unknown";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_IDLE = "idle";
        public const string CONNPACK_DRIVERDB_VTABLE_IEDSTATUS_CFGERROR = "cfgerror"; 
        #endregion

        /// <summary>
        /// This constant is used to check the count for setting parameters for ODBC driver
        /// </summary>
        public const int CONNPACK_PARAMETER_COUNT_TO_SELECT_ODBC_AUTOSQL_OR_ODBC_CONNECTION = 10;

        /// <summary>
        /// Same text, IP, as CONNPACK_SCL_P_ELEMENT_IP and NSOProperties.CONNPACK_NSO_IP; they are
        /// separate constants, so changing one leaves the others as they are.
        /// </summary>
        public const string CONNPACK_SNTP_P_ELEMENT = "IP";

        /// <summary>
        /// The primary and secondary server names differ only after the underscore.
        /// </summary>
        public const string CONNPACK_SNTPSERVER_PRIMARY = "SNTPServer_Primary";
        public const string CONNPACK_SNTPSERVER_SECONDARY = "SNTPServer_Secondary";

        public const string SUBNETWORKTYPE_IEC61850 = "8-MMS";

        /// <summary>
        /// PCM600 native attribute names of SNTP parameters
        /// </summary>
        public const string CONNPACK_SNTPSERVER_PRIMARY_NATIVENAME = "TimeSys.SNTP.1.PARAM.0.Value*Parameter*SNTP*";
        /// <summary>
        /// The primary and secondary native names differ only in the PARAM index, 0 against 6; the
        /// text after .Value is joined with * separators.
        /// </summary>
        public const string CONNPACK_SNTPSERVER_SECONDARY_NATIVENAME = "TimeSys.SNTP.1.PARAM.6.Value*Parameter*SNTP*";
        /// <summary>
        /// Relative paths that end in a slash, so a file name can be appended directly: the export
        /// location plus CAM.p12 gives ./certificates/export/CAM.p12.
        /// </summary>
        public const string CONNPACK_IED_CERTIFICATE_EXPORT_LOCATION = "./certificates/export/";
        public const string CONNPACK_IED_EXTERNAL_CERTIFICATE_IMPORT_LOCATION = "./certificates/import/external/";

        public const string CONNPACK_IED_CAM_CERTIFICATE_IMPORT_LOCATION = "./certificates/import/cam/";

        /// <summary>
        /// The two namespace texts differ only after the colon, so a match on the part before it
        /// cannot tell them apart.
        /// </summary>
        public const string CONNPACK_PCM_15_IEC61850_NAMESPACE = "IEC 61850-7-4:2004";
        public const string CONNPACK_PCM_2X_IEC61850_NAMESPACE = "IEC 61850-7-4:2003";

        #region PCM600 1.5 Specifics
        public const string CONNPACK_IED_DFAULT_TECHNICAL_KEY = "IED.DefaultTechnicalKey";
        #endregion

        public const string CONNPACK_FPNMAPPINGRULES_FILENAME = "FPNMappingRules.xml";

    #region SCL DAParameter NCNames
        public const string CONNPACK_IEC61850_DAPARAMETER_BTYPE = "BasicType";
        public const string CONNPACK_IEC61850_DAPARAMETER_FC = "FunctionalConstraint";
        public const string CONNPACK_IEC61850_DAPARAMETER_VALKIND = "ValueKind";
        public const string CONNPACK_IEC61850_DAPARAMETER_TRIGGEROPTION = "TriggerOption";
	#endregion

        /// <summary>
        /// Name of Function facility for user defined fixed signals
        /// </summary>
        public const string CONNPACK_FXDSIGN_FUNCTION_NAME = "FXDSIGN";

        #region Ed1 SCL file parsing specifics
        /// <summary>
        /// Ed1 element names. IP-SUBNET and IP-GATEWAY extend IP with a hyphenated suffix, so a
        /// StartsWith test on IP matches all three.
        /// </summary>
        public const string CONNPACK_SCL_P_ELEMENT_IP = "IP";
        public const string CONNPACK_SCL_P_ELEMENT_IPSUBNET = "IP-SUBNET";
        public const string CONNPACK_SCL_P_ELEMENT_IPGATEWAY = "IP-GATEWAY";

        /// <summary>
        /// LNPrefix, LNClass and LNInst have the same names as the LogicalNode properties LNPrefix,
        /// LNClass and LNInst in SCL61850Type.
        /// </summary>
        public const string CONNPACK_61850_LD = "LD";
        public const string CONNPACK_61850_LNPREFIX = "LNPrefix";
        public const string CONNPACK_61850_LNCLASS = "LNClass";
        public const string CONNPACK_61850_LNINSTANCE = "LNInst";
        public const string CONNPACK_IEC61850_PATH = "Path";
        #endregion

        #region IEC61850 ED1 CFG File Generation
        /// <summary>
        /// Both keys end with the names of the LDevice properties LN0Type and LN0TypeFile in
        /// SCL61850Type.
        /// </summary>
        public const string CONNPACK_IEC61850ED1_LN0Type = "LD0.LN0Type";
        public const string CONNPACK_IEC61850ED1_LN0TypeFile = "LD0.LN0TypeFile";
        #endregion

        #region SPA Response ID Info from Device to defined IED version Info in FUM
        public const string CONNPACK_SPARESPONSETOIEDVERSIONMAPPING_FILENAME = "SPAResponseToIEDVersionMapping.xml";
        #endregion

        #region ECT Specific Constants
        public const string CONNPACK_ECT_ACTIVE_COLUMN_NAME = "Active";
        /// <summary>
        /// A column type ID kept as a GUID string; as with the other type IDs, an exact-text
        /// comparison is case-sensitive.
        /// </summary>
        public const string CONNPACK_ECT_ACTIVE_COLUMN_TYPEID = "8a0aada8-0ab9-4131-8ea1-93552535eac8";
        #endregion
    }
}
