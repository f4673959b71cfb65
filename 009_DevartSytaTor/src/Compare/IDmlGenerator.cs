using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A server type's SQL for synchronization scripts: the DDL that makes a target object like the
	/// source's, and the statements that copy rows, with the server's quoting of names and values.
	/// </summary>
	public interface IDmlGenerator
	{
		string QuoteIdentifier(string name);

		/// <summary>
		/// The value as an SQL literal: NULL, a number, a quoted and escaped string, a binary literal.
		/// </summary>
		string FormatLiteral(object value);

		IList<string> GetCreateStatements(SchemaObjectDefinition source);

		IList<string> GetDropStatements(SchemaObjectDefinition target);

		/// <summary>
		/// Statements that turn the target's object into the source's, keeping a table's rows; a table's column of
		/// renamedColumns (the target's name to the source's) is renamed with its values.
		/// </summary>
		IList<string> GetAlterStatements(SchemaObjectDefinition source, SchemaObjectDefinition target, IDictionary<string, string> renamedColumns = null);

		string GetInsertStatement(string tableName, IList<string> columns, object[] values);

		string GetUpdateStatement(string tableName, IList<string> columns, object[] values, IList<int> changedColumns, IList<string> keyColumns, object[] keyValues);

		string GetDeleteStatement(string tableName, IList<string> keyColumns, object[] keyValues);

		IList<string> GetScriptHeader(bool disableForeignKeys);

		IList<string> GetScriptFooter(bool disableForeignKeys);

		/// <summary>
		/// The statements as one script a client runs (with the delimiters the statements need).
		/// </summary>
		string FormatScript(IEnumerable<string> statements);
	}
}
