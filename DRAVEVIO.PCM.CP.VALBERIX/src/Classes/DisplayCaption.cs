using System;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    /// <summary>
    /// Stores the display caption information.
    /// </summary>
    public class DisplayCaption : IDisplayCaption
    {
        /// <summary>
        /// Stores the caption id value.
        /// </summary>
        private Int32 _captionId;

        /// <summary>
        /// Stores the font id value.
        /// </summary>
        private Int32 _fontId;

        /// <summary>
        /// Stores the object id value.
        /// </summary>
        private Guid _objectId;

        /// <summary>
        /// Stores the CDS Object.
        /// </summary>
        private ICDSObject _parent;

        /// <summary>
        /// Stores the text.
        /// </summary>
        private String _text;

        /// <summary>
        /// Stores the XPosition.
        /// </summary>
        private Int32 _xPos;

        /// <summary>
        /// Stores the YPosition.
        /// </summary>
        private Int32 _yPos;

        /// <summary>
        /// Starts Text as an empty string rather than null, so callers can read Text before it is
        /// assigned. ObjectId stays Guid.Empty and the numeric fields stay zero until set.
        /// </summary>
        public DisplayCaption()
        {
            Text = "";
        }

        #region IDisplayCaption Members

        /// <summary>
        /// Gets or sets the caption id.
        /// </summary>
        /// <value>The caption id.</value>
        public Int32 CaptionId
        {
            get
            {
                return _captionId;
            }
            set
            {
                _captionId = value;
            }
        }

        /// <summary>
        /// Gets or sets the font id.
        /// </summary>
        /// <value>The font id.</value>
        public Int32 FontId
        {
            get
            {
                return _fontId;
            }
            // FontId is stored as given; it is not checked against any list of fonts here.
            set
            {
                _fontId = value;
            }
        }

        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        /// <value>The object id.</value>
        public Guid ObjectId
        {
            get
            {
                return _objectId;
            }
            set
            {
                _objectId = value;
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public ICDSObject Parent
        {
            // Parent has no setter and no code here assigns _parent, so it stays null for every
            // DisplayCaption built through this class.
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public String Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Gets or sets the X pos.
        /// </summary>
        /// <value>The X pos.</value>
        public Int32 XPos
        {
            // XPos and YPos accept any Int32, including negative values, with no range check; the
            // caller decides the coordinate space.
            get
            {
                return _xPos;
            }
            set
            {
                _xPos = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y pos.
        /// </summary>
        /// <value>The Y pos.</value>
        public Int32 YPos
        {
            get
            {
                return _yPos;
            }
            set
            {
                _yPos = value;
            }
        }

        #endregion
    }
}
