// Stand-in for DevExpress.XtraGrid.GridGroupSummaryItem and GridGroupSummaryItemCollection (DevExpress WinForms is not
// served): the summaries group rows show (kept; the stand-in's grid shows no group rows).
using System.Collections.ObjectModel;
using DevExpress.Data;

namespace DevExpress.XtraGrid
{
	public class GridGroupSummaryItem
	{
		public string FieldName { get; set; }

		public SummaryItemType SummaryType { get; set; }

		/// <summary>The text shown, {0} standing for the value.</summary>
		public string DisplayFormat { get; set; }
	}

	public class GridGroupSummaryItemCollection : Collection<GridGroupSummaryItem>
	{
		public GridGroupSummaryItem Add(SummaryItemType summaryType, string fieldName)
		{
			GridGroupSummaryItem item = new GridGroupSummaryItem { SummaryType = summaryType, FieldName = fieldName };
			Add(item);
			return item;
		}
	}
}
