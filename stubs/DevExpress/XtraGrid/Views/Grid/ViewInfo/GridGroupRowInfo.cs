// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo (DevExpress WinForms is not served): where a
// group row and its expand button are.
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public class GridGroupRowInfo
	{
		public int RowHandle { get; set; }

		public Rectangle ButtonBounds { get; set; }
	}
}
