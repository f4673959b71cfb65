namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The mapper of a schema comparison's objects.
	/// </summary>
	public class SchemaComparisonObjectMapper : ComparisonMapper
	{
	}
}
