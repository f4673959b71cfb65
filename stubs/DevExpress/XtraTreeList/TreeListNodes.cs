// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNodes (DevExpress WinForms is not served): the TreeListNodes over a
// Windows Forms TreeNodeCollection.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListNodes : IEnumerable<TreeListNode>
	{
		private readonly TreeNodeCollection nodes;

		internal TreeListNodes(TreeNodeCollection nodes)
		{
			this.nodes = nodes;
		}

		/// <summary>
		/// The nodes, not counting the placeholder of a node whose children are still to come.
		/// </summary>
		public int Count
		{
			get { return nodes.Count == 1 && nodes[0].Tag == null ? 0 : nodes.Count; }
		}

		public TreeListNode this[int index]
		{
			get { return (TreeListNode)nodes[index].Tag; }
		}

		public void Clear()
		{
			nodes.Clear();
		}

		public IEnumerator<TreeListNode> GetEnumerator()
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag is TreeListNode listNode)
					yield return listNode;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
