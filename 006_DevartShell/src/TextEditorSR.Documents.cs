/*
 * The message shown when a large file is opened as plain text.
 */
namespace Devart.Shell
{
	public static partial class TextEditorSR
	{
		public static string FileOpenWithoutHighlight
		{
			get { return "The file is too large for syntax highlighting and was opened as plain text."; }
		}
	}
}
