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
	
		/// <summary>
		/// The qualified name of the parts, each part written as the options say.
		/// </summary>
		string Build(SchemaObjectNameFormat format, ValidateOptions options, System.Collections.Generic.IEnumerable<string> parts);

		string Build(SchemaObjectNameFormat format, ValidateOptions options, params string[] parts);

		/// <summary>
		/// One name written as the options say: quoted (WithBackQuotes) or with its quotes taken off.
		/// </summary>
		string Validate(string name, ValidateOptions options);

		/// <summary>
		/// The text with its quotes and backslashes doubled, to put between single quotes in SQL.
		/// </summary>
		string DoubleStringQuote(string text);

		/// <summary>
		/// A string literal without its enclosing quotes, a doubled quote inside made single; other text as it is.
		/// </summary>
		string ClearStringQuotes(string text);

		/// <summary>
		/// The qualified name of the parts, each part quoted.
		/// </summary>
		string Build(params string[] parts);
	}
}
