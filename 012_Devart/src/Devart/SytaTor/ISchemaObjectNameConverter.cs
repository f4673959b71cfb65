namespace Devart.SytaTor
{
	/// <summary>
	/// Writes and quotes object names as the server's SQL needs them.
	/// </summary>
	public interface ISchemaObjectNameConverter
	{
		/// <summary>
		/// The name as SQL can take it: quoted where it is no plain identifier.
		/// </summary>
		string Validate(string name, IServerInformation serverInformation);

		string Build(SchemaObjectNameFormat format, params string[] parts);

		string QuoteName(string name);
	}
}
