// Stand-in for DevExpress.XtraEditors.Controls.ExceptionMode (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors.Controls
{
	public enum ExceptionMode
	{
		DisplayError,
		ThrowException,
		NoAction,
		Ignore
	}
}
