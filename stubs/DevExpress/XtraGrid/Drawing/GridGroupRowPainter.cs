// Stand-in for DevExpress.XtraGrid.Drawing.GridGroupRowPainter (DevExpress WinForms is not served): the DataGridView
// draws the group rows itself, so the painter draws nothing more.
namespace DevExpress.XtraGrid.Drawing
{
	public class GridGroupRowPainter
	{
		public void DrawGroupRowBackground(object info)
		{
		}

		public void DrawObject(object info)
		{
		}
	}
}
