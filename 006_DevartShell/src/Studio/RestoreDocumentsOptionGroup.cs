namespace Devart.Shell.Studio
{
	/// <summary>
	/// The options of restoring the documents of the last session: whether they are restored, the extensions of the
	/// files restored ("sql|txt"), how many minutes apart the restore information is saved, and whether the window
	/// active last is activated again.
	/// </summary>
	[OptionGroup(Name = "RestoreDocuments")]
	public class RestoreDocumentsOptionGroup : OptionGroup
	{
		public RestoreDocumentsOptionGroup ()
		{
			Name = "RestoreDocuments";
			AddOption("RestoreOpenDocuments", true);
			AddOption("RestorableFileTypes", "sql");
			AddOption("AutoSaveInterval", 1);
			AddOption("ActivateLastActiveWindow", true);
		}
	}
}
