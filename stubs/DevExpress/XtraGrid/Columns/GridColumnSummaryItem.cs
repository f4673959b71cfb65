// Stand-in for DevExpress.XtraGrid.GridColumnSummaryItem and GridColumnSummaryItemCollection (DevExpress WinForms is not
// served): the summaries a column's footer shows (kept; a custom summary's text is drawn by the view's
// CustomDrawFooterCell handlers).
using System.Collections.ObjectModel;
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns
{
	public class GridColumnSummaryItem
	{
		public string FieldName { get; set; }

		public SummaryItemType SummaryType { get; set; }

		/// <summary>What the view's handlers keep with the summary.</summary>
		public object Tag { get; set; }
	}

	public class GridColumnSummaryItemCollection : Collection<GridColumnSummaryItem>
	{
		private int updateLock;

		public bool IsUpdating
		{
			get { return updateLock > 0; }
		}

		public void BeginUpdate()
		{
			updateLock++;
		}

		public void EndUpdate()
		{
			if (updateLock > 0)
				updateLock--;
		}

		public void CancelUpdate()
		{
			EndUpdate();
		}
	}
}
