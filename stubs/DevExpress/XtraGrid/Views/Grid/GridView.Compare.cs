// Stand-in for the focus, cell selection, header invalidation, editor and empty-view drawing members of
// DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms is not served), as the comparison result grids use them.
using System;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
	public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);

	public partial class GridView
	{
		/// <summary>The height of the column header row; -1: as the font needs.</summary>
		public int ColumnPanelRowHeight { get; set; } = -1;

		/// <summary>The view's grid control got the focus.</summary>
		public event EventHandler GotFocus;

		internal void RaiseGotFocus()
		{
			GotFocus?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The column chooser is about to open.</summary>
		public event EventHandler ShowCustomizationForm;

		/// <summary>Raised to draw over a view that has no rows.</summary>
		public event CustomDrawEventHandler CustomDrawEmptyForeground;

		/// <summary>Focuses the view's grid control (which tells of it; a grid that can't take the focus, or has it, tells here).</summary>
		public void Focus()
		{
			if (GridControl == null || GridControl.Focused || !GridControl.Focus())
				RaiseGotFocus();
		}

		/// <summary>Selects the rows from the first cell's row to the last one's (the stand-in selects whole rows).</summary>
		public void SelectCells(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn)
		{
			BeginSelection();
			try
			{
				for (int rowHandle = Math.Min(startRowHandle, endRowHandle); rowHandle <= Math.Max(startRowHandle, endRowHandle); rowHandle++)
					SelectRow(rowHandle);
			}
			finally
			{
				EndSelection();
			}
		}

		/// <summary>Has the column's header drawn again.</summary>
		public void InvalidateColumnHeader(GridColumn column)
		{
			GridControl?.Invalidate();
		}

		/// <summary>Opens the focused cell's editor unless a ShowingEditor handler cancels; the stand-in edits in place.</summary>
		public void ShowEditor()
		{
			RaiseShowingEditor();
		}

		/// <summary>Asks the ShowingEditor handlers; false when one cancels.</summary>
		protected internal bool RaiseShowingEditor()
		{
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
			ShowingEditor?.Invoke(this, args);
			return !args.Cancel;
		}

		/// <summary>Ends the focused row's edit; the stand-in writes values at once, so there is nothing pending.</summary>
		public bool UpdateCurrentRow()
		{
			return true;
		}

		protected void RaiseCustomDrawEmptyForeground(CustomDrawEventArgs e)
		{
			CustomDrawEmptyForeground?.Invoke(this, e);
		}
	}
}
