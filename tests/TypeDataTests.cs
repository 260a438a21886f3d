using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.CP.ObjectTypeFactory;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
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
    /// <summary>The type data of relay type FDR_630, reached through its object type as the host reaches it.</summary>
    public class TypeDataTests
    {
        private static IPCMCDSTypeData LoadTypeData(NavigatorObject ied)
        {
            IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied);
            Assert.True(typeData.InitializeTypeData(ied));
            return typeData;
        }

        private static IHardwareModuleType Module(IPCMCDSTypeData typeData, string name)
        {
            // Single throws when the name is absent or appears more than once.
            return typeData.HardwareModuleTypes.Values.Cast<IHardwareModuleType>().Single(m => m.Name == name);
        }

        /// <summary>One instance of a function block in the IED's configuration, with its navigator object under the IED.</summary>
        private static NavigatorObject AddFunctionBlock(NavigatorObject ied, string typeName)
        {
            ConfigurationDataServer cds = (ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer");
            IFunctionBlockType type = cds.GetCDSTypeSystem(ied).LookupFBTypeDescriptor(typeName);
            ITask task = cds.GetRootIEDObject(ied).CreateApplication("Application").CreateTask("Task");
            ((TaskObject)task).CycleTimeMs = 5;
            FunctionBlockObject block = (FunctionBlockObject)((POUObject)task.CreatePOU("POU")).CreateFunctionBlock(type);
            block.InstanceNumber = 1;
            // The navigator object is tied to the block by registering the block under the
            // object's GUID in the model. FunctionID holds the type's object id as a string.
            NavigatorObject blockNso = new NavigatorObject(typeName + "1", DataStructureObjectType.FunctionBlock,
                new HostObjectType(typeName, DataStructureObjectType.FunctionBlock), ied.Kernel, ied);
            blockNso.Dso.SetPropertyValue("FunctionID", type.TypeObjectId.ToString());
            blockNso.Dso.SetPropertyValue("Caption", blockNso.Caption);
            cds.GetModel(ied).Objects[blockNso.GuidValue] = block;
            return blockNso;
        }

        [Fact]
        public void TypeDataHoldsTheFunctionBlocksModulesAndHousingOfTheDescriptionFile()
        {
            IPCMCDSTypeData typeData = LoadTypeData(Package.CreateIed());

            IFunctionBlockType block = typeData.FunctionBlockTypes.Values.Cast<IFunctionBlockType>().Single(f => f.Name == "OCB");
            // OCB declares exactly these three signals.
            Assert.Equal(new[] { "BLOCK", "OP", "START" }, block.SignalTypeDescriptors.Select(s => s.Name).OrderBy(n => n).ToArray());
            Assert.Equal(3, Module(typeData, "IO8").ChannelTypeDescriptors.Length);
            // The description file has one housing type, with two slots.
            Assert.Equal(2, typeData.HousingTypes.Values.Cast<IHousingType>().Single().NumberOfSlots);
        }

        [Fact]
        public void SettingGroupParametersComeOncePerSettingGroup()
        {
            NavigatorObject ied = Package.CreateIed();
            LoadTypeData(ied);
            NavigatorObject block = AddFunctionBlock(ied, "OCB");

            IParameterTypeData[] parameters = ((IPCMParameterTypeDataBroker)ied.PCMObjectType).GetParameters(block);

            IParameterTypeData[] startValues = parameters.Where(p => p.NativeName.Contains("StrVal")).ToArray();
            // The four StrVal entries come from repeating setting-group parameters per group, each
            // with the same maximum of 1000. PARAM.Op is not repeated.
            Assert.Equal(4, startValues.Length);
            Assert.All(startValues, p => Assert.Equal(1000, p.MaximumValue));
            Assert.Single(parameters, p => p.NativeName.Contains("PARAM.Op"));
        }

        [Fact]
        public void StartValuesAreHiddenWhileTheBlockIsOff()
        {
            NavigatorObject ied = Package.CreateIed();
            LoadTypeData(ied);
            NavigatorObject block = AddFunctionBlock(ied, "OCB");
            IParameterTypeData[] parameters = ((IPCMParameterTypeDataBroker)ied.PCMObjectType).GetParameters(block);
            ParameterDataServer pds = (ParameterDataServer)ied.Kernel.GetServiceTool("ParameterDataServer");
            pds.LoadParameters(block, parameters);
            IParameterTypeData_v15 startValue = (IParameterTypeData_v15)parameters.First(p => p.NativeName.Contains("StrVal"));
            Assert.True(startValue.IsParameterVisibleInFunction);

            // Setting Op to 0 hides the start values, while Op itself stays visible. The same
            // parameter object reports the change, so visibility is evaluated when read.
            pds.SetValue(block, parameters.Single(p => p.NativeName.Contains("PARAM.Op")).NativeName, 0);

            Assert.False(startValue.IsParameterVisibleInFunction);
            Assert.True(((IParameterTypeData_v15)parameters.Single(p => p.NativeName.Contains("PARAM.Op"))).IsParameterVisibleInFunction);
        }

        [Fact]
        public void ParametersNeedTheNumberOfSettingGroupsInTheDescriptionFile()
        {
            // Renaming PST.NoOfSettingGroup still lets the type data load, but GetParameters then
            // throws.
            string root = Package.CopyPackage("FDR_630_1.2_0.xml", "Name=\"PST.NoOfSettingGroup\"", "Name=\"PST.Other\"");
            NavigatorObject ied = Package.CreateIed(new Package.Factory(root).GetObjectTypes());
            LoadTypeData(ied);
            NavigatorObject block = AddFunctionBlock(ied, "OCB");

            Assert.ThrowsAny<Exception>(() => ((IPCMParameterTypeDataBroker)ied.PCMObjectType).GetParameters(block));
        }

        [Fact]
        public void ChannelsAndParametersMapBetweenModulesOfTheMappingFile()
        {
            NavigatorObject ied = Package.CreateIed();
            IPCMCDSTypeData typeData = LoadTypeData(ied);
            IPCMMappingDispatcher mapping = ((IPCMMappingDispatcherBroker)ied.PCMObjectType).GetMappingDispatcher(ied);

            // IO8's three channels all map onto IO16 channels of the same name, as BI2 shows.
            Dictionary<Guid, Guid> channels = mapping.GetChannelMapping(ied, Module(typeData, "IO8"), Module(typeData, "IO16"));

            Assert.Equal(3, channels.Count);
            IChannelType bi2 = Module(typeData, "IO8").ChannelTypeDescriptors.Single(c => c.Name == "BI2");
            Assert.Equal(Module(typeData, "IO16").ChannelTypeDescriptors.Single(c => c.Name == "BI2").TypeObjectId, channels[bi2.TypeObjectId]);
            Assert.Single(mapping.GetParameterMapping(ied, Module(typeData, "IO8"), Module(typeData, "IO16")));
        }

        [Fact]
        public void ModulesOfAnIedWithoutMappingFileMapNothing()
        {
            // When the description file points at a mapping file that does not exist, the channel
            // mapping is empty and no exception is thrown.
            string root = Package.CopyPackage("FDR_630_1.2_0.xml", "FileName=\"IOCardMapping.xml\"", "FileName=\"Missing.xml\"");
            NavigatorObject ied = Package.CreateIed(new Package.Factory(root).GetObjectTypes());
            IPCMCDSTypeData typeData = LoadTypeData(ied);
            IPCMMappingDispatcher mapping = ((IPCMMappingDispatcherBroker)ied.PCMObjectType).GetMappingDispatcher(ied);

            Assert.Empty(mapping.GetChannelMapping(ied, Module(typeData, "IO8"), Module(typeData, "IO16")));
        }

        [Fact]
        public void UserManagementFactorySettingsGiveGroupsFunctionsAndPrivileges()
        {
            NavigatorObject ied = Package.CreateIed();
            var umt = new DRAVEVIO.PCM.CP.TypeData.Dispatchers.UMT.Dispatcher();
            umt.Initialize(ied);
            IEDUMObjectFactory factory = new IEDUMObjectFactory();

            umt.GenerateFactorySettings(factory);

            // Factory settings give two groups. Engineer may write and Viewer may not.
            Assert.Equal(new[] { "Engineer", "Viewer" }, factory.IEDUMObjects.Groups.Select(g => g.Name).OrderBy(n => n).ToArray());
            PrivilegeDefinition engineerSettings = factory.IEDUMObjects.PrivilegeDefinitions.Single(d => d.Group.Name == "Engineer");
            Assert.True(engineerSettings.Privileges.Write);
            Assert.False(factory.IEDUMObjects.PrivilegeDefinitions.First(d => d.Group.Name == "Viewer").Privileges.Write);
            Assert.Equal(UserManagementPolicy.FullUserManagement, umt.UserManagementPolicyDefinition);
        }

        [Fact]
        public void PrivilegeOfAnUndefinedCategoryIsLeftOut()
        {
            // Category 7 is not defined, so the privilege that refers to it is dropped and only
            // the Settings definitions remain.
            string root = Package.CopyPackage(Path.Combine("UserDefinitions", "UserManagement.xml"), "<PrivilegeDefinition CID=\"1\" PID=\"11\" />", "<PrivilegeDefinition CID=\"7\" PID=\"11\" />");
            NavigatorObject ied = Package.CreateIed(new Package.Factory(root).GetObjectTypes());
            var umt = new DRAVEVIO.PCM.CP.TypeData.Dispatchers.UMT.Dispatcher();
            umt.Initialize(ied);
            IEDUMObjectFactory factory = new IEDUMObjectFactory();

            umt.GenerateFactorySettings(factory);

            Assert.Equal(new[] { "Engineer:Settings", "Viewer:Settings" },
                factory.IEDUMObjects.PrivilegeDefinitions.Select(d => d.Group + ":" + d.Function).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void ProtocolRulesAreReadForTheProtocolsValue()
        {
            NavigatorObject ied = Package.CreateIed();
            var cmt = new DRAVEVIO.PCM.CP.TypeData.Brokers.CMT.CPCMTTypeBroker();

            ICMTRule rule = Assert.Single(cmt.GetRules(CMTProtocolEnum.DNP, ied));

            // DNP has one rule, with one rule struct, for GGIO, and one mapping object type.
            Assert.Equal("GGIO", Assert.Single(rule.RuleStructs).LnClass);
            Assert.Equal("BinaryInputPoint", Assert.Single(cmt.GetProtocolMappingObjectTypes(CMTProtocolEnum.DNP, ied)).Name);
        }

        [Fact]
        public void IedHoldingTheProtocolBlockSupportsTheProtocolsOfItsDescription()
        {
            NavigatorObject ied = Package.CreateIed();
            LoadTypeData(ied);
            // The IED supports DNP only when it holds the protocol block, so OCB is added before
            // asking.
            AddFunctionBlock(ied, "OCB");

            CMTProtocolEnum[] protocols = new DRAVEVIO.PCM.CP.TypeData.Brokers.CMT.CPCMTTypeBroker().GetSupportedProtocolsForIed(ied);

            Assert.Equal(new[] { CMTProtocolEnum.DNP }, protocols);
        }

        [Fact]
        public void RulesFileAgainstItsSchemaIsNotRead()
        {
            // Without the value attribute the rules file fails its schema. GetRules throws a plain
            // Exception whose message mentions the schema.
            string root = Package.CopyPackage(Path.Combine("CMT", "CmtRules.xml"), "<MappingRules value=\"0\">", "<MappingRules>");
            NavigatorObject ied = Package.CreateIed(new Package.Factory(root).GetObjectTypes());
            var cmt = new DRAVEVIO.PCM.CP.TypeData.Brokers.CMT.CPCMTTypeBroker();

            Exception error = Assert.Throws<Exception>(() => cmt.GetRules(CMTProtocolEnum.DNP, ied));
            Assert.Contains("schema", error.Message);
        }

        [Fact]
        public void SignalMatrixGridsFollowTheCapabilityFile()
        {
            NavigatorObject ied = Package.CreateIed();

            var grids = new DRAVEVIO.PCM.CP.SMTCapability.Dispatchers.CPSMTCapability().GetSMTGridSettings(ied);

            // Grids follow the capability file: the physical binary input grid is offered and the
            // analog input grid is not.
            Assert.Contains(grids, g => g.GridType == SMTGridType.PhysicalBinaryInput);
            Assert.DoesNotContain(grids, g => g.GridType == SMTGridType.PhysicalAnalogInput);
        }

        [Fact]
        public void CapabilityOtherThanTrueOrFalseIsRefused()
        {
            // A capability value must be True or False; "Yes" raises FormatException.
            string root = Package.CopyPackage("IEDCapability.xml", "<Tool Name=\"LED\" Value=\"True\" />", "<Tool Name=\"LED\" Value=\"Yes\" />");
            NavigatorObject ied = Package.CreateIed(new Package.Factory(root).GetObjectTypes());

            Assert.Throws<FormatException>(() => new DRAVEVIO.PCM.CP.SMTCapability.Dispatchers.CPSMTCapability().GetSMTGridSettings(ied));
        }
    }
}
