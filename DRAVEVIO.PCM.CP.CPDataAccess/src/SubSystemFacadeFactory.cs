/*
 * Hands out the data-access facades behind the subsystem facade interfaces, one method per
 * interface, and each method builds a new object on every call. Nothing is cached or shared by the
 * factory, so a caller that needs the same facade state across several calls must keep the
 * returned object itself.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// The factory holds no fields, so any instance of it gives the same results as any other.
    /// </summary>
    public class SubSystemFacadeFactory : ICPSubsystemFacadeFactory
    {
        #region ICPSubsystemFacadeFactory Members

        public ICPConfigTypeDataFacade GetConfigurationTYpeDataFacade()
        {
            return new CPDAFacade();
        }

        public ICPUserMgtTypeDataFacade GetUserMgtTypeDataFacade()
        {
            return new CPDAUMTTypeDataFacade();
        }

        public ICPParameterTypeDataFacade GetParameterTypeDataFacade()
        {
            return new CPPSTTypeDataFacade();
        }

        public ICPMappingTypeDataFacade GetMappingTypeDataFacade()
        {
            return new CPMappingTypeDataFacade();
        }

        public ICPDebugFacade GetDebugFacade()
        {
            return new CPDADebugFacade();
        }

        public ICPDRFacade GetDRecordingFacade()
        {
            return new CPDADRFacade();
        }

        public ICPGDEFacade GetGDEFacade()
        {
            return new CPDAGDEFacade();
        }

        public ICPMTFacade GetMTFacade()
        {
            return new CPDAMTFacade();
        }

        public ICPCMTFacade GetCMTFacade()
        {
            return new CPCMTFacade();
        }

        /// <summary>
        /// Returns the instance-data user management facade; the type-data one comes from
        /// GetUserMgtTypeDataFacade.
        /// </summary>
        public ICPUserMgtFacade GetUserMgtFacade()
        {
            return new CPDAUMTInstanceDataFacade();
        }

        public ICPAppConfigFacade GetAppConfigFacade()
        {
            return new CPDAAppConfigFacade();
        }

        /// <summary>
        /// The same split holds for parameters: this returns the instance-data facade, while
        /// GetParameterTypeDataFacade returns the type-data one.
        /// </summary>
        public ICPParameterInstanceDataFacade GetPSTInstanceDataFacade()
        {
            return new CPDAPSTInstanceDataFacade();
        }

        public ICPEVTFacade GetEVTFacade()
        {
            return new CPDAEVTFacade();
        }

        public ICPSCLFacade GetSCLFacade()
        {
            return new CPDASCLFacade();
        }

        public ICPChangeSemanticFacade GetChangeSemanticFacade()
        {
            return new CPChangeSemanticFacade();
        }

        public ICPAuthorityFacade GetAuthorityFacade()
        {
            return new CPDAAuthorityFacade();
        }

        public ICPDACommonRWFacade GetCommonRWFacade()
        {
            return new CPDACommonRWFacade();
        }

        public ICPSMTCapabilityFacade GetCPSMTCapabilityFacade()
        {
            return new CPSMTCapabilityFacade();
        }

        /// <summary>
        /// Each call runs the CPTechKeyAccessFacade constructor, which makes its own XML data
        /// access object, its own calls to CPCommunicationFactory and a new helper. Keep one
        /// instance from BeginSession through EndSession, since the transaction and tech key
        /// methods act on the communication object that instance holds.
        /// </summary>
        public ICPTechKeyAccessFacade GetCPTechKeyAccessFacade()
        {
            return new CPTechKeyAccessFacade();
        }

        public ICPCommonHelperFacade GetCPCommonHelperFacade()
        {
            return new CPCommonHelperFacade();
        }

        public ICPConfigIdentifierFacade GetCPConfigIdentifierFacade()
        {
            return new CPConfigIdentifierFacade();
        }

        public ICPConfigMigrationFacade GetCPConfigMigrationFacade()
        {
            return new CPConfigMigrationFacade();
        }

        public ICPConfigWizardFacade GetConfigWizardFacade()
        {
            return new CPConfWizardFacade();
        }

        public ICPIEDSummaryFacade GetCPIEDSummaryFacade()
        {
            return new CPIEDSummaryFacade();
        }

        #endregion
    }
}
