/*
 * Returns fixed texts for the document header's buttons, the unlink confirmation and the link
 * page's model, connection, database and repository fields.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the source-control screens' controls.
	/// </summary>
	internal static partial class SourceControlRes
	{
		/// <summary>
		/// These are tooltips and carry no access-key ampersand.
		/// </summary>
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

		/// <summary>
		/// This is the unlink dialog's title; Yes and No above take Y and N as access keys.
		/// </summary>
		public static string UnlinkDialogForm_this_Text
		{
			get { return "Unlink Database From Source Control"; }
		}

		public static string LinkPage_gbModel_Text
		{
			get { return "Database development model"; }
		}

		/// <summary>
		/// Each development-model radio caption pairs with a description string below it: Dedicated
		/// with one copy per developer, Shared with one database for all.
		/// </summary>
		public static string LinkPage_rbDedicated_Properties_Caption
		{
			get { return "&Dedicated"; }
		}

		public static string LinkPage_rbShared_Properties_Caption
		{
			get { return "&Shared"; }
		}

		public static string LinkPage_lbDedicatedDescription_Text
		{
			get { return "Each developer will work on their own copy of the database"; }
		}

		public static string LinkPage_lbSharedDescription_Text
		{
			get { return "All developers will work on a single shared database"; }
		}

		public static string LinkPage_lbConnection_Text
		{
			get { return "&Connection:"; }
		}

		public static string LinkPage_lbDatabase_Text
		{
			get { return "&Database:"; }
		}

		public static string LinkPage_lbSourceControlRepository_Text
		{
			get { return "Source control &repository:"; }
		}
	}
}
