/*
 * Holds four strings, an enum id, enum name id, name and value, that the constructor sets once and
 * read-only properties expose.
 */
namespace DRAVEVIO.PCM.CP.TypeData.EnumStructure
{
    public struct FBEnumStruct
    {
        string _value;
        string _name;
        string _enumId;
        string _enumNameId;

        /// <summary>
        /// Arguments come as id, name id, name, value; a default instance leaves all four null.
        /// </summary>
        public FBEnumStruct(string enumId, string enumNameId, string name, string value)
        {
            _enumId = enumId;
            _enumNameId = enumNameId;
            _name = name;
            _value = value;
        }

        public string EnumId => _enumId;
        public string Value => _value;
        public string EnumNameId => _enumNameId;
        public string Name => _name;
    }
}
