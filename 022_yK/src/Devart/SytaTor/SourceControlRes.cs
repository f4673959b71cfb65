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

		public static string UnlinkDialogForm_lbQuestion_Text
		{
			get { return "Are you sure you want to delete Source Control link?"; }
		}

		public static string UnlinkDialogForm_btYes_Text
		{
			get { return "&Yes"; }
		}

		public static string UnlinkDialogForm_btNo_Text
		{
			get { return "&No"; }
		}

		public static string UnlinkDialogForm_this_Text
		{
			get { return "Unlink Database From Source Control"; }
		}
	}
}
