using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare.CustomQuery
{
	/// <summary>
	/// A query whose rows a data comparison compares as a table's: its name, its text, the database (Owner) and
	/// connection it runs on, and, once described, its columns and key (the columns a table's primary key gives it).
	/// </summary>
	public class DbCustomQuery : TableRecords, IDbTable, DbSourceObject
	{
		public DbCustomQuery()
			: base(null, new List<string>(), new List<string>())
		{
		}

		public new string Name
		{
			get { return TableName; }
			set { TableName = value; }
		}

		public string Owner { get; set; }

		public string SchemaName
		{
			get { return Owner; }
		}

		public string FullName
		{
			get { return Name; }
		}

		public IDataConnectionSupport ConnectionSupport { get; set; }

		public string SourceText { get; set; }

		public string SourceTextInternal
		{
			get { return SourceText; }
			set { SourceText = value; }
		}

		public override string ObjectType
		{
			get { return "CustomQuery"; }
		}

		public new IDbColumnCollection Columns
		{
			get { return ((IDbColumnsContainer)this).Columns; }
		}

		/// <summary>
		/// Takes the columns and the key from a reader of the query.
		/// </summary>
		internal void Describe(IDataReader reader)
		{
			List<string> columns = (List<string>)base.Columns;
			List<string> key = (List<string>)KeyColumns;
			columns.Clear();
			key.Clear();
			Keys.Clear();
			DataTable schema = reader.GetSchemaTable();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				columns.Add(reader.GetName(i));
				if (schema != null && schema.Columns.Contains("IsKey") && i < schema.Rows.Count && schema.Rows[i]["IsKey"] as bool? == true)
					key.Add(reader.GetName(i));
			}
			if (key.Count > 0)
				Keys["PRIMARY"] = key.ToList();
		}

		/// <summary>
		/// Runs the query: its rows, under its name, keyed as it was described.
		/// </summary>
		public DbCustomQuery ReadRecords()
		{
			DbCustomQuery records = new DbCustomQuery { Name = Name, Owner = Owner, ConnectionSupport = ConnectionSupport, SourceText = SourceText };
			QueryHelper.ExecuteReader(ConnectionSupport, SourceText, Owner, reader =>
			{
				records.Describe(reader);
				records.ReadRows(reader);
			});
			return records;
		}
	}
}
