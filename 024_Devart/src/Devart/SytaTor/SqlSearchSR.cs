/*
 * Holds fixed English texts for the search window's mode buttons, picker tooltips, CSV export and
 * captions, each a static property returning a literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the SQL search window.
	/// </summary>
	public static class SqlSearchSR
	{
		public static string AllCaption
		{
			get { return "All"; }
		}

		public static string ChooseObjectTypesForSearchTooltip
		{
			get { return "Choose object types to search in"; }
		}

		public static string ChooseObjectsForSearchTooltip
		{
			get { return "Choose objects to search in"; }
		}

		public static string Databases
		{
			get { return "Databases"; }
		}

		public static string ExportResultsToCSV
		{
			get { return "Export results to CSV"; }
		}

		public static string SearchPanelView_btSearchByData_Text
		{
			get { return "Search in data"; }
		}

		public static string SearchPanelView_btSearchByObjects_Text
		{
			get { return "Search in objects"; }
		}

		/// <summary>
		/// Ends with a space so it can go straight before another caption: with "Databases" it
		/// gives "System Databases".
		/// </summary>
		public static string SystemCaptionPrefix
		{
			get { return "System "; }
		}
	}
}
