namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The pairing of a data comparison's tables, as the wizard keeps it between its runs.
	/// </summary>
	public class DataComparisonObjectMapper : ComparisonMapper
	{
	}
}
