/*
 * Common base of the MySQL readers. It adds server version checks and builders for references that
 * sit under the current database, or under a table in it.
 */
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
internal abstract class MySqlServerReader : ServerReaderBase
{
public MySqlServerReader(string name)
: base(name)
{
}
protected bool IsVersion56OrLater()
{
// The thresholds are inclusive: a server whose version number equals the constant also passes.
return (base.Context.ServerInfo.ServerVersionNumber >= 50600);
}
protected bool IsVersion5529OrLater()
{
return (base.Context.ServerInfo.ServerVersionNumber >= 50529);
}
protected bool HasModelProperty()
{
// True when the model's string property with key 15 holds non-empty text; a null or empty value
// gives false.
return !(string.IsNullOrEmpty(base.Context.Info.Model.Properties.GetProperty<string>(15, null)));
}
protected IDbObjectReference CreateDatabaseObjectReference(string database, string name, DbObjectType objectType, DbObjectReferenceType referenceType = default(DbObjectReferenceType))
{
return new DbObjectReference() { ReferenceType = referenceType, Name = name, Location = this.ParentLocation, ObjectType = objectType, Parent = this.GetReference(database, DbObjectType.Database) };
}
protected IDbObjectReference CreateTableChildReference(string database, string table, string name, DbObjectType objectType, DbObjectReferenceType referenceType)
{
IDbObjectReference tableReference;
// Builds a chain of references: the database, then the table typed as TableSource with the default
// reference type, then the child.
tableReference = this.CreateDatabaseObjectReference(database, table, DbObjectType.TableSource);
return new DbObjectReference() { ReferenceType = referenceType, Name = name, Location = this.ParentLocation, Parent = tableReference, ObjectType = objectType };
}
}
}
