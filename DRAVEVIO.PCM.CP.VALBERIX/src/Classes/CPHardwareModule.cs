/*
 * Holds the in-memory instance data for one hardware module: a type descriptor, naming and
 * identity strings, the owning housing, and slot and module identifiers. The constructor that
 * takes a type copies the type's name, TypeObjectId and description into this instance, so the
 * module's ObjectId starts out equal to the type's id. These copies are taken once, so later
 * changes to the type do not reach the module. CPHousing.CreateHardwareModule builds modules
 * through that constructor, while the parameterless one leaves every field at its default value.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using Direction = DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.Direction;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    public class CPHardwareModule : IHardwareModule
    {
        string _name;
        string _comment;
        Guid _objectGUID;
        string _customerName;
        string _description;
        IHousing _housing;
        int _slotIdentifier;
        string _moduleIdentifier;

        /// <summary>
        /// Write-only; the stored type is read back through GetTypeDescriptor. Setting it does not
        /// refresh Name, ObjectId or Description, which keep whatever the constructor or their own
        /// setters gave them.
        /// </summary>
        public IHardwareModuleType HardwareModuleType
        {
            set { _hardwareModuleType = value; }
        }

        IHardwareModuleType _hardwareModuleType;

        public CPHardwareModule()
        {
        }

        /// <summary>
        /// A null hwtType throws NullReferenceException on the first property read, so no instance
        /// is returned.
        /// </summary>
        public CPHardwareModule(IHardwareModuleType hwtType)
        {
            _hardwareModuleType = hwtType;
            _name = hwtType.Name;
            _objectGUID = hwtType.TypeObjectId;
            _description = hwtType.Description;
        }

        /// <summary>
        /// CPHousing.CreateHardwareModule does not fill Housing, SlotIdentifier or
        /// ModuleIdentifier, so callers assign them if they need them.
        /// </summary>
        public IHousing Housing { get => _housing; set => _housing = value; }
        public string ModuleIdentifier { get => _moduleIdentifier; set => _moduleIdentifier = value; }
        public int SlotIdentifier { get => _slotIdentifier; set => _slotIdentifier = value; }

        public IChannel[] GetChannels(Direction direction)
        {
            throw new Exception("The method is not implemented.");
        }

        /// <summary>
        /// Returns null for a module built with the parameterless constructor until
        /// HardwareModuleType is set.
        /// </summary>
        public IHardwareModuleType GetTypeDescriptor()
        {
            return _hardwareModuleType;
        }

        public string Comment { get => _comment; set => _comment = value; }
        public string CustomerName { get => _customerName; set => _customerName = value; }
        public string Description { get => _description; set => _description = value; }
        public string Name { get => _name; set => _name = value; }
        public Guid ObjectId { get => _objectGUID; set => _objectGUID = value; }

        public void Remove()
        {
            throw new Exception("The method is not implemented.");
        }

        public void AddAspect(IAspect aspect)
        {
            throw new Exception("The method is not implemented.");
        }

        public IAspect[] GetAllAspects()
        {
            throw new Exception("The method is not implemented.");
        }

        public IAspect[] GetAllAspectsOfType(Type aspectInterfaceType)
        {
            throw new Exception("The method is not implemented.");
        }

        public void RemoveAspect(IAspect aspect)
        {
            throw new Exception("The method is not implemented.");
        }
    }
}
