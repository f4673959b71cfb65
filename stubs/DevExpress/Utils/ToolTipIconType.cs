// Stand-in for DevExpress.Utils.ToolTipIconType (DevExpress WinForms is not served): the icon a hint shows.
namespace DevExpress.Utils
{
	public enum ToolTipIconType
	{
		None,
		Application,
		Error,
		Exclamation,
		Hand,
		Information,
		Question,
		Warning,
		Asterisk
	}
}
