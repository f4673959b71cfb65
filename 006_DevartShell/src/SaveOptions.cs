namespace Devart.Shell
{
	/// <summary>
	/// How a document is saved, or closed without saving; NoSave is the spelling some callers use for DontSave.
	/// </summary>
	public enum SaveOptions
	{
		None = 0,
		DontSave = 1,
		NoSave = DontSave,
		Overrite = 2,
		SaveAs = 3,
		NoPrompt = DontSave
	}
}
