/*
 * Provides an abstract tree node with a fixed name, id and node type plus a replaceable tag;
 * subclasses define how children are added, removed, listed and displayed.
 */
namespace DRAVEVIO.PCM.CP.Core.NodeElements {
    public abstract class BaseNode {
        private string _name;
        private string _id;
        private Enums.NodeTypeEnum _nodeType;
        private object _tag;

        public BaseNode(string Name, string Id, Enums.NodeTypeEnum NodeType, string Tag) {
            _name = Name;
            _id = Id;
            _nodeType = NodeType;
            _tag = Tag;
        }

        /// <summary>
        /// Without a tag argument, the tag starts as an empty string rather than null.
        /// </summary>
        public BaseNode(string Name, string Id, Enums.NodeTypeEnum NodeType) {
            _name = Name;
            _id = Id;
            _nodeType = NodeType;
            _tag = string.Empty;
        }

        /// <summary>
        /// Typed as object so callers can attach any value later, although the constructors store
        /// only strings.
        /// </summary>
        public object Tag {
            get {
                return _tag;
            }
            set {
                _tag = value;
            }
        }

        public string Name {
            get {
                return _name;
            }
        }

        public string Id {
            get {
                return _id;
            }
        }

        public Enums.NodeTypeEnum NodeType {
            get {
                return _nodeType;
            }
        }

        /// <summary>
        /// Each concrete node decides how these four members manage and expose its children.
        /// </summary>
        public abstract void Add(BaseNode node);

        public abstract void Remove(BaseNode node);

        public abstract void Display(int NodeIndex);

        public abstract BaseNode[] GetChildNodes();
    }
}
