namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// What an attribute depends on among the others; a builder whose attributes depend on none gives none.
	/// </summary>
	public abstract class AttributeDependebcyCheker
	{
	}
}
