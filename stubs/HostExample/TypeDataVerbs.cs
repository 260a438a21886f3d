// Stand-in for the host engineering tool's use of the package's type data: it reaches the
// dispatchers through the broker interfaces the object type implements, or by class name where the code
// names no broker (user-management type data, protocol mapping rules, signal-matrix capability).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability;
using DRAVEVIO.PCM.Tools.HWModuleMappingInterface;
using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;

namespace HostExample
{
    public static partial class Program
    {
        /// <summary>The host's service tools the type-data jobs call.</summary>
        public static Kernel CreateTypeDataKernel()
        {
            Kernel kernel = new Kernel();
            kernel.ServiceTools["ParameterDataServer"] = new ParameterDataServer();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            return kernel;
        }

        /// <summary>
        /// Makes the IED object for a type-data job. An IED the user has not filtered yet by order code
        /// carries empty filter texts (the configuration wizard writes them as text).
        /// </summary>
        public static NavigatorObject CreateTypeDataIed(string[] args)
        {
            NavigatorObject ied = CreateIed(args, CreateTypeDataKernel());
            foreach (string filter in new[] { "FilterInfo", "FilterInfoWithFlagNames" })
                if (ied.Dso.GetPropertyValue(filter) == null) ied.Dso.SetPropertyValue(filter, string.Empty);
            return ied;
        }

        /// <summary>Creates a package class the code names no broker for, by its name, as the host does.</summary>
        public static object CreatePackageObject(string assembly, string type)
        {
            string location = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            return Assembly.LoadFrom(Path.Combine(location, assembly + ".dll")).CreateInstance(type);
        }

        /// <summary>Loads the IED's type system through the object type.</summary>
        public static IPCMCDSTypeData LoadTypeData(IPCMNavigatorStructureObject ied)
        {
            IPCMCDSTypeData typeData = ((IPCMCDSTypeDataBroker)ied.PCMObjectType).GetCDSTypeData(ied);
            if (!typeData.InitializeTypeData(ied)) throw new InvalidOperationException("type data of " + ied.Caption + " not loaded");
            return typeData;
        }

        [Verb("typedata")]
        private static int TypeDataVerb(string[] args)
        {
            NavigatorObject ied = CreateTypeDataIed(args);
            IPCMCDSTypeData typeData = LoadTypeData(ied);
            Console.WriteLine("IED type " + typeData.IEDTypeDescriptor.Name + ", execution order capability " + typeData.ExecutionOrderCapability);
            foreach (IFunctionBlockType fb in typeData.FunctionBlockTypes.Values)
            {
                Console.WriteLine("function block " + fb.Name + " (" + fb.IECName + "), max " + fb.MaxNumberOfInstances);
                foreach (ISignalType signal in fb.SignalTypeDescriptors)
                    Console.WriteLine("  " + signal.Direction + " " + signal.Name + " data type " + signal.DataType);
                foreach (IFBCreationRule rule in fb.GetCreationRules())
                    Console.WriteLine("  creation rule: cycle " + rule.CycleTimeMs + " ms, instances "
                        + string.Join(",", Array.ConvertAll(rule.GetPIDInstanceList(), i => i.InstanceNumber + "@" + i.ExecutionOrder)));
            }
            foreach (IHardwareModuleType hw in typeData.HardwareModuleTypes.Values)
            {
                Console.WriteLine("hardware module " + hw.Name + ", slots " + hw.SlotsRequired);
                foreach (IChannelType channel in hw.ChannelTypeDescriptors)
                    Console.WriteLine("  channel " + channel.Name + " " + channel.Direction);
            }
            foreach (IHousingType housing in typeData.HousingTypes.Values)
                Console.WriteLine("housing " + housing.Name + ", slots " + housing.NumberOfSlots);
            foreach (IDisplayType display in typeData.DisplayTypes.Values)
                Console.WriteLine("display " + display.Name + " " + display.DisplayWidth + "x" + display.DisplayHeight);
            foreach (IVariableType variable in typeData.VariableTypes.Values)
                Console.WriteLine("variable " + variable.Name);
            foreach (IDisplayNodeType_v2 node in typeData.DisplayNodeTypes.Values)
                Console.WriteLine("display node " + node.Name + " for " + string.Join(",", Array.ConvertAll(node.FunctionTypes, f => f.Name)));
            Console.WriteLine("function types: " + string.Join(", ", Array.ConvertAll(typeData.FunctionTypeEnums.Enums, e => e.Index + "=" + e.Value)));
            Console.WriteLine("unit types: " + string.Join(", ", Array.ConvertAll(typeData.UnitTypeEnums.Enums, e => e.Index + "=" + e.Value)));
            return 0;
        }

