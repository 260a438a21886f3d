using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// <para>This Class contains the details of a DisplayType.</para>
    /// </summary>
    public class DisplayTypeDetails
    {
        /// <summary>
        /// Name of the Type
        /// </summary>
        private string _name;
        /// <summary>
        /// Description of the Type
        /// </summary>
        private string _description;
        /// <summary>
        /// TypeObjectId of the Type
        /// </summary>
        private string _typeObjectId;
        /// <summary>
        /// Type of the Type
        /// </summary>
        private int _type;
        /// <summary>
        /// NumberofLEDS of the Type
        /// </summary>
        private int _noOfLEDs;
        /// <summary>
        /// Size of the Symbol of the Type
        /// </summary>
        private int _symbolSize;
        /// <summary>
        /// Measurement Maximum Characters of the Type
        /// </summary>
        private int _measMaxChars;
        /// <summary>
        /// Text Maximum Characters of the Type
        /// </summary>
        private int _textMaxChars;
        /// <summary>
        /// Width of the Type
        /// </summary>
        private int _displayWidth;
        /// <summary>
        /// Height of the Type
        /// </summary>
        private int _displayHeight;
        /// <summary>
        /// Measurement Character Width of the Type
        /// </summary>
        private int _measCharWidth;
        /// <summary>
        /// Measurement Character Height of the Type
        /// </summary>
        private int _measCharHeight;
        /// <summary>
        /// Measurement X-Offset of the Type
        /// </summary>
        private int _displayXOffset;
        /// <summary>
        /// Measurement Y - Offset of the Type
        /// </summary>
        private int _displayYOffset;
        /// <summary>
        /// Character Width of the Type
        /// </summary>
        private int _characterWidth;
        /// <summary>
        /// Character Height of the Type
        /// </summary>
        private int _characterHeight;
        /// <summary>
        /// Name of the Measurement of the Type
        /// </summary>
        private int _measNameMaxChars;
        /// <summary>
        /// Unit of the Measurement of the Type
        /// </summary>
        private int _measUnitMaxChars;
        /// <summary>
        /// LHMIFonts Path related to the Type
        /// </summary>
        private string _lhmiFontsPath;
        /// <summary>
        /// Measurement Value of the Type
        /// </summary>
        private int _measValueMaxChars;
        /// <summary>
        /// BitmapFile Name for the Type
        /// </summary>
        private string _displayBitMapFileName;

        /// <summary>
        /// Collection of DisplayFonts of the given DisplayTypeDetails
        /// </summary>
        private DataSet _displayFontTypes = new DataSet();
        /// <summary>
        /// Both DataSets start empty, so readers find no tables rather than null until a setter
        /// replaces them.
        /// </summary>
        private string _descStrId = string.Empty;
        private DataSet _associatedFunctions = new DataSet();
        private bool _isNoDisplay = false;
        /// <summary>
        /// Constructor.
        /// </summary>
        public DisplayTypeDetails(string typeObjectId, string name, string description,
                            string type, string noOfLEDs, string symbolSize, string measMaxChars,
                            string textMaxChars, string displayWidth, string displayHeight,
                            string measCharWidth, string measCharHeight, string displayXOffset,
                            string displayYOffset, string characterWidth, string characterHeight,
                            string measNameMaxChars, string measUnitMaxChars, string lhmiFontsPath,
                            string measValueMaxChars, string displayBitMapFileName, string descStrId)
        {
            //assigns the values passed as argument to the private variables.
            _name = name;
            // Every constructor takes typeObjectId before name. All arguments are strings, so
            // swapping two at a call site compiles and stores them in the wrong fields.
            _description = description;
            _typeObjectId = typeObjectId;
            // Convert.ToInt32 returns 0 for a null string. It throws FormatException for text such
            // as "" or "12px", and OverflowException beyond the Int32 range. Any one bad field
            // stops construction.
            _type = Convert.ToInt32(type);
            _noOfLEDs = Convert.ToInt32(noOfLEDs);
            _symbolSize = Convert.ToInt32(symbolSize);
            _measMaxChars = Convert.ToInt32(measMaxChars);
            _textMaxChars = Convert.ToInt32(textMaxChars);
            // Example: displayWidth "128" and displayHeight "64" give 128 and 64. Values are
            // stored as parsed, with no check that they are positive.
            _displayWidth = Convert.ToInt32(displayWidth);
            _displayHeight = Convert.ToInt32(displayHeight);
            _measCharWidth = Convert.ToInt32(measCharWidth);
            _measCharHeight = Convert.ToInt32(measCharHeight);
            _displayXOffset = Convert.ToInt32(displayXOffset);
            _displayYOffset = Convert.ToInt32(displayYOffset);
            _characterWidth = Convert.ToInt32(characterWidth);
            _characterHeight = Convert.ToInt32(characterHeight);
            _measNameMaxChars = Convert.ToInt32(measNameMaxChars);
            _measUnitMaxChars = Convert.ToInt32(measUnitMaxChars);
            // The fonts path and the bitmap file name are kept as given. Nothing here checks that
            // the files exist.
            _lhmiFontsPath = lhmiFontsPath;
            _measValueMaxChars = Convert.ToInt32(measValueMaxChars);
            _displayBitMapFileName = displayBitMapFileName;
            // The empty-string default for _descStrId is always overwritten here, so a null
            // argument leaves DescStrId null.
            _descStrId = descStrId;
        }
        /// <summary>
        /// Short form: only the ids, name, description, type and bitmap are set. LED, symbol, size,
        /// offset and character counts stay 0, LHMIFontsPath stays null and IsNoDisplay stays
        /// false.
        /// </summary>
        public DisplayTypeDetails(string typeObjectId, string name, string description,
            string type, string displayBitMapFileName, string descStrId)
        {
            //assigns the values passed as argument to the private variables.
            _name = name;
            _description = description;
            _typeObjectId = typeObjectId;
            // Even in the short forms, type must parse as an Int32. Null gives 0.
            _type = Convert.ToInt32(type);
            _displayBitMapFileName = displayBitMapFileName;
            _descStrId = descStrId;
        }

        /// <summary>
        /// Same as the short form but also sets IsNoDisplay. Since the property has no setter, this
        /// is the only way for it to become true.
        /// </summary>
        public DisplayTypeDetails(string typeObjectId, string name, string description,
           string type, string displayBitMapFileName, string descStrId, bool isNoDisplay)
        {
            //assigns the values passed as argument to the private variables.
            _name = name;
            _description = description;
            _typeObjectId = typeObjectId;
            _type = Convert.ToInt32(type);
            _displayBitMapFileName = displayBitMapFileName;
            _descStrId = descStrId;
            _isNoDisplay = isNoDisplay;

        }

        #region Public Properties

        /// <summary>
        /// Gets Name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets Description
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets TypeObjectId
        /// </summary>
        public string TypeObjectId
        {
            get { return _typeObjectId; }
        }

        /// <summary>
        /// Gets Type
        /// </summary>
        public int Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Get NumberOfLEDs
        /// </summary>
        public int NoOfLEDs
        {
            get { return _noOfLEDs; }
        }

        /// <summary>
        /// Gets Symbolsize
        /// </summary>
        public int SymbolSize
        {
            get { return _symbolSize; }
        }

        /// <summary>
        /// Gets MeasMaxChars
        /// </summary>
        public int MeasMaxChars
        {
            get { return _measMaxChars; }
        }

        /// <summary>
        /// Gets TextMaxChars
        /// </summary>
        public int TextMaxChars
        {
            get { return _textMaxChars; }
        }

        /// <summary>
        /// Gets DisplayWidth
        /// </summary>
        public int DisplayWidth
        {
            get { return _displayWidth; }
        }

        /// <summary>
        /// Gets DisplayHeight
        /// </summary>
        public int DisplayHeight
        {
            get { return _displayHeight; }
        }

        /// <summary>
        /// Gets MeasCharWidth
        /// </summary>
        public int MeasCharWidth
        {
            get { return _measCharWidth; }
        }

        /// <summary>
        /// Gets MeasCharHeight
        /// </summary>
        public int MeasCharHeight
        {
            get { return _measCharHeight; }
        }

        /// <summary>
        /// Gets DisplayXOffset
        /// </summary>
        public int DisplayXOffset
        {
            get { return _displayXOffset; }
        }

        /// <summary>
        /// Gets DisplayYOffset
        /// </summary>
        public int DisplayYOffset
        {
            get { return _displayYOffset; }
        }

        /// <summary>
        /// Gets CharacterWidth
        /// </summary>
        public int CharacterWidth
        {
            get { return _characterWidth; }
        }

        /// <summary>
        /// Gets CharacterHeight
        /// </summary>
        public int CharacterHeight
        {
            get { return _characterHeight; }
        }

        /// <summary>
        /// Gets MeasNameMaxChars
        /// </summary>
        public int MeasNameMaxChars
        {
            get { return _measNameMaxChars; }
        }

        /// <summary>
        /// Gets MeasUnitMaxChars
        /// </summary>
        public int MeasUnitMaxChars
        {
            get { return _measUnitMaxChars; }
        }

        /// <summary>
        /// Gets LHMIFontsPath
        /// </summary>
        public string LHMIFontsPath
        {
            get { return _lhmiFontsPath; }
        }

        /// <summary>
        /// Gets DisplayBitmap File name
        /// </summary>
        public string DisplayBitMapFileName
        {
            get { return _displayBitMapFileName; }
        }

        /// <summary>
        /// Get MeasValueMaxChars
        /// </summary>
        public int MeasValueMaxChars
        {
            get { return _measValueMaxChars; }
        }

        /// <summary>
        /// Gets DisplayFontTypes
        /// </summary>
        public DataSet DisplayFontTypes
        {
            // The setter replaces the whole DataSet and accepts null. After an assignment, callers
            // cannot rely on the empty default.
            get { return _displayFontTypes; }
            set { _displayFontTypes = value; }
        }

        public string DescStrId
        {
            get { return _descStrId; }
        }
        #endregion Public Properties

        /// <summary>
        /// Gets AssociatedFunctions
        /// </summary>
        public DataSet AssociatedFunctions
        {
            // Starts as an empty DataSet. The setter stores the caller's instance, so later
            // changes made through either reference are shared.
            get { return this._associatedFunctions; }
            set { this._associatedFunctions = value; }
        }
        /// <summary>
        /// Returns boolean value to identify if it has no display is true or false
        /// </summary>
        public bool IsNoDisplay
        {
            // Fixed at construction. It is false unless the seven-argument constructor passed
            // true.
            get { return this._isNoDisplay; }
        }
    }
}
