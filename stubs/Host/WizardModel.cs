// Stand-in for the parts of the host's configuration data server (CDS) instance model that the configuration
// wizard (ConfigurationWizard) uses: an IED's housing and local HMI display created from, removed and replaced by their type,
// the housing, module and channel texts the licence update copies (the display is ConfigurationModel.cs's DisplayObject), the lock and disconnection of connectable
// objects, the removal of a function block from its POU; the host's mapping service and dispatcher broker
// interfaces, the localizer's v2 interface and the navigator's active tool and object deletion. Added as
// partial parts to the in-memory classes of ConfigurationDataServer.cs.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    public partial interface IIED
    {
        IHousing CreateHousing(IHousingType housingType);
        void RemoveHousing(IHousing housing);
        IDisplay CreateDisplay(IDisplayType displayType);
        void RemoveDisplay();
    }

    public partial interface IIED_v2 : IIED
    {
        /// <summary>Puts a housing of the type in place of the IED's housing.</summary>
        void ReplaceHousing(IHousingType housingType);
    }

    public partial interface IIED_v3 : IIED_v2
    {
        /// <summary>Puts a display of the type in place of the IED's display.</summary>
        void ReplaceDisplay(IDisplayType displayType);
    }

    public partial interface IHousing
    {
        IHousingType GetTypeDescriptor();
        string Comment { get; }
        string CustomerName { get; }
    }

    public partial interface IHardwareModule
    {
        IHousing Housing { get; }
        string Comment { get; }
        string CustomerName { get; }
    }

    public partial interface IChannel
    {
        string Description { get; }
        string CustomerName { get; }
    }

    public partial interface IConnectableObject
    {
        PCMLockType InstanceLock { get; }
        void Disconnect(IConnectableObject other);
    }

    public partial interface IProgramOrganizationalUnit
    {
        void RemoveFunctionBlock(IFunctionBlock functionBlock);
    }

    public abstract partial class CDSObject
    {
        public string Comment { get; set; }
        public string CustomerName { get; set; }
        public PCMLockType InstanceLock { get; set; }

        /// <summary>Undoes Connect; objects without relations have nothing to undo.</summary>
        public virtual void Disconnect(IConnectableObject other) { }
    }

    public partial class IEDObject : IIED_v3
    {
        public IHousing CreateHousing(IHousingType housingType)
        {
            HousingObject housing = new HousingObject(Model, housingType.Name);
            housing.HousingType = housingType;
            Housing = housing;
            return housing;
        }

        public void RemoveHousing(IHousing housing)
        {
            if (housing != null && Housing == housing)
            {
                Model.Objects.Remove(housing.ObjectId);
                Housing = null;
            }
        }

        public IDisplay CreateDisplay(IDisplayType displayType)
        {
            LHMIDisplay = new DisplayObject(Model, displayType.Name, displayType);
            return LHMIDisplay;
        }

        public void RemoveDisplay()
        {
            if (LHMIDisplay != null)
            {
                Model.Objects.Remove(LHMIDisplay.ObjectId);
                LHMIDisplay = null;
            }
        }

        /// <summary>The new housing keeps the modules of the old one whose slots it still has.</summary>
        public void ReplaceHousing(IHousingType housingType)
        {
            HousingObject old = Housing as HousingObject;
            HousingObject housing = (HousingObject)CreateHousing(housingType);
            if (old != null)
            {
                housing.Modules.AddRange(old.Modules);
                Model.Objects.Remove(old.ObjectId);
            }
        }

        public void ReplaceDisplay(IDisplayType displayType)
        {
            RemoveDisplay();
            CreateDisplay(displayType);
        }
    }

    public partial class HousingObject
    {
        internal IHousingType HousingType;

        public IHousingType GetTypeDescriptor() { return HousingType; }
    }

    public partial class HardwareModuleObject
    {
        public IHousing Housing { get { return Model.IED.Housing; } }
    }

    public partial class ChannelObject
    {
        public string Description { get; set; }
    }

    public partial class WorksheetObject
    {
        public override void Disconnect(IConnectableObject other)
        {
            IFunctionBlock block = other as IFunctionBlock;
            if (block != null) _blocks.Remove(block);
        }
    }

    public partial class POUObject
    {
        public void RemoveFunctionBlock(IFunctionBlock functionBlock)
        {
            FunctionBlockObject block = functionBlock as FunctionBlockObject;
            if (block != null && Blocks.Remove(block)) Model.Objects.Remove(block.ObjectId);
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS
{
    /// <summary>The object type's way to its configuration dispatcher.</summary>
    public partial interface IPCMCDSDispatcherBroker
    {
        IPCMConfigurationDispatcher GetPCMConfigurationDispatcher(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.Tools.HWModuleMappingInterface
{
    using DRAVEVIO.PCM.PCMInterfaces;

    /// <summary>The host's mapping service: moves the signal connections of replaced hardware modules.</summary>
    public partial interface IPCMMappingService
    {
        bool MapHardwareConfiguraion(IPCMNavigatorStructureObject nso, Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> hardwareModuleMapping);
    }

    public partial interface IPCMMappingService_v1 : IPCMMappingService
    {
        void ValidateDisplayConfiguration(IPCMNavigatorStructureObject nso, IDisplayType oldDisplayType);
    }

    /// <summary>
    /// The host's mapping service as a plain stand-in: it reports the hardware modules and the display that the
    /// licence update replaced and accepts them; the signal connections it would move stay as they are.
    /// </summary>
    public class MappingService : IPCMMappingService_v1
    {
        public bool MapHardwareConfiguraion(IPCMNavigatorStructureObject nso, Dictionary<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> hardwareModuleMapping)
        {
            foreach (KeyValuePair<IHardwareModule, KeyValuePair<ISlotConfigurationDescriptor, IHardwareModuleType>> module in hardwareModuleMapping)
                Console.WriteLine("mapping service: " + module.Key.GetTypeDescriptor().Name + " in slot " + module.Key.SlotIdentifier + " -> " + module.Value.Value.Name + " in slot " + module.Value.Key.InternalTypeName);
            return true;
        }

        public void ValidateDisplayConfiguration(IPCMNavigatorStructureObject nso, IDisplayType oldDisplayType)
        {
            Console.WriteLine("mapping service: display " + oldDisplayType.Name + " replaced");
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer
{
    /// <summary>The localizer's second version: sets the IED's configuration culture.</summary>
    public partial interface IIEDConfigurationLocalization_v2 : IIEDConfigurationLocalization
    {
        PCMCultureInfo SetCurrentIEDConfigurationCulture(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces
{
    using System.Collections;

    public partial interface IPCMNavigator
    {
        IPCMTool ActiveTool { get; set; }
    }

    public partial interface IPCMNavigatorStructure
    {
        /// <summary>Removes the object from the structure (and so from the project).</summary>
        void DeleteObject(IPCMNavigatorStructureObject nso);
    }

    public partial interface IPCMDataStructureObject
    {
        bool HasProperty(string name, string category);
    }

    public partial class DataStructureObject
    {
        /// <summary>The properties carry no category here: a property is found by its name.</summary>
        public bool HasProperty(string name, string category) { return HasProperty(name); }
    }

    public partial class Kernel
    {
        public partial class NavigatorStructures
        {
            public IPCMTool ActiveTool { get; set; }

            private partial class Structure
            {
                public void DeleteObject(IPCMNavigatorStructureObject nso)
                {
                    List<Guid> keys = new List<Guid>();
                    foreach (KeyValuePair<Guid, IPCMNavigatorStructureObject> entry in Objects)
                        if (entry.Value == nso) keys.Add(entry.Key);
                    foreach (Guid key in keys) Objects.Remove(key);
                    NavigatorObject navigatorObject = nso as NavigatorObject;
                    if (navigatorObject != null) navigatorObject.Deleted = true;
                }
            }
        }
    }

    public partial class NavigatorObject
    {
        /// <summary>True once the object was deleted from the navigator.</summary>
        public bool Deleted { get; set; }
    }
}

namespace DRAVEVIO.PCM.Data
{
    public partial class PropertySpec
    {
        /// <summary>A property of the named type ("string").</summary>
        public PropertySpec(string name, string type, string category, string description)
            : this(name, type == "string" ? typeof(string) : Type.GetType(type, false, true), category, description, null) { }
    }
}
