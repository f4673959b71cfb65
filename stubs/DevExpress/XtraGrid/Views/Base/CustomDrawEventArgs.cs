// Stand-ins for the DevExpress.XtraGrid.Views.Base event arguments of custom drawing, row filtering and display text
// (DevExpress WinForms is not served). The grid stand-in's DataGridView draws the cells; handlers get these arguments
// to draw over a cell or a group row (Handled: the handler drew it).
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
	public class CustomDrawEventArgs : EventArgs
	{
		public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObjectEx appearance)
		{
			Cache = cache;
			Bounds = bounds;
			Appearance = appearance;
		}

		public GraphicsCache Cache { get; }

		public Graphics Graphics
		{
			get { return Cache.Graphics; }
		}

		public Rectangle Bounds { get; }

		public AppearanceObjectEx Appearance { get; }

		public bool Handled { get; set; }
	}

	public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
	{
		public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObjectEx appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
			: base(cache, bounds, appearance)
		{
			RowHandle = rowHandle;
			Column = column;
			CellValue = cellValue;
			DisplayText = displayText;
		}

		public int RowHandle { get; }

		public GridColumn Column { get; }

		public object CellValue { get; }

		public string DisplayText { get; set; }

		/// <summary>The cell's layout (a GridCellInfo) where the view gives one.</summary>
		public object Cell { get; set; }
	}

	public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

	public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
	{
		public RowObjectCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObjectEx appearance, object painter, object info)
			: base(cache, bounds, appearance)
		{
			Painter = painter;
			Info = info;
		}

		public object Painter { get; }

		public object Info { get; }
	}

	public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

	public class RowFilterEventArgs : EventArgs
	{
		public RowFilterEventArgs(int listSourceRow)
		{
			ListSourceRow = listSourceRow;
		}

		public int ListSourceRow { get; }

		public bool Visible { get; set; }

		public bool Handled { get; set; }
	}

	public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

	public class CustomColumnDisplayTextEventArgs : EventArgs
	{
		public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText)
		{
			Column = column;
			ListSourceRowIndex = listSourceRowIndex;
			Value = value;
			DisplayText = displayText;
		}

		public GridColumn Column { get; }

		public int ListSourceRowIndex { get; }

		public object Value { get; }

		public string DisplayText { get; set; }

		/// <summary>The text is a group row's caption (the stand-in does not group, so never).</summary>
		public bool IsForGroupRow => GroupRowHandle != GridControl.InvalidRowHandle;

		public int GroupRowHandle { get; set; } = GridControl.InvalidRowHandle;
	}

	public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
}
