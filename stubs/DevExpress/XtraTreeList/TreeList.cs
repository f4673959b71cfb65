// Stand-in for DevExpress.XtraTreeList.TreeList (DevExpress WinForms is not served): a Windows Forms TreeView whose
// nodes are TreeListNodes.
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public class TreeList : TreeView
	{
		/// <summary>
		/// Shows the node's first value as its text again.
		/// </summary>
		public void RefreshNode (TreeListNode node)
		{
			if (node != null && node.NativeNode != null)
				node.NativeNode.Text = node.GetValue(0) as string;
		}
	}
}
