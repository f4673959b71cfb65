namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The values a verb's command-line builder edits; each verb's parameters derive from it.
	/// </summary>
	public abstract class BaseCommandLineParameters
	{
	}
}
