/*
 * Reads MySQL column and view metadata into object models. DescribedColumnDbObjectProvider.Factory
 * chooses a column reader from server capabilities: one that runs SHOW FULL COLUMNS for a single
 * object when information_schema is missing, a plain information_schema reader, or one that also
 * joins GEOMETRY_COLUMNS on MySQL servers that report SRID support. Each reader supplies its query
 * through GetQuery, and Read turns each row into a MySqlColumnModel whose type text is parsed by
 * the script mapper before SetParent attaches it. A reader built for a model filters to that one
 * table, while one built for an object type reads every column of the database and finds parents
 * by table name.
 */
namespace Devart.SytaTor.Repository.MySql {
  using System;
  using System.Data;
  using Devart.SytaTor;
  using Devart.SytaTor.Common.MySql;
  using Devart.SytaTor.DbObjectModels;
  using Devart.SytaTor.DbObjectModels.MySql;
  using Devart.SytaTor.Repository;
  using Devart.Shell;
  #region ChildDbObjectProviderBase
  /// <summary>Base reader for objects that belong to a parent model</summary>
  internal abstract class ChildDbObjectProviderBase: MySqlServerDbObjectProviderBase {
    /// <summary>
    /// Set only by the model constructor; when null, SetParent finds parents by name and the
    /// information_schema queries drop their table filter.
    /// </summary>
    protected readonly IDbObjectModel ParentModel;

    /// <summary>
    /// Type of the parent objects, passed to InitModel for every attached child.
    /// </summary>
    protected readonly DbObjectType ContextDbObjectType;

    /// <summary>Finds the parent model by its name</summary><param name="parentName">Parent name</param><returns>Parent model or null</returns>
    protected abstract IDbObjectModel FindParentModel(string parentName);

    /// <summary>Initializes an instance of ChildDbObjectProviderBase class</summary><param name="model">Parent model</param><param name="name">Provider name</param>
    protected ChildDbObjectProviderBase(IDbObjectModel model, string name): this(model.Type, name) {
      // The chained constructor has already stored model.Type as ContextDbObjectType.
      ParentModel = model;
    }

    /// <summary>Initializes an instance of ChildDbObjectProviderBase class</summary><param name="type">Parent type</param><param name="name">Provider name</param>
    protected ChildDbObjectProviderBase(DbObjectType type, string name): base(name) {
      ContextDbObjectType = type;
    }

    /// <summary>Attaches the model to its parent</summary><param name="model">Model</param><param name="parentName">Parent name</param>
    protected void SetParent(IDbObjectModel model, string parentName) {
      // A fixed parent model wins; otherwise the parent is looked up by the table name from the
      // row.
      IDbObjectModel parent = ParentModel ?? FindParentModel(parentName);
      // When no parent is found the model gets no parent link and InitModel is not called for it.
      if (parent != null) {
        model.RootUID = parent.RootUID;
        model.ParentUID = parent.UID;
        model.Parent = GetObjectReference(parentName, parent.Type, DbObjectReferenceType.Default);
        InitModel(model, ContextDbObjectType);
      }
    }

    /// <summary>
    /// Pairs a describe-model collection with a position in it; the index starts at 0 unless given.
    /// </summary>
    protected struct DescribeModelCursor {
      public int Index;
      public IDescribeModelCollection Collection;

