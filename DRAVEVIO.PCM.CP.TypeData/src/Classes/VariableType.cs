/*
 * Describes a variable type. The base descriptor supplies its identity, name and description, and
 * this class adds three integer codes for data type, unit type and type.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    public class VariableType : CDSTypeDescriptor, IVariableType
    {
        /// <summary>
        /// All three codes start at zero. Their setters are internal, so only code in this assembly
        /// can change them, while other code reads them through IVariableType.
        /// </summary>
        private int _dataType = 0;
        private int _unitType = 0;
        private int _type = 0;

        public VariableType(DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSTypeData cdsTypeData,
            Guid typeId,
            string name,
            string description,
            string internalTypeName,
            bool isNameEditable)
            : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {

        }
        #region IVariableType Members

        public int DataType
        {
            get { return _dataType; }
            internal set { _dataType = value; }
        }

        public int UnitType
        {
            get { return _unitType; }
            internal set { _unitType = value; }
        }

        public int Type
        {
            get { return _type; }
            internal set { _type = value; }
        }
        #endregion
    }
}
