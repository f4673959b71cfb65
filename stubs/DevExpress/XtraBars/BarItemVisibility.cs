// Stand-in for DevExpress.XtraBars.BarItemVisibility (DevExpress WinForms is not served).
namespace DevExpress.XtraBars
{
	public enum BarItemVisibility
	{
		Always,
		Never,
		OnlyInCustomizing,
		OnlyInRuntime
	}
}
