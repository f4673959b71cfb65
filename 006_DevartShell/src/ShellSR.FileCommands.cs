namespace Devart.Shell
{
	/// <summary>
	/// The shell's texts for saving a file.
	/// </summary>
	public static partial class ShellSR
	{
		public static string SaveFileCmdText
		{
			get { return "&Save"; }
		}

		public static string FileSaveAsCmdText
		{
			get { return "Save &As..."; }
		}
	}
}
