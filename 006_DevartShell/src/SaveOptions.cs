namespace Devart.Shell
{
	/// <summary>
	/// How a document is saved, or closed without saving; NoSave is the spelling some callers use for DontSave;
	/// Ask asks the user whether to save a modified one, SaveNew saves a new one without asking.
	/// </summary>
	public enum SaveOptions
	{
		None = 0,
		DontSave = 1,
		NoSave = DontSave,
		Overrite = 2,
		SaveAs = 3,
		NoPrompt = DontSave,
		Ask = 4,
		SaveNew = 5
	}
}
