namespace Devart.Shell
{
	/// <summary>
	/// The shell's error texts about command lines and the files they name.
	/// </summary>
	public static partial class ErrorsRes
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
