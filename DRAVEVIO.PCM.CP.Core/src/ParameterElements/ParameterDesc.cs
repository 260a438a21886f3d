namespace DRAVEVIO.PCM.CP.Core.ParameterElements {
    /// <summary>
    /// Class describes two properties ID and Value.
    /// This class can be used to store attributes
    /// of a parameter like ID and Value.
    /// </summary>
    public class ParameterDesc {
        //Variable to store the attribute of the Parameter like ID.
        private string _id;
        //Variable to store the attribute of the Parameter like 
        //Value.
        private string _value;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Id">Unique Id.</param>
        /// <param name="Value">Value</param>
        public ParameterDesc(string Id, string Value) {
            _id = Id;
            _value = Value;
        }

        /// <summary>
        /// To retreive the ID.
        /// </summary>
        public string ID {
            // ID cannot change after construction, so code holding this object always sees the
            // same ID.
            get {
                return _id;
            }
        }

        /// <summary>
        /// To set or retreive the value.
        /// </summary>
        public string Value {
            get {
                return _value;
            }
            // Only Value is settable. Null or empty values are stored as given, with no
            // validation.
            set {
                _value = value;
            }
        }

    }
}
