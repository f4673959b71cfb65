/*
 * Reads the tables of the described database from information_schema.TABLES, keeping rows whose
 * create_options is not null. A join brings in each table's character set by its collation. Each
 * row becomes a MySqlTableModel with engine, collation and charset, placed directly under the root
 * database model stored by BeforeFetch, which must run first. FEDERATED tables also get their
 * connection text, read from SHOW CREATE TABLE output through the table option parser.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.ScriptSupport.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace InvalidObjectReaders
{
	/// <summary>
	/// MySQL tables reader for use with server reader.
	/// </summary>
	internal class TablesReader : ObjectReaderBase
	{
		#region Private Fields

		
		private IDbObjectModel databaseModel;

		#endregion Private Fields

		#region Public Methods

		public TablesReader()
			: base("Tables")
		{ }

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			databaseModel = Context.GetRootModel(DbObjectType.Database);
		}

		public override string GetQuery(string databaseName)
		{
			Dictionary<string, object> replacingKeys = new Dictionary<string, object>();
			object servertype = ServerInfo.GetProperty("MySqlServerType");
			// The mariadb key switches the join to full_collation_name. It is set only for MariaDB
			// servers with a ServerVersionNumber of at least 101001, so a MariaDB server at 100005
			// keeps collation_name, and so does any non-MariaDB server.
			if (servertype is MySqlServerType &&
				(MySqlServerType)servertype == MySqlServerType.MariaDB &&
				ServerInfo.ServerVersionNumber >= 101001)
			{
				replacingKeys.Add("mariadb", 1);
			}

			return string.Format(
				DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
@"SELECT
  t.TABLE_NAME as name,
  t.ENGINE,
  t.TABLE_COLLATION as collation,
  ccsa.character_set_name
FROM information_schema.TABLES t
     LEFT JOIN information_schema.COLLATION_CHARACTER_SET_APPLICABILITY ccsa ON ccsa.#if(mariadb)#full_#endif#collation_name = t.table_collation
WHERE
  t.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND t.create_options IS NOT NULL
ORDER BY
  t.TABLE_NAME #if(collation)#COLLATE #collation# #endif#;", replacingKeys, ServerInfo), QuoteName(databaseName));
		}

		public override void Read(IDataReader reader)
		{
			MySqlTableModel model = new MySqlTableModel(new ObjectModelName(Context.NameConverter), ParentLocation);
			model.Name = reader.GetString(reader.GetOrdinal("name"));
			model.Engine = GetValue<string>(reader, "engine");
			model.Collation = GetValue<string>(reader, "collation");
			model.Charset = GetValue<string>(reader, "character_set_name");
			// The engine name is compared ignoring case, so "federated" also qualifies.
			if(string.Equals(model.Engine, "FEDERATED", StringComparison.InvariantCultureIgnoreCase))
			{
				model.Connection = GetFederatedConnection(ParentLocation.FindConnectionSupport(), model);
			}

			// Tables hang directly under the database, so the root and parent UIDs are both the
			// database's.
			model.RootUID = model.ParentUID = databaseModel.UID;
			model.Parent = GetReference(databaseModel.Name, DbObjectType.Database, DbObjectReferenceType.None);
			AddModel(model, null);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Returns string contains the connection info for FEDERATED table.
		/// </summary>
		/// <param name="connectionSupport">Data connection support.</param>
		/// <param name="model">Table model.</param>
		/// <returns>Connection info.</returns>
		private string GetFederatedConnection(IDataConnectionSupport connectionSupport, MySqlTableModel model)
		{
			// Stays empty when SHOW CREATE TABLE returns no row.
			string result = string.Empty;
			QueryHelper.ExecuteReader(connectionSupport, string.Format("SHOW CREATE TABLE {0}", Context.NameConverter.Build(SchemaObjectNameFormat.Normal, databaseModel.Name, model.Name)),
				showCreateReader => {
					if (showCreateReader.Read())
					{
						// Column index 1 of the SHOW CREATE TABLE result holds the statement text
						// whose options are parsed.
						TableOptions options = new MySqlTableOptionParser(ServiceManager.GetContainer(Constants.MySqlProviderId)).ParseOptions(showCreateReader.GetString(1));
						result = options.Connection;
					}
				}, databaseModel.Name);
			return result;
		}
		#endregion

	}
}
