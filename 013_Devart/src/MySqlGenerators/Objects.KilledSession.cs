using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Repository;

namespace MySqlGenerators
{
	internal abstract class CachedCollectionReader : SRCv
	{
		protected SRCv.iR0n collectionState;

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
			// The collection is reloaded on every fetch and the stored position starts at 0, so
			// lookups never reuse a position from an earlier fetch.
			collectionState = new SRCv.iR0n(Context.GetCollection((IServerReader)this, dRQl), 0);
		}

		protected override IDbObjectModel KRna(string name)
		{
			// The position is passed by reference so the next lookup continues from where this one
			// stopped.
			return HRQ3.wRQ2(collectionState.AR0R, name, ref collectionState.PR0L);
		}

		protected IDbObjectModel FindObjectModel(string name, string ownerName)
		{
			return HRQ3.kRQI(collectionState.AR0R, ownerName, name, ref collectionState.PR0L);
		}
	}
}
