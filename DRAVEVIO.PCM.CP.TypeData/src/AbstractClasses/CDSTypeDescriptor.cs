/*
 * Holds the fixed description of a CDS type (its id, names, description, whether the name may be
 * edited, and the related type data) for subclasses to build on. All values are set once by the
 * constructor and exposed only through read-only properties, so they cannot change after
 * construction.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using System;

namespace DRAVEVIO.PCM.CP.TypeData.AbstractClasses
{
    public abstract class CDSTypeDescriptor : ICDSTypeDescriptor
    {
        private string _description = string.Empty;
        private string _internalTypeName = string.Empty;
        private bool _isNameEditable = false;
        private string _name = string.Empty;
        private IPCMCDSTypeData _cdsTypeData = null;
        private Guid _typeId = Guid.Empty;

        /// <summary>
        /// Arguments are stored as given, with no checks, so a null string replaces the
        /// empty-string default and the matching property then returns null.
        /// </summary>
        public CDSTypeDescriptor(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable) 
        {
            _name = name;
            _typeId = typeId;
            _cdsTypeData = cdsTypeData;
            _description = description;
            _isNameEditable = isNameEditable;
            _internalTypeName = internalTypeName;
        }

        #region Implementation of ICDSTypeDescriptor

        public string Description
        {
            get { return _description; }
        }

        public string InternalTypeName
        {
            get { return _internalTypeName; }
        }
        public bool IsNameEditable
        {
            get { return _isNameEditable; }
        }
        public string Name
        {
            get { return _name; }
        }

        public IPCMCDSTypeData TypeData
        {
            get { return _cdsTypeData; }
        }

        /// <summary>
        /// Returns the typeId passed to the constructor, which may be Guid.Empty if the caller
        /// supplied it.
        /// </summary>
        public Guid TypeObjectId
        {
            get { return _typeId; }
        }
        #endregion Implementation of ICDSTypeDescriptor
    }
}
