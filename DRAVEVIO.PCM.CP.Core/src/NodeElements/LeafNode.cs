/*
 * Tree node that cannot have children. Add and Remove only print a debug message, and
 * GetChildNodes returns null rather than an empty array, so code that walks the tree must check
 * for null.
 */
using System.Linq;
using System.Diagnostics;
using DRAVEVIO.PCM.CP.Core.Enums;

namespace DRAVEVIO.PCM.CP.Core.NodeElements
{
    public class LeafNode : BaseNode
    {
		public LeafNode(string Name, string Id, NodeTypeEnum NodeType, string Tag)
			: base(Name, Id, NodeType, Tag)
		{
		}

		public LeafNode(string Name, string Id, NodeTypeEnum NodeType)
			: base(Name, Id, NodeType)
		{
		}
		public override void Add(BaseNode node)
		{
			Debug.Print("Cannot add to Leaf");
		}

		public override void Remove(BaseNode node)
		{
			Debug.Print("Cannot remove from Leaf");
		}
		public override void Display(int NodeIndex)
		{
			Debug.Print("-" + NodeIndex + ":-" + Name);
		}
		public override BaseNode[] GetChildNodes()
		{
			Debug.Print("No child nodes possible for leaf");
			return null;
		}
    }
}
