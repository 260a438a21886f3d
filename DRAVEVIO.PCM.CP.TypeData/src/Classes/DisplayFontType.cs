using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    /// <summary>
    /// Display Font TypeDescriptor
    /// </summary>
    public class DisplayFontType : CDSTypeDescriptor, IDisplayFontType
    {
        /// <summary>
        /// ID of font
        /// </summary>
        private int _fontID;

        /// <summary>
        /// Filename of font containing in LHMI Fonts directory of Display Type
        /// </summary>
        private string _fileName;

        /// <summary>
        /// Type of font
        /// </summary>
        private LHMIFontType _fontType;

        /// <summary>
        /// constructor for display font type
        /// </summary>
        /// <param name="cdsTypeData"></param>
        /// <param name="typeId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="internalTypeName"></param>
        /// <param name="isNameEditable"></param>
        public DisplayFontType(IPCMCDSTypeData cdsTypeData, System.Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
          : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
        }

        /// <summary>
        /// Type of LHMI Font
        /// </summary>
        public LHMIFontType Type
        {
            get
            {
                // Holds the enum's zero value until set internally. Nothing here reads the font
                // file to confirm the kind.
                return _fontType;
            }
            internal set
            {
                _fontType = value;
            }
        }

        /// <summary>
        /// ID of font
        /// </summary>
        public int FontID
        {
            get { return _fontID; }
            // No uniqueness check, so two fonts of one display can share an ID. The value stays
            // zero until set.
            internal set { _fontID = value; }
        }

        /// <summary>
        /// Filename of font containing in LHMI Fonts directory of corresponding display type
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            // Stored exactly as given. No path is joined, trimmed or checked here, so null or an
            // empty string reaches readers unchanged.
            internal set { _fileName = value; }
        }
    }
}
