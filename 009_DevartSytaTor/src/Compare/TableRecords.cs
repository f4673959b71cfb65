using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A table's rows as a metadata provider reads them: the column names, which of them make the
	/// key, and each row's values in column order.
	/// </summary>
	public class TableRecords
	{
		public TableRecords(string tableName, IList<string> columns, IList<string> keyColumns)
		{
			TableName = tableName;
			Columns = columns;
			KeyColumns = keyColumns;
			Rows = new List<object[]>();
		}

		public string TableName { get; }

		public IList<string> Columns { get; }

		/// <summary>
		/// The primary key's columns, else a unique key's; empty when the table has neither.
		/// </summary>
		public IList<string> KeyColumns { get; }

		public IList<object[]> Rows { get; }
	}
}
