/*
 * Message formats for invalid file and folder names; string.Format puts the disallowed characters
 * in place of {0}.
 */
namespace Devart.Shell
{
	public static partial class ErrorsRes
	{
		public static string FileNameHasInvalidCharacters
		{
			get { return "The file name must not contain any of these characters: {0}"; }
		}

		public static string InvalidFolderName
		{
			get { return "The folder name must not contain any of these characters: {0}"; }
		}
	}
}
