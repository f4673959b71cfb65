/*
 * Base for readers whose rows may belong to parents of more than one object type. For each parent
 * type given to the constructor, BeforeFetch gathers the context's collection of already-read
 * models of that type, together with a search position. Lookups then try these caches in ascending
 * DbObjectType order, matching either by name alone or by owner and name, and return the first
 * model found.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Repository;

namespace InvalidObjectReaders
{
	/// <summary>
	/// Base class for all readers that should search in objects of two different types.
	/// </summary>
	internal abstract class MultiParentReaderBase : SingleParentReaderBase
	{
		#region Private Fields

		/// <summary>
		/// Types of parents (and this objects)
		/// </summary>
		private DbObjectType[] parentTypes;

		/// <summary>
		/// Describes all objects of parents
		/// </summary>
		private SortedList<DbObjectType, ParentCache> parentCaches;
		#endregion

		#region Constructors

		protected MultiParentReaderBase(string name, params DbObjectType[] parentTypes)
			: base(null, name)
		{
			this.parentTypes = parentTypes;
		}

		#endregion

		#region Public Methods

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			// Caches are rebuilt on every fetch. A parent type whose collection is null gets no
			// cache, and lookups for that type return null.
			parentCaches = new SortedList<DbObjectType, ParentCache>();
			foreach(DbObjectType parentType in parentTypes)
			{
				IDescribeModelCollection models = Context.GetCollection(this, parentType);
				if(models != null)
				{
					// SortedList.Add throws on a duplicate key, so each parent type may be passed
					// to the constructor only once.
					parentCaches.Add(parentType, new ParentCache(models, 0));
				}
			}
		}

		#endregion Public Methods

		#region Protected Methods

		protected override IDbObjectModel FindObjectModel(string name)
		{
			return FindModelAcrossParents(null, name);
		}

		protected IDbObjectModel FindModelInParent(DbObjectType parentType, string ownerName, string name)
		{
			IDbObjectModel parentModel;
			return parentCaches.ContainsKey(parentType) && TryFindInCache(parentCaches[parentType], ownerName, name, out parentModel)
				? parentModel
				: null;
		}

		protected IDbObjectModel FindModelAcrossParents(string ownerName, string name)
		{
			foreach(KeyValuePair<DbObjectType, ParentCache> entry in parentCaches)
			{
				IDbObjectModel parentModel;
				if(TryFindInCache(entry.Value, ownerName, name, out parentModel))
				{
					return parentModel;
				}
			}

			return null;
		}
		#endregion

		#region Private Methods

		private bool TryFindInCache(ParentCache cache, string ownerName, string name, out IDbObjectModel model)
		{
			// The cache's stored position is the starting point handed by ref to the search
			// helpers.
			int position = cache.Position;

			model = ownerName == null
				? ServerReaderBase.FindModelByName(cache.Models, name, ref position)
				: ServerReaderBase.FindModelByParent(cache.Models, ownerName, name, ref position);

			if(model != null)
			{
				cache.Position = position;
				return true;
			}

			return false;
		}
		#endregion
	}
}
