using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.ComponentModel;
using System.Data;

namespace c3Kb
{
    internal class ViewsReader : e3Am
    {
        public ViewsReader() : base(ReaderName) {}

        public override string GetQuery(string c)
        {
            // Both the schema filter and the sort use the describing collation. The schema name
            // fills {0} only after the collation markers have been processed.
            return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT v.table_name, @@sql_mode AS sql_mode\r\n, v.check_option\r\n  FROM information_schema.views AS v \r\n  WHERE table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  ORDER BY\r\n    v.table_name #if(collation)#COLLATE #collation# #endif#;", P3go()), (object) G3An(c));
        }

        public override void Read(IDataReader c)
        {
            string viewName = c.GetString(c.GetOrdinal("table_name"));
            string sqlMode = c.GetString(c.GetOrdinal("sql_mode"));
            // The view's name is qualified with the current schema's name in single-schema format
            // before the model is looked up.
            MySqlViewModel model = (MySqlViewModel) h3AM(DbObjectType.View, Context.NameConverter.Build(SchemaObjectNameFormat.SingleSchema, new string[2]
            {
            this.r3As.Name,
            viewName
            }), sqlMode);
            // This check runs after the model has been fetched, and it tests the view name, not
            // the model.
            Argument.VerifyNotNull<string>(viewName, string.Format("Could not get a view model in the {0}.", (object) "ViewsReader"));
            model.CheckOptionValue = c.GetString(c.GetOrdinal("check_option"));
            k3KX(model, null);
        }

        public static string ReaderName = "Views";
    }
}
