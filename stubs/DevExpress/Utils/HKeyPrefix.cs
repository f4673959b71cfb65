// Stand-in for DevExpress.Utils.HKeyPrefix (DevExpress WinForms is not served): how a text's & prefix is drawn.
namespace DevExpress.Utils
{
	public enum HKeyPrefix
	{
		Default,
		None,
		Show,
		Hide
	}
}
