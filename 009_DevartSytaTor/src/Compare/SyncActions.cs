namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What the synchronization does with a compared object: nothing (None and Nothing are one), skip it, create it in
	/// the target, drop it from the target, or alter the target's to the source's definition. The actions are bits, so
	/// a set of them (the actions an object allows) is one value.
	/// </summary>
	[System.Flags]
	public enum SyncActions
	{
		None = 0,
		Nothing = None,
		Skip = 1,
		Create = 2,
		Drop = 4,
		Alter = 8,
	}
}
