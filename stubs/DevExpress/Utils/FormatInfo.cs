// Stand-in for DevExpress.Utils.FormatInfo (DevExpress WinForms is not served): the format string an editor shows its
// value with.
namespace DevExpress.Utils
{
	public class FormatInfo
	{
		public string FormatString { get; set; } = string.Empty;

		public FormatType FormatType { get; set; }
	}
}
