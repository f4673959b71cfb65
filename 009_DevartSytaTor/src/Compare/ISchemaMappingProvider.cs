namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A comparison or synchronization that has a schema mapping.
	/// </summary>
	public interface ISchemaMappingProvider
	{
		ISchemaMapping SchemaMapping { get; }
	}
}
