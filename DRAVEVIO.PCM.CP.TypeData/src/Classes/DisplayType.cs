using System.Drawing;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    /// <summary>
    /// Display Type interface.
    /// </summary>
    public class DisplayType : CDSTypeDescriptor, IDisplayType_v2, IDisplayType
    {
        /// <summary>
        /// Bitmap of Display.
        /// </summary>
        private Bitmap _displayTypeBitmap;

        /// <summary>
        /// No of LED's in Display
        /// </summary>
        private int _noOfLEDs;
        /// <summary>
        /// Type of Display. For possible values <see cref=" IeDisplayType"/>.
        /// </summary>
        private int _type;
        /// <summary>
        /// Size (height) of the font used to display a character
        /// </summary>
        private int _characterHeight;
        /// <summary>
        /// Size (width) of the font used to display a character
        /// </summary>
        private int _characterWidth;
        /// <summary>
        /// Height reserved for the total area used by the display
        /// </summary>
        private int _displayHeight;
        /// <summary>
        /// Width reserved for the total area used by the display
        /// </summary>
        private int _displayWidth;
        /// <summary>
        /// Offset (in pixels) for characters from left of area SAxS UF consider reserved for the display. Needed because PCM600 HMI uses EPSLCD in comp mode.
        /// </summary>
        private int _displayXOffset;
        /// <summary>
        /// Offset (in pixels) for characters from above of area SAxS UF consider reserved for the display. Needed because PCM600 HMI uses EPSLCD in comp mode.
        /// </summary>
        private int _displayYOffset;
        /// <summary>
        /// The size (height) of font, used by RHMI for rendering main screen measured values
        /// </summary>
        private int _measCharHeight;
        /// <summary>
        /// The size (width) of font, used by RHMI to render main screen measured values in area unit, i.e. in characters.
        /// </summary>
        private int _measCharWidth;
        /// <summary>
        /// Maximum number of shown measured value characters / max chars available in main screen mode 1.
        /// </summary>
        private int _measMaxChars;
        /// <summary>
        /// The number of characters available to display measurement names
        /// </summary>
        private int _measNameMaxChars;
        /// <summary>
        /// The number of characters available to display measurement units
        /// </summary>
        private int _measUnitMaxChars;
        /// <summary>
        /// The number of characters available to display measurement values
        /// </summary>
        private int _measValueMaxChars;
        /// <summary>
        /// Symbol available on Display, e.g open, close, 
        /// </summary>
        private int _symbolSize;
        /// <summary>
        /// Max charactor that can be displayed on Display
        /// </summary>
        private int _textMaxChars;
        /// <summary>
        /// Directory under HMIDIR5 of the PCM600 installation containing fonts corresponding the display.
        /// </summary>
        private string _lhmiFontsPath;
        /// <summary>
        /// List of DisplayFontType
        /// </summary>
        private List<IDisplayFontType> _displayFontTypesArray;

        /// <summary>
        /// Constructor for Display Type
        /// </summary>
        /// <param name="cdsTypeData"></param>
        /// <param name="typeId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="internalTypeName"></param>
        /// <param name="isNameEditable"></param>
        public DisplayType(IPCMCDSTypeData cdsTypeData, System.Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
          : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
            // Created here so DisplayFontTypes never returns null; a display with no fonts added
            // yields an empty array.
            _displayFontTypesArray = new List<IDisplayFontType>();
        }

        /// <summary>
        /// Bitmap of Display.
        /// </summary>
        public Bitmap DisplayTypeBitmap
        {
            get
            {
                // Hands out the shared Bitmap instance, which is null until set. Disposing it
                // affects every other holder of this display type.
                return _displayTypeBitmap;
            }
            internal set
            {
                _displayTypeBitmap = value;
            }
        }

        /// <summary>
        /// No of LED's in Display
        /// </summary>
        public int NoOfLEDs
        {
            get
            {
                // No range check, so zero or a negative count is stored and returned as given.
                return _noOfLEDs;
            }
            // This setter and the ones below are internal, so code outside this assembly can read
            // every layout value but never change it.
            internal set
            {
                _noOfLEDs = value;
            }
        }
        /// <summary>
        /// Type of Display. For possible values <see cref=" IeDisplayType"/>.
        /// </summary>
        public int Type
        {
            get
            {
                // Plain int that is never checked against IeDisplayType, so an unknown value
                // passes through unchanged.
                return _type;
            }
            internal set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Size (height) of the font used to display a character
        /// </summary>
        public int CharacterHeight
        {
            get
            {
                // Zero until set internally. Nothing here ties the character size to DisplayHeight
                // or DisplayWidth.
                return _characterHeight;
            }
            internal set
            {
                _characterHeight = value;
            }
        }

        /// <summary>
        /// Size (width) of the font used to display a character
        /// </summary>
        public int CharacterWidth
        {
            get
            {
                return _characterWidth;
            }
            internal set
            {
                _characterWidth = value;
            }
        }

        /// <summary>
        /// visible offset height for display
        /// </summary>
        public int DisplayHeight
        {
            get
            {
                // Zero until set internally. No check relates it to CharacterHeight,
                // DisplayYOffset or the height of DisplayTypeBitmap.
                return _displayHeight;
            }
            internal set
            {
                _displayHeight = value;
            }
        }

        /// <summary>
        /// visible offset width for display
        /// </summary>
        public int DisplayWidth
        {
            get
            {
                // Zero until set internally. No check relates it to CharacterWidth, DisplayXOffset
                // or the width of DisplayTypeBitmap.
                return _displayWidth;
            }
            internal set
            {
                _displayWidth = value;
            }
        }

        /// <summary>
        /// Offset (in pixels) for characters from left of area SAxS UF consider reserved for the display. Needed because PCM600 HMI uses EPSLCD in comp mode. 
        /// Offset for displaying characters on display, <see cref="CharacterHeight" />, <see cref="CharacterWidth" />
        /// <see cref="DisplayHeight" />,<see cref="DisplayWidth" /> in pixels
        /// </summary>
        public int DisplayXOffset
        {
            get
            {
                // Measured in pixels from the left of the reserved area. No check keeps it within
                // DisplayWidth, and a negative value is stored as given.
                return _displayXOffset;
            }
            internal set
            {
                _displayXOffset = value;
            }

        }

        /// <summary>
        /// Offset (in pixels) for characters from above of area SAxS UF consider reserved for the display. Needed because PCM600 HMI uses EPSLCD in comp mode.
        /// </summary>
        public int DisplayYOffset
        {
            get
            {
                // Measured in pixels from the top of the reserved area. No check keeps it within
                // DisplayHeight, and a negative value is stored as given.
                return _displayYOffset;
            }
            internal set
            {
                _displayYOffset = value;
            }

        }

        /// <summary>
        /// The size (height) of font, used by RHMI for rendering main screen measured values
        /// </summary>
        public int MeasCharHeight
        {
            get
            {
                // Kept apart from CharacterHeight because it sizes only the main screen measured
                // values. Changing one never changes the other.
                return _measCharHeight;
            }
            internal set
            {
                _measCharHeight = value;
            }
        }

        /// <summary>
        /// The size (width) of font, used by RHMI to render main screen measured values in area unit, i.e. in characters.
        /// </summary>
        public int MeasCharWidth
        {
            get
            {
                return _measCharWidth;
            }
            internal set
            {
                _measCharWidth = value;
            }
        }

        /// <summary>
        /// Maximum number of shown measured value characters / max chars available in main screen mode 1.
        /// </summary>
        public int MeasMaxChars
        {
            get
            {
                // Stored on its own. Nothing here sums MeasNameMaxChars, MeasUnitMaxChars and
                // MeasValueMaxChars or checks them against this limit.
                return _measMaxChars;
            }
            internal set
            {
                _measMaxChars = value;
            }

        }

        /// <summary>
        /// The number of characters available to display measurement names
        /// </summary>
        public int MeasNameMaxChars
        {
            get
            {
                return _measNameMaxChars;
            }
            internal set
            {
                _measNameMaxChars = value;
            }

        }

        /// <summary>
        /// The number of characters available to display measurement units
        /// </summary>
        public int MeasUnitMaxChars
        {
            get
            {
                return _measUnitMaxChars;
            }
            internal set
            {
                _measUnitMaxChars = value;
            }

        }

        /// <summary>
        /// The number of characters available to display measurement values
        /// </summary>
        public int MeasValueMaxChars
        {
            get
            {
                return _measValueMaxChars;
            }
            internal set
            {
                _measValueMaxChars = value;
            }

        }

        /// <summary>
        /// Symbol available on Display, e.g open, close, 
        /// </summary>
        public int SymbolSize
        {
            get
            {
                // Zero until set internally. Like the other sizes, it has no range limit.
                return _symbolSize;
            }
            internal set
            {
                _symbolSize = value;
            }
        }

        /// <summary>
        /// Max charactor that can be displayed on Display
        /// </summary>
        public int TextMaxChars
        {
            get
            {
                // Zero until set internally. No check ties it to DisplayWidth or CharacterWidth.
                return _textMaxChars;
            }
            internal set
            {
                _textMaxChars = value;
            }
        }

        /// <summary>
        /// Directory under HMIDIR5 of the PCM600 installation containing fonts corresponding the display.
        /// </summary>
        public string LHMIFontsPath
        {
            // Null until set. Nothing here checks that the directory exists or that the fonts'
            // FileName values are found in it.
            get { return _lhmiFontsPath; }
            internal set { _lhmiFontsPath = value; }
        }

        /// <summary>
        /// Array of <see cref="IDisplayFontType"/>
        /// </summary>
        public IDisplayFontType[] DisplayFontTypes
        {
            // Copies the list on each call, keeping the order in which fonts were added. Changing
            // the returned array leaves this display's list untouched, but the font objects in it
            // are shared, so read it once rather than inside a loop.
            get { return _displayFontTypesArray.ToArray(); }
        }

        /// <summary>
        /// Adds IDisplayFontType to list of <see cref="_displayFontTypesArray"/>.
        /// </summary>
        /// <param name="displayFontType">IDisplayFontType</param>
        public void AddDisplayFontType(IDisplayFontType displayFontType)
        {
            // Accepts null and duplicates without any check, and both then show up in
            // DisplayFontTypes. List<T> is not thread-safe, so adds must not overlap with reads
            // from another thread.
            _displayFontTypesArray.Add(displayFontType);
        }
    }

} // Namespace