        /// <summary>
        /// Adds one instance of the function-block type to the IED's configuration (an application with a
        /// task and a POU in the configuration data server) and its navigator object under the IED, which
        /// carries the block's id and names its type by FunctionID.
        /// </summary>
        public static NavigatorObject AddFunctionBlock(NavigatorObject ied, string typeName, int instanceNumber, double cycleTimeMs)
        {
            ConfigurationDataServer cds = ied.Kernel.GetServiceTool("ConfigurationDataServer") as ConfigurationDataServer;
            if (cds == null)
            {
                cds = new ConfigurationDataServer();
                ((Kernel)ied.Kernel).ServiceTools["ConfigurationDataServer"] = cds;
            }
            IFunctionBlockType type = cds.GetCDSTypeSystem(ied).LookupFBTypeDescriptor(typeName);
            if (type == null) throw new ArgumentException("no function block type " + typeName);
            ITask task = cds.GetRootIEDObject(ied).CreateApplication("Application").CreateTask("Task");
            ((TaskObject)task).CycleTimeMs = cycleTimeMs;
            FunctionBlockObject block = (FunctionBlockObject)((POUObject)task.CreatePOU("POU")).CreateFunctionBlock(type);
            block.InstanceNumber = instanceNumber;
            NavigatorObject blockNso = new NavigatorObject(typeName + instanceNumber, DataStructureObjectType.FunctionBlock,
                new HostObjectType(typeName, DataStructureObjectType.FunctionBlock), ied.Kernel, ied);
            blockNso.Dso.SetPropertyValue("FunctionID", type.TypeObjectId.ToString());
            cds.GetModel(ied).Objects[blockNso.GuidValue] = block;
            return blockNso;
        }

        [Verb("parameters")]
        private static int Parameters(string[] args)
        {
            NavigatorObject ied = CreateTypeDataIed(args);
            LoadTypeData(ied);
            NavigatorObject block = AddFunctionBlock(ied, "OCB", 1, 5);
            block.Dso.SetPropertyValue("Caption", block.Caption);
            IPCMParameterTypeDataBroker broker = (IPCMParameterTypeDataBroker)ied.PCMObjectType;
            IParameterTypeData[] parameters = broker.GetParameters(block);
            Console.WriteLine(parameters.Length + " parameters of " + block.Caption);
            foreach (IParameterTypeData parameter in parameters)
                Console.WriteLine("parameter " + parameter.NativeName + " '" + parameter.Caption + "' " + parameter.Type + " default " + parameter.DefaultValue
                    + " [" + parameter.MinimumValue + ".." + parameter.MaximumValue + "] " + parameter.Unit);
            IPCMSettingGroupTypeData settingGroups = ((IPCMSettingGroupTypeDataBroker)ied.PCMObjectType).GetSettingGroupTypeData(ied);
            IPCMSettingGroupControlTypeDescriptor control = settingGroups.GetSettingGroupControlTypeDescriptor(ied);
            Console.WriteLine("setting groups: function specific " + settingGroups.HasFunctionSpecificSettingGroup + ", active " + control.ActiveSettingGroupParameter
                + ", number " + control.NumberOfSettingGroupParameter);
            // The host loads the block's parameters; the start values are shown only while the block is on.
            ParameterDataServer pds = (ParameterDataServer)ied.Kernel.GetServiceTool("ParameterDataServer");
            pds.LoadParameters(block, parameters);
            PrintVisibility(parameters);
            string operation = parameters.First(p => p.NativeName.Contains("PARAM.Op")).NativeName;
            Console.WriteLine("user sets " + operation + " = 0");
            pds.SetValue(block, operation, 0);
            PrintVisibility(parameters);
            // The user has set the IED to use two setting groups.
            ((ParameterDataServer)ied.Kernel.GetServiceTool("ParameterDataServer")).SetValue(ied, control.NumberOfSettingGroupParameter, 2);
            PrintMenu(broker.GetMenu(block), "");
            return 0;
        }

        private static void PrintVisibility(IParameterTypeData[] parameters)
        {
            foreach (IParameterTypeData parameter in parameters)
                Console.WriteLine("  " + parameter.NativeName + (((IParameterTypeData_v15)parameter).IsParameterVisibleInFunction ? " shown" : " hidden"));
        }

        private static void PrintMenu(IParameterMenu menu, string indent)
        {
            if (menu == null) return;
            Console.WriteLine(indent + (menu.LinkedParameter == null ? "menu " : "item ") + menu.Caption + (menu.LinkedParameter == null ? "" : " -> " + menu.LinkedParameter));
            if (menu.Menus != null)
                foreach (IParameterMenu child in menu.Menus) PrintMenu(child, indent + "  ");
        }

