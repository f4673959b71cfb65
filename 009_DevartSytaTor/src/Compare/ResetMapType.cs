namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What the next comparison run redoes of the mapping: nothing, or the objects' definitions read anew.
	/// </summary>
	public enum ResetMapType
	{
		None,
		ReloadObjectDefinition
	}
}
