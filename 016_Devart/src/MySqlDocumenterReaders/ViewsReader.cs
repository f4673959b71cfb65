/*
 * Reads the views of one MySQL schema into view models. BeforeFetch first loads each view's
 * security type and definer into a dictionary keyed by view name. GetQuery supplies the per-view
 * row query, and Read turns each row into a parsed MySqlViewModel, sets its check option, SQL mode
 * and parent, looks up the view's entry by name, and adds the model. Read uses the dictionary
 * without a null check, so BeforeFetch must run first.
 */
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.ComponentModel;
using System.Collections.Generic;
using System.Data;

namespace MySqlDocumenterReaders
{
    internal class ViewsReader : Devart.SytaTor.Documenter.MySql.ModelReader
    {
        public ViewsReader() : base(ReaderName) {}

        public override string GetQuery(string c)
        {
            // The schema name from PrepareLocation is spliced into the {0} literal after the
            // collation markers are resolved for ServerInfo, and rows come back ordered by view
            // name.
            return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT v.table_name, @@sql_mode AS sql_mode\r\n, v.check_option\r\n  FROM information_schema.views AS v \r\n  WHERE table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  ORDER BY\r\n    v.table_name #if(collation)#COLLATE #collation# #endif#;", ServerInfo), (object) PrepareLocation(c));
        }

        /// <summary>
        /// SECURITY_TYPE and DEFINER of the schema's views by name, which the view query does not select.
        /// </summary>
        private Dictionary<string, string[]> definers;

        public override void BeforeFetch()
        {
            base.BeforeFetch();
            // Rebuilt on every fetch, so entries from an earlier fetch do not carry over.
            definers = new Dictionary<string, string[]>();
            using (IDbCommand command = Context.ConnectionSupport.CreateCommand())
            {
                command.CommandText = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT v.TABLE_NAME, v.SECURITY_TYPE, v.DEFINER FROM information_schema.VIEWS v WHERE v.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif#= @schema", ServerInfo);
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@schema";
                // Unlike GetQuery, this passes the schema as a parameter, taken from the context's
                // database name.
                parameter.Value = Context.GetDatabaseName();
                command.Parameters.Add(parameter);
                using (IDataReader reader = command.ExecuteReader())
                {
                    // A repeated view name keeps the values from the last row read.
                    while (reader.Read())
                        definers[reader.GetString(0)] = new[] { reader.GetString(1), reader.GetString(2) };
                }
            }
        }

        public override void Read(IDataReader c)
        {
            string viewName = c.GetString(c.GetOrdinal("table_name"));
            string sqlMode = c.GetString(c.GetOrdinal("sql_mode"));
            // The name is built in single-schema form from the parent database and the view, and
            // the row's sql_mode is handed to the parser.
            MySqlViewModel model = (MySqlViewModel) ParseModel(DbObjectType.View, Context.NameConverter.Build(SchemaObjectNameFormat.SingleSchema, new string[2]
            {
            this.parentModel.Name,
            viewName
            }), sqlMode);
            Argument.VerifyNotNull<string>(viewName, string.Format("Could not get a view model in the {0}.", (object) "ViewsReader"));
            model.CheckOptionValue = c.GetString(c.GetOrdinal("check_option"));
            model.SqlMode = sqlMode;
            // The parsed model is the script's: it is placed under the database being read.
            model.RootUID = model.ParentUID = parentModel.UID;
            model.Parent = GetReference(parentModel.Name, DbObjectType.Database);
            string[] definer;
            // A view with no dictionary entry keeps Security and Owner unset.
            if (definers.TryGetValue(viewName, out definer))
            {
                model.Security = definer[0];
                // DEFINER becomes a reference to a user object.
                model.Owner = GetReference(definer[1], DbObjectType.User);
            }
            AddModel(model, null);
        }

        public static string ReaderName = "Views";
    }
}