      public DescribeModelCursor(IDescribeModelCollection collection, int index = 0) {
        Collection = collection;
        Index = index;
      }
    }
  } // ChildDbObjectProviderBase
  #endregion
  #region DescribedColumnDbObjectProvider
  /// <summary>Extended Columns reader</summary>
  internal abstract class DescribedColumnDbObjectProvider: MySqlColumnDbObjectProvider {
    /// <summary>
    /// Three outcomes: no information_schema gives the legacy SHOW FULL COLUMNS reader, a non-MySQL
    /// server type or no SRID support gives the plain information_schema reader, and otherwise the
    /// geometry-aware reader.
    /// </summary>
    public static DescribedColumnDbObjectProvider Factory(IServerInformation serverInformation, IDbObjectModel model) {
      if (!serverInformation.IsPropertySupported("SupportsInformationSchema")) {
        return new LegacyDescribedColumnDbObjectProvider(model);
      }

      if (!IsMySqlServer(serverInformation) || !serverInformation.IsPropertySupported("SupportsSrid")) {
        return new InformationSchemaColumnDbObjectProvider(model);
      } else {
        return new InformationSchemaGeometryColumnDbObjectProvider(model);
      }
    }  
    #region Factory
    /// <summary>Column reader factory</summary><param name="serverInformation">Server information</param><param name="type">Column type</param><returns>Column reader</returns>
    public static DescribedColumnDbObjectProvider Factory(IServerInformation serverInformation, DbObjectType type) {
      // This overload never returns the legacy reader, which has only a model constructor; without
      // information_schema support it also returns the information_schema reader.
      if (!serverInformation.IsPropertySupported("SupportsInformationSchema")) {
        return new InformationSchemaColumnDbObjectProvider(type);
      }

      if (!IsMySqlServer(serverInformation) || !serverInformation.IsPropertySupported("SupportsSrid")) {
        return new InformationSchemaColumnDbObjectProvider(type);
      } else {
        return new InformationSchemaGeometryColumnDbObjectProvider(type);
      }
    }
    #endregion
    #region Constructor.DescribedColumnDbObjectProvider DbObjectModel
    /// <summary>Initializes an instance of DescribedColumnDbObjectProvider class</summary><param name="model">dbObjectModel</param>
    protected DescribedColumnDbObjectProvider(IDbObjectModel model): base(model, string.Format("Columns_{0}", model.Type)) {
    }
    #endregion
    #region Constructor.DescribedColumnDbObjectProvider DbObjectType
    /// <summary>Initializes an instance of DescribedColumnDbObjectProvider class</summary><param name="type">type</param>
    protected DescribedColumnDbObjectProvider(DbObjectType type): base(type, string.Format("Columns of {0}", type)) { }
    #endregion
    #region ReadColumnFromString
    /// <summary>Reads column from passed db object model and its texted data type</summary>
    /// <param name="column">column to fill</param>
    /// <param name="stringifiedDataType">column's string representation of db</param>
    /// <remarks>
    /// Used only in DescribedColumnDbObjectProvider readers
    /// </remarks>
    protected void ReadColumnFromString(MySqlColumnModel column, string stringifiedDataType) {
      // Each call resolves a fresh mapper and connection from the MySQL provider's container, so
      // the type text is parsed independently for every row.
      IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);

      IObjectMapper mapper = container.Resolve<IObjectMapper>("Script", new object[] { });
      var typeLocation = new ScriptLocation(Constants.MySqlProviderId,
                                             "{5ED31D32-20E1-4499-A794-3AFCF7B79A84}", LocationType.Inner);
      // The column type text itself is the script source that the connection parses.
      var connection = container.Resolve<IScriptSourceConnection>(stringifiedDataType, typeLocation);
      // Starting at the DomainName rule parses the text as a lone data type, such as
      // "varchar(20)", rather than a full statement.
      connection.StartRule = StartParseRule.DomainName;
      // Passing the server information lets the parser apply this server's type rules.
      connection.ServerInformation = ServerInfo;
      var objectModels = mapper
                         .Load(null
                               , new RepositoryOptions(connection)
                               , null);
      // Only the first loaded model is used, and only if it is a data type model; an empty or null
      // result, or any other model kind, leaves the column with a null DataType.
      var datatype = objectModels != null && objectModels.Count > 0
                   ? objectModels[0] as IDataTypeModel
                   : null;
      column.DataType = datatype?.GetReference();
    }

    /// <summary>Makes a value safe to embed in a quoted SQL string literal</summary>
    protected static string EscapeLiteral(string value) {
      // Doubles backslashes and single quotes, so it's a\b becomes it''s a\\b; null stays null.
      return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
    }

