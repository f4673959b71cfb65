// Stand-in for the group summaries, scroll bar state and custom drawing of DevExpress.XtraGrid.Views.Grid.GridView
// (DevExpress WinForms is not served): ScrollBarPresence, the column header and footer
// cell custom drawing and custom summary events, and Draw, which a derived view overrides to draw over its rows.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		/// <summary>The summaries group rows show, in the order added.</summary>
		public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

		/// <summary>The sizes of the view's scroll bars.</summary>
		public GridScrollInfo ScrollInfo { get; } = new GridScrollInfo();

		public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;

		public event FooterCellCustomDrawEventHandler CustomDrawFooterCell;

		public event CustomSummaryEventHandler CustomSummaryCalculate;

		/// <summary>Draws the view over the rows the grid control drew.</summary>
		protected virtual void Draw(GraphicsCache e)
		{
		}

		protected void RaiseCustomDrawColumnHeader(ColumnHeaderCustomDrawEventArgs e)
		{
			CustomDrawColumnHeader?.Invoke(this, e);
		}

		protected void RaiseCustomDrawFooterCell(FooterCellCustomDrawEventArgs e)
		{
			CustomDrawFooterCell?.Invoke(this, e);
		}

		protected void RaiseCustomSummaryCalculate(CustomSummaryEventArgs e)
		{
			CustomSummaryCalculate?.Invoke(this, e);
		}
	}

	public class GridScrollInfo
	{
		public int VScrollSize
		{
			get { return System.Windows.Forms.SystemInformation.VerticalScrollBarWidth; }
		}
	}

	public enum ScrollBarPresence
	{
		Unknown,
		Hidden,
		Visible
	}

	public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

	public delegate void FooterCellCustomDrawEventHandler(object sender, FooterCellCustomDrawEventArgs e);

	public class ColumnHeaderCustomDrawEventArgs : CustomDrawEventArgs
	{
		public ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, DevExpress.Utils.AppearanceObjectEx appearance, GridColumn column)
			: base(cache, bounds, appearance)
		{
			Column = column;
			Info = new DevExpress.XtraGrid.Drawing.GridColumnInfoArgs(column) { Bounds = bounds };
		}

		public GridColumn Column { get; }

		/// <summary>The header as laid out, and the painter that draws it as the view would.</summary>
		public DevExpress.XtraGrid.Drawing.GridColumnInfoArgs Info { get; }

		public ObjectPainter Painter { get; } = new ObjectPainter();
	}

	public class FooterCellCustomDrawEventArgs : CustomDrawEventArgs
	{
		public FooterCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, DevExpress.Utils.AppearanceObjectEx appearance, GridColumn column, int rowHandle)
			: base(cache, bounds, appearance)
		{
			Column = column;
			RowHandle = rowHandle;
		}

		public GridColumn Column { get; }

		public int RowHandle { get; }
	}
}

namespace DevExpress.Data
{
	public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

	/// <summary>A custom summary's value, asked for by the view.</summary>
	public class CustomSummaryEventArgs : System.EventArgs
	{
		public object Item { get; set; }

		public object TotalValue { get; set; }

		public bool TotalValueReady { get; set; }

		public CustomSummaryProcess SummaryProcess { get; set; }

		public object FieldValue { get; set; }

		public int RowHandle { get; set; }
	}

	public enum CustomSummaryProcess
	{
		Start,
		Calculate,
		Finalize
	}
}
