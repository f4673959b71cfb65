namespace Devart.SytaTor
{
	/// <summary>
	/// An object the Summary window can show.
	/// </summary>
	public interface ISummaryObject : IDbObject
	{
	}
}
