namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// Whether an attribute can be used with the parameters as they stand (what it depends on among the others holds).
	/// </summary>
	public delegate bool AttributeDependencyChecker(BaseCommandLineParameters parameters);
}
