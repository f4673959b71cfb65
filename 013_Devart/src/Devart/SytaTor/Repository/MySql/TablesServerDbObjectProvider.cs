namespace Devart.SytaTor.Repository.MySql {
  using System.Data;
  using Devart.SytaTor;
  using Devart.SytaTor.Common.MySql;
  using Devart.SytaTor.DbObjectModels;
  using Devart.SytaTor.DbObjectModels.MySql;
  using Devart.SytaTor.Repository;
  #region TablesServerDbObjectProvider
  /// <summary>Provides object models from the server</summary>
  internal class TablesServerDbObjectProvider: MySqlServerDbObjectProviderBase {
  /// <summary>
  /// The provider name "Tables" is what column readers use in SetParentName to link their rows to
  /// the table models this reader produces.
  /// </summary>
  public TablesServerDbObjectProvider()
      : base("Tables") {
  }
  #region GetQuery
  /// <summary>Gets query</summary><param name="database">database - FROM {0}</param><returns>Query text</returns>
  public override string GetQuery(string database){
// The database name is substituted into '{0}' escaped as a string literal. Servers without
// information_schema fall back to SHOW TABLE STATUS, which has no ORDER BY or filtering.
return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
Context.ServerInfo.IsPropertySupported("SupportsInformationSchema")
? @"SELECT
  t.TABLE_NAME as name
FROM information_schema.TABLES t
WHERE
  t.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND t.create_options IS NOT NULL
ORDER BY
  t.TABLE_NAME #if(collation)#COLLATE #collation# #endif#;"
: @"SHOW TABLE STATUS FROM {0}", ServerInfo), database.Replace("\\", "\\\\").Replace("'", "''"));
  }
  #endregion
  #region Read
  /// <summary>Reads data from the server</summary><param name="reader">reader</param>
  public override void Read(IDataReader reader){
// Every table is attached to the database root model, which PrepareReaders sets for the server
// case. Without that root this call has nothing to return.
IDbObjectModel databaseModel = Context.GetRootModel(DbObjectType.Database);
     var objectName = new ObjectModelName(Context.NameConverter);
            objectName.Parts.Add("Database", databaseModel.Name);
            // Only the "name" column is read. The SHOW TABLE STATUS fallback must therefore also
            // produce a column named "name", or GetOrdinal fails.
            objectName.Parts.Add("Table",  reader.GetString(reader.GetOrdinal("name")));
MySqlTableModel model = new MySqlTableModel(objectName, ParentLocation);
                model.RootUID = databaseModel.UID;
                model.ParentUID = databaseModel.UID;
                model.Parent = GetReference(databaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Default);
                   // Null context type: tables are top-level under the database, unlike columns,
                   // which pass their parent's type.
                   AddModel(model, null);
  }
  #endregion
  } // TablesServerDbObjectProvider
  #endregion
}
