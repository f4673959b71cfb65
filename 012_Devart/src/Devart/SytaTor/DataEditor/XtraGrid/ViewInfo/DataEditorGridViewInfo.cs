using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Devart.SytaTor.DataEditor.XtraGrid.ViewInfo
{
	/// <summary>
	/// The data editor grid's layout: a column's best width is the widest of its caption and its rows' display texts.
	/// </summary>
	public class DataEditorGridViewInfo : GridViewInfo
	{
		private const int CellPadding = 8;

		public DataEditorGridViewInfo(CheckColumnGridView view)
			: base(view)
		{
		}

		public virtual int CalcColumnBestWidth(GridColumn column)
		{
			System.Drawing.Font font = View.GridControl?.Font ?? Control.DefaultFont;
			int width = TextRenderer.MeasureText(column.GetCaption() ?? string.Empty, font).Width;
			for (int rowHandle = 0; rowHandle < View.RowCount; rowHandle++)
				width = System.Math.Max(width, TextRenderer.MeasureText(View.GetRowCellDisplayText(rowHandle, column) ?? string.Empty, font).Width);
			return width + CellPadding;
		}
	}
}
