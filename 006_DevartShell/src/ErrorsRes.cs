namespace Devart.Shell
{
	/// <summary>
	/// Texts of the shell's error messages.
	/// </summary>
	public static class ErrorsRes
	{
		public static string CmdLineUnknownSwitch
		{
			get { return "The value of the /{0} switch is not valid."; }
		}

		public static string FileNotExists
		{
			get { return "The file {0} does not exist."; }
		}
	}
}
