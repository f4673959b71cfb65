/*
 * Base for readers whose rows describe objects owned by a parent, such as columns of a table. A
 * reader is bound either to one parent model or to a parent type. AttachToParent links each read
 * model to its parent and registers it under that type.
 */
using System;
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
internal abstract class ChildObjectReader : MySqlServerReader
{
protected readonly IDbObjectModel parentModel;
protected readonly DbObjectType collectionType;
protected abstract IDbObjectModel FindParent(string parentName);
protected ChildObjectReader(IDbObjectModel parent, string name)
: this(parent.Type, name)
{
parentModel = parent;
}
protected ChildObjectReader(DbObjectType parentType, string name)
: base(name)
{
collectionType = parentType;
}
protected void AttachToParent(IDbObjectModel model, string parentName)
{
IDbObjectModel parent;
// A fixed parent model takes precedence over the lookup. When neither one yields a parent, the
// model is silently not added.
parent = (parentModel ?? this.FindParent(parentName));
if ((parent != null))
{
model.RootUID = parent.RootUID;
model.ParentUID = parent.UID;
model.Parent = this.GetReference(parentName, parent.Type);
this.AddModel(model, collectionType);
}
}
/// <summary>
/// This is a struct, so its Index keeps advancing only when the field itself is passed by ref.
/// </summary>
protected struct CollectionCursor
{
public int Index;
public IDescribeModelCollection Collection;
public CollectionCursor(IDescribeModelCollection collection, int index = 0)
{
this.Collection = collection;
this.Index = index;
}
}
}
}
