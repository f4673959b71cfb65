// Stand-in for DevExpress.XtraTreeList.Columns.TreeListOptionsColumn (DevExpress WinForms is not served): what the user
// may do with a column, kept for the callers.
namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListOptionsColumn
	{
		public bool AllowEdit { get; set; } = true;

		public bool AllowMove { get; set; } = true;

		public bool AllowSort { get; set; } = true;
	}
}
