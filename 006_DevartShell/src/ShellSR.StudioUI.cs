/*
 * Fixed English texts for the studio's menu commands, each command having a Text and a Tooltip
 * property. Ampersands mark access keys and a trailing ellipsis marks commands that open a dialog.
 * The last few texts name bars and user-settings groups.
 */
namespace Devart.Shell
{
	/// <summary>
	/// The texts of the studio's Edit, View, Tools and File menu commands.
	/// </summary>
	public static partial class ShellSR
	{
		/// <summary>
		/// "O" is the access key, and the ellipsis follows the menu convention for a command that
		/// opens a dialog.
		/// </summary>
		public static string ViewOptionsCmdText
		{
			get { return "&Options..."; }
		}

		public static string ViewOptionsCmdTooltip
		{
			get { return "Changes the settings of the application"; }
		}

		public static string EditFindCmdText
		{
			get { return "&Find..."; }
		}

		public static string EditFindCmdTooltip
		{
			get { return "Finds text in the active document"; }
		}

		/// <summary>
		/// "N" and "P" keep Find Next and Find Previous apart on the keyboard.
		/// </summary>
		public static string EditFindNextCmdText
		{
			get { return "Find &Next"; }
		}

		public static string EditFindNextCmdTooltip
		{
			get { return "Finds the next occurrence of the text"; }
		}

		public static string EditFindPreviousCmdText
		{
			get { return "Find &Previous"; }
		}

		public static string EditFindPreviousCmdTooltip
		{
			get { return "Finds the previous occurrence of the text"; }
		}

		/// <summary>
		/// The three incremental search commands use the access keys "I", "R" and "B".
		/// </summary>
		public static string EditIncSearchCmdText
		{
			get { return "&Incremental Search"; }
		}

		public static string EditIncSearchCmdTooltip
		{
			get { return "Finds the text as it is typed"; }
		}

		public static string EditReverseIncSearchCmdText
		{
			get { return "&Reverse Incremental Search"; }
		}

		public static string EditReverseIncSearchCmdTooltip
		{
			get { return "Finds the text backwards as it is typed"; }
		}

		public static string EditIncSearchFromBeginCmdText
		{
			get { return "Incremental Search from &Beginning"; }
		}

		public static string EditIncSearchFromBeginCmdTooltip
		{
			get { return "Finds the text from the beginning of the document as it is typed"; }
		}

		public static string EditFindReplaceCmdText
		{
			get { return "&Replace..."; }
		}

		public static string EditFindReplaceCmdTooltip
		{
			get { return "Replaces text in the active document"; }
		}

		/// <summary>
		/// "L" here and "S" in Replace in Files keep the two file commands apart.
		/// </summary>
		public static string EditFindInFilesCmdText
		{
			get { return "Find in Fi&les..."; }
		}

		public static string EditFindInFilesCmdTooltip
		{
			get { return "Finds text in files"; }
		}

		public static string EditReplaceInFilesCmdText
		{
			get { return "Replace in File&s..."; }
		}

		public static string EditReplaceInFilesCmdTooltip
		{
			get { return "Replaces text in files"; }
		}

		public static string ViewFindTextResultsCmdText
		{
			get { return "Find &Results"; }
		}

		public static string ViewFindTextResultsCmdTooltip
		{
			get { return "Shows the Find Results window"; }
		}

		/// <summary>
		/// A display name with its own access key, "F".
		/// </summary>
		public static string EditFindReplaceBar_DisplayName
		{
			get { return "&Find and Replace"; }
		}

		/// <summary>
		/// The caption and description of a group of user settings.
		/// </summary>
		public static string UserSettings_WindowLayoutsCaption
		{
			get { return "Window Layouts"; }
		}

		public static string UserSettings_WindowLayoutsDescription
		{
			get { return "The tool windows shown"; }
		}

		/// <summary>
		/// "F" marks the access key of the bar's name.
		/// </summary>
		public static string FileRecentFilesBar_DisplayName
		{
			get { return "Recent &Files"; }
		}
	}
}
