namespace Devart.SytaTor
{
	/// <summary>
	/// Writes and quotes object names as the server's SQL needs them.
	/// </summary>
	public interface ISchemaObjectNameConverter
	{
		string Build(SchemaObjectNameFormat format, params string[] parts);

		string QuoteName(string name);
	}
}
