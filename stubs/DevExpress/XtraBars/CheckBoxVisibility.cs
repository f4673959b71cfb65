// Stand-ins for DevExpress.XtraBars' CheckBoxVisibility and BarItemLinkAlignment (DevExpress WinForms is not served).
namespace DevExpress.XtraBars
{
	public enum CheckBoxVisibility
	{
		None,
		BeforeText,
		AfterText
	}

	public enum BarItemLinkAlignment
	{
		Default,
		Left,
		Right
	}
}
