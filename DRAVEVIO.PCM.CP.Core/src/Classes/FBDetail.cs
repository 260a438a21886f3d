using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// <para>This Class contains the detail of an FB .</para>
    /// </summary>
    public class FBDetail
    {
        /// <summary>
        /// Store the name of the FunctionBlock.
        /// </summary>
        private string _name;
        /// <summary>
        /// Stores the FileName of the FunctionBlock.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Store the category of the FunctionBlock.
        /// </summary>
        private string _category;
        /// <summary>
        /// Store the strId of the FunctionBlock category.
        /// </summary>
        private string _categoryStrId;
        /// <summary>
        /// Store the maximum no.of instances of a FunctionBlock.
        /// </summary>
        private int _maxNoOfInstances;
        /// <summary>
        /// Store the description of the FunctionBlock.
        /// </summary>
        private string _description;
        /// <summary>
        /// Store the TypeId of the FunctionBlock.
        /// </summary>
        private string _typeId;
        /// <summary>
        /// Store the Type of the FunctionBlock.
        /// </summary>
        private int _type;
        /// <summary>
        /// Store the Creation Rule of the FunctionBlock.
        /// </summary>
        private DataSet _creationRule;
        /// <summary>
        /// Store the FB_Version of the FunctionBlock.
        /// </summary>
        private string _fbVersion;
        /// <summary>
        /// Store the FunctionOID of the FunctionBlock.
        /// </summary>
        private string _funcOID;
        /// <summary>
        /// Store the Visiblilty of the FunctionBlock.
        /// </summary>
        private string _visibility;
        /// <summary>
        /// Store the HasParameters of the FunctionBlock.
        /// </summary>
        private bool _hasParameters;
        /// <summary>
        /// Store the IsSystem of the FunctionBlock.
        /// </summary>
        private bool _isSystemFunction;
        /// <summary>
        /// Store the LogicalType of the FunctionBlock.
        /// </summary>
        private string _logicalType;
        /// <summary>
        /// Store the StructurePath of the FunctionBlock.
        /// </summary>
        private string _structurePath;
        /// <summary>
        /// Stores the filterid of the FB.
        /// </summary>
        private string _filterId;

        /// <summary>
        /// These six are set by both full constructors and exposed read-only. The parameterless
        /// constructor leaves them null or false.
        /// </summary>
        private bool _isNameEditable;
        private string _iNameOID;
        private string _nameStrId;
        private string _descStrId;

        private string _fnIECName;
        private string _fnANSIName;

        /// <summary>
        /// Constructor accepting all the details of the FB.
        /// </summary>
        /// <param name="name">Name of the FB.</param>
        /// <param name="fileName">FileName of the FB.</param>
        /// <param name="category">Category of the FB.</param>
        /// <param name="maxNoOfInstances">MaxNoOfInstances of the FB.</param>
        /// <param name="description">Description of the FB.</param>
        /// <param name="typeId">Unique Identifier of the FB.</param>
        /// <param name="type">Predefined Type of the FB.</param>
        /// <param name="fbVersion">Version of the FB.</param>
        /// <param name="funcOID">The functions OID.</param>
        /// <param name="visibility">Visibility of the FB.</param>
        /// <param name="hasParameters">HasParameters of the FB.</param>
        /// <param name="isSystemFunction">IsSystem of the FB.</param>
        /// <param name="logicalType">LogicalType of the FB.</param>
        /// <param name="structurePath">StructurePath of the FB.</param>
        public FBDetail(string name, string nameStrId, string fileName, string category, string categoryStrId, int maxNoOfInstances, string description, string descStrId,
            string typeId, int type, string fbVersion, string funcOID, string visibility, bool hasParameters, bool isSystemFunction, string logicalType,
            string structurePath, string filterId, bool isNameEditable, string iNameOID, string fnIECName, string fnANSIName)
        {
            //assigns the values passed as argument to the private variables.
            _name = name;
            // Both constructors take 22 arguments, and overload resolution tells them apart only
            // by where the two ints sit. Here maxNoOfInstances is sixth and type is tenth; in the
            // other constructor they are seventh and eleventh.
            _fileName = fileName;
            // Many neighbouring parameters are strings (category, categoryStrId, description,
            // descStrId, typeId). A swapped pair compiles and lands in the wrong field, so check
            // names against this list when calling.
            _category = category;
            _categoryStrId = categoryStrId;
            _maxNoOfInstances = maxNoOfInstances;
            _description = description;
            _typeId = typeId;
            _type = type;
            _fbVersion = fbVersion;
            _funcOID = funcOID;
            _visibility = visibility;
            _hasParameters = hasParameters;
            _isSystemFunction = isSystemFunction;
            _logicalType = logicalType;
            _structurePath = structurePath;
            _filterId = filterId;
            _isNameEditable = isNameEditable;
            _iNameOID = iNameOID;
            // nameStrId and descStrId come second and eighth in the argument list but are assigned
            // last. The order of assignment has no effect, since each statement sets a separate
            // field.
            _nameStrId = nameStrId;
            _descStrId = descStrId;
            _fnIECName = fnIECName;
            _fnANSIName = fnANSIName;
        }

        /// <summary>
        /// Constructor accepting all the details of the FB in a different order.
        /// </summary>
        /// <param name="name">Name of the FB.</param>
        /// <param name="fileName">FileName of the FB.</param>
        /// <param name="category">Category of the FB.</param>
        /// <param name="maxNoOfInstances">MaxNoOfInstances of the FB.</param>
        /// <param name="description">Description of the FB.</param>
        /// <param name="typeId">Unique Identifier of the FB.</param>
        /// <param name="type">Predefined Type of the FB.</param>
        /// <param name="fbVersion">Version of the FB.</param>
        /// <param name="funcOID">The functions OID.</param>
        /// <param name="visibility">Visibility of the FB.</param>
        /// <param name="hasParameters">HasParameters of the FB.</param>
        /// <param name="isSystemFunction">IsSystem of the FB.</param>
        /// <param name="logicalType">LogicalType of the FB.</param>
        /// <param name="structurePath">StructurePath of the FB.</param>
        public FBDetail(string name, string nameStrId, string fileName, string typeId, string description, string descStrId, int type,
            string funcOID, string category, string categoryStrId, int maxNoOfInstances, string fbVersion, string visibility, bool hasParameters,
            bool isSystemFunction, string logicalType, string structurePath, string filterId, bool isNameEditable, string iNameOID, string fnIECName, string fnANSIName)
        {
            //assigns the values passed as argument to the private variables.
            _name = name;
            // Sets the same 22 fields as the first constructor. From visibility (13th) onward both
            // lists share one order. Before that, typeId, description and funcOID move ahead of
            // category.
            _fileName = fileName;
            _description = description;
            _typeId = typeId;
            _type = type;
            _funcOID = funcOID;
            _category = category;
            _categoryStrId = categoryStrId;
            _maxNoOfInstances = maxNoOfInstances;
            _fbVersion = fbVersion;
            _visibility = visibility;
            _hasParameters = hasParameters;
            _isSystemFunction = isSystemFunction;
            _logicalType = logicalType;
            _structurePath = structurePath;
            _filterId = filterId;
            _isNameEditable = isNameEditable;
            _iNameOID = iNameOID;
            _nameStrId = nameStrId;
            _descStrId = descStrId;
            _fnIECName = fnIECName;
            _fnANSIName = fnANSIName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FBDetail()
        { }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~FBDetail()
        { }

        /// <summary>
        /// Disposes the FB Object.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Gets the Name of the FunctionBlock.
        /// </summary>
        public string Name
        {
            // After the parameterless constructor every string property returns null, the ints
            // return 0 and the flags return false.
            get { return _name; }
        }
        /// <summary>
        /// Gets the FileName of the FunctionBlock.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }
        /// <summary>
        /// Gets the Category of the FunctionBlock.
        /// </summary>
        public string Category
        {
            get { return _category; }
        }
        /// <summary>
        /// returns the functions category string id
        /// </summary>
        public string CategoryStrId
        {
            get { return _categoryStrId; }
        }
        /// <summary>
        /// Gets the MaxNoOfInstances of the FunctionBlock.
        /// </summary>
        public int MaxNoOfInstances
        {
            // Stored as passed; zero or negative values are not rejected here.
            get { return _maxNoOfInstances; }
        }
        /// <summary>
        /// Gets the Description of the FunctionBlock.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }
        /// <summary>
        /// Gets the TypeId of the FunctionBlock.
        /// </summary>
        public string TypeId
        {
            get { return _typeId; }
        }
        /// <summary>
        /// Gets the Type of the FunctionBlock.
        /// </summary>
        public int Type
        {
            // Type comes from the int argument and TypeId from the string argument. The two are
            // set independently.
            get { return _type; }
        }
        /// <summary>
        /// Gets the Creation Rule of the FunctionBlock.
        /// </summary>
        public DataSet CreationRuleDs
        {
            // Neither constructor sets this, so it stays null until assigned. Readers must check
            // for null before using its tables.
            get { return _creationRule; }
            set { _creationRule = value; }
        }
        /// <summary>
        /// Gets the FB_Version of the FunctionBlock.
        /// </summary>
        public string FBVersion
        {
            get { return _fbVersion; }
        }
        /// <summary>
        /// Gets the FunctionOID of the FunctionBlock.
        /// </summary>
        public string FuncOID
        {
            get { return _funcOID; }
        }
        /// <summary>
        /// Gets the Visiblilty of the FunctionBlock.
        /// </summary>
        public string Visibility
        {
            get { return _visibility; }
        }
        /// <summary>
        /// Gets the HasParameters of the FunctionBlock.
        /// </summary>
        public bool HasParameters
        {
            // The flags are taken as bool directly, not parsed from strings as in HousingDetails.
            get { return _hasParameters; }
        }
        /// <summary>
        /// Gets the IsSystem of the FunctionBlock.
        /// </summary>
        public bool IsSystemFunction
        {
            get { return _isSystemFunction; }
        }
        /// <summary>
        /// Gets the LogicalType of the FunctionBlock.
        /// </summary>
        public string LogicalType
        {
            get { return _logicalType; }
        }
        /// <summary>
        /// Gets the StructurePath of the FunctionBlock.
        /// </summary>
        public string StructurePath
        {
            get { return _structurePath; }
        }

        public string FilterId
        {
            get { return _filterId; }
        }

        public bool IsNameEditable
        {
            get { return _isNameEditable; }
        }

        /// <summary>
        /// Read-only like the other properties here. Only CreationRuleDs can be changed after
        /// construction.
        /// </summary>
        public string INameOID
        {
            get { return _iNameOID; }
        }

        public string NameStrId
        {
            get { return _nameStrId; }
        }

        public string DescStrId
        {
            get { return _descStrId; }
        }

        /// <summary>
        /// Backed by the fnANSIName argument. The property name differs from the parameter, so
        /// trace values by that argument.
        /// </summary>
        public string SymANSIName
        {
            get { return _fnANSIName; }
        }

        /// <summary>
        /// Backed by the fnIECName argument, which comes before fnANSIName in both constructors.
        /// Swapping the last two arguments compiles and exchanges the two names.
        /// </summary>
        public string SymIECName
        {
            get { return _fnIECName; }
        }
    }
}
