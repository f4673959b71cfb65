/*
 * Holds fixed English texts for the database search command and the search window's columns,
 * options, hints and messages. It also holds the script-changes commands and the Output options
 * page name. Each is a read-only static property that returns a literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the search commands and the search window, and the Output options page's name.
	/// </summary>
	public static class CommonServicesSR
	{
		/// <summary>
		/// Same text as SqlSearchCaption, but the two are separate properties, so changing one
		/// leaves the other unchanged.
		/// </summary>
		public static string DatabaseFindCmdText
		{
			get { return "Search"; }
		}

		public static string DatabaseFindCmdTooltip
		{
			get { return "Find database objects by name, by definition or by data"; }
		}

		/// <summary>
		/// One message covers both an empty search text and an invalid one.
		/// </summary>
		public static string FindObjectForm_Invalid_DataMask
		{
			get { return "The search text is empty or not valid."; }
		}

		public static string FindObjectQuestionToStop
		{
			get { return "A search is running. Stop it?"; }
		}

		public static string FindOptions
		{
			get { return "Find options"; }
		}

		/// <summary>
		/// Paired with NavigateToSourceHint: this hint is about opening the data a row holds, and
		/// the other is about opening the object.
		/// </summary>
		public static string NavigateToDataHint
		{
			get { return "Double-click a row to open the data it holds"; }
		}

		public static string NavigateToSourceHint
		{
			get { return "Double-click a row to open the object"; }
		}

		public static string OptionsForm_Output
		{
			get { return "Output"; }
		}

		public static string SqlSearchBody
		{
			get { return "Body"; }
		}

		public static string SqlSearchCaption
		{
			get { return "Search"; }
		}

		public static string SqlSearchColumnDatabase
		{
			get { return "Database"; }
		}

		public static string SqlSearchColumnFoundIn
		{
			get { return "Found In"; }
		}

		public static string SqlSearchColumnMatchesCount
		{
			get { return "Matches"; }
		}

		/// <summary>
		/// Same "Name" text as SqlSearchName; the two are separate properties, so each can change
		/// on its own.
		/// </summary>
		public static string SqlSearchColumnName
		{
			get { return "Name"; }
		}

		public static string SqlSearchColumnObjectType
		{
			get { return "Type"; }
		}

		public static string SqlSearchColumnSchema
		{
			get { return "Schema"; }
		}

		public static string SqlSearchOwnerName
		{
			get { return "Owner"; }
		}

		public static string SqlSearchDataModeTooltip
		{
			get { return "Search in data"; }
		}

		/// <summary>
		/// {0} is a composite-format slot: string.Format with 3 gives "Found 3 matches", and the
		/// word stays plural even for 1.
		/// </summary>
		public static string SqlSearchFoundMatchesPattern
		{
			get { return "Found {0} matches"; }
		}

		public static string SqlSearchGroupByTooltip
		{
			get { return "Group by object type"; }
		}

		public static string SqlSearchName
		{
			get { return "Name"; }
		}

		public static string SqlSearchNameSourceTooltip
		{
			get { return "Search in object names and definitions"; }
		}

		public static string SqlSearchNoGroupTooltip
		{
			get { return "Do not group"; }
		}

		/// <summary>
		/// Differs from SqlSearchNoObjectsFound only in the noun, matches versus objects.
		/// </summary>
		public static string SqlSearchNoMatchesFound
		{
			get { return "No matches found."; }
		}

		public static string SqlSearchNoObjectsFound
		{
			get { return "No objects found."; }
		}

		public static string SqlSearchObjectTypesString
		{
			get { return "Object types"; }
		}

		public static string SqlSearchObjectsString
		{
			get { return "Objects"; }
		}

		public static string SqlSearchOptionMatchCase
		{
			get { return "Match case"; }
		}

		public static string SqlSearchOptionMatchWholeWord
		{
			get { return "Match whole word"; }
		}

		public static string SqlSearchOptionSearchInComments
		{
			get { return "Search in comments"; }
		}

		public static string SqlSearchOptionUseWildCards
		{
			get { return "Use wildcards"; }
		}

		/// <summary>
		/// Tells the user that pressing Enter starts the search.
		/// </summary>
		public static string SqlSearchTextBeforeSearch
		{
			get { return "Enter the text to search for and press Enter."; }
		}
	

		/// <summary>
		/// These command texts pair with the tooltips below: one sends the script to a new SQL
		/// window, the other to the clipboard.
		/// </summary>
		public static string ScriptChangesToQueryCmdText
		{
			get { return "To New SQL Window"; }
		}

		public static string ScriptChangesToQueryCmdTooltip
		{
			get { return "Open the script in a new SQL window"; }
		}

		public static string ScriptChangesToClipboardCmdText
		{
			get { return "To Clipboard"; }
		}

		public static string ScriptChangesToClipboardCmdTooltip
		{
			get { return "Copy the script to the clipboard"; }
		}

		/// <summary>
		/// Meant for a filter that hides every object, as opposed to a search that finds none.
		/// </summary>
		public static string AllObjectsHidden
		{
			get { return "All objects are hidden by the filter."; }
		}
	}
}
