// Stand-in for the DevExpress.XtraGrid view infos (DevExpress WinForms is not served): BaseViewInfo, GridViewInfo,
// GridRowInfo, BandedGridViewInfo, AdvBandedGridViewInfo, WinExplorerViewInfo. They read the bounds of the view's
// parts from the GridControl's DataGridView.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
	public class ViewAppearances
	{
		public AppearanceObject Row { get; } = new AppearanceObject();

		public AppearanceObject GroupRow { get; } = new AppearanceObject();
	}

	public class BaseViewInfo
	{
		public BaseViewInfo(BaseView view)
		{
			View = view;
		}

		public BaseView View { get; }

		/// <summary>True while the view has no grid control to show on.</summary>
		public bool IsNull => View?.GridControl == null;

		public Rectangle Bounds => View?.GridControl?.ClientRectangle ?? Rectangle.Empty;

		public Rectangle ClientBounds => Bounds;

		public ViewAppearances PaintAppearance
		{
			get
			{
				var appearances = new ViewAppearances();
				DataGridView grid = View?.GridControl;
				if (grid != null)
				{
					appearances.Row.Font = grid.DefaultCellStyle.Font ?? grid.Font;
					appearances.Row.ForeColor = grid.DefaultCellStyle.ForeColor.IsEmpty ? grid.ForeColor : grid.DefaultCellStyle.ForeColor;
					appearances.GroupRow.Font = appearances.Row.Font;
					appearances.GroupRow.ForeColor = appearances.Row.ForeColor;
				}
				return appearances;
			}
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	using DevExpress.XtraGrid.Views.Base.ViewInfo;

	public class GridRowInfo
	{
		public GridRowInfo(int rowHandle, Rectangle bounds)
		{
			RowHandle = rowHandle;
			Bounds = bounds;
		}

		public int RowHandle { get; }

		public Rectangle Bounds { get; }
	}

	public class GridRowInfoCollection
	{
		private readonly GridViewInfo viewInfo;

		public GridRowInfoCollection(GridViewInfo viewInfo)
		{
			this.viewInfo = viewInfo;
		}

		/// <summary>The shown row of the handle; null when it is not shown (this stand-in has no filter row).</summary>
		public GridRowInfo GetInfoByHandle(int rowHandle)
		{
			DataGridView grid = viewInfo.View.GridControl;
			if (grid == null || rowHandle < 0 || rowHandle >= grid.Rows.Count || !grid.Rows[rowHandle].Displayed)
				return null;
			return new GridRowInfo(rowHandle, grid.GetRowDisplayRectangle(rowHandle, false));
		}
	}

	public class GridViewRects
	{
		public Rectangle GroupPanel { get; set; }

		/// <summary>The view's whole area.</summary>
		public Rectangle Bounds { get; set; }

		/// <summary>Where the column headers start, right of the row indicator.</summary>
		public int ColumnPanelLeft { get; set; }

		/// <summary>The area of the data rows.</summary>
		public Rectangle Rows { get; set; }

		/// <summary>The width of the column headers' area.</summary>
		public int ColumnPanelWidth
		{
			get { return System.Math.Max(0, Bounds.Width - ColumnPanelLeft); }
		}
	}

	public class GridViewInfo : BaseViewInfo
	{
		public GridViewInfo(GridView view) : base(view)
		{
			RowsInfo = new GridRowInfoCollection(this);
		}

		public new GridView View => (GridView)base.View;

		public int ColumnRowHeight => View.GridControl?.ColumnHeadersHeight ?? 0;

		public GridRowInfoCollection RowsInfo { get; }

		/// <summary>The shown row of the handle; null when it is not shown.</summary>
		public GridRowInfo GetGridRowInfo(int rowHandle) => RowsInfo.GetInfoByHandle(rowHandle);

		/// <summary>The height the view needs for its headers and all its rows, at most the bounds' height. The rows are those of
		/// the list now: a bound list that raised one change for several (its updates suspended) is bound again before it is measured.</summary>
		public int CalcRealViewHeight(Rectangle bounds, bool ignoreHorizontalScrollBar)
		{
			System.Windows.Forms.DataGridView grid = View.GridControl;
			if (grid == null)
				return 0;
			if (grid.DataSource != null && grid.Rows.Count != View.GridControl.ListSource.Count)
				View.GridControl.BindRows();
			int height = (grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0) + grid.Rows.GetRowsHeight(System.Windows.Forms.DataGridViewElementStates.Visible) + 2;
			return System.Math.Min(bounds.Height, height);
		}

		private readonly GridViewRects viewRects = new GridViewRects();

		/// <summary>The areas as the grid control lays them out now.</summary>
		public GridViewRects ViewRects
		{
			get
			{
				System.Windows.Forms.DataGridView grid = View.GridControl;
				if (grid != null)
				{
					viewRects.Bounds = grid.ClientRectangle;
					viewRects.ColumnPanelLeft = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
					int top = grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0;
					viewRects.Rows = new Rectangle(viewRects.ColumnPanelLeft, top, System.Math.Max(0, grid.ClientSize.Width - viewRects.ColumnPanelLeft), System.Math.Max(0, grid.ClientSize.Height - top));
				}
				return viewRects;
			}
		}

		protected Rectangle FindPanelBounds => Rectangle.Empty;

		/// <summary>Scales sizes to the DPI of the grid control's screen.</summary>
		public DevExpress.Utils.Drawing.ScaleDPI ScaleDPI
		{
			get
			{
				using (Graphics graphics = View.GridControl?.CreateGraphics())
					return new DevExpress.Utils.Drawing.ScaleDPI(graphics);
			}
		}

		public int ScaleHorizontal(int value) => ScaleDPI.ScaleHorizontal(value);

		public int ScaleVertical(int value) => ScaleDPI.ScaleVertical(value);

		/// <summary>Whether the grid shows its vertical scroll bar now.</summary>
		public DevExpress.XtraGrid.Views.Grid.ScrollBarPresence VScrollBarPresence
		{
			get
			{
				System.Windows.Forms.DataGridView grid = View.GridControl;
				bool visible = grid != null && System.Linq.Enumerable.Any(System.Linq.Enumerable.OfType<System.Windows.Forms.VScrollBar>(grid.Controls), bar => bar.Visible);
				return visible ? DevExpress.XtraGrid.Views.Grid.ScrollBarPresence.Visible : DevExpress.XtraGrid.Views.Grid.ScrollBarPresence.Hidden;
			}
		}

		/// <summary>The headers of the columns the grid shows, left to right, with their bounds.</summary>
		public System.Collections.Generic.List<DevExpress.XtraGrid.Drawing.GridColumnInfoArgs> ColumnsInfo
		{
			get
			{
				System.Collections.Generic.List<DevExpress.XtraGrid.Drawing.GridColumnInfoArgs> headers = new System.Collections.Generic.List<DevExpress.XtraGrid.Drawing.GridColumnInfoArgs>();
				System.Windows.Forms.DataGridView grid = View.GridControl;
				if (grid == null)
					return headers;
				for (int i = 0; i < grid.Columns.Count; i++)
				{
					if (!(grid.Columns[i].Tag is DevExpress.XtraGrid.Columns.GridColumn column))
						continue;
					Rectangle cell = grid.GetColumnDisplayRectangle(i, false);
					headers.Add(new DevExpress.XtraGrid.Drawing.GridColumnInfoArgs(column) { Bounds = new Rectangle(cell.X, 0, cell.Width, grid.ColumnHeadersHeight) });
				}
				return headers;
			}
		}

		/// <summary>The part of the range left of the rows' right edge and right of the fixed columns (the stand-in has none).</summary>
		public Rectangle UpdateFixedRange(Rectangle bounds)
		{
			return Rectangle.Intersect(bounds, new Rectangle(ViewRects.Rows.X, bounds.Y, ViewRects.Rows.Width, bounds.Height));
		}

		/// <summary>The cell a hit falls on, with where the grid draws it; null off the cells.</summary>
		public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo GetGridCellInfo(DevExpress.XtraGrid.Views.Grid.GridHitInfo hitInfo)
		{
			if (hitInfo == null || !hitInfo.InRowCell || View.GridControl == null)
				return null;
			int column = -1;
			foreach (System.Windows.Forms.DataGridViewColumn gridColumn in View.GridControl.Columns)
			{
				if (gridColumn.Tag == hitInfo.Column)
					column = gridColumn.Index;
			}
			return new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo(hitInfo.Column, hitInfo.RowHandle, null)
			{
				Bounds = column < 0 ? System.Drawing.Rectangle.Empty : View.GridControl.GetCellDisplayRectangle(column, hitInfo.RowHandle, false)
			};
		}
	}
}

namespace DevExpress.XtraGrid.Views.BandedGrid.ViewInfo
{
	using DevExpress.XtraGrid.Views.Grid.ViewInfo;

	public class BandedGridViewInfo : GridViewInfo
	{
		public BandedGridViewInfo(BandedGridView view) : base(view)
		{
		}
	}

	public class AdvBandedGridViewInfo : BandedGridViewInfo
	{
		public AdvBandedGridViewInfo(AdvBandedGridView view) : base(view)
		{
		}
	}
}

namespace DevExpress.XtraGrid.Views.WinExplorer.ViewInfo
{
	using DevExpress.XtraGrid.Views.Base.ViewInfo;

	public class WinExplorerItemViewInfo
	{
		public int RowHandle { get; set; }
		public string Text { get; set; }
		public Rectangle Bounds { get; set; }
	}

	public class WinExplorerViewInfo : BaseViewInfo
	{
		public WinExplorerViewInfo(WinExplorerView view) : base(view)
		{
		}

		public new WinExplorerView View => (WinExplorerView)base.View;

		/// <summary>The shown item of the row: its text column's value and its bounds; null when not shown.</summary>
		public WinExplorerItemViewInfo GetItemInfo(int rowHandle)
		{
			DataGridView grid = View.GridControl;
			if (grid == null || rowHandle < 0 || rowHandle >= grid.Rows.Count || !grid.Rows[rowHandle].Displayed)
				return null;
			return new WinExplorerItemViewInfo
			{
				RowHandle = rowHandle,
				Text = View.GetRowCellValue(rowHandle, View.ColumnSet.TextColumn)?.ToString(),
				Bounds = grid.GetRowDisplayRectangle(rowHandle, false),
			};
		}

		public WinExplorerItemViewInfo GetRowInfo(int rowHandle) => GetItemInfo(rowHandle);
	}
}
