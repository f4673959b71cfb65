/*
 * Holds the fixed English texts of the execution warnings option view: its title, the script size
 * label and the size unit.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the execution warnings' option view.
	/// </summary>
	internal static class ExecutionWarningsRes
	{
		public static string ExecutionWarningsOptionView_lcMain_Text
		{
			get { return "Execution Warnings"; }
		}

		public static string ExecutionWarningsOptionView_lciMaxScriptSize_Text
		{
			get { return "&Max script size to analyze:"; }
		}

		/// <summary>
		/// Shown beside the size field, since MaxScriptSize is kept in kilobytes.
		/// </summary>
		public static string ExecutionWarningsOptionView_liSizeUnit_Text
		{
			get { return "KB"; }
		}
	}
}
