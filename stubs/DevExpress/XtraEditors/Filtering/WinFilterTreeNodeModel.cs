// Stand-in for DevExpress.XtraEditors.Filtering.WinFilterTreeNodeModel (DevExpress WinForms is not served): the model of
// a filter editor's condition tree; it says which kinds of condition a column offers.
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.XtraEditors.Filtering
{
	public class WinFilterTreeNodeModel
	{
		public WinFilterTreeNodeModel(FilterControl filterControl)
		{
			FilterControl = filterControl;
		}

		public FilterControl FilterControl { get; }

		public virtual bool IsValidClause(ClauseType type, FilterColumnClauseClass columnClass)
		{
			return true;
		}
	}
}
