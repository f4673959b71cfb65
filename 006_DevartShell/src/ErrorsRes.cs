namespace Devart.Shell
{
	/// <summary>
	/// The shell's error texts.
	/// </summary>
	public static partial class ErrorsRes
	{
		public static string FileSizeTooLarge
		{
			get { return "The file '{0}' is too large to be opened."; }
		}
	}
}
