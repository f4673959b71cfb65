namespace Devart.SytaTor
{
	/// <summary>
	/// What a script location stands for.
	/// </summary>
	public enum LocationType
	{
		Document,
		Type,
		Object
	}
}
