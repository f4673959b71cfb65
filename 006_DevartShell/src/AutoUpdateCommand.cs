namespace Devart.Shell
{
	/// <summary>
	/// The automatic update check. The update service can't be had here; the shell loads this type and finds nothing to run.
	/// </summary>
	public class AutoUpdateCommand
	{
	}
}
