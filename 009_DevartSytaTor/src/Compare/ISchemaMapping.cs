namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The schema mapping of a comparison that compares schemas of several names.
	/// </summary>
	public interface ISchemaMapping
	{
		ISchemaMappingData MappingData { get; set; }
	}
}
