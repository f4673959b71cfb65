/*
 * Tree list operation that expands each node it is run on.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace SqlSearchControls
{
	internal class ExpandNodeOperation : TreeListOperation
	{
		public override void Execute(TreeListNode node)
		{
			node.Expanded = true;
		}
	}
}
