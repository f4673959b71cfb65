using System;
using System.Linq;
using Devart.Windows.Forms.Data;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A filter box's text applied to a grid.
	/// </summary>
	public static class FilterControlUtils
	{
		/// <summary>
		/// Shows only the grid's rows whose find columns (OptionsFind.FindFilterColumns, "*" for all) hold the text, case
		/// ignored (at the start of the value when matchFromStart); tells the filter box the total and shown counts.
		/// </summary>
		public static void ApplyGridFilter(GridView view, ApplyFilterEventArgs e, bool matchFromStart)
		{
			if (view.GridControl == null)
				return;
			string[] columns = (view.OptionsFind.FindFilterColumns ?? "*").Split(';').Select(c => c.Trim()).ToArray();
			string text = e.FilterValue ?? string.Empty;
			int shown = 0;
			view.GridControl.CurrentCell = null;
			foreach (System.Windows.Forms.DataGridViewRow row in view.GridControl.Rows)
			{
				bool match = text.Length == 0 || row.Cells.Cast<System.Windows.Forms.DataGridViewCell>()
					.Where(cell => columns.Contains("*") || columns.Contains(cell.OwningColumn.DataPropertyName, StringComparer.OrdinalIgnoreCase))
					.Any(cell => Matches(Convert.ToString(cell.Value), text, matchFromStart));
				row.Visible = match;
				if (match)
					shown++;
			}
			e.TotalCount = view.GridControl.Rows.Count;
			e.FilteredCount = shown;
		}

		private static bool Matches(string value, string text, bool matchFromStart)
		{
			int index = (value ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase);
			return matchFromStart ? index == 0 : index >= 0;
		}
	}
}
