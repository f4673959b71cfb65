namespace Devart.SytaTor.DataGeneration.Enums
{
	/// <summary>
	/// The smallest unit a time editor shows.
	/// </summary>
	public enum TimePrecision
	{
		Seconds,
		Millisecond
	}
}
