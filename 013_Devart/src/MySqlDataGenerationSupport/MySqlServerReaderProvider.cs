/*
 * Decides which readers run and which models seed the context, based on the type of the object
 * being described. For a single table or view, only that object's columns are read and the object
 * itself is the seed. For other parents, table and view readers are queued, each followed by a
 * dependent columns reader; for a server, a database model for the default database becomes the
 * root.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Repository.MySql;
using Devart.Shell;
using Devart.SytaTor.Resources;
using Constants = Devart.SytaTor.Common.MySql.Constants;
using Devart.SytaTor.DataGeneration.ConsoleMode;

namespace MySqlDataGenerationSupport
{
internal class MySqlServerReaderProvider : IServerReaderProvider
{
public void FillReaders(IServerReaderContext context)
{
// Any parent other than a table or view, including a server, gets the full table and view readers.
if (((context.Parent.Type == DbObjectType.Table) 
|| (context.Parent.Type == DbObjectType.View)))
{
this.AddColumnsReader(context, context.Parent);
}
else
{
this.AddTableReaders(context);
this.AddViewReaders(context);
}
}
public IDbObjectModel GetServerModel(ILocation location)
{
return new MySqlServerModel(location);
}
public void PrepareReaders(IDataConnectionSupport connection, IServerReaderContext context)
{
if ((context.Parent.Type == DbObjectType.Table))
{
context.AddModel(context.Parent);
}
else
{
if ((context.Parent.Type == DbObjectType.View))
{
context.AddModel(context.Parent);
}
else
{
// Parent types other than Table, View and Server add no seed model.
if ((context.Parent.Type == DbObjectType.Server))
{
MySqlDatabaseModel database;
// The database model is named after the context's default database and has the server as both its
// root and its parent.
database = new MySqlDatabaseModel(new ObjectModelName(context.NameConverter, null) { Parts = {
                                {
                                    "Database",
                                    context.DefaultDatabase
                                }} }, context.Parent.Location, connection.ServerInformation);
((DbObjectModel)(database)).RootUID = database.ParentUID = context.Parent.UID;
((DbObjectModel)(database)).Parent = new DbObjectReference() { ObjectType = DbObjectType.Server, Object = context.Parent };
context.SetRootModel(database);
context.AddModel(database);
}
}
}
}
private void AddTableReaders(IServerReaderContext context)
{
TablesServerDbObjectProvider tablesReader;
tablesReader = new TablesServerDbObjectProvider();
context.AddReader(tablesReader);
// The tables reader is added even without information_schema, but its columns reader is added only
// with it.
if (context.ServerInfo.IsPropertySupported("SupportsInformationSchema"))
{
var columnsReader = ColumnsReaderBase.CreateForType(context.ServerInfo, DbObjectType.Table);
// The columns reader looks up each row's table in the collection it takes in BeforeFetch, so it is
// declared dependent on the tables reader by name.
columnsReader.AddDependency(tablesReader.Name);
context.AddReader(columnsReader);
}
}
private void AddColumnsReader(IServerReaderContext context, IDbObjectModel parent)
{
context.AddReader(ColumnsReaderBase.CreateForModel(context.ServerInfo, parent));
}
private void AddViewReaders(IServerReaderContext context)
{
if (context.ServerInfo.IsPropertySupported("SupportsInformationSchema"))
{
// This uses the ViewsReader from MySqlDocumenterReaders, not the one in this namespace.
MySqlDocumenterReaders.ViewsReader viewsReader;
viewsReader = new MySqlDocumenterReaders.ViewsReader();
context.AddReader(viewsReader);
var columnsReader = ColumnsReaderBase.CreateForType(context.ServerInfo, DbObjectType.View);
columnsReader.AddDependency(viewsReader.Name);
context.AddReader(columnsReader);
}
}
}
}
