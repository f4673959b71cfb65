/*
 * Searches a collection of object models for a reader of a given object type. BeforeFetch opens a
 * cursor on the context's collection at position zero, and each lookup passes that position by
 * reference, so the lookup may move it.
 */
using Devart.SytaTor;

namespace ServerReaders
{
	using Devart.SytaTor.Repository;

	internal abstract class CollectionObjectReader : ObjectReaderBase
	{
		protected ObjectReaderBase.CollectionCursor cursor;
		protected CollectionObjectReader(DbObjectType c, string m) : base(c, m) {}

		#region Overrides of IServerReader
		public override void BeforeFetch()
		{
			base.BeforeFetch();
			cursor = new ObjectReaderBase.CollectionCursor(Context.GetCollection(this, CollectionType), 0);
		}

		protected IDbObjectModel FindByName(string c, bool m)
		{
			return ObjectModelLookup.FindByName(cursor.Collection, c, m, ref cursor.Position);
		}
		protected override IDbObjectModel FindObject(string c)
		{
			return ObjectModelLookup.Find(cursor.Collection, c, ref cursor.Position);
		}
		#endregion
		/// <summary>
		/// Returns null when BeforeFetch found no collection. Note that m goes to the lookup before
		/// c, the reverse of this method's parameter order.
		/// </summary>
		protected IDbObjectModel FindByOwner(string c, string m)
		{
			if (cursor.Collection == null)
			{
				return null;
			}
			return ObjectModelLookup.FindByOwner(cursor.Collection, m, c,ref cursor.Position);
		}
	}
}
