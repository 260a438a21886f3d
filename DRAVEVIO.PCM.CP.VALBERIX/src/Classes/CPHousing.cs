/*
 * Keeps the instance data of one housing and the list of hardware modules created inside it.
 * CreateHardwareModule is the only code here that adds to that list: it builds a CPHardwareModule
 * from a module type, appends it and returns it. HardwareModules hands out a fresh array copy of
 * the list, so changes to the returned array do not reach the housing. The housing type is stored
 * separately and is reachable through both HousingType and GetTypeDescriptor.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    public class CPHousing : IHousing
    {
        string _name;
        string _comment;
        Guid _objectGUID;
        string _description;
        string _customerName;

        /// <summary>
        /// Created in the constructor, so it is not null. It keeps creation order, and calling
        /// CreateHardwareModule twice with the same type adds two distinct modules.
        /// </summary>
        List<IHardwareModule> _hwModuleList;

        /// <summary>
        /// Each read allocates a new array holding the current modules in creation order. An empty
        /// housing yields an empty array, not null.
        /// </summary>
        public IHardwareModule[] HardwareModules
        {
            get
            {
                return _hwModuleList.ToArray();
            }
        }

        /// <summary>
        /// The new module gets no reference back to this housing; set its Housing property if that
        /// link is needed. A null module type throws inside the CPHardwareModule constructor before
        /// anything is added to the list.
        /// </summary>
        public IHardwareModule CreateHardwareModule(IHardwareModuleType hwModuleType)
        {
            CPHardwareModule hwModule = new CPHardwareModule(hwModuleType);
            _hwModuleList.Add(hwModule);
            return hwModule;
        }

        public IHousingType GetTypeDescriptor()
        {
            return _housingType;
        }

        public IHousingType HousingType
        {
            get { return _housingType; }
            set
            {
                _housingType = value;
            }
        }

        /// <summary>
        /// Null until HousingType is set; until then GetTypeDescriptor returns null.
        /// </summary>
        IHousingType _housingType;
        

        public CPHousing()
        {
            _hwModuleList = new List<IHardwareModule>();
        }

        public void RemoveHardwareModule(IHardwareModule module)
        {
            throw new Exception("The method is not implemented.");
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
