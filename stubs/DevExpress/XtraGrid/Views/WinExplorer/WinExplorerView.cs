// Stand-in for DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView (DevExpress WinForms is not served): a view of
// items, each named by the value of its text column; shown as rows of the GridControl. Its rows are also its
// accessible rows (IAccessibleGrid).
using DevExpress.XtraGrid.Accessibility;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.WinExplorer.ViewInfo;

namespace DevExpress.XtraGrid.Views.WinExplorer
{
	public class WinExplorerViewColumns
	{
		public GridColumn TextColumn { get; set; }
		public GridColumn DescriptionColumn { get; set; }
		public GridColumn GroupColumn { get; set; }
	}

	public class WinExplorerView : ColumnView, IAccessibleGrid
	{
		public WinExplorerViewColumns ColumnSet { get; } = new WinExplorerViewColumns();

		protected internal override string ViewName => "WinExplorerView";

		public new WinExplorerViewInfo ViewInfo => (WinExplorerViewInfo)base.ViewInfo;

		protected override BaseViewInfo CreateDefaultViewInfo() => new WinExplorerViewInfo(this);

		int IAccessibleGrid.RowCount => RowCount;

		IAccessibleGridRow IAccessibleGrid.GetRow(int index) => GetAccessibleRow(index);

		protected virtual IAccessibleGridRow GetAccessibleRow(int index) => new ColumnAccessibleRow(this, index);
	}
}