        [Verb("mapping")]
        private static int Mapping(string[] args)
        {
            if (args.Length < 3) { Console.WriteLine("usage: mapping OLD NEW [Name=Value ...]"); return 2; }
            NavigatorObject ied = CreateTypeDataIed(args);
            IPCMCDSTypeData typeData = LoadTypeData(ied);
            IHardwareModuleType oldModule = null, newModule = null;
            foreach (IHardwareModuleType hw in typeData.HardwareModuleTypes.Values)
            {
                if (hw.Name == args[1]) oldModule = hw;
                if (hw.Name == args[2]) newModule = hw;
            }
            if (oldModule == null || newModule == null) { Console.WriteLine("no hardware module " + (oldModule == null ? args[1] : args[2])); return 1; }
            IPCMMappingDispatcher mapping = ((IPCMMappingDispatcherBroker)ied.PCMObjectType).GetMappingDispatcher(ied);
            foreach (KeyValuePair<Guid, Guid> pair in mapping.GetChannelMapping(ied, oldModule, newModule))
                Console.WriteLine("channel " + oldModule.Name + "." + Array.Find(oldModule.ChannelTypeDescriptors, c => c.TypeObjectId == pair.Key).Name
                    + " -> " + newModule.Name + "." + Array.Find(newModule.ChannelTypeDescriptors, c => c.TypeObjectId == pair.Value).Name);
            foreach (KeyValuePair<Guid, Guid> pair in mapping.GetParameterMapping(ied, oldModule, newModule))
                Console.WriteLine("parameter " + pair.Key + " -> " + pair.Value);
            return 0;
        }

        [Verb("umt")]
        private static int Umt(string[] args)
        {
            NavigatorObject ied = CreateTypeDataIed(args);
            IIEDUMTypeDataBroker umt = (IIEDUMTypeDataBroker)CreatePackageObject("DRAVEVIO.PCM.CP.TypeData", "DRAVEVIO.PCM.CP.TypeData.Dispatchers.UMT.Dispatcher");
            umt.Initialize(ied);
            Console.WriteLine("policy " + umt.UserManagementPolicyDefinition + ", users max " + umt.UsersMaxAmount + ", password length " + umt.PasswordMinLength + ".." + umt.PasswordMaxLength);
            IEDUMObjectFactory factory = new IEDUMObjectFactory();
            umt.GenerateFactorySettings(factory);
            foreach (Group group in factory.IEDUMObjects.Groups) Console.WriteLine("group " + group.Name + " (" + group.CategoryType + ")");
            foreach (IEDFunction function in factory.IEDUMObjects.IEDFunctions) Console.WriteLine("function " + function.Name);
            foreach (PrivilegeDefinition definition in factory.IEDUMObjects.PrivilegeDefinitions)
                Console.WriteLine("privilege " + definition.Group + ":" + definition.Function + " read " + definition.Privileges.Read + " write " + definition.Privileges.Write);
            return 0;
        }

        [Verb("cmtrules")]
        private static int CmtRules(string[] args)
        {
            if (args.Length < 2) { Console.WriteLine("usage: cmtrules PROTOCOL [Name=Value ...]"); return 2; }
            CMTProtocolEnum protocol = (CMTProtocolEnum)Enum.Parse(typeof(CMTProtocolEnum), args[1]);
            NavigatorObject ied = CreateTypeDataIed(args);
            ICMTTypeDataBroker cmt = (ICMTTypeDataBroker)CreatePackageObject("DRAVEVIO.PCM.CP.TypeData", "DRAVEVIO.PCM.CP.TypeData.Brokers.CMT.CPCMTTypeBroker");
            ICMTRule[] rules = cmt.GetRules(protocol, ied);
            foreach (ICMTRule rule in rules ?? new ICMTRule[0])
            {
                Console.WriteLine("rule style " + rule.RuleType);
                foreach (RuleStruct r in rule.RuleStructs ?? new RuleStruct[0])
                    Console.WriteLine("  " + r.ObjectTypeName + ": " + r.LnPrefix + r.LnClass + r.LnInst + "." + r.DoName + "." + r.DAName + " <- " + r.FunctionType + "." + r.SignalType);
            }
            foreach (IPCMObjectType objectType in cmt.GetProtocolMappingObjectTypes(protocol, ied))
                Console.WriteLine("protocol object type " + objectType.Name + " (" + objectType.Type + ")");
            // The IED supports protocol mapping once it holds an instance of the block its description names (CMT.DNP30).
            LoadTypeData(ied);
            AddFunctionBlock(ied, "OCB", 1, 5);
            foreach (CMTProtocolEnum supported in cmt.GetSupportedProtocolsForIed(ied))
                Console.WriteLine("supported protocol " + supported);
            return 0;
        }

        [Verb("smtgrids")]
        private static int SmtGrids(string[] args)
        {
            NavigatorObject ied = CreateTypeDataIed(args);
            IPCMSMTCapability smt = (IPCMSMTCapability)CreatePackageObject("DRAVEVIO.PCM.CP.SMTCapability", "DRAVEVIO.PCM.CP.SMTCapability.Dispatchers.CPSMTCapability");
            foreach (IPCMSMTGridSettings grid in smt.GetSMTGridSettings(ied))
                Console.WriteLine("grid " + grid.GridOrder + " " + grid.GridName + " (" + grid.GridType + ") visibility " + grid.GridVisibility
                    + ", " + grid.SourceQuantity + " -> " + grid.TargetQuantity);
            return 0;
        }
    }
}
