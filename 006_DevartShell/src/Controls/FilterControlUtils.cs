using System;
using System.Text;
using System.Linq;
using Devart.Windows.Forms.Data;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing;
using System.Text.RegularExpressions;
using DevExpress.XtraGrid.Views.Base;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A filter box's text applied to a grid, and a cell's text drawn with the parts that match a filter highlighted.
	/// </summary>
	public static class FilterControlUtils
	{
		/// <summary>
		/// Shows only the grid's rows whose find columns (OptionsFind.FindFilterColumns, "*" for all) hold the text, case
		/// ignored (at the start of the value when matchFromStart), from the first of them; tells the filter box the total and
		/// shown counts. The view keeps the text as its find filter: the rows bound again (a list reloaded) are filtered by it.
		/// </summary>
		public static void ApplyGridFilter(GridView view, ApplyFilterEventArgs e, bool matchFromStart)
		{
			if (view.GridControl == null)
				return;
			string[] columns = (view.OptionsFind.FindFilterColumns ?? "*").Split(';').Select(c => c.Trim()).ToArray();
			string text = e.FilterValue ?? string.Empty;
			System.Windows.Forms.DataGridView grid = view.GridControl;
			if (view.FindFilterText == null)
				grid.DataBindingComplete += (sender, args) => ApplyGridFilter(view, new ApplyFilterEventArgs(view.FindFilterText), matchFromStart);
			view.FindFilterText = text;
			bool[] matches = grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(row => text.Length == 0 || row.Cells.Cast<System.Windows.Forms.DataGridViewCell>()
				.Where(cell => columns.Contains("*") || columns.Contains(cell.OwningColumn.DataPropertyName, StringComparer.OrdinalIgnoreCase))
				.Any(cell => Matches(Convert.ToString(cell.Value), text, matchFromStart))).ToArray();
			int shown = matches.Count(match => match);
			// A bound grid can't hide the row at its list's position: the position goes to the first row shown, and a grid
			// that shows no row is hidden itself.
			System.Windows.Forms.CurrencyManager manager = grid.DataSource == null ? null : grid.BindingContext?[grid.DataSource, grid.DataMember] as System.Windows.Forms.CurrencyManager;
			grid.CurrentCell = null;
			if (manager != null && shown > 0)
				manager.Position = Array.IndexOf(matches, true);
			foreach (System.Windows.Forms.DataGridViewRow row in grid.Rows)
				if (matches[row.Index] || manager == null || manager.Position != row.Index)
					row.Visible = matches[row.Index];
			view.TopRowIndex = 0;
			grid.Visible = shown > 0 || grid.Rows.Count == 0;
			e.TotalCount = view.DataController.ListSourceRowCount;
			e.FilteredCount = shown;
		}

		/// <summary>
		/// Focuses the view's first data row (the first row the find filter left).
		/// </summary>
		public static void NavigateToFirstRow(GridView view)
		{
			for (int visibleIndex = 0; visibleIndex < view.RowCount; visibleIndex++)
			{
				int rowHandle = view.GetVisibleRowHandle(visibleIndex);
				if (view.IsDataRow(rowHandle))
				{
					view.FocusedRowHandle = rowHandle;
					return;
				}
			}
		}

		private static bool Matches(string value, string text, bool matchFromStart)
		{
			int index = (value ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase);
			return matchFromStart ? index == 0 : index >= 0;
		}

		/// <summary>
		/// Draws the text in the bounds, each match of the filter (a regular expression when regexpr, else plain text)
		/// on a highlight (the text plain where the filter finds no match); isColumnName matches only whole text. False,
		/// drawing nothing, without a text or a filter.
		/// </summary>
		public static bool DrawColorEntrances(string text, string filter, CustomDrawEventArgs e, Rectangle bounds, StringFormat format, bool ignoreCase, bool isColumnName, bool regexpr)
		{
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(filter))
				return false;
			string pattern = regexpr ? filter : Regex.Escape(filter);
			if (isColumnName)
				pattern = "^(?:" + pattern + ")$";
			MatchCollection matches = null;
			try
			{
				matches = Regex.Matches(text, pattern, ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
			}
			catch (ArgumentException)
			{
				// An invalid expression matches nothing.
			}
			if (matches == null || matches.Count == 0)
			{
				e.Appearance.DrawString(e.Cache, text, bounds, format);
				return true;
			}
			Font font = e.Appearance.Font ?? SystemFonts.DefaultFont;
			Color foreColor = e.Appearance.ForeColor.IsEmpty ? SystemColors.ControlText : e.Appearance.ForeColor;
			float x = bounds.Left;
			int position = 0;
			using (Brush textBrush = new SolidBrush(foreColor))
			{
				foreach (Match match in matches)
				{
					if (match.Length == 0)
						continue;
					x = DrawPart(e.Graphics, text.Substring(position, match.Index - position), font, textBrush, null, x, bounds, format);
					x = DrawPart(e.Graphics, match.Value, font, Brushes.Black, Brushes.Yellow, x, bounds, format);
					position = match.Index + match.Length;
				}
				DrawPart(e.Graphics, text.Substring(position), font, textBrush, null, x, bounds, format);
			}
			return true;
		}

		private static float DrawPart(Graphics graphics, string part, Font font, Brush textBrush, Brush highlight, float x, Rectangle bounds, StringFormat format)
		{
			if (part.Length == 0 || x >= bounds.Right)
				return x;
			float width = graphics.MeasureString(part, font, PointF.Empty, StringFormat.GenericTypographic).Width;
			RectangleF area = new RectangleF(x, bounds.Top, Math.Min(width, bounds.Right - x), bounds.Height);
			if (highlight != null)
				graphics.FillRectangle(highlight, area);
			// The part stands on the line where the format places the text (the cell's middle).
			using (StringFormat typographic = (StringFormat)StringFormat.GenericTypographic.Clone())
			{
				typographic.LineAlignment = format?.LineAlignment ?? StringAlignment.Near;
				graphics.DrawString(part, font, textBrush, area, typographic);
			}
			return x + width;
		}

		/// <summary>
		/// Draws the text with each plain-text match of the filter highlighted (case ignored when ignoreCase).
		/// </summary>
		public static bool DrawColorEntrances(string text, string filter, CustomDrawEventArgs e, Rectangle bounds, StringFormat format, bool ignoreCase)
		{
			return DrawColorEntrances(text, filter, e, bounds, format, ignoreCase, false, false);
		}

		/// <summary>
		/// The view's filter condition for a filter box's text: the rows whose text in a visible text column contains it
		/// ("_" stands for any character); empty for no text.
		/// </summary>
		public static string CreateFilterString(string text, GridView view)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			string pattern = "'%" + EscapeSearchFilter(text) + "%'";
			System.Collections.Generic.List<string> conditions = new System.Collections.Generic.List<string>();
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in view.Columns)
			{
				if (column.Visible && column.ColumnType == typeof(string))
					conditions.Add("[" + column.FieldName + "] LIKE " + pattern);
			}
			return string.Join(" OR ", conditions);
		}

		/// <summary>
		/// The text as a literal inside a filter string's LIKE pattern: quotes doubled, the wildcards and brackets
		/// bracketed.
		/// </summary>
		public static string EscapeSearchFilter(string text)
		{
			StringBuilder escaped = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c == '\'')
					escaped.Append("''");
				else if (c == '*' || c == '%' || c == '[' || c == ']')
					escaped.Append('[').Append(c).Append(']');
				else
					escaped.Append(c);
			}
			return escaped.ToString();
		}
	}
}
