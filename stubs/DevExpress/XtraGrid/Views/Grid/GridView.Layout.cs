// Stand-in for the grouping, sizing and editing members of DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms
// is not served): the grouped columns and a group row's value, a column's best width from its caption and cells, the
// vertical scroller, the selected and focused data rows, and opening or closing the focused cell's editor.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		private GridViewScroller scroller;

		/// <summary>The columns the rows are grouped by, outermost first.</summary>
		public IList<GridColumn> GroupedColumns => Columns.Where(column => column.GroupIndex >= 0).OrderBy(column => column.GroupIndex).ToList();

		/// <summary>The column that takes the width the others leave.</summary>
		public GridColumn AutoFillColumn { get; set; }

		public UserLookAndFeel LookAndFeel => GridControl?.LookAndFeel ?? UserLookAndFeel.Default;

		protected GridViewScroller Scroller => scroller ?? (scroller = new GridViewScroller(this));

		public object GetGroupRowValue(int rowHandle) => DataController.GroupInfo.GetGroupRowInfoByHandle(rowHandle)?.GroupValue;

		public bool IsRowSelected(int rowHandle) => DataController.Selection.GetSelected(rowHandle);

		public System.Data.DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);

		/// <summary>The width the column needs for its caption and its rows' display texts, as the cells are drawn (with the room an
		/// image drawn beside the text takes).</summary>
		public virtual int CalcColumnBestWidth(GridColumn column)
		{
			System.Drawing.Font font = GridControl?.Font ?? Control.DefaultFont;
			int width = TextRenderer.MeasureText(column.GetCaption() ?? string.Empty, font).Width;
			int rows = BestFitMaxRowCount < 0 ? RowCount : System.Math.Min(RowCount, BestFitMaxRowCount);
			for (int rowHandle = 0; rowHandle < rows; rowHandle++)
			{
				string text = GetRowCellDisplayText(rowHandle, column);
				int drawing = MeasureCellDrawing(rowHandle, column, ref text);
				width = System.Math.Max(width, TextRenderer.MeasureText(text ?? string.Empty, font).Width + drawing);
			}
			return System.Math.Max(column.MinWidth, width + 8);
		}

		/// <summary>Opens the focused cell's editor, as the key would.</summary>
		public void ShowEditorByKey(KeyEventArgs e)
		{
			GridControl?.BeginEdit(true);
		}

		/// <summary>Ends the focused cell's edit, its editor's value written to the cell.</summary>
		public void CloseEditor()
		{
			PostEditor();
		}
	}

	/// <summary>A grid view's vertical scroll bar.</summary>
	public class GridViewScroller
	{
		private readonly GridView view;

		public GridViewScroller(GridView view)
		{
			this.view = view;
		}

		public void OnVScroll(int value)
		{
			view.TopRowIndex = value;
		}
	}
}
