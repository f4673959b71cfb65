/*
 * Finds parent models for child-object readers: before each fetch a cursor is set to the start of
 * the collection the context returns for this reader's collection type, and lookups by name or by
 * owner and name search it. The cursor's index goes by reference, so the helper can move it
 * between lookups.
 */
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Repository;

namespace MySqlGenerators
{
	internal abstract class CachedCollectionReader : ChildObjectReader
	{
		protected ChildObjectReader.CollectionCursor collectionState;

		protected CachedCollectionReader(IDbObjectModel model, string name)
			: base(model, name)
		{
		}

		protected CachedCollectionReader(DbObjectType objectType, string name)
			: base(objectType, name)
		{
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			// The lookups below depend on this having run first.
			collectionState = new ChildObjectReader.CollectionCursor(Context.GetCollection((IServerReader)this, collectionType), 0);
		}

		protected override IDbObjectModel FindParent(string name)
		{
			return ServerReaderBase.FindModelByName(collectionState.Collection, name, ref collectionState.Index);
		}

		protected IDbObjectModel FindObjectModel(string name, string ownerName)
		{
			// Matches on both owner and name.
			return ServerReaderBase.FindModelByParent(collectionState.Collection, ownerName, name, ref collectionState.Index);
		}
	}
}
