using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A live database as a comparison side: besides its objects, its tables' rows, and the
	/// connection a synchronization script runs on.
	/// </summary>
	public interface IDatabaseMetadataProvider : IMetadataProvider
	{
		IDataConnectionSupport ConnectionSupport { get; set; }

		new string SchemaName { get; set; }

		IList<string> GetTableNames();

		TableRecords ReadRecords(string tableName);

		/// <summary>
		/// The table's rows that the condition (the text of a WHERE clause; empty: all) selects.
		/// </summary>
		TableRecords ReadRecords(string tableName, string filter);

		/// <summary>
		/// Runs the statements one by one in the provider's schema.
		/// </summary>
		void Execute(IEnumerable<string> statements);

		/// <summary>
		/// A table's columns and keys without its rows, for mapping the tables before they are compared.
		/// </summary>
		TableRecords ReadStructure(string tableName);
	}
}
