/*
 * Each type-data dispatcher is created lazily on its first request, and that one instance is
 * handed back on every later call. The CDS and mapping getters ignore the navigator object they
 * are given, while the parameter members pass it on. Menu, parameter and setting-group requests
 * all go through one PST dispatcher held behind a private property.
 */
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.Tools.HWModuleMappingInterface;

namespace DRAVEVIO.PCM.CP.ObjectTypes.Classes
{
    /// <summary>
    /// The brokers through which the host and the package's own code reach the type-data dispatchers of
    /// the object type's IEDs: the relay type system, the hardware-module mapping, the parameter type data and the setting groups.
    /// </summary>
    public partial class CPObjectType : IPCMCDSTypeDataBroker, IPCMMappingDispatcherBroker, IPCMParameterTypeDataBroker, IPCMSettingGroupTypeDataBroker_v2
    {
        private TypeData.Dispatchers.Dispatcher _cdsTypeData;
        private TypeData.Dispatchers.Mapping.Dispatcher _mappingDispatcher;
        /// <summary>
        /// Only assigned inside ParameterTypeData, so other members should read it through that
        /// property.
        /// </summary>
        private TypeData.Dispatchers.PST.Dispatcher _parameterTypeData;

        /// <summary>
        /// The nso argument is unused, so every caller gets the same dispatcher instance.
        /// </summary>
        public IPCMCDSTypeData GetCDSTypeData(IPCMNavigatorStructureObject nso)
        {
            if (_cdsTypeData == null)
            {
                _cdsTypeData = new TypeData.Dispatchers.Dispatcher();
            }
            return _cdsTypeData;
        }

        public IPCMMappingDispatcher GetMappingDispatcher(IPCMNavigatorStructureObject nso)
        {
            if (_mappingDispatcher == null)
            {
                _mappingDispatcher = new TypeData.Dispatchers.Mapping.Dispatcher();
            }
            return _mappingDispatcher;
        }

        /// <summary>
        /// Shared by GetMenu, GetParameters and GetSettingGroupTypeData, so all three reach one PST
        /// dispatcher.
        /// </summary>
        private TypeData.Dispatchers.PST.Dispatcher ParameterTypeData
        {
            get
            {
                if (_parameterTypeData == null)
                {
                    _parameterTypeData = new TypeData.Dispatchers.PST.Dispatcher();
                }
                return _parameterTypeData;
            }
        }

        /// <summary>
        /// Unlike the two getters above, this passes nso on to the dispatcher.
        /// </summary>
        public IParameterMenu GetMenu(IPCMNavigatorStructureObject nso)
        {
            return ParameterTypeData.GetMenu(nso);
        }

        public IParameterTypeData[] GetParameters(IPCMNavigatorStructureObject nso)
        {
            return ParameterTypeData.GetParameters(nso);
        }

        public IPCMSettingGroupTypeData GetSettingGroupTypeData(IPCMNavigatorStructureObject nso)
        {
            return ParameterTypeData.GetSettingGroupTypeData(nso);
        }
    }
}
