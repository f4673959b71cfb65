using Devart.Common;
using Devart.SytaTor.Utils;
using Devart.Shell;
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Repository;
using Devart.SytaTor;
using System.Data;
using Devart.SytaTor.DbObjectModels;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace ServerModelReaders
{
  /// <summary>
  /// Base for information-schema readers: holds the query name, its dependencies and a per-fetch
  /// cache of models grouped by object type.
  /// </summary>
  internal abstract class ServerReaderBase : IServerReader
  {
    private List<string> _dependsOn = null;

    private SortedList<DbObjectType, IDescribeModelCollection> _cacheModels;

    public abstract string GetQuery(string schema);
    public abstract void Read(IDataReader dr);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ServerReaderBase(string name)
    {
      Name = name;
    }

    /// <summary>
    /// Gets the reader name
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the query context
    /// </summary>
    public IServerReaderContext Context { get; set; }

    /// <summary>
    /// Gets the default location of current context
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected ILocation GetLocation()
    {
      return Context.Parent.Location;
    }

    /// <summary>
    /// Gets the default properties cache for temporary DbObjectModel
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IPropertiesCache GetPropertiesCache()
    {
      return Context.PropertiesCache;
    }

    /// <summary>
    /// Returns service for query property providing
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IServerInformation GetServerInfo()
    {
      if (Context == null)
        return null;

      return Context.ServerInfo;
    }

    /// <summary>
    /// Gets the queries, that should be called before that
    /// </summary>
    public IList<string> DependsOn
    {
      get
      {
        // Returns a read-only view so callers cannot change the dependency list other than through
        // AddDependency.
        if (_dependsOn == null)
          return CollectionUtils.GetEmptyList<string>();
        else
          return _dependsOn.AsReadOnly();
      }
    }

    /// <summary>
    /// Adds dependency to the query
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddDependency(string queryName)
    {
      if (_dependsOn == null)
        _dependsOn = new List<string>();

      _dependsOn.Add(queryName);
    }

    /// <summary>
    /// Occures before Read - creates a new model cache
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void BeforeFetch()
    {
      // The cache is recreated on every fetch, so BeforeFetch must run before any
      // AddModelToCollection call.
      _cacheModels = new SortedList<DbObjectType, IDescribeModelCollection>();
    }

    /// <summary>
    /// Occures after Read - passes the cached models to the context
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void AfterFetch()
    {
      Context.SetCollection(this, _cacheModels);
    }

    /// <summary>
    /// Adds the model to context's collection of DescribeModel's
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void AddModelToCollection(IDbObjectModel model, DbObjectType type = null)
    {
      // The model is always registered with the context, and also cached under its own type
      // combined with the optional extra type flag.
      Context.AddModel(model);

      DbObjectType key = model.Type;
      if (type != null)
        key |= type;

      IDescribeModelCollection list = null;
      if (!_cacheModels.TryGetValue(key, out list))
      {
        list = new ListModelCollection();
        _cacheModels.Add(key, list);
      }

      list.Add(model);
    }

    /// <summary>
    /// Creates default IDbObjectReference instance with the specified location
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference CreateReference(string name, DbObjectType type, string desc, ILocation location)
    {
      DbObjectReference result = new DbObjectReference()
      {
        Description = desc,
        Name = name,
        Location = location,
        Type = type
      };

      // Database-level objects get a parent reference to the current database so they resolve in
      // the right scope.
      if (DbObjectType.DatabaseLevelObjects.Contains(type))
        result.Parent = CreateLocatedReference(Context.GetDatabaseName(), DbObjectType.Database);

      return result;
    }

    /// <summary>
    /// Creates default IDbObjectReference instance with context location
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference CreateLocatedReference(string name, DbObjectType type, string desc = null)
    {
      return CreateReference(name, type, desc, GetLocation());
    }

    /// <summary>
    /// Reads an object name from the data row and creates a reference for it
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference ReadReference(DbObjectType type, string desc, IDataReader row, string nameColumn)
    {
      var name = ReadColumn<string>(row, nameColumn);
      // A null or empty name yields no reference rather than one with a blank name.
      if (string.IsNullOrEmpty(name))
      {
        return null;
      }

      return CreateLocatedReference(name, type, desc);
    }

    /// <summary>
    /// Creates a reference and adds it to the specified model
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference BindReference(IDbObjectModel parent, string name, DbObjectType type, string desc)
    {
      if (parent == null)
        throw new BindServerModelsException();

      IDbObjectReference result = CreateReference(name, type, desc, parent.Location);
      parent.AddReference(result);

      return result;
    }

    /// <summary>
    /// Creates a reference from the data row and adds it to the specified model
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference BindOptionalReference(IDbObjectModel parent, DbObjectType type, string desc, IDataReader data, string nameColumn)
    {
      if (parent == null)
        throw new BindServerModelsException();

      // Unlike BindReference, a missing name is not an error; nothing is added and null is
      // returned.
      IDbObjectReference result = ReadReference(type, desc, data, nameColumn);
      if (null != result)
      {
        parent.AddReference(result);
      }

      return result;
    }

    /// <summary>
    /// Typified data reader cell accesor.
    /// </summary>
    /// <typeparam name="T">Returned type</typeparam>
    /// <param name="row">Data represtentation</param>
    /// <param name="column">Column name</param>
    /// <param name="defaultValue">Value, that is returned when column value is empty</param>
    /// <returns>Typified value</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected static T ReadColumn<T>(IDataReader row, string column, T defaultValue = default(T))
    {
      var ordinal = row.GetOrdinal(column);
      if (row.IsDBNull(ordinal))
        return defaultValue;

      var value = row.GetValue(ordinal);

      Type t = typeof(T);
      // Nullable targets such as int? are converted through their underlying type, since
      // Convert.ChangeType cannot target Nullable directly.
      Type u = Nullable.GetUnderlyingType(t);

      if (u != null)
      {
        t = u;
      }

      return (T)Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Scans forward from position; on a match position is updated to that index so the next search
    /// can resume there and skip earlier rows.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected static IDbObjectModel FindModelFrom(IDescribeModelCollection col, ref int position, Predicate<IDbObjectModel> pred)
    {
      for (int i = position; i < col.Count; i++)
      {
        IDbObjectModel model = col.Get(i);
        if (pred(model))
        {
          position = i;
          return model;
        }
      }

      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected static IDbObjectModel FindModelByName(IDescribeModelCollection col, string name, ref int position)
    {
      return FindModelFrom(col, ref position, (model) => model.Name == name);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected static IDbObjectModel FindModelByParentAndName(IDescribeModelCollection col, string parent, string name, ref int position)
    {
      // Assumes every model in the collection has a non-null Parent.
      return FindModelFrom(col, ref position, (model) => (model.Name == name && model.Parent.Name == parent));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected static IDbObjectModel FindModelByRootParentAndName(IDescribeModelCollection col, string root, string parent, string name, ref int position)
    {
      return FindModelFrom(col, ref position, (model) => (model.Name == name && model.Parent.Name == parent && model.Parent.Parent.Name == root));
    }
  }
}
