namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the source-control screens' controls.
	/// </summary>
	internal static class SourceControlRes
	{
		public static string DocumentTopPanel_btnRefresh_ToolTip
		{
			get { return "Refresh"; }
		}

		public static string DocumentTopPanel_btnSettings_ToolTip
		{
			get { return "Settings"; }
		}
	}
}
