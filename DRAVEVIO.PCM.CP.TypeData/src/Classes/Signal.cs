/*
 * Describes one signal type on top of the CDS type descriptor base: its data type, direction,
 * visibility, quantity, forcing settings and GOOSE values. Scalar values have internal setters, so
 * only code in this assembly fills them, and they are read through the public ISignalType_v4
 * members. List data is built up one item at a time through the Add methods and read back as fresh
 * arrays. The enum map is the exception: it is read as the stored dictionary.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.PCM.CP.TypeData.EnumStructure;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    public class Signal : DRAVEVIO.PCM.CP.TypeData.AbstractClasses.CDSTypeDescriptor, DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.ISignalType_v4
    {
        /// <summary>
        /// Stays Guid.Empty until the internal setter assigns a reference.
        /// </summary>
        private Guid _userDefinedNameRef = Guid.Empty;
        private int _dataType;
        private int _displayOrder;
        private string _formatCaption;
        private int _unitType;
        /// <summary>
        /// This field and _cmtAttrOID start as empty strings. The other string fields start as
        /// null.
        /// </summary>
        private string _qtyOID = string.Empty;
        private string _defaultValue;
        private bool _isConnectionMandatory;
        private bool _isForceable;
        private PCMDataVisibility _visibility;
        private Quantity _quantity;
        private string _cmtAttrOID = string.Empty;
        private Direction _direction;
        private string _forceAttribOID;
        private string _forceAppl;
        private string _dmcdQual;
        private int _gridVisibility;
        private bool _isSignalSupportEasyGOOSE = false;

        /// <summary>
        /// These three lists back the array properties and are changed only by their matching Add
        /// methods.
        /// </summary>
        private List<IEC61850DataType> _61850InputDataTypesArray;
        private List<int> _allowedInputDataTypesList;
        List<string> _forceValueOIDList;
        Dictionary<string, FBEnumStruct> _fbEnumList;

        public Signal(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
            : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
            // All four collections are created here, so the Add methods and array getters never
            // meet a null collection.
            _61850InputDataTypesArray = new List<IEC61850DataType>();
            _allowedInputDataTypesList = new List<int>();
            _forceValueOIDList = new List<string>();
            _fbEnumList = new Dictionary<string, FBEnumStruct>();
        }

        #region ISignalType_v3 Members

        public int GridVisibility
        {
            get { return _gridVisibility; }
            internal set { _gridVisibility = value; }
        }

        public Guid UserDefinedNameRef
        {
            get { return _userDefinedNameRef; }

            internal set { _userDefinedNameRef = value; }
        }

        #endregion

        #region ISignalType_v2 Members

        public IEC61850DataType[] Allowed61850InputDataTypes
        {
            // ToArray builds a new array on each read, so changing the returned array leaves the
            // stored list as it was. An empty list yields an empty array.
            get { return _61850InputDataTypesArray.ToArray(); }
        }

        public int[] AllowedInputDataTypes
        {
            get { return _allowedInputDataTypesList.ToArray(); }
        }

        #endregion

        #region ISignalType Members

        public int DataType
        {
            get { return _dataType; }

            internal set { _dataType = value; }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }

            internal set { _defaultValue = value; }
        }

        public PCMInterfaces.CDSInterfaces.TypeData.Direction Direction
        {
            get { return _direction; }

            internal set { _direction = value; }
        }

        public int DisplayOrder
        {
            get { return _displayOrder; }

            internal set { _displayOrder = value; }
        }

        public string FormatCaption
        {
            get { return _formatCaption; }

            internal set { _formatCaption = value; }
        }

        public bool IsConnectionMandatory
        {
            get { return _isConnectionMandatory; }

            internal set { _isConnectionMandatory = value; }
        }

        public bool IsForceable
        {
            get { return _isForceable; }

            internal set { _isForceable = value; }
        }

        public Quantity Quantity
        {
            get { return _quantity; }

            internal set { _quantity = value; }
        }

        /// <summary>
        /// The new modifier hides an inherited UnitType member. Code holding this object as the
        /// base type reads that member, not this field.
        /// </summary>
        new public int UnitType
        {
            get { return _unitType; }

            internal set { _unitType = value; }
        }

        public PCMInterfaces.CDSInterfaces.TypeData.PCMDataVisibility Visibility
        {
            get { return _visibility; }

            internal set { _visibility = value; }
        }

        public string QuantityOID
        {
            get { return _qtyOID; }
            internal set { _qtyOID = value; }
        }

        public string CMTAttrOID
        {
            get { return _cmtAttrOID; }
            internal set { _cmtAttrOID = value; }
        }



        public string SignalObjOid
        {
            // Has no field of its own: it returns InternalTypeName from the base descriptor, so
            // the two always match.
            get { return InternalTypeName; }
        }

        public string GooseInput
        {
            get { return _dmcdQual; }
            internal set { _dmcdQual = value; }
        }

        public string ForceAttribOID
        {
            get { return _forceAttribOID; }
            internal set { _forceAttribOID = value; }
        }

        public string[] ForceValueOIDs
        {
            get { return _forceValueOIDList.ToArray(); }
        }

        public string ForceAppl
        {
            get { return _forceAppl; }
            internal set { _forceAppl = value; }
        }

        public Dictionary<string, FBEnumStruct> FBEnumList
        {
            get
            {
                // Returns the stored dictionary itself, so callers see entries added later and can
                // change its contents directly.
                return _fbEnumList;
            }
        }

        public bool IsSignalSupportEasyGOOSE
        {
            get { return _isSignalSupportEasyGOOSE; }
            internal set { _isSignalSupportEasyGOOSE = value; }
        }

        #endregion

        public void AddAllowed61850InputDataTypes(IEC61850DataType iecDataType)
        {
            // There is no duplicate check, so adding the same value twice makes it appear twice in
            // the array. The same holds for the next two Add methods.
            _61850InputDataTypesArray.Add(iecDataType);
        }

        public void AddAllowedInputDataTypes(int inputDataType)
        {
            _allowedInputDataTypesList.Add(inputDataType);
        }

        public void AddForceValueOIDs(string forceValueOID)
        {
            _forceValueOIDList.Add(forceValueOID);
        }  

        public void AddFBEnumList(string value, FBEnumStruct fbEnumStruct)
        {
            // For a key already present, the new struct is ignored and the first entry wins. For
            // example, adding "1" with A and then "1" with B leaves A. A null key makes
            // ContainsKey throw ArgumentNullException.
            if (!(_fbEnumList.ContainsKey(value)))
                _fbEnumList.Add(value, fbEnumStruct);
  
        }
    }
}
