/*
 * Returns the fixed texts of the form that exports a source to a scripts folder or a snapshot: the
 * folder field, the source and destination sections with their type labels, the option check boxes
 * and the buttons. Each getter returns a constant literal and holds no state.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the export dialog (a scripts folder or a snapshot made from a database, a snapshot or a scripts folder).
	/// </summary>
	public static partial class CompareRes
	{
		public static string DataSourceExportForm_lbDestinationPath_Text
		{
			get { return "Folder:"; }
		}

		/// <summary>
		/// Unlike the type labels, the two section texts lnSource and lnDestination end in no
		/// colon, so they read as headings rather than field labels.
		/// </summary>
		public static string DataSourceExportForm_lnSource_Text
		{
			get { return "Source"; }
		}

		public static string DataSourceExportForm_lnDestination_Text
		{
			get { return "Destination"; }
		}

		public static string DataSourceExportForm_lbSourceType_Text
		{
			get { return "Source type:"; }
		}

		public static string DataSourceExportForm_lbDestinationType_Text
		{
			get { return "Destination type:"; }
		}

		public static string DataSourceExportForm_chkIncludeData_Properties_Caption
		{
			get { return "Include table data"; }
		}

		public static string DataSourceExportForm_chkDecrypt_Properties_Caption
		{
			get { return "Decrypt encrypted objects"; }
		}

		public static string DataSourceExportForm_chkCompress_Properties_Caption
		{
			get { return "Compress the snapshot"; }
		}

		public static string DataSourceExportForm_btScriptsFolderStructure_Text
		{
			get { return "Folder Structure..."; }
		}

		public static string DataSourceExportForm_btSaveCmdLine_Text
		{
			get { return "Save Command Line..."; }
		}

		public static string DataSourceExportForm_btOk_Text
		{
			get { return "OK"; }
		}

		public static string DataSourceExportForm_btCancel_Text
		{
			get { return "Cancel"; }
		}
	}
}
