using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// Text search over the visible cells of the grid's view, row by row from the cell after the focused one: Find
	/// focuses the next cell whose text holds the pattern (and selects its row), or tells that there is none up to the
	/// last cell, so that a search over several grids goes on in the next one; the next Find of that pattern starts again
	/// from the first cell. FindAll collects every such cell.
	/// </summary>
	public partial class CustomGridControl : ISearchable, ITargetSelection
	{
		private IFindReplaceParameters lastParameters;
		private string moniker;
		private string passedEndOf;

		public FindReplaceOperations SupportedOperations
		{
			get { return FindReplaceOperations.Find | FindReplaceOperations.FindAll; }
		}

		/// <summary>
		/// The document the grid shows: the one set, else the document of the window it is in, else its name.
		/// </summary>
		public string Moniker
		{
			get { return moniker ?? (FindForm() as IDocumentWindow)?.Document?.Moniker ?? Name; }
			set { moniker = value; }
		}

		public string DocumentView
		{
			get { return Name; }
		}

		public Guid EditorFactoryId { get; set; }

		/// <summary>
		/// The focused cell's text.
		/// </summary>
		public string CurrentText
		{
			get
			{
				ColumnView view = MainView as ColumnView;
				return view == null || view.FocusedColumn == null || !view.IsDataRow(view.FocusedRowHandle) ? string.Empty : view.GetRowCellDisplayText(view.FocusedRowHandle, view.FocusedColumn);
			}
		}

		public ITargetSelection TargetSelection
		{
			get { return this; }
		}

		public bool IsEmpty
		{
			get { return (MainView as ColumnView)?.RowCount == 0; }
		}

		public Rectangle ContentRect
		{
			get { return ClientRectangle; }
		}

		public Rectangle ScreenRect
		{
			get { return RectangleToScreen(ClientRectangle); }
		}

		public bool Find(IFindReplaceParameters parameters)
		{
			lastParameters = parameters;
			ColumnView view = MainView as ColumnView;
			if (view == null || parameters == null || string.IsNullOrEmpty(parameters.Pattern))
				return false;
			IList<GridColumn> columns = view.VisibleColumns;
			int start = parameters.Pattern == passedEndOf ? 0 : Math.Max(view.FocusedRowHandle, 0) * columns.Count + Math.Max(columns.IndexOf(view.FocusedColumn), -1) + 1;
			for (int cell = start; cell < view.RowCount * columns.Count; cell++)
			{
				int rowHandle = cell / columns.Count;
				GridColumn column = columns[cell % columns.Count];
				if (Matches(view, rowHandle, column, parameters))
				{
					passedEndOf = null;
					Select(view, rowHandle, column);
					return true;
				}
			}
			passedEndOf = parameters.Pattern;
			return false;
		}

		public bool FindNext()
		{
			return Find(lastParameters);
		}

		public bool FindAll(IFindReplaceParameters parameters, ISearchResultSet results)
		{
			ColumnView view = MainView as ColumnView;
			if (view == null || parameters == null || string.IsNullOrEmpty(parameters.Pattern))
				return false;
			bool found = false;
			for (int rowHandle = 0; rowHandle < view.RowCount; rowHandle++)
			{
				foreach (GridColumn column in view.VisibleColumns)
				{
					if (!Matches(view, rowHandle, column, parameters))
						continue;
					results.Add(new GridSearchResult(this, rowHandle, column, view.GetRowCellDisplayText(rowHandle, column)));
					found = true;
				}
			}
			return found;
		}

		public void HighlightMatch(TextSpan span)
		{
		}

		public int MarkAll(IFindReplaceParameters parameters, bool bookmarkLine)
		{
			return 0;
		}

		public bool ReplaceCurrent(IFindReplaceParameters parameters)
		{
			return false;
		}

		public int ReplaceAll(IFindReplaceParameters parameters, ISearchResultSet results)
		{
			return 0;
		}

		/// <summary>
		/// Focuses the cell a FindAll match of this grid is in (its column by its field, the columns may have been made
		/// anew since).
		/// </summary>
		public void GoToResult(ISearchResult result)
		{
			GridSearchResult match = result as GridSearchResult;
			ColumnView view = MainView as ColumnView;
			if (match == null || view == null || match.Target != this)
				return;
			Select(view, match.RowHandle, view.Columns[match.Column.FieldName] ?? match.Column);
		}

		public void TrackResults(IList<ISearchResult> results)
		{
		}

		/// <summary>
		/// Focuses the cell; a view of several selected rows selects its row alone, so that it shows as the found one.
		/// </summary>
		private static void Select(ColumnView view, int rowHandle, GridColumn column)
		{
			view.FocusedRowHandle = rowHandle;
			view.FocusedColumn = column;
			if (!view.IsMultiSelect)
				return;
			view.ClearSelection();
			view.SelectRow(rowHandle);
		}

		private static bool Matches(ColumnView view, int rowHandle, GridColumn column, IFindReplaceParameters parameters)
		{
			string text = view.GetRowCellDisplayText(rowHandle, column);
			StringComparison comparison = (parameters.Options & FindReplaceOptions.CaseSensitive) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			return text != null && text.IndexOf(parameters.Pattern, comparison) >= 0;
		}

		/// <summary>
		/// A cell whose text holds the pattern.
		/// </summary>
		private class GridSearchResult : ISearchResult
		{
			public GridSearchResult(CustomGridControl grid, int rowHandle, GridColumn column, string text)
			{
				Target = grid;
				RowHandle = rowHandle;
				Column = column;
				MatchTextLine = text;
				Moniker = grid.Moniker;
				DocumentView = grid.DocumentView;
				EditorFactoryId = grid.EditorFactoryId;
				// The caption's first line: a compare grid's caption adds the column's type in markup below its name.
				LocationInfo = string.Format(CultureInfo.CurrentCulture, "({0}, {1})", rowHandle + 1, column.GetCaption()?.Split('\r', '\n')[0]);
				Description = text;
			}

			public int RowHandle { get; }

			public GridColumn Column { get; }

			public string Moniker { get; }

			public string Description { get; set; }

			public string LocationInfo { get; set; }

			public string MatchTextLine { get; set; }

			public string DocumentView { get; }

			public Guid EditorFactoryId { get; }

			public SearchResultState State { get; set; }

			public ISearchable Target { get; }

			public string TempFileName { get; set; }
		}
	}
}
