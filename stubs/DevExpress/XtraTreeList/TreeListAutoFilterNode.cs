// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListAutoFilterNode (DevExpress WinForms is not served): the node of the
// auto filter row, which the stand-in never shows.
namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListAutoFilterNode : TreeListNode
	{
	}
}
