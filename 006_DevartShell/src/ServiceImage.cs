namespace Devart.Shell
{
	/// <summary>
	/// The shell's images of the clipboard and validation commands, by their numeric ids (blank placeholders here).
	/// </summary>
	public enum ServiceImage
	{
		Cut = 1,
		Copy = 2,
		Paste = 3,
		Validate = 4
	}
}
