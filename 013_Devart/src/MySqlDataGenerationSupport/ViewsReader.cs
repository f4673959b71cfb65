/*
 * Reads the view names of a database from information_schema.views and adds a view model for each
 * one, parented to the context's root database model.
 */
using System.Data;
using System.Text;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.SytaTor.Resources;
using Constants = Devart.SytaTor.Common.MySql.Constants;
using Devart.SytaTor.DataGeneration.ConsoleMode;

namespace MySqlDataGenerationSupport
{
internal class ViewsReader : MySqlServerReader
{
public ViewsReader()
: base("Views")
{
}
public override string GetQuery(string database)
{
if (!base.Context.ServerInfo.IsPropertySupported("SupportsInformationSchema"))
{
return string.Empty;
}
// Backslashes and single quotes in the database name are doubled before it fills {0}. Rows are
// sorted by view name.
return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT v.table_name as name\r\nFROM information_schema.views AS v \r\nWHERE\r\n  table_schema #if(collation)#COLLATE #collation# #endif# = \'{0}\'\r\nORDER BY\r\n  v.table_name #if(collation)#COLLATE #collation# #endif#;" , ServerInfo), database.Replace("\\", "\\\\").Replace("'", "''"));
}
public override void Read(IDataReader reader)
{
IDbObjectModel database;
// The root database model must already be set, as PrepareReaders does for a server parent. Its
// name becomes the Database part of the view's name.
database = base.Context.GetRootModel(DbObjectType.Database);
ObjectModelName name;
name = new ObjectModelName(base.Context.NameConverter, null);
name.Parts.Add("Database", database.Name);
name.Parts.Add("Table", reader.GetString(reader.GetOrdinal("name")));
MySqlViewModel view;
// RootUID and ParentUID both take the database UID, and the view is added with no collection type.
view = new MySqlViewModel(name, ParentLocation);
((DbObjectModel)(view)).RootUID = ((DbObjectModel)(view)).ParentUID = database.UID;
((DbObjectModel)(view)).Parent = GetReference(database.Name, DbObjectType.Database);
this.AddModel(view, null);
}
}
}
