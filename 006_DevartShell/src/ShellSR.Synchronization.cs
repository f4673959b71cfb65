namespace Devart.Shell
{
	/// <summary>
	/// Texts of the synchronization wizards.
	/// </summary>
	public static partial class ShellSR
	{
		public static string OpenFileDialogCaption
		{
			get { return "Open File"; }
		}
	}
}
