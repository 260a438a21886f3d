/*
 * Extends the hardware module type with a list of function block types tied to the module, exposed
 * through the v3 interface. All other values, including the CDS type data, name and description,
 * go to the base constructor.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{

    public class HardwareModulev3 : HardwareModule, DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.IHardwareModuleType_v3
    {

        List<PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType> _associatedFunctions = null;

        public HardwareModulev3(PCMInterfaces.Connectivity.CDS.IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description,
            string internalTypeName, bool isNameEditable, List<PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType> associatedFunctions)
            : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
            // Only the reference is stored, so the getter returns the same list instance the
            // caller passed. That argument may be null.
            _associatedFunctions = associatedFunctions;
        }

        #region IHardwareModuleType_v3 Members

        public List<PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType> AssociatedFunctions
        {
            get { return _associatedFunctions; }
            internal set { _associatedFunctions = value; }
        }

        #endregion
    }
}
