/*
 * Declares one factory for the subsystem facade interfaces, so a caller holding this single object
 * can reach configuration, parameter, mapping, user management, debug, recording, event, SCL,
 * authority, technical key, configuration identifier, migration, wizard and IED summary facades.
 * Each getter takes no arguments and returns an interface type, leaving the concrete class and
 * whether instances are reused to the implementer.
 */
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface ICPSubsystemFacadeFactory
    {
        /// <summary>
        /// The getter name is spelled GetConfigurationTYpeDataFacade, so implementers and callers
        /// must match it exactly as written.
        /// </summary>
        ICPConfigTypeDataFacade GetConfigurationTYpeDataFacade();

        ICPUserMgtTypeDataFacade GetUserMgtTypeDataFacade();

        ICPParameterTypeDataFacade GetParameterTypeDataFacade();

        ICPMappingTypeDataFacade GetMappingTypeDataFacade();

        ICPDebugFacade GetDebugFacade();

        ICPDRFacade GetDRecordingFacade();

        ICPGDEFacade GetGDEFacade();

        ICPCMTFacade GetCMTFacade();

        ICPMTFacade GetMTFacade();
        
        ICPUserMgtFacade GetUserMgtFacade();

        ICPChangeSemanticFacade GetChangeSemanticFacade();

        ICPAppConfigFacade GetAppConfigFacade();

        /// <summary>
        /// Returns the parameter instance data facade, a separate interface from the parameter type
        /// data facade returned by GetParameterTypeDataFacade.
        /// </summary>
        ICPParameterInstanceDataFacade GetPSTInstanceDataFacade();

        ICPEVTFacade GetEVTFacade();

        ICPDACommonRWFacade GetCommonRWFacade();

        ICPSCLFacade GetSCLFacade();

        ICPAuthorityFacade GetAuthorityFacade();

        ICPSMTCapabilityFacade GetCPSMTCapabilityFacade();

        ICPTechKeyAccessFacade GetCPTechKeyAccessFacade();

        ICPCommonHelperFacade GetCPCommonHelperFacade();

        ICPConfigIdentifierFacade GetCPConfigIdentifierFacade();

        ICPConfigMigrationFacade GetCPConfigMigrationFacade();

        ICPConfigWizardFacade GetConfigWizardFacade();

        ICPIEDSummaryFacade GetCPIEDSummaryFacade();
    }
}
