/*
 * Immutable description of one database object found by a search: its database, schema, name, type
 * and owning object. The display full name is built once in the constructor by the supplied
 * converter, from whichever of those name parts are non-empty.
 */
using System.Linq;

namespace Devart.SytaTor
{
	public class DbObjectInfo
	{
		private readonly string name;
		private readonly string schema;
		private readonly string database;
		private readonly string dbType;
		private readonly string ownerObjectName;
		private readonly string ownerObjectType;
		private readonly string fullName;

		public DbObjectInfo(string database, string schema, string name, string dbType, string ownerObjectName, string ownerObjectType, ISchemaObjectNameConverter nameConverter)
		{
			this.database = database;
			this.schema = schema;
			this.name = name;
			this.dbType = dbType;
			this.ownerObjectName = ownerObjectName;
			this.ownerObjectType = ownerObjectType;

			// Parts go to the converter in the order database, schema, owner, name, with null or
			// empty ones dropped. E.g. database null, schema "dbo", owner "T", name "C" gives the
			// three parts dbo, T, C.
			this.fullName = nameConverter.Build(0,
				ValidateOptions.ValidateSafe | ValidateOptions.ValidateObject |
				ValidateOptions.ValidateSubScheme | ValidateOptions.ValidateSubObject
				, new[] { Database, Schema, OwnerObjectName, Name }.Where(n => !string.IsNullOrEmpty(n)));
		}

		public string Name
		{
			get { return name; }
		}

		public string Schema
		{
			get { return schema; }
		}

		public string Database
		{
			get { return database; }
		}

		public string DbType
		{
			get { return dbType; }
		}

		public string OwnerObjectName
		{
			get { return ownerObjectName; }
		}

		public string OwnerObjectType
		{
			get { return ownerObjectType; }
		}

		public string FullName
		{
			get { return fullName; }
		}
	}
}
