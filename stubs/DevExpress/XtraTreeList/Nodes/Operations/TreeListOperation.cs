// Stand-in for DevExpress.XtraTreeList.Nodes.Operations.TreeListOperation (DevExpress WinForms is not served): work
// done on each node a TreeListNodesIterator visits.
namespace DevExpress.XtraTreeList.Nodes.Operations
{
	public abstract class TreeListOperation
	{
		public abstract void Execute(TreeListNode node);

		/// <summary>False ends the walk before the node.</summary>
		public virtual bool CanContinueIteration(TreeListNode node)
		{
			return true;
		}
	}
}
