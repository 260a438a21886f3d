/*
 * Describes one channel type on top of CDSTypeDescriptor. The public constructor only passes
 * identity data to the base and creates empty collections. Code in the same assembly then fills in
 * data type, direction, quantity, hardware channel number, force settings and the related OIDs
 * through internal setters. Allowed input data types and function block enum entries are gathered
 * through the two Add methods, and readers get them back through AllowedInputDataTypes and
 * FBEnumList.
 */
using System.Collections.Generic;

using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;
using System;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

using DRAVEVIO.PCM.CP.TypeData.EnumStructure;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    public class Channel : CDSTypeDescriptor, IChannelType_v2
    {

        #region Variables

        private int _dataType;
        private bool _isForceable;
        private Quantity _quantity;
        private Direction _direction;
        private int _transformerType;
        private int _connectionType;
        private int _hwChannelNumber;
        private List<int> _allowedInputDataTypesList;
        private int _unitType;
        private string _defaultValue;
        private string _associatedFnOID;
        private int _symbolType;
        private string _udnAttribOID;
        private string _forceAttribOID;
        private string[] _forceValueOIDs;
        private string _forceApplication;
        private string _qtyOID;
        private PCMDataVisibility _visibility;
        /// <summary>
        /// Starts as an empty string rather than null, unlike the other string fields, so
        /// CMTAttrOID reads empty until an internal setter assigns it.
        /// </summary>
        private string _cmtAttrOID = string.Empty;
        private string _channelAttribOid = string.Empty;
        private Dictionary<string, FBEnumStruct> _fbEnumList;

        #endregion

        #region Constructor

        public Channel(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName,bool isNameEditable)
            : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
            // Both collections are created here so the Add methods and getters work even when
            // nothing is ever added; an untouched channel reports an empty array and an empty
            // dictionary.
            _allowedInputDataTypesList = new List<int>();

            
            _fbEnumList = new Dictionary<string, FBEnumStruct>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends without checking for duplicates, so adding the same data type twice makes it
        /// appear twice in AllowedInputDataTypes.
        /// </summary>
        public void AddAllowedInputDataTypes(int inputDataType)
        {
            _allowedInputDataTypesList.Add(inputDataType);
        }

        /// <summary>
        /// Keys stay unique: the first FBEnumStruct registered for a value is kept, and any later
        /// one with the same key is ignored instead of causing the exception Dictionary.Add would
        /// throw.
        /// </summary>
        public void AddFBEnumList(string value, FBEnumStruct fbEnumStruct)
        {
            if (!_fbEnumList.ContainsKey(value))
            {
                _fbEnumList.Add(value, fbEnumStruct);
            }
        }

        #endregion

        #region Properties

        public int SymbolType
        {
            get { return _symbolType; }
            internal set { _symbolType = value; }
        }
		public int ConnectionType
        {
            get { return _connectionType; }
            internal set { _connectionType = value; }
        }
        public int HwChannelNr
        {
            get { return _hwChannelNumber; }
            internal set { _hwChannelNumber = value; }
        }

        public int TransformerType
        {
            get { return _transformerType; }
            internal set { _transformerType = value; }
        }

        public Direction Direction
        {
            get { return _direction; }
            internal set { _direction = value; }
        }

        public Quantity Quantity
        {
            get { return _quantity; }
            internal set { _quantity = value; }
        }

        public int DataType
        {
            get { return _dataType; }
            internal set { _dataType = value; }
        }

        public bool IsForceable
        {
            get { return _isForceable; }
            internal set { _isForceable = value; }
        }

        /// <summary>
        /// ToArray builds a fresh array on each call, so callers can modify the result without
        /// changing the channel's own list.
        /// </summary>
        public int[] AllowedInputDataTypes
        {
            get { return _allowedInputDataTypesList.ToArray(); }
        }

        public int UnitType
        {
            get { return _unitType; }
            internal set { _unitType = value; }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            internal set { _defaultValue = value; }
        }

        public string UserDefinedNameAttrOID
        {
            get { return _udnAttribOID; }
            internal  set { _udnAttribOID = value; }
        }
        public string ForceAttribOID
        {
            get { return _forceAttribOID; }
            internal set { _forceAttribOID = value; }
        }

        public string[] ForceValueOIDs
        {
            get { return _forceValueOIDs; }
            internal set { _forceValueOIDs = value; }
        }

        public string ForceApplication
        {
            get { return _forceApplication; }
            internal set { _forceApplication = value; }
        }

        public string AssociatedFuncOID
        {
            get { return _associatedFnOID; }
            internal set { _associatedFnOID = value; }
        }


        /// <summary>
        /// Has no field of its own and returns the base class's InternalTypeName.
        /// </summary>
        public string AttribOID
        {
            get { return InternalTypeName; }
        }

        public string QuantityOID
        {
            get { return _qtyOID; }
            internal set { _qtyOID = value; }
        }

        public PCMDataVisibility Visibility
        {
            get { return _visibility; }
            internal set { _visibility = value; }
        }

        public string CMTAttrOID
        {
            get { return _cmtAttrOID; }
            internal set { _cmtAttrOID = value; }
        }

        /// <summary>
        /// Unlike AllowedInputDataTypes, this hands out the live dictionary, so changes made by a
        /// caller show up in the channel itself and do not go through AddFBEnumList.
        /// </summary>
        public Dictionary<string, FBEnumStruct> FBEnumList
        {
            get { return _fbEnumList; }
        }


        #endregion
    }
}
