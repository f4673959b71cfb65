namespace Devart.Shell
{
	/// <summary>
	/// Log file dialog filters.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string LogFileFilter
		{
			get { return "Log files (*.log)|*.log|All files (*.*)|*.*"; }
		}
	}
}
