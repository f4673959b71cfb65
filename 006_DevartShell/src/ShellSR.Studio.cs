/*
 * Fixed English texts for the error list and output windows and their commands, plus the warning
 * shown before opening a large file. Ampersands mark access keys.
 */
namespace Devart.Shell
{
	/// <summary>
	/// The shell's texts for the error list, the output and the documents of the studio shell.
	/// </summary>
	public static partial class ShellSR
	{
		public static string ErrorListCaption
		{
			get { return "Error List"; }
		}

		public static string ErrorNavigationFailed
		{
			get { return "Could not go to the error: the text it points to is no longer in the document."; }
		}

		/// <summary>
		/// "G" is the access key, and "C" and "L" serve the commands below.
		/// </summary>
		public static string GoToErrorCmdText
		{
			get { return "&Go To Error"; }
		}

		public static string GoToErrorCmdTooltip
		{
			get { return "Go to the selected error in its document"; }
		}

		public static string CopyCmdText
		{
			get { return "&Copy"; }
		}

		public static string CopyCmdTooltip
		{
			get { return "Copy the selected rows to the clipboard"; }
		}

		public static string ClearAllCmdText
		{
			get { return "C&lear All"; }
		}

		public static string ClearAllCmdTooltip
		{
			get { return "Remove all errors from the list"; }
		}

		public static string OutputCaption
		{
			get { return "Output"; }
		}

		/// <summary>
		/// "L" and "O" give the two View commands different access keys.
		/// </summary>
		public static string ViewErrorListCmdText
		{
			get { return "Error &List"; }
		}

		public static string ViewErrorListCmdTooltip
		{
			get { return "Show the Error List window"; }
		}

		public static string ViewOutputCmdText
		{
			get { return "&Output"; }
		}

		public static string ViewOutputCmdTooltip
		{
			get { return "Show the Output window"; }
		}

		/// <summary>
		/// {0} is filled in with the file's name through String.Format; the wording asks a
		/// yes-or-no question.
		/// </summary>
		public static string OpenBigXmlFileWarning
		{
			get { return "The file {0} is large, and opening it may take a long time. Open it anyway?"; }
		}
	}
}
