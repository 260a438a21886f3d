/*
 * Read-only pair of a text identifier and an enumeration value, both set once by the constructor.
 */
namespace DRAVEVIO.PCM.CP.Core.ParameterReader.ParamDataElements
{
    public class ValuesEnumElement
    {
       private string _textId;
       private string _enumValue;
       public ValuesEnumElement(string textId, string enumValue)
       {
           _textId = textId;
           _enumValue = enumValue;
       }
       public string TextID
       {
           get { return _textId; }

       }
       public string EnumValue
       {
           get { return _enumValue; }

       }

    }
    
}
