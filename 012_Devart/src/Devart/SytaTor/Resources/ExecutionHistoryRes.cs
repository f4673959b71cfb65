namespace Devart.SytaTor.Resources
{
	/// <summary>
	/// Texts of the execution history view.
	/// </summary>
	public static partial class ExecutionHistoryRes
	{
		public static string ExecutionHistoryView_btExportToCsv_Text
		{
			get { return "Export to CSV"; }
		}
	}
}
