/*
 * Picks the readers that load MySQL server structure and seeds the reader context with the models
 * they hang off. PrepareReaders adds the starting model: a table or view parent is added as is,
 * while a server parent gets a database model for the default database, set as the root model.
 * FillReaders then registers readers: one column reader for a table or view parent, otherwise a
 * tables reader and a views reader, each followed by a column reader tied to it through
 * SetParentName. The tables and views readers look up the root database model that PrepareReaders
 * sets for a server parent.
 */
namespace Devart.SytaTor.Repository.MySql {
  using System;
  using Devart.SytaTor;
  using Devart.SytaTor.DbObjectModels;
  using Devart.SytaTor.DbObjectModels.MySql;
  using Devart.SytaTor.Repository;
  #region MySqlExtendedServerReaderProvider
  /// <summary>Represents the server reader provider for MySql provider</summary>
  internal class MySqlExtendedServerReaderProvider: IServerReaderProvider {
  #region FillReaders
  /// <summary>Fills server reader context</summary><param name="readerContext">Server reader context</param>
  public void FillReaders(IServerReaderContext readerContext){
    // For a single table or view only its columns are read, through the model-based factory, which
    // scopes the column query to that object.
    if((readerContext.Parent.Type == DbObjectType.Table) || (readerContext.Parent.Type == DbObjectType.View)) {
      AddColumnProvider(readerContext, readerContext.Parent);
      return;
    }

    // Tables are registered before views, and each list reader is followed directly by its column
    // reader.
    AddTablesReader(readerContext);
    AddViewsReader(readerContext);

      }
  #endregion
  #region GetServerModel
  /// <summary>
  /// The server model is created fresh for the given location each time.
  /// </summary>
  public IDbObjectModel GetServerModel(ILocation location){
return new MySqlServerModel(location);
  }
  #endregion
  #region PrepareReaders
  /// <summary>Prepares server reader context</summary><param name="context">Server reader context</param><param name="readerContext">Server reader context</param>
  public void PrepareReaders(IDataConnectionSupport context, IServerReaderContext readerContext){
    if(readerContext.Parent.Type == DbObjectType.Table) {
            readerContext.AddModel(readerContext.Parent);
      return;
    }

    if(readerContext.Parent.Type == DbObjectType.View) {
            readerContext.AddModel(readerContext.Parent);
      return;
    }

    if(readerContext.Parent.Type == DbObjectType.Server) {
     // The database model's name has the single part "Database", filled from the context's default
     // database; its root and parent UIDs both point at the server model.
     MySqlDatabaseModel model = new MySqlDatabaseModel(new ObjectModelName(readerContext.NameConverter) { Parts = { { "Database", readerContext.DefaultDatabase } } }, readerContext.Parent.Location, context.ServerInformation);
          model.RootUID = model.ParentUID = readerContext.Parent.UID;
            model.Parent = new DbObjectReference { ObjectType = DbObjectType.Server, Object = readerContext.Parent };
            readerContext.SetRootModel(model);
            readerContext.AddModel(model);
      return;
    }

    // Any other parent type adds no model.
    return;
  }
  #endregion
  #region AddTablesReader
  /// <summary>Adds Tables reader</summary><param name="readerContext">Server reader context</param>
  private void AddTablesReader(IServerReaderContext readerContext){
    TablesServerDbObjectProvider serverReader = new TablesServerDbObjectProvider();
    readerContext.AddReader(serverReader);
    // Without information_schema support only the table list is registered, with no column reader
    // for it.
    if(readerContext.ServerInfo.IsPropertySupported("SupportsInformationSchema")) {
        DescribedColumnDbObjectProvider columnReader = DescribedColumnDbObjectProvider.Factory(readerContext.ServerInfo, DbObjectType.Table);
        // Links the column reader to the tables reader by that reader's name, "Tables".
        columnReader.SetParentName(serverReader.Name);
        readerContext.AddReader(columnReader);
    }
  }
  #endregion
  #region AddColumnProvider
  /// <summary>Adds Column reader</summary><param name="readerContext">Server reader context</param><param name="parent">Parent model</param>
  private void AddColumnProvider(IServerReaderContext readerContext, IDbObjectModel parent){
          readerContext.AddReader(DescribedColumnDbObjectProvider.Factory(readerContext.ServerInfo, parent));
         }
  #endregion
  #region AddViewsReader
  /// <summary>Adds Views reader</summary><param name="readerContext">Server reader context</param>
  private void AddViewsReader(IServerReaderContext readerContext){
    // Views are read only through information_schema, so a server without it gets neither a views
    // reader nor a view column reader.
    if(!readerContext.ServerInfo.IsPropertySupported("SupportsInformationSchema")) return;
     ViewsServerDbObjectProvider serverReader = new ViewsServerDbObjectProvider();
    readerContext.AddReader(serverReader);
        DescribedColumnDbObjectProvider columnReader = DescribedColumnDbObjectProvider.Factory(readerContext.ServerInfo, DbObjectType.View);
        columnReader.SetParentName(serverReader.Name);
        readerContext.AddReader(columnReader);
  }
  #endregion
  } // MySqlExtendedServerReaderProvider
  #endregion
}
