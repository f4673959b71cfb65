/*
 * Holds constant texts of the Documenter's designer toolbar and of the connection selection
 * dialog. Each getter returns the same literal on every read.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the Documenter's designer: its toolbar and the connection selection dialog.
	/// </summary>
	public static partial class DocumenterRes
	{
		/// <summary>
		/// The bar title followed by the captions of its buttons.
		/// </summary>
		public static string DocumeterDocumentView_bar_Text
		{
			get { return "Documenter"; }
		}

		public static string DocumeterDocumentView_btnAddConnection_Caption
		{
			get { return "Add Connection"; }
		}

		public static string DocumeterDocumentView_btnDebugDesign_Caption
		{
			get { return "Debug Design"; }
		}

		public static string DocumeterDocumentView_btnGenerate_Caption
		{
			get { return "Generate"; }
		}

		public static string DocumeterDocumentView_btnRefresh_Caption
		{
			get { return "Refresh"; }
		}

		/// <summary>
		/// Unlike the other toolbar entries, this text is a tooltip, not a caption.
		/// </summary>
		public static string DocumeterDocumentView_btnStyle_Hint
		{
			get { return "Style"; }
		}

		/// <summary>
		/// Texts of the connection selection dialog begin here: its buttons, the name column and
		/// the window title.
		/// </summary>
		public static string SelectConnectionForm_btnCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string SelectConnectionForm_btnConnect_Text
		{
			get { return "Connect"; }
		}

		public static string SelectConnectionForm_btnManageConnections_Text
		{
			get { return "Manage..."; }
		}

		public static string SelectConnectionForm_colName_Caption
		{
			get { return "Name"; }
		}

		public static string SelectConnectionForm_this_Text
		{
			get { return "Select Connections"; }
		}
	}
}
