namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// How a report orders its objects: by state, by object type, or by name alone.
	/// </summary>
	public enum GroupMode
	{
		None,
		ByState,
		ByObjectType
	}
}
