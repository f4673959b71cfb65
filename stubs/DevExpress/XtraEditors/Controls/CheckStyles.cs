// Stand-in for DevExpress.XtraEditors.Controls.CheckStyles (DevExpress WinForms is not served): how a check editor looks.
namespace DevExpress.XtraEditors.Controls
{
	public enum CheckStyles
	{
		Standard,
		Radio,
		UserDefined
	}
}
