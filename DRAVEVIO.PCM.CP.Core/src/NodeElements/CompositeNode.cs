/*
 * Tree node that keeps its child nodes in insertion order and supports adding, removing, listing
 * and a recursive debug print of the subtree.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.PCM.CP.Core.Enums;
using System.Diagnostics;


namespace DRAVEVIO.PCM.CP.Core.NodeElements
{
	public class CompositeNode : BaseNode
	{
		private List<BaseNode> _nodeElements;
		public CompositeNode(string Name, string Id, NodeTypeEnum NodeType, string Tag)
			:base(Name, Id, NodeType, Tag)
		{
			this._nodeElements = new System.Collections.Generic.List<BaseNode>();
		}

		public CompositeNode(string Name, string Id, NodeTypeEnum NodeType)
			: base(Name, Id, NodeType)
		{
			this._nodeElements = new System.Collections.Generic.List<BaseNode>();
		}

		public override void Add(BaseNode node)
		{
			this._nodeElements.Add(node);
		}

		public override void Remove(BaseNode node)
		{
			// Removes only the first matching entry; if the node is absent, nothing happens.
			this._nodeElements.Remove(node);
		}
		public override void Display(int NodeIndex)
		{
			// Each level adds 2 to the index: a root printed at 0 prints its children at 2 and its
			// grandchildren at 4.
			Debug.Print("-" + NodeIndex + ":-" + Name);
			foreach (BaseNode node in _nodeElements)
			{
				node.Display(NodeIndex + 2);
			}

		}
		public override BaseNode[] GetChildNodes()
		{
			// Returns a new array, so changing it does not change the children.
			return this._nodeElements.ToArray();
		}
	}
}
