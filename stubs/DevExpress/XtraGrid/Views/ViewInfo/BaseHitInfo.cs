// Stand-in for DevExpress.XtraGrid.Views.Base.ViewInfo.BaseHitInfo (DevExpress WinForms is not served): what lies at a
// point of a view: its row.
namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
	public class BaseHitInfo
	{
		public int RowHandle { get; set; } = GridControl.InvalidRowHandle;
	}
}