    private static bool IsMySqlServer(IServerInformation serverInformation) {
        // The property is cast straight to MySqlServerType; any other server type makes Factory
        // pick the reader without the geometry join.
        return (MySqlServerType)serverInformation.GetProperty("MySqlServerType") == MySqlServerType.MySql;
    }
    #endregion
  } // DescribedColumnDbObjectProvider
  #endregion
  #region InformationSchemaColumnDbObjectProvider
  /// <summary>Reads columns from information_schema</summary>
  internal class InformationSchemaColumnDbObjectProvider: DescribedColumnDbObjectProvider {
    public InformationSchemaColumnDbObjectProvider(IDbObjectModel model): base(model) {
    }

    public InformationSchemaColumnDbObjectProvider(DbObjectType type): base(type) {
    }

    /// <summary>Gets query</summary><param name="database">database - {0}</param><returns>Query text</returns>
    public override string GetQuery(string database) {
      // The collation markers are resolved against the server information first, and {0} and {1}
      // are filled afterwards by string.Format.
      string query = DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT
  c.table_name,
  c.column_name,
  c.column_type,
  c.is_nullable
FROM information_schema.columns c
WHERE
  c.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'{1}
ORDER BY
  c.table_name #if(collation)#COLLATE #collation# #endif#
, c.column_name;", ServerInfo);
      string tableFilter = string.Empty;
      // Only a reader built for a model narrows the query to that table, compared with the binary
      // utf8 collation so the match is case-sensitive.
      if (ParentModel != null) {
        tableFilter = " AND c.table_name COLLATE utf8_bin = '" + EscapeLiteral(ParentModel.Name) + "' ";
      }
      // {0} receives the escaped database name, while {1} receives the escaped table filter or
      // an empty string.
      return string.Format(query, EscapeLiteral(database), tableFilter);
    }

    /// <summary>Reads data from the server</summary><param name="reader">reader</param>
    public override void Read(IDataReader reader) {
      // The column is created without a parent, which SetParent attaches at the end once name,
      // type and nullability are filled.
      MySqlColumnModel column = new MySqlColumnModel(new ObjectModelName(Context.NameConverter), Location);
      string tableName = reader.GetString(reader.GetOrdinal("table_name"));
      column.Name = reader.GetString(reader.GetOrdinal("column_name"));
      ReadColumnFromString(column, reader.GetString(reader.GetOrdinal("column_type")));
      // Only the exact text "YES" makes the column nullable; any other value leaves it not
      // nullable.
      column.Nullable = reader.GetString(reader.GetOrdinal("is_nullable")) == "YES";
      SetParent(column, tableName);
    }
  } // InformationSchemaColumnDbObjectProvider
  #endregion
  #region InformationSchemaGeometryColumnDbObjectProvider
  /// <summary>Reads columns from information_schema including spatial reference identifiers</summary>
  internal class InformationSchemaGeometryColumnDbObjectProvider: DescribedColumnDbObjectProvider {
    public InformationSchemaGeometryColumnDbObjectProvider(IDbObjectModel model): base(model) {
    }

    public InformationSchemaGeometryColumnDbObjectProvider(DbObjectType type): base(type) {
    }

    /// <summary>Gets query</summary><param name="database">database - {0}</param><returns>Query text</returns>
    public override string GetQuery(string database) {
      // The LEFT OUTER JOIN matches on schema, table and column name and keeps columns with no
      // GEOMETRY_COLUMNS entry, giving them a null SRID.
      string query = DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT
  c.table_name,
  c.column_name,
  c.column_type,
  c.is_nullable,
  gc.SRID
FROM information_schema.columns c
  LEFT OUTER JOIN information_schema.GEOMETRY_COLUMNS gc
    ON c.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif#
    AND c.TABLE_NAME #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_NAME #if(collation)#COLLATE #collation# #endif#
    AND c.COLUMN_NAME #if(collation)#COLLATE #collation# #endif# = gc.F_GEOMETRY_COLUMN #if(collation)#COLLATE #collation# #endif#
WHERE
  c.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'{1}
ORDER BY
  c.table_name #if(collation)#COLLATE #collation# #endif#
, c.column_name;", ServerInfo);
      string tableFilter = string.Empty;
      // Same single-table filter and escaping as the plain information_schema reader.
      if (ParentModel != null) {
        tableFilter = " AND c.table_name COLLATE utf8_bin = '" + EscapeLiteral(ParentModel.Name) + "' ";
      }
      return string.Format(query, EscapeLiteral(database), tableFilter);
    }

    /// <summary>Reads data from the server</summary><param name="reader">reader</param>
    public override void Read(IDataReader reader) {
      // Reads the same four fields as the plain information_schema reader and attaches the column
      // the same way.
      MySqlColumnModel column = new MySqlColumnModel(new ObjectModelName(Context.NameConverter), Location);
      string tableName = reader.GetString(reader.GetOrdinal("table_name"));
      column.Name = reader.GetString(reader.GetOrdinal("column_name"));
      ReadColumnFromString(column, reader.GetString(reader.GetOrdinal("column_type")));
      column.Nullable = reader.GetString(reader.GetOrdinal("is_nullable")) == "YES";
      SetParent(column, tableName);
    }
  } // InformationSchemaGeometryColumnDbObjectProvider
  #endregion
  #region LegacyDescribedColumnDbObjectProvider
  /// <summary>Reads columns of a single object on servers without information_schema</summary>
  internal class LegacyDescribedColumnDbObjectProvider: DescribedColumnDbObjectProvider {
    public LegacyDescribedColumnDbObjectProvider(IDbObjectModel model): base(model) {
    }

    /// <summary>Gets query</summary><param name="database">database</param><returns>Query text</returns>
    public override string GetQuery(string database) {
      // Names the object by the parent model's full name, so this reader works only when built
      // with a model.
      return string.Format("SHOW FULL COLUMNS FROM {0}", ParentModel.FullName);
    }

    /// <summary>Reads data from the server</summary><param name="reader">reader</param>
    public override void Read(IDataReader reader) {
      MySqlColumnModel column = new MySqlColumnModel(new ObjectModelName(Context.NameConverter), Location);
      // Rows carry no table name here, so the parent's own name is used for every row.
      string tableName = ParentModel.Name;
      column.Name = reader.GetString(reader.GetOrdinal("field"));
      ReadColumnFromString(column, reader.GetString(reader.GetOrdinal("type")));
      // SHOW FULL COLUMNS reports nullability in its "null" column, and only "YES" makes the
      // column nullable.
      column.Nullable = reader.GetString(reader.GetOrdinal("null")) == "YES";
      SetParent(column, tableName);
    }
  } // LegacyDescribedColumnDbObjectProvider
  #endregion
  #region ViewsServerDbObjectProvider
  /// <summary>Provides object models from the server</summary>
  internal class ViewsServerDbObjectProvider: MySqlServerDbObjectProviderBase {
  public ViewsServerDbObjectProvider()
      : base("Views") {
  }
  #region GetQuery
  /// <summary>Gets query</summary><param name="database">database - FROM {0}</param><returns>Query text</returns>
  public override string GetQuery(string database){
      // Without information_schema the query is an empty string.
      if (!Context.ServerInfo.IsPropertySupported("SupportsInformationSchema")) return string.Empty;
// The database name goes into '{0}' escaped as a string literal.
return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation( @"SELECT v.table_name as name
FROM information_schema.views AS v 
WHERE
  table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
ORDER BY
  v.table_name #if(collation)#COLLATE #collation# #endif#;", ServerInfo), EscapeViewLiteral(database));
  }

  /// <summary>
  /// Same escaping as EscapeLiteral: backslashes and single quotes are doubled, null stays null.
  /// </summary>
  private static string EscapeViewLiteral(string value) {
    return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
  }
  #endregion
  #region Read
  /// <summary>Reads data from the server</summary><param name="reader">reader</param>
  public override void Read(IDataReader reader){
// Relies on the root database model set before reading; each view's name is built from that
// database's name and the row's name column.
IDbObjectModel databaseModel = Context.GetRootModel(DbObjectType.Database);
     var objectName = new ObjectModelName(Context.NameConverter);
            objectName.Parts.Add("Database", databaseModel.Name);
            objectName.Parts.Add("Table",  reader.GetString(reader.GetOrdinal("name")));
            MySqlViewModel model = new MySqlViewModel(objectName, Location);
                // Both root and parent UID are the database's UID, making each view a direct child
                // of the database.
                model.RootUID = databaseModel.UID;
                model.ParentUID = databaseModel.UID;
                model.Parent = GetObjectReference(databaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Default);
                   // Views are initialized with a null context type, unlike column models, which
                   // get their parent's type.
                   InitModel(model, null);
  }
  #endregion
  } // ViewsServerDbObjectProvider
  #endregion
}
