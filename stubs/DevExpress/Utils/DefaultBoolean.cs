// Stand-in for DevExpress.Utils.DefaultBoolean (DevExpress WinForms is not served): a three-state switch.
namespace DevExpress.Utils
{
	public enum DefaultBoolean
	{
		True,
		False,
		Default
	}
}
