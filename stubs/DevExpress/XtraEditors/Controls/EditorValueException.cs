// Stand-in for DevExpress.XtraEditors.Controls.EditorValueException (DevExpress WinForms is not served): a value an
// editor refused, with the text that tells why.
using System;

namespace DevExpress.XtraEditors.Controls
{
	public class EditorValueException : Exception
	{
		public EditorValueException(Exception innerException, string errorText)
			: base(errorText, innerException)
		{
			ErrorText = errorText;
		}

		public string ErrorText { get; set; }
	}
}
