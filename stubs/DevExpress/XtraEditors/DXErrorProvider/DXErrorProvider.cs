// Stand-in for DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider and ErrorType (DevExpress WinForms is not served):
// the icon an error of a kind is shown with.
using System.Drawing;

namespace DevExpress.XtraEditors.DXErrorProvider
{
	public enum ErrorType
	{
		None,
		Default,
		Information,
		Warning,
		Critical
	}

	public static class DXErrorProvider
	{
		public static Image GetErrorIconInternal(ErrorType errorType)
		{
			switch (errorType)
			{
				case ErrorType.None:
					return null;
				case ErrorType.Information:
					return SystemIcons.Information.ToBitmap();
				case ErrorType.Warning:
					return SystemIcons.Warning.ToBitmap();
				default:
					return SystemIcons.Error.ToBitmap();
			}
		}
	}
}
