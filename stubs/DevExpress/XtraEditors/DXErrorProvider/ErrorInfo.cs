// Stand-in for DevExpress.XtraEditors.DXErrorProvider.ErrorInfo and ErrorType (DevExpress WinForms is not served): an
// error's text and kind.
namespace DevExpress.XtraEditors.DXErrorProvider
{
	public class ErrorInfo
	{
		public string ErrorText { get; set; }

		public ErrorType ErrorType { get; set; }
	}

	public enum ErrorType
	{
		None,
		Default,
		Information,
		Warning,
		Critical,
		User1,
		User2,
		User3,
		User4,
		User5,
		User6,
		User7,
		User8,
		User9
	}
}
