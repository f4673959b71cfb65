namespace Devart.Shell
{
	/// <summary>
	/// The shell's texts for commands several windows share.
	/// </summary>
	public static partial class ShellSR
	{
		public static string RefreshCmdText
		{
			get { return "&Refresh"; }
		}
	}
}
