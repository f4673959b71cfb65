// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsFind (DevExpress WinForms is not served): the find panel's options.
namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsFind
	{
		public bool AllowFindPanel { get; set; } = true;

		public string FindFilterColumns { get; set; } = "*";

		/// <summary>Whether the find panel shows without being asked for.</summary>
		public bool AlwaysVisible { get; set; }

		public bool ShowFindButton { get; set; } = true;
	}
}
