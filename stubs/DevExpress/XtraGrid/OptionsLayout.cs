// Stand-in for DevExpress.Utils.OptionsLayoutBase and DevExpress.XtraGrid.OptionsLayoutGrid (DevExpress WinForms is
// not served): what a view's saved layout holds.
namespace DevExpress.Utils
{
	public class OptionsLayoutBase
	{
		public string LayoutVersion { get; set; }
	}
}

namespace DevExpress.XtraGrid
{
	public class OptionsLayoutGrid : DevExpress.Utils.OptionsLayoutBase
	{
		public bool StoreAllOptions { get; set; }
		public bool StoreAppearance { get; set; }
	}
}
