using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// <para>This Class contains the detail of an Hardware Item.</para>
    /// </summary>
    public class HousingDetails
    {
        /// <summary>
        /// Name of the Hardware Item.
        /// </summary>
        private string _name;
        /// <summary>
        /// RearBitMap of the Hardware Item.
        /// </summary>
        private string _rearBitmap;
        /// <summary>
        /// Description of the Hardware Item.
        /// </summary>
        private string _description;
        /// <summary>
        /// FrontBitMap of the Hardware Item.
        /// </summary>
        private string _frontBitmap;
        /// <summary>
        /// Stores whether the name of the Housing is Editable or not
        /// </summary>
        private bool _isNameEditable;
        /// <summary>
        /// TypeObjectId of the Hardware Item.
        /// </summary>
        private string _typeObjectId;
        /// <summary>
        /// Stores the Internal Type Name of the Connected Hardwares
        /// </summary>
        private string _internalTypeName;
        /// <summary>
        /// Type of the Hardware Item.
        /// </summary>
        private int _type = 0;
        /// <summary>
        /// Card Spaces of the Hardware Item.
        /// </summary>
        private int _cardSpaces = 0;
        /// <summary>
        /// Contiguous of the Hardware Item.
        /// </summary>
        private bool _contiguous = false;
        /// <summary>
        /// SlotRules of the Hardware Item.
        /// </summary>
        private DataSet _slotRules = new DataSet();
        /// <summary>
        /// SupportedHardware of the Hardware Item.
        /// </summary>
        private string[] _supportedHardware = new string[0];
        private string _descStrId = string.Empty;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name of the HardwareItem.</param>
        /// <param name="description">Description of the HardwareItem.</param>
        /// <param name="typeObjectId">Unique Identifier of the HardwareItem.</param>
        /// <param name="type">Type of the HardwareItem.</param>
        /// <param name="cardSpaces">CardSpaces of the Hardware Item.</param>
        /// <param name="contiguous">Contiguous of the Hardware Item.</param>
        public HousingDetails(string typeObjectId, string name, string description, string type, string cardSpaces, string contiguous, string rearBitmap, string frontBitmap, string isNameEditable, string internalTypeName, string descStrId)
        {
            //assigns the values passed as argument to the private variables.
            _name = name;
            // Argument order begins with typeObjectId, then name. All eleven arguments are
            // strings, so a swapped pair compiles.
            _description = description;
            _typeObjectId = typeObjectId;
            // Convert.ToInt32 gives 0 for null and throws FormatException for non-numeric text.
            // For example, cardSpaces "4" gives 4, while "" stops construction.
            _type = Convert.ToInt32(type);
            _cardSpaces = Convert.ToInt32(cardSpaces);
            // Convert.ToBoolean accepts only "true" or "false", ignoring case, and null gives
            // false. Values such as "1" or "yes" throw FormatException.
            _contiguous = Convert.ToBoolean(contiguous);
            _rearBitmap = rearBitmap;
            _frontBitmap = frontBitmap;
            // Parsed the same way as contiguous, so the same accepted strings apply.
            _isNameEditable = Convert.ToBoolean(isNameEditable);
            _internalTypeName = internalTypeName;
            _descStrId = descStrId;
        }

        /// <summary>
        /// Gets the Name of the Hardware Item.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the Description of the Hardware Item.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets the TypeId of the Hardware Item.
        /// </summary>
        public string TypeObjectId
        {
            get { return _typeObjectId; }
        }

        /// <summary>
        /// Gets the Type of the Hardware Item.
        /// </summary>
        public int Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the Card Spaces of the Hardware Item.
        /// </summary>
        public int CardSpaces
        {
            get { return _cardSpaces; }
        }

        /// <summary>
        /// Gets the Contiguous of the Hardware Item.
        /// </summary>
        public bool Contiguous
        {
            get { return _contiguous; }
        }

        /// <summary>
        /// Gets the RearBitmap of the Hardware Item.
        /// </summary>
        public string RearBitmap
        {
            get { return _rearBitmap; }
        }

        /// <summary>
        /// Gets the FrontBitmap of the Hardware Item.
        /// </summary>
        public string FrontBitmap
        {
            get { return _frontBitmap; }
        }

        /// <summary>
        /// Gets the SupportedHardware of the Hardware Item.
        /// </summary>
        public string[] SupportedHardware
        {
            // Starts as an empty array rather than null. The setter stores the caller's array
            // itself, so later edits to that array show through here.
            get { return _supportedHardware; }
            set { _supportedHardware = value; }
        }

        /// <summary>
        /// Gets the SlotRules of the Hardware Item.
        /// </summary>
        public DataSet SlotRules
        {
            // Starts as an empty DataSet, but the setter accepts null. Readers cannot assume
            // non-null after an assignment.
            get { return _slotRules; }
            set { _slotRules = value; }
        }
        /// <summary>
        /// Unlike the other constructor values, IsNameEditable and InternalTypeName can be changed
        /// after construction.
        /// </summary>
        public bool IsNameEditable
        {
            get { return this._isNameEditable; }
            set { this._isNameEditable = value; }
        }
        public string InternalTypeName
        {
            get { return this._internalTypeName; }
            set { this._internalTypeName = value; }
        }
        /// <summary>
        /// The constructor always overwrites the empty default, so this is null if null was passed.
        /// </summary>
        public string DescStrId
        {
            get { return this._descStrId; }
        }
    }
}
