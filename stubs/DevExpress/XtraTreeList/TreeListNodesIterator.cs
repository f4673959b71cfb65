// Stand-in for DevExpress.XtraTreeList.Nodes.Operations.TreeListNodesIterator (DevExpress WinForms is not served):
// runs an operation on every node of a tree, parents before children.
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public class TreeListNodesIterator
	{
		private readonly TreeList tree;

		internal TreeListNodesIterator(TreeList tree)
		{
			this.tree = tree;
		}

		public void DoOperation(TreeListOperation operation)
		{
			foreach (TreeListNode node in tree.GetAllNodes())
			{
				if (!operation.CanContinueIteration(node))
					break;
				operation.Execute(node);
			}
		}
	}
}
