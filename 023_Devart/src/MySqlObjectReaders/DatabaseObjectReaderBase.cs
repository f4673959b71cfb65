/*
 * Shared base for readers that describe objects inside one MySQL database. BeforeFetch caches the
 * database and server root models from the reader context. Derived readers use those models in
 * Read, so BeforeFetch must run first. ParseCreateStatement runs a SHOW CREATE query, takes one
 * column of its first row, and passes that text and the SQL mode to MySqlCommonUtils.ParseModel.
 */
using System.Collections;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace MySqlObjectReaders
{
  internal abstract class DatabaseObjectReaderBase : ServerReaderBase
  {
    /// <summary>
    /// Both root models stay null until BeforeFetch copies them from the context; overrides must
    /// call base.BeforeFetch to keep them filled.
    /// </summary>
    protected IDbObjectModel rootServerModel;
    protected IDbObjectModel rootDatabaseModel;

    public DatabaseObjectReaderBase(string name)
      : base(name)
    {
    }

    public override void BeforeFetch()
    {
      base.BeforeFetch();
      this.rootDatabaseModel = this.Context.GetRootModel(DbObjectType.Database);
      this.rootServerModel = this.Context.GetRootModel(DbObjectType.Server);
    }

    protected bool SupportsDateTimePrecision() => this.Context.ServerInfo.IsPropertySupported("SupportsDateTimePrecision");

    protected bool SupportsInformationSchema() => this.Context.ServerInfo.IsPropertySupported("SupportsInformationSchema");

    /// <summary>
    /// The result has two levels: an object named tblName whose parent is the reference for
    /// database dbName.
    /// </summary>
    protected IDbObjectReference CreateReference(
      string dbName,
      string tblName,
      DbObjectType type,
      DbObjectReferenceType refType = DbObjectReferenceType.Normal)
    {
      return (IDbObjectReference) new DbObjectReference()
      {
        ReferenceType = refType,
        Name = tblName,
        Location = this.ParentLocation,
        ObjectType = type,
        Parent = this.GetReference(dbName, DbObjectType.Database, DbObjectReferenceType.Normal)
      };
    }

    protected IDbObjectReference CreateTableSourceChildReference(
      string dbName,
      string srcName,
      string evnName,
      DbObjectType evnType,
      DbObjectReferenceType evnRefType)
    {
      // The table source reference becomes the parent, which gives three levels: database, then
      // table source srcName, then the child evnName.
      IDbObjectReference dbObjectReference = this.CreateReference(dbName, srcName, DbObjectType.TableSource);
      return (IDbObjectReference) new DbObjectReference()
      {
        ReferenceType = evnRefType,
        Name = evnName,
        Location = this.ParentLocation,
        Parent = dbObjectReference,
        ObjectType = evnType
      };
    }

    /// <summary>
    /// Returns null when the query yields no row. Otherwise only the first row is read, and index
    /// selects its zero-based column.
    /// </summary>
    private string ReadCreateStatement(string database, string query, int index)
    {
      string res = (string) null;
      QueryHelper.ExecuteReader(this.ParentLocation.FindConnectionSupport(), query, (System.Data.IDataParameter[]) null, (System.Action<System.Data.IDataReader>) (showCreateReader =>
      {
        if (!showCreateReader.Read())
          return;
        res = showCreateReader.GetString(index);
      }), database);
      return res;
    }

    /// <summary>
    /// The statement is always read in the root database's context. A null statement from an empty
    /// result is still passed to ParseModel, so callers check the model with
    /// Argument.VerifyNotNull.
    /// </summary>
    protected TModel ParseCreateStatement<TModel>(string query, int index, DbObjectType type, string sqlMode) where TModel : class, IDbObjectModel => MySqlCommonUtils.ParseModel<TModel>(this.ReadCreateStatement(this.rootDatabaseModel.Name, query, index), type, this.rootDatabaseModel.Name, this.Context.ServerInfo, sqlMode, (ICategorizedErrorHandler) null, this.ParentLocation);
  }
}
