// Stand-in for DevExpress.XtraTreeList.Internal.TreeListFilterHelper (DevExpress WinForms is not served): the level a
// node shows at among the visible nodes, its hidden ancestors not counted.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Internal
{
	public static class TreeListFilterHelper
	{
		public static int CalcVisibleNodeLevel(TreeListNode node)
		{
			int level = 0;
			for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
			{
				if (parent.Visible)
					level++;
			}
			return level;
		}
	}
}
