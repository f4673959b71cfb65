namespace Devart.Shell.Core.Interfaces.Services.Window
{
	/// <summary>
	/// What becomes of a tool window when the application closes.
	/// </summary>
	public enum HideOnCloseMode
	{
		None,
		Hide,
		ShowWarningAlways
	}
}
