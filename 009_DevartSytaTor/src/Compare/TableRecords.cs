using System.Collections.Generic;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A table's rows as a metadata provider reads them: the column names, which of them make the
	/// key, and each row's values in column order.
	/// </summary>
	public class TableRecords : IDbTable
	{
		public TableRecords(string tableName, IList<string> columns, IList<string> keyColumns)
		{
			TableName = tableName;
			Columns = columns;
			KeyColumns = keyColumns;
			Rows = new List<object[]>();
		}

		public string TableName { get; protected set; }

		public IList<string> Columns { get; }

		/// <summary>
		/// The primary key's columns, else a unique key's; empty when the table has neither.
		/// </summary>
		public IList<string> KeyColumns { get; }

		public IList<object[]> Rows { get; }

		/// <summary>
		/// Adds each row the reader has left, its values in the reader's column order.
		/// </summary>
		public void ReadRows(System.Data.IDataReader reader)
		{
			while (reader.Read())
			{
				object[] values = new object[reader.FieldCount];
				reader.GetValues(values);
				Rows.Add(values);
			}
		}

		string IDbObject.Name
		{
			get { return TableName; }
		}

		string IDbObject.Owner
		{
			get { return null; }
		}

		string IDbObject.SchemaName
		{
			get { return null; }
		}

		string IDbObject.ObjectType
		{
			get { return ObjectType; }
		}

		string IDbObject.FullName
		{
			get { return TableName; }
		}

		IDbObject IDbObject.OwnerObject
		{
			get { return null; }
		}

		IDataConnectionSupport IDbObject.ConnectionSupport
		{
			get { return null; }
		}

		ILocation IDbObject.Location
		{
			get { return null; }
		}

		string IDbObject.GetObjectId()
		{
			return "Table." + TableName;
		}

		void IDbObject.Describe(bool force)
		{
		}

		void IDbObject.Describe(bool force, object options)
		{
		}

		string[] IDbObject.GetPath()
		{
			return new[] { "Table", TableName };
		}

		string IDbObject.GetDdlText(object options)
		{
			return null;
		}

		/// <summary>
		/// A new table of the same columns with a copy of each row.
		/// </summary>
		IDbObject IDbObject.CloneTo(IDbObject target)
		{
			if (target != null)
			{
				throw new System.NotSupportedException("Rows are copied into a new table only.");
			}
			TableRecords copy = new TableRecords(TableName, new List<string>(Columns), new List<string>(KeyColumns));
			foreach (object[] row in Rows)
			{
				copy.Rows.Add((object[])row.Clone());
			}
			return copy;
		}

		public virtual string ObjectType
		{
			get { return "Table"; }
		}

		/// <summary>
		/// The table's keys by name (PRIMARY and its unique keys) with their columns, as the provider read them.
		/// </summary>
		public IDictionary<string, IList<string>> Keys { get; } = new Dictionary<string, IList<string>>(System.StringComparer.OrdinalIgnoreCase);

		public string Name
		{
			get { return TableName; }
		}

		/// <summary>
		/// The columns as the objects mapping dialog lists them.
		/// </summary>
		IDbColumnCollection IDbColumnsContainer.Columns
		{
			get
			{
				DbColumnCollection columns = new DbColumnCollection();
				foreach (string column in Columns)
					columns.Add(new TableRecordsColumn(this, column));
				return columns;
			}
		}

		IList<IDbObject> IDbTable.Triggers
		{
			get { return new IDbObject[0]; }
		}
	}
}
