// Stand-in for DevExpress.Utils.HorzAlignment (DevExpress WinForms is not served).
namespace DevExpress.Utils
{
	public enum HorzAlignment
	{
		Default,
		Near,
		Center,
		Far
	}
}
