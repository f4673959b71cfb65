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
		/// The database object this object lives in.
		/// </summary>
		public override DbObject Database
		{
			get { return ObjectType == "Database" ? this : new MySqlDbObject(ConnectionSupport, Owner, Owner, "Database"); }
		}

		public IList<IDbObject> Triggers { get; } = new List<IDbObject>();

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
