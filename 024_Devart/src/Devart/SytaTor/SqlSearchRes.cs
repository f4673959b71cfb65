/*
 * Holds fixed captions for the database, object-type and table pickers and a delete hint, each a
 * static property returning a literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The captions of the SQL search window's pickers and buttons.
	/// </summary>
	public static class SqlSearchRes
	{
		public static string DatabasesView_chkSelectAll_Properties_Caption
		{
			get { return "All Databases"; }
		}

		/// <summary>
		/// Each picker has its own OK and Cancel properties with equal texts, so one picker's
		/// captions can change without touching the others.
		/// </summary>
		public static string DatabasesView_btOk_Text
		{
			get { return "OK"; }
		}

		public static string DatabasesView_btCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string ObjectsTypeView_chkSelectAll_Properties_Caption
		{
			get { return "All object types"; }
		}

		public static string ObjectsTypeView_btOk_Text
		{
			get { return "OK"; }
		}

		public static string ObjectsTypeView_btCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string TablesView_btOk_Text
		{
			get { return "OK"; }
		}

		public static string TablesView_btCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string SearchResultDetailsView_btDelete_Hint
		{
			get { return "Delete Object"; }
		}
	}
}
