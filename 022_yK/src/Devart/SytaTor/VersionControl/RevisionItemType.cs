namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// What a revision item is: an object's script, a table's data file or a folder. The other names
	/// are the spellings the callers use.
	/// </summary>
	public enum RevisionItemType
	{
		File = 0,
		Data = 1,
		Folder = 2,

		Directory = Folder,
	}
}
