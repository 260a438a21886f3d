using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.CP.TypeData.EnumStructure;

namespace DRAVEVIO.PCM.CP.MTEVT.Classes
{
    /// <summary>
    /// Signal carrying the object and attribute ids, type data and function block enum entries used
    /// for monitoring.
    /// </summary>
    public class CPMTSignal : Signal
    {
        private bool _isHwModule = false;
        private Guid _typeGuid = Guid.Empty;
        private Dictionary<string, FBEnumStruct> _fbEnumList = null;
        private string _attrOid = string.Empty;
        private string _objOid = string.Empty;
        /// <summary>
        /// INameCode and UnitCode are not set by the constructor; they stay empty until assigned.
        /// </summary>
        private string _iName = string.Empty;
        private string _unit = string.Empty;
        private string _typeName = string.Empty;
        private string _qtyOID = string.Empty;

        public CPMTSignal(string name, Channel parent, string type, string objOid, string attrOid, bool isHwModule, Guid typeGuid, string typeName, string qtyOID,Dictionary<string,FBEnumStruct> FBEnumList)
            : base(name, parent,type)
        {
            _attrOid = attrOid;
            _objOid = objOid;
            _isHwModule = isHwModule;
            _typeGuid = typeGuid;
            _typeName = typeName;
            _qtyOID = qtyOID;
            // The enum list is copied, so later changes to the caller's dictionary do not reach
            // this signal; a null argument throws ArgumentNullException.
            _fbEnumList = new Dictionary<string, FBEnumStruct>(FBEnumList);
        }

        public string AttrOid
        {
            get
            {
                return _attrOid;
            }
            set
            {
                _attrOid = value;
            }
        }

        public string ObjOid
        {
            get
            {
                return _objOid;
            }
            set
            {
                _objOid = value;
            }
        }

        public string INameCode
        {
            get
            {
                return _iName;
            }
            set
            {
                _iName = value;
            }
        }

        public string UnitCode
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }

        public bool IsHwModule
        {
            get
            {
                return _isHwModule;
            }
        }

        /// <summary>
        /// TypeGuid, TypeName, QtyOID and IsHwModule have no setter and keep their constructor
        /// values.
        /// </summary>
        public Guid TypeGuid
        {
            get
            {
                return _typeGuid;
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
        }

        public string QtyOID
        {
            get
            {
                return _qtyOID;
            }
        }

        /// <summary>
        /// Returns the signal's own copy, so changes made through this property do change the
        /// signal.
        /// </summary>
        public Dictionary<string, FBEnumStruct> FBEnumList
        {
            get
            {
                return _fbEnumList;
            }
        }
    }
}
