/*
 * Holds a menu entry's name, id and optional link, all read-only after construction.
 */
namespace DRAVEVIO.PCM.CP.Core.ParameterReader.ParamDataElements
{
    public class MenuData
    {
        private string _name;
        private string _id;
        private string _link;

        /// <summary>
        /// This overload leaves the link unset, so Link returns null.
        /// </summary>
        public MenuData(string Name, string Id)
        {
            _name = Name;
            _id = Id;
        }

        /// <summary>
        /// Sets all three values; the link cannot change afterward because Link has no setter.
        /// </summary>
        public MenuData(string Name, string Id, string Link)
        {
            _name = Name;
            _id = Id;
            _link = Link;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public string Link
        {
            get
            {
                return _link;
            }
        }
    }
}
