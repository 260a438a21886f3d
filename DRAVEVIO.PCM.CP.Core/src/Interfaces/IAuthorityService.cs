using System.Collections;

namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    // Tools used in the SM Tools
    // User needs to have rights to use SM tools
    public enum Tool
    {
        /// <summary>
        /// None heads the list, so a default Tool value means no tool rather than any real one.
        /// </summary>
        None,
        SMT,
        ACT,
        CMT,
        GDE,
        FTP,
        UMTool,
        PSTBasicSetting,
        PSTAdvancedSetting,
        MON,
        Monitoring = MON,
        DRIEDCmdBasic,
        ProtectionRelay = DRIEDCmdBasic,
        DRIEDCmdAdvanced,
        DisturbanceHandling = DRIEDCmdAdvanced,
        EVT,
        CRW,
        IEDCompare,
        UMTForcing,
        Monitoring_Forcing = UMTForcing,
        UALSecurityLog,
        UAL = UALSecurityLog,
        PSTChangeSettingGroup,
        UMTReadPasswordPolicy,
        UMTPasswordExpired,
        ACTMain,
        CMTFor61850,
        CAMTool,
        IEDSummary,
        CAMMode,
        ConfigurationManager,
        // Tools named by the common read/write (CommonRW.Dispatcher), configuration identifier (IEDConfigurationIdentifier) and technical key (TechnicalKey) folders.
        OO_Offline, ConfigurationIdentifier, IEDConfigurator, ArgusConfigurator,
        // The tool the SCL dispatcher (SCLDS) names for reading and writing the relay's SCL files.
        SCL
    };

    /// <summary>
    /// Read and Write start at 1, so a default Operation of zero matches neither member.
    /// </summary>
    public enum Operation
    {
        Read = 1,
        Write = 2,
        // Other names the callers use for reading from and writing to the IED.
        ReadFromIed = Read, IEDRead = Read,
        WriteToIED = Write, IEDWrite = Write,
        // Names the callers use: reading (viewing, uploading recordings, starting a compare) and
        // changing (settings, control commands, deleting recordings).
        View = Read,
        U_C = Read,
        Start = Read,
        WriteSetting = Write,
        Control = Write,
        U_D = Write,
    };

    /// <summary>
    /// Checks a user's rights per tool and operation against the device that the navigator
    /// structure object stands for, and logs users on and off.
    /// </summary>
    public interface IAuthorityService
    {
        /// <summary>
        /// Returns whether the current user may perform the operation with the given tool.
        /// </summary>
        bool IsValidUser(object nso, Tool tool, Operation operation);
        bool IsUserManagementEnabled(object nso);
        /// <summary>
        /// Checks the given account and password directly instead of relying on a logged-on user.
        /// </summary>
        bool HasRights(object NavigatorStructureObject, string uid, string pwd, Tool tool);
        bool LogonUser(object nso, bool authenticate);
        bool LogoffUser(object nso);

        //Added for backward compatibility
        bool IsValidUser(object navigatorStructureObject, Tool tool, Operation operation, string accountName);

        /// <summary>
        ///             Checks if a user has permissions to perform the input operation 
        ///             for all the tools passed in the toolList.
        /// </summary>
        /// <param name="navigatorStructureObject">Current Navigator Structure Object</param>
        /// <param name="toolList">List of tools to be checked</param>
        /// <param name="operation">Operation (Read/Write) to be checked</param>
        /// <returns>true: if user has permissions for all tools, otherwise false</returns>
        bool IsValidUser(object navigatorStructureObject, System.Collections.ArrayList toolList, DRAVEVIO.PCM.CP.Core.Interfaces.Operation operation);
    }

}
