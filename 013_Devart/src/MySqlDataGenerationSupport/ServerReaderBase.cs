/*
 * Base implementation of a server reader. It holds the reader's name, dependencies, execution
 * count and context, gathers read models into per-type collections, and offers helpers for reading
 * values, building references and scanning collections. BeforeFetch must run before
 * AddToCollection, which needs the list it creates, and AfterFetch hands that list and the
 * loaded-type mask to the context. The Find helpers scan forward from a caller-held index and log
 * a miss instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.SytaTor.Resources;
using Constants = Devart.SytaTor.Common.MySql.Constants;
using System.Runtime.CompilerServices;
using Devart.SytaTor.DataGeneration.ConsoleMode;

namespace MySqlDataGenerationSupport
{
internal abstract class ServerReaderBase : IServerReader, ICategorizedErrorHandler
{
private List<string> dependsOn;
private SortedList<DbObjectType, IDescribeModelCollection> collections;
private string name;
private IServerReaderContext context;
public abstract string GetQuery(string database);
public abstract void Read(IDataReader reader);
/// <summary>
/// Defaults to one run.
/// </summary>
private int executionCount = 1;
public ServerReaderBase(string name)
{
this.Name = name;
}
public string Name
{
get
{
return this.name;
}
private set
{
this.name = value;
}
}
public virtual Devart.Shell.Common.BitSet LoadUpMask
{
get
{
// No declaration types are reported as loaded unless a subclass overrides this.
return DeclarationRepository.DeclarationType.None;
}
}
public IServerReaderContext Context
{
get
{
return this.context;
}
set
{
this.context = value;
}
}
protected ILocation GetLocation()
{
return Context.Parent.Location;
}
protected IPropertiesCache GetPropertiesCache()
{
return Context.PropertiesCache;
}
public IServerInformation GetServerInformation()
{
return this.Context?.ServerInfo;
}
public IList<string> DependsOn
{
get
{
// Returns a new array, so callers cannot change the list; with no dependencies the array is empty.
return this.dependsOn?.ToArray() ?? Array.Empty<string>();
}
}
public virtual string Database
{
get
{
return this.Context?.GetDatabaseName();
}
}
public virtual int ExecutionCount
{
get
{
return this.executionCount;
}
set
{
this.executionCount = value;
}
}
public void AddDependency(string readerName)
{
// The list is created on first use, and duplicates are kept.
if ((this.dependsOn == null))
{
this.dependsOn = new List<string>();
}
this.dependsOn.Add(readerName);
}
public virtual void BeforeFetch()
{
// Each fetch starts with an empty collection set, replacing the previous one.
this.collections = new SortedList<DbObjectType, IDescribeModelCollection>();
}
public virtual void AfterFetch()
{
// The context receives everything AddToCollection gathered during this fetch.
this.Context.AddLoadedTypes(this.LoadUpMask);
this.Context.AddCollection(this.collections);
}
public bool ProcessException(Exception exception, ErrorCategory category)
{
// Always reports the exception as handled after passing it to ServiceManager.
ServiceManager.HandleException(this, exception);
return true;
}
protected void AddToCollection(IDbObjectModel model, DbObjectType collectionType = null)
{
// The model goes to the context first. It then goes into a local collection keyed by its type,
// combined with the optional collection type through the type's | operator.
Context.AddModel(model);
DbObjectType key;
key = model.Type;
if ((collectionType != (DbObjectType)(null)))
{
key = (key | collectionType);
}
IDescribeModelCollection collection;
// A missing key gets a new ListModelCollection, and the SortedList keeps the keys ordered.
if(!collections.TryGetValue(key, out collection))
{
collection = new ListModelCollection();
this.collections.Add(key, collection);
}
collection.Add(model);
}
protected IDbObjectReference CreateReference(string name, DbObjectType objectType, DbObjectReferenceType referenceType, ILocation location)
{
DbObjectReference reference;
reference = new DbObjectReference() { ReferenceType = referenceType, Name = name, Location = location, ObjectType = objectType };
// Database-level objects get a parent reference to the current database. It is built through
// CreateLocalReference, and so through this method again, with the Database type.
if (DbObjectType.DatabaseLevelObjects.Contains(objectType))
{
reference.Parent = CreateLocalReference(Context.GetDatabaseName(), DbObjectType.Database);
}
return reference;
}
protected IDbObjectReference CreateLocalReference(string name, DbObjectType objectType, DbObjectReferenceType referenceType = default(DbObjectReferenceType))
{
return CreateReference(name, objectType, referenceType, GetLocation());
}
protected IDbObjectReference ReadReference(DbObjectType objectType, DbObjectReferenceType referenceType, IDataReader reader, string column)
{
string name;
name = ServerReaderBase.ReadValue<string>(reader, column);
// A NULL or empty column value yields no reference, rather than a reference with an empty name.
if (string.IsNullOrEmpty(name))
{
return null;
}
return this.CreateLocalReference(name, objectType, referenceType);
}
protected IDbObjectReference AddReference(IDbObjectModel model, string name, DbObjectType objectType, DbObjectReferenceType referenceType)
{
// A null model throws BindServerModelsException.
if ((model == null))
{
throw new BindServerModelsException();
}
IDbObjectReference reference;
reference = CreateReference(name, objectType, referenceType, model.Location);
model.AddReference(reference);
return reference;
}
protected IDbObjectReference AddReadReference(IDbObjectModel model, DbObjectType objectType, DbObjectReferenceType referenceType, IDataReader reader, string column)
{
// When the column gives no name, nothing is added and null is returned.
if ((model == null))
{
throw new BindServerModelsException();
}
IDbObjectReference reference;
reference = this.ReadReference(objectType, referenceType, reader, column);
if ((reference != null))
{
model.AddReference(reference);
}
return reference;
}
protected static T ReadValue<T>(IDataReader reader, string column, T defaultValue = default(T))
{
int ordinal;
ordinal = reader.GetOrdinal(column);
// DBNull returns defaultValue without any conversion.
if (reader.IsDBNull(ordinal))
{
return defaultValue;
}
object value;
value = reader.GetValue(ordinal);
Type targetType;
targetType = typeof(T);
Type underlyingType;
// A Nullable target converts to its underlying type: for T int? and a long 7, ChangeType yields
// int 7, which then unboxes to int?.
underlyingType = Nullable.GetUnderlyingType(targetType);
if ((underlyingType != (Type)(null)))
{
targetType = underlyingType;
}
return (T)Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
}
protected static IDbObjectModel FindModel(IDescribeModelCollection collection, string schema, string parent, string name, ref int index, Predicate<IDbObjectModel> match)
{
IDbObjectModel result;
result = null;
try
{
// The scan starts at the caller's index, so entries before it are not checked. On a match, index
// moves to that position; otherwise it is left as it was.
for (int position = index; (position < collection.Count); position = (position + 1))
{
IDbObjectModel model;
model = collection.Get<int>(position);
if (match(model))
{
index = position;
result = model;
break;
}
}
return result;
}
finally
{
// The finally block traces every miss, including one on an empty collection, and does not catch
// exceptions from the scan.
if ((result == null))
{
ServerReaderBase.TraceNotFound(collection, schema, parent, name, index);
}
}
}
protected static IDbObjectModel FindByName(IDescribeModelCollection collection, string name, ref int index)
{
return ServerReaderBase.FindByName(collection, name, false, ref index);
}
protected static IDbObjectModel FindByName(IDescribeModelCollection collection, string name, bool ignoreCase, ref int index)
{
Predicate<IDbObjectModel> match;
match = delegate(IDbObjectModel model)
{
// The comparison is ordinal unless ignoreCase is set, so the two-argument overload is
// case-sensitive.
Devart.ComponentModel.Argument.VerifyNotNull(model, "model");
return string.Equals(model.Name, name, (ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
};
return ServerReaderBase.FindModel(collection, null, null, name, ref index, match);
}
protected static IDbObjectModel FindByParentAndName(IDescribeModelCollection collection, string parent, string name, ref int index)
{
Predicate<IDbObjectModel> match;
match = delegate(IDbObjectModel model)
{
// Argument.VerifyNotNull passes the model and its Parent through before their names are compared.
return ((Devart.ComponentModel.Argument.VerifyNotNull(model, "model").Name == name) 
&& (Devart.ComponentModel.Argument.VerifyNotNull(model.Parent, "Parent").Name == parent));
};
return ServerReaderBase.FindModel(collection, null, parent, name, ref index, match);
}
protected static IDbObjectModel FindBySchemaParentAndName(IDescribeModelCollection collection, string schema, string parent, string name, ref int index)
{
Predicate<IDbObjectModel> match;
match = delegate(IDbObjectModel model)
{
// Needs a parent whose own parent carries the schema name. The names are compared with ==, which
// is ordinal and case-sensitive.
return ((model.Name == name) 
&& ((model.Parent.Name == parent) 
&& (model.Parent.Parent.Name == schema)));
};
return ServerReaderBase.FindModel(collection, schema, parent, name, ref index, match);
}
private static void TraceNotFound(IDescribeModelCollection collection, string schema, string parent, string name, int index)
{
// The message lists parent.name, the schema and the collection size, plus the UID of the model at
// index when index lies inside the collection.
Devart.Shell.Common.Tracer.WriteException(new KeyNotFoundException(string.Format("key: {0}.{1}, schema:{2} collection.Count: {3}, previous parent {4}" , parent, name, schema, collection?.Count, ((collection != null) && (index >= 0) && (index < collection.Count)) ? (object)collection.Get<int>(index)?.UID : null)));
}
}
}
