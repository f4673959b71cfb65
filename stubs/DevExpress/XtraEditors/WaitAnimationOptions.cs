// Stand-in for DevExpress.XtraEditors.WaitAnimationOptions (DevExpress WinForms is not served): how a view shows that it
// waits for its data.
namespace DevExpress.XtraEditors
{
	public enum WaitAnimationOptions
	{
		Default,
		Auto,
		Indicator,
		Panel
	}
}
