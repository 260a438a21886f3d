using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.Tools.HWModuleMappingInterface;
using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>Jobs J1-J6: the type data of the shipped relay type FDR_630, reached through its object type.</summary>
    public class TypeDataTests
    {
        static TypeDataTests()
        {
            Directory.SetCurrentDirectory("/");
        }

        private static NavigatorObject CreateIed()
        {
            Kernel kernel = new Kernel();
            kernel.ServiceTools["ParameterDataServer"] = new ParameterDataServer();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            IPCMObjectType objectType = new DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630.Factory().GetObjectTypes().Single(t => t.Name == "FDR_630");
            NavigatorObject project = new NavigatorObject("Project", DataStructureObjectType.Project, null, kernel, null);
            NavigatorObject ied = new NavigatorObject("IED1", DataStructureObjectType.Ied, objectType, kernel, project);
            foreach (System.ComponentModel.PropertyDescriptor property in objectType.GetProperties(ied))
                ied.Dso.SetPropertyValue(property.Name, property.GetValue(objectType));
            ied.Dso.SetPropertyValue("IP", "127.0.0.1");
            ied.Dso.SetPropertyValue("FilterInfo", string.Empty);
            ied.Dso.SetPropertyValue("FilterInfoWithFlagNames", string.Empty);
            return ied;
        }

        private static IPCMCDSTypeData LoadTypeData(NavigatorObject ied)
        {
            IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied);
            Assert.True(typeData.InitializeTypeData(ied));
            return typeData;
        }

        private static IHardwareModuleType Module(IPCMCDSTypeData typeData, string name)
        {
            return typeData.HardwareModuleTypes.Values.Cast<IHardwareModuleType>().Single(m => m.Name == name);
        }

        [Fact]
        public void TypeDataHoldsTheFunctionBlocksModulesAndHousingOfTheDescriptionFile()
        {
            IPCMCDSTypeData typeData = LoadTypeData(CreateIed());

            IFunctionBlockType block = typeData.FunctionBlockTypes.Values.Cast<IFunctionBlockType>().Single(f => f.Name == "OCB");
            Assert.Equal(new[] { "BLOCK", "OP", "START" }, block.SignalTypeDescriptors.Select(s => s.Name).OrderBy(n => n).ToArray());
            Assert.Equal(3, Module(typeData, "IO8").ChannelTypeDescriptors.Length);
            Assert.Equal(2, typeData.HousingTypes.Values.Cast<IHousingType>().Single().NumberOfSlots);
        }

        [Fact]
        public void ParametersOfTheFunctionBlocksComeWithTheirLimits()
        {
            NavigatorObject ied = CreateIed();
            LoadTypeData(ied);

            IParameterTypeData[] parameters = ((IPCMParameterTypeDataBroker)ied.PCMObjectType).GetParameters(ied);

            IParameterTypeData start = parameters.Single(p => p.NativeName.EndsWith("StrVal"));
            Assert.Equal(10, start.MinimumValue);
            Assert.Equal(1000, start.MaximumValue);
        }

        [Fact]
        public void ChannelsMapBetweenModulesOfTheMappingFile()
        {
            NavigatorObject ied = CreateIed();
            IPCMCDSTypeData typeData = LoadTypeData(ied);
            IPCMMappingDispatcher mapping = ((IPCMMappingDispatcherBroker)ied.PCMObjectType).GetMappingDispatcher(ied);

            var channels = mapping.GetChannelMapping(ied, Module(typeData, "IO8"), Module(typeData, "IO16"));

            Assert.Equal(3, channels.Count);
        }

        [Fact]
        public void UserManagementFactorySettingsGiveGroupsFunctionsAndPrivileges()
        {
            NavigatorObject ied = CreateIed();
            var umt = new DRAVEVIO.PCM.CP.TypeData.Dispatchers.UMT.Dispatcher();
            umt.Initialize(ied);
            IEDUMObjectFactory factory = new IEDUMObjectFactory();

            umt.GenerateFactorySettings(factory);

            Assert.Equal(new[] { "Engineer", "Viewer" }, factory.IEDUMObjects.Groups.Select(g => g.Name).OrderBy(n => n).ToArray());
            PrivilegeDefinition engineerSettings = factory.IEDUMObjects.PrivilegeDefinitions.Single(d => d.Group.Name == "Engineer");
            Assert.True(engineerSettings.Privileges.Write);
            Assert.Equal(8, umt.UsersMaxAmount);
        }

        [Fact]
        public void ProtocolRulesAreReadForTheProtocolsValue()
        {
            NavigatorObject ied = CreateIed();
            var cmt = new DRAVEVIO.PCM.CP.TypeData.Brokers.CMT.CPCMTTypeBroker();

            ICMTRule rule = Assert.Single(cmt.GetRules(CMTProtocolEnum.DNP, ied));

            Assert.Equal("GGIO", Assert.Single(rule.RuleStructs).LnClass);
            Assert.Equal("BinaryInputPoint", Assert.Single(cmt.GetProtocolMappingObjectTypes(CMTProtocolEnum.DNP, ied)).Name);
            Assert.Throws<Exception>(() => cmt.GetRules(CMTProtocolEnum.IEC, ied));
        }

        [Fact]
        public void SignalMatrixGridsFollowTheCapabilityFile()
        {
            NavigatorObject ied = CreateIed();

            var grids = new DRAVEVIO.PCM.CP.SMTCapability.Dispatchers.CPSMTCapability().GetSMTGridSettings(ied);

            Assert.Contains(grids, g => g.GridType == SMTGridType.PhysicalBinaryInput);
            Assert.DoesNotContain(grids, g => g.GridType == SMTGridType.PhysicalAnalogInput);
        }
    }
}
