namespace Devart.Shell
{
	/// <summary>
	/// The help topics of the shell's windows and pages.
	/// </summary>
	public static partial class CommonHelpKeywords
	{
		public const string ErrorList = "ErrorList";
	}
}
