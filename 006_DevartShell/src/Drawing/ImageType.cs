namespace Devart.Shell.Drawing
{
	/// <summary>
	/// Pictures of the shell's images asked for by name; the program holds no art, so each is a blank placeholder.
	/// </summary>
	public enum ImageType
	{
		ErrorOutline,
		WarningOutline
	}
}
