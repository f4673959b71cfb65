using System;
using System.Collections.Generic;
using System.Data;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// An object of a MySQL database, named by database, type and name; its definition is what the
	/// server's SHOW CREATE gives.
	/// </summary>
	public class MySqlDbObject : DbObject, IDbTable, IDbObjectCollectionProvider
	{
		private static readonly ISchemaObjectNameConverter NameConverter = new MySqlSchemaObjectNameConverter();
		private string ddl;
		private DbColumnCollection columns;
		private IDatabase database;

		public MySqlDbObject(IDataConnectionSupport connectionSupport, string database, string name, string objectType, MySqlDbObject ownerObject = null)
		{
			ConnectionSupport = connectionSupport;
			Owner = database;
			Name = name;
			ObjectType = objectType;
			OwnerObject = ownerObject;
		}

		public override string Name { get; }

		public override string Owner { get; }

		public override string SchemaName
		{
			get { return string.Empty; }
		}

		public override string ObjectType { get; }

		public override string FullName
		{
			get { return OwnerObject != null ? NameConverter.Build(SchemaObjectNameFormat.Normal, Owner, OwnerObject.Name, Name) : NameConverter.Build(SchemaObjectNameFormat.Normal, Owner, Name); }
		}

		public override DbObject OwnerObject { get; }

		public override IDataConnectionSupport ConnectionSupport { get; }

		/// <summary>
		/// The database object this object lives in: the one set, else the database of its name.
		/// </summary>
		public override IDatabase Database
		{
			get { return database ?? this as IDatabase ?? new DbObjects.MySql.MySqlDatabase(ConnectionSupport, ObjectType == "Database" ? Name : Owner); }
			set { database = value; }
		}

		public IList<IDbObject> Triggers { get; } = new List<IDbObject>();

		/// <summary>
		/// A table's columns, from the lines of its definition; other objects have none here.
		/// </summary>
		public IDbColumnCollection Columns
		{
			get
			{
				if (columns == null)
				{
					columns = ReadColumns();
				}
				return columns;
			}
		}

		public override string GetObjectId()
		{
			return ObjectType + ":" + FullName;
		}

		/// <summary>
		/// Reads the definition from the server (again when force is set).
		/// </summary>
		public override void Describe(bool force)
		{
			if (force || ddl == null)
			{
				ddl = ReadDdl();
				columns = null;
			}
		}

		public override string GetDdlText(object options)
		{
			Describe(false);
			return ddl;
		}

		/// <summary>
		/// The children of that type (columns, indexes, triggers) under this table or view.
		/// </summary>
		public IDbObjectCollection GetCollection(string objectType)
		{
			return new MySqlDbObjectCollection(this, objectType);
		}

		public override string ToString()
		{
			return FullName;
		}

		/// <summary>
		/// The object's definition copied into target (the same object of another read) or into a new object; the copy's
		/// columns are its own, so a change to them leaves this object's definition as it is.
		/// </summary>
		public override IDbObject CloneTo(IDbObject target)
		{
			MySqlDbObject copy = target == null ? new MySqlDbObject(ConnectionSupport, Owner, Name, ObjectType, (MySqlDbObject)OwnerObject) : target as MySqlDbObject;
			if (copy == null)
			{
				throw new ArgumentException("A MySQL object is copied into a MySQL object only.", nameof(target));
			}
			copy.ddl = GetDdlText(null);
			copy.columns = null;
			return copy;
		}

		/// <summary>
		/// Puts a column's new line in place of its old one in the definition, where the column is one of this table's.
		/// </summary>
		internal void ReplaceColumnDefinition(MySqlDbColumn column, string oldDefinition, string newDefinition)
		{
			if (columns == null || !columns.Contains(column))
			{
				return;
			}
			string[] lines = ddl.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd();
				bool comma = line.EndsWith(",");
				if ((comma ? line.Substring(0, line.Length - 1) : line).Trim() == oldDefinition)
				{
					lines[i] = lines[i].Substring(0, lines[i].Length - lines[i].TrimStart().Length) + newDefinition + (comma ? "," : string.Empty);
					ddl = string.Join("\n", lines);
					return;
				}
			}
		}

		/// <summary>
		/// The column lines of SHOW CREATE TABLE: those between the brackets that begin with a quoted name.
		/// </summary>
		private DbColumnCollection ReadColumns()
		{
			DbColumnCollection result = new DbColumnCollection();
			if (ObjectType != "Table")
			{
				return result;
			}
			string text = GetDdlText(null);
			int open = text.IndexOf("(\n", StringComparison.Ordinal);
			int close = text.LastIndexOf("\n)", StringComparison.Ordinal);
			if (open < 0 || close < open)
			{
				return result;
			}
			foreach (string line in text.Substring(open + 2, close - open - 2).Split('\n'))
			{
				string definition = line.Trim().TrimEnd(',');
				int end = definition.StartsWith("`") ? definition.IndexOf("` ", 1, StringComparison.Ordinal) : -1;
				while (end > 0 && definition.Substring(1, end - 1).Replace("``", string.Empty).Contains("`"))
				{
					end = definition.IndexOf("` ", end + 1, StringComparison.Ordinal);
				}
				if (end > 0)
				{
					result.Add(new MySqlDbColumn(this, definition.Substring(1, end - 1).Replace("``", "`"), definition));
				}
			}
			return result;
		}

		/// <summary>
		/// SHOW CREATE of the object's type; a database's text is SHOW CREATE DATABASE. Types with no SHOW
		/// CREATE (columns, indexes, constraints) give their owner's text.
		/// </summary>
		private string ReadDdl()
		{
			string statement;
			switch (ObjectType)
			{
				case "Table":
				case "View":
				case "Procedure":
				case "Function":
				case "Trigger":
				case "Event":
				case "Sequence":
				case "Package":
					statement = "SHOW CREATE " + ObjectType.ToUpperInvariant() + " " + FullName;
					break;
				case "Database":
					statement = "SHOW CREATE DATABASE " + NameConverter.QuoteName(Name);
					break;
				default:
					return OwnerObject?.GetDdlText(null) ?? string.Empty;
			}
			string text = null;
			QueryHelper.ExecuteReader(ConnectionSupport, statement, reader =>
			{
				if (reader.Read())
				{
					text = ReadDefinition(reader);
				}
			});
			if (text == null)
			{
				throw new NotExistedException(FullName);
			}
			return text;
		}

		/// <summary>
		/// The row's "Create …" column, or a trigger's "SQL Original Statement".
		/// </summary>
		private string ReadDefinition(IDataReader reader)
		{
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string column = reader.GetName(i);
				if (column.StartsWith("Create ", StringComparison.OrdinalIgnoreCase) || column.Equals("SQL Original Statement", StringComparison.OrdinalIgnoreCase))
				{
					return MySqlDbObjectUtils.GetStringFromReader(reader, i, ConnectionSupport) ?? string.Empty;
				}
			}
			return null;
		}
	}
}
