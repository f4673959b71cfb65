/*
 * Reads the tables of one database from information_schema into table models and passes each model
 * to ERG. BeforeFetch must run first, since it stores the database root model. Read uses that
 * model as the parent, and GetFederatedConnection uses it to qualify names. GetQuery builds one
 * SQL statement per database and adjusts the collation join for newer MariaDB servers. Read turns
 * each returned row into a MySqlTableModel, and FEDERATED tables get an extra SHOW CREATE TABLE
 * round trip to recover their connection string.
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

namespace InvalidObjectSearchers
{
    /// <summary>
    ///     Obtains and reads tables that reference an invalid entity in routines.
    /// </summary>
    internal class TablesReader : ObjectReaderBase
    {
        /// <summary>
        /// Set by BeforeFetch and null until then, so Read and GetFederatedConnection fail if they
        /// are called earlier.
        /// </summary>
        private IDbObjectModel database;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TablesReader" /> class.
        /// </summary>
        public TablesReader()
            : base("Tables")
        {
        }

        /// <summary>
        ///     Does something before fetching result from the reader.
        /// </summary>
        public override void BeforeFetch()
        {
            base.BeforeFetch();
            this.database = base.Context.GetRootModel(DbObjectType.Database);
        }

        /// <summary>
        ///     Returns the query string for the reader.
        /// </summary>
        /// <param name="databaseName">Database name.</param>
        /// <returns>Query string.</returns>
        public override string GetQuery(string databaseName)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            // The server type arrives as an untyped property, so the is check guards the cast; any
            // other value leaves the dictionary empty.
            object property = ((IPropertyProvider)this.GetServerInfo()).GetProperty("MySqlServerType");
            if (property is MySqlServerType && (MySqlServerType)property == MySqlServerType.MariaDb && this.GetServerInfo().ServerVersionNumber >= 101001)
            {
                // This flag feeds the template's #if(mariadb)# block, which turns the join column
                // into full_collation_name.
                dictionary.Add("mariadb", 1);
            }
            // EnsureCorrectDescribingCollation processes the template first, and only its result
            // goes to string.Format, which puts the quoted database name at {0}.
            return string.Format(
                DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
                    "SELECT\r\n  t.TABLE_NAME as name,\r\n  t.ENGINE,\r\n  t.TABLE_COLLATION as collation,\r\n  ccsa.character_set_name\r\nFROM information_schema.TABLES t\r\n     LEFT JOIN information_schema.COLLATION_CHARACTER_SET_APPLICABILITY ccsa ON ccsa.#if(mariadb)#full_#endif#collation_name = t.table_collation\r\nWHERE\r\n  t.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  AND t.create_options IS NOT NULL\r\nORDER BY\r\n  t.TABLE_NAME #if(collation)#COLLATE #collation# #endif#;",
                    dictionary, this.GetServerInfo()), this.QuoteName(databaseName));
        }

        /// <summary>
        ///     Implementation in MySQL data reader. The current record must not be identified.
        /// </summary>
        /// <param name="reader">An instance of <see cref="IDataReader" /> to read data from.</param>
        public override void Read(IDataReader reader)
        {
            // Each row yields a new model, and its name is assigned right after construction from
            // the name column.
            MySqlTableModel mySqlTableModel =
                new MySqlTableModel(new ObjectModelName(base.Context.NameConverter, null), this.GetParentLocation());
            ((DbObjectModel)mySqlTableModel).Name = reader.GetString(reader.GetOrdinal("name"));
            mySqlTableModel.Engine = reader.GetString(reader.GetOrdinal("engine"));
            mySqlTableModel.Collation = reader.GetString(reader.GetOrdinal("collation"));
            mySqlTableModel.Charset = reader.GetString(reader.GetOrdinal("character_set_name"));
            // The engine is compared ignoring case, so both federated and FEDERATED trigger the
            // extra query.
            if (string.Equals(mySqlTableModel.Engine, "FEDERATED", StringComparison.InvariantCultureIgnoreCase))
            {
                mySqlTableModel.Connection = this.GetFederatedConnection(this.GetParentLocation().FindConnectionSupport(), mySqlTableModel);
            }

            ((DbObjectModel)mySqlTableModel).RootUID = ((DbObjectModel)mySqlTableModel).ParentUID =
                this.database.UID;
            ((DbObjectModel)mySqlTableModel).Parent = this.GetReference(this.database.Name, DbObjectType.Database, 0);
            this.ERG(mySqlTableModel, null);
        }

        /// <summary>
        ///     The method obtains connection string for FEDERATED table.
        /// </summary>
        /// <param name="connection">Data Connection.</param>
        /// <param name="table">Table model.</param>
        /// <returns>Connection string</returns>
        private string GetFederatedConnection(IDataConnectionSupport connection, MySqlTableModel table)
        {
            // The result stays empty when SHOW CREATE TABLE returns no row.
            string result = string.Empty;
            QueryHelper.ExecuteReader(connection,
                string.Format("SHOW CREATE TABLE {0}", base.Context.NameConverter.Build(0, this.database.Name,
                    ((DbObjectModel)table).Name)), delegate(IDataReader showCreateReader)
                {
                    if (showCreateReader.Read())
                    {
                        // Column 1 of SHOW CREATE TABLE holds the full CREATE statement, and its
                        // parsed options supply the connection.
                        TableOptions tableOptions =
                            new MySqlTableOptionParser(ServiceManager.GetContainer(connection.Provider))
                                .ParseOptions(showCreateReader.GetString(1));
                        result = tableOptions.Connection;
                    }
                }, this.database.Name);
            return result;
        }
    }
}
