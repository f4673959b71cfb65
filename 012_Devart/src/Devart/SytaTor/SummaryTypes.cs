namespace Devart.SytaTor
{
	/// <summary>
	/// What the Summary window shows of an object.
	/// </summary>
	public enum SummaryTypes
	{
		Source
	}
}
