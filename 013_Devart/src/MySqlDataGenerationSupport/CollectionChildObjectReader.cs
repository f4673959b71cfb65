/*
 * Adds a forward-moving cursor over the parent collection, so parent and child lookups for
 * successive rows share one position that is reset before each fetch.
 */
using System;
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
using Devart.SytaTor.DataGeneration.ConsoleMode;

namespace MySqlDataGenerationSupport
{
internal abstract class CollectionChildObjectReader : ChildObjectReader
{
protected ChildObjectReader.CollectionCursor cursor;
protected CollectionChildObjectReader(IDbObjectModel parent, string name)
: base(parent, name)
{
}
protected CollectionChildObjectReader(DbObjectType parentType, string name)
: base(parentType, name)
{
}
public override void BeforeFetch()
{
base.BeforeFetch();
// This runs after the base has created its collection list. The cursor starts at index 0 over the
// collection of the parent type.
cursor = new ChildObjectReader.CollectionCursor(base.Context.GetCollection(this, collectionType));
}
protected override IDbObjectModel FindParent(string parentName)
{
// The index field is passed by ref, so the position the lookup writes back is kept for the next
// row.
return ServerReaderBase.FindModelByName(cursor.Collection, parentName, ref cursor.Index);
}
protected IDbObjectModel FindChild(string name, string parentName)
{
return ServerReaderBase.FindModelByParent(cursor.Collection, parentName, name, ref cursor.Index);
}
}
}
