using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

namespace DRAVEVIO.PCM.CP.ObjectTypes.Classes
{
    /// <summary>
    /// The broker through which the host and the licence update reach the configuration dispatcher of the
    /// object type's IEDs (application, display and hardware configuration).
    /// </summary>
    public partial class CPObjectType : IPCMCDSDispatcherBroker
    {
        private VALBERIX.Dispatchers.ConfigurationDispatcherv3 _configurationDispatcher;

        public IPCMConfigurationDispatcher GetPCMConfigurationDispatcher(IPCMNavigatorStructureObject nso)
        {
            if (_configurationDispatcher == null)
            {
                _configurationDispatcher = new VALBERIX.Dispatchers.ConfigurationDispatcherv3();
            }
            return _configurationDispatcher;
        }
    }
}
