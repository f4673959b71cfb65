namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// What a revision does to an item; the other names are the spellings the callers use.
	/// </summary>
	public enum ChangeType
	{
		None = 0,
		Add = 1,
		Update = 2,
		Delete = 3,
		Unversioned = 4,

		Added = Add,
		Edit = Update,
		Deleted = Delete,
	}
}
