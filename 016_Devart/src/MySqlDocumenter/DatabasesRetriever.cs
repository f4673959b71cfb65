/*
 * Lists the server's databases and adds one database model per row under the server root model.
 * Both GetQuery and BeforeFetch must run before Read. GetQuery records the requested database
 * name, which AddDatabase uses to choose the root model. BeforeFetch fetches the server model,
 * which AddDatabase uses for the parent identifiers.
 */
using System.Data;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace MySqlDocumenter
{
	class DatabasesRetriever : ServerReaderBase
	{
		private IDbObjectModel serverModel;
		private string currentDatabase;
		public DatabasesRetriever()
			: base("Databases")
		{ }

		public override string GetQuery(string database)
		{
			currentDatabase = database;

			// Servers with a version number of at least 50000 read SCHEMATA, which also supplies
			// the collation; older servers use SHOW DATABASES, which returns names only.
			if (IsSchemataSupported())
			{
				return @"SELECT 
  SCHEMA_NAME AS name,
  DEFAULT_CHARACTER_SET_NAME AS character_name,
  DEFAULT_COLLATION_NAME AS collation
  FROM INFORMATION_SCHEMA.SCHEMATA
  WHERE SCHEMA_NAME != 'information_schema';";
			}

			return "SHOW DATABASES;";
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			serverModel = Context.GetRootModel(DbObjectType.Server);
		}

		public override void Read(IDataReader reader)
		{
			var database = new MySqlDatabaseModel(new ObjectModelName(Context.NameConverter), ParentLocation, Context.ServerInfo);
			database.Members.LoadUpMask = DbObjectType.Schema;
			// Column 0 holds the name in both query forms.
			database.Name = (reader.GetString(0));

			if (IsSchemataSupported())
			{
				database.Collation = (string)Context.ServerInfo.GetProperty("Utf8Collation", reader.GetString(reader.GetOrdinal("collation")));

				if (!string.IsNullOrEmpty(database.Collation))
				{
					database.CharacterSet = (string)Context.ServerInfo.GetProperty("CharsetByCollation", database.Collation);
				}
			}

			AddDatabase(database);
		}

		private bool IsSchemataSupported()
		{
			return Context.ServerInfo.ServerVersionNumber >= 50000;
		}

		private void AddDatabase(IDbObjectModel database)
		{
			// The comparison is exact and case-sensitive; the matching database becomes the
			// context root model.
			if (database.Name == currentDatabase)
			{
				Context.SetRootModel(database);
			}

			database.RootUID = database.ParentUID = serverModel.UID;
			database.Parent = new DbObjectReference() { ObjectType = DbObjectType.Server };
			AddModel(database);
		}
	}
}
