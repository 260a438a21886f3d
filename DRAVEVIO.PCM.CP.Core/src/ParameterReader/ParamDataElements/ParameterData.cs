/*
 * Describes one parameter: its name, attribute name and default value fixed at construction, a
 * settable caption id and values type, and an ordered list of enumeration values filled through
 * AddValueElement.
 */
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.Core.ParameterReader.ParamDataElements
{
    public class ParameterData
    {
        private string _name;
        private string _attribName;
        private string _defValue;
        private string _captionId;
        private List<ValuesEnumElement> _enumValues;
        private string _valuesType;

        public ParameterData(string Name, string AttribName, string DefValue)
        {
            _name = Name;
            _attribName = AttribName;
            _defValue = DefValue;
            // Starting with an empty list lets AddValueElement and Values work before any element
            // is added; Values then returns an empty array.
            _enumValues = new List<ValuesEnumElement>();
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string AttributeName
        {
            get
            {
                return _attribName;
            }
        }

        public string DefaultValue
        {
            get
            {
                return _defValue;
            }
        }

        public string CaptionId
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
        /// Appends in call order and keeps duplicates.
        /// </summary>
        public void AddValueElement(ValuesEnumElement element)
        {
            _enumValues.Add(element);
        }

        /// <summary>
        /// Returns a new array on each read, so replacing entries in it does not alter the stored
        /// list; add elements only through AddValueElement.
        /// </summary>
        public ValuesEnumElement[] Values
        {
            get
            {
                return _enumValues.ToArray();
            }
        }

        public string ValuesType
        {
            get
            {
                return _valuesType;
            }
            set
            {
                _valuesType = value;
            }
        }
    }
}
