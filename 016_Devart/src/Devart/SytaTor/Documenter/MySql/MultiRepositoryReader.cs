/*
 * Base class for readers that look up existing models across the collections of several parent
 * object types. BeforeFetch builds one search cache for each requested type whose collection
 * exists. The FindModel overloads search either the cache of one type or every cache in turn.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: MultiRepositoryReader
	internal abstract class MultiRepositoryReader : StorageReader
	{
		private DbObjectType[] parentDbTypes;
		private SortedList<DbObjectType, Cache> caches;

		// Constructor: MultiRepositoryReader
		protected MultiRepositoryReader(string className, params DbObjectType[] parentTypes)
			: base(null, className)
		{
			this.parentDbTypes = parentTypes;
		}

		// Function: BeforeFetch
		public override void BeforeFetch()
		{
			base.BeforeFetch();
			// Caches are keyed by type in a SortedList, so a search across all types goes in enum
			// order. Passing the same type twice to the constructor makes Add throw.
			this.caches = new SortedList<DbObjectType, Cache>();

			foreach (DbObjectType parentDbType in this.parentDbTypes)
			{
				var collection = this.Context.GetCollection(this, parentDbType);
				if (collection != null)
					this.caches.Add(parentDbType, new Cache(collection, 0));
			}
		}

		// Function: FindModel
		protected override IDbObjectModel FindModel(string name)
		{
			return FindModel(null, name);
		}

		// Function: FindModel
		protected IDbObjectModel FindModel(DbObjectType type, string parentName, string name)
		{
			IDbObjectModel result;
			// Returns null when no cache exists for type, either because the type was not
			// requested or because its collection was null.
			return !this.caches.ContainsKey(type)
				|| !this.TryFindModel(this.caches[type], parentName, name, out result)
					? null
					: result;
		}

		// Function: FindModel
		protected IDbObjectModel FindModel(string parentName, string name)
		{
			foreach (KeyValuePair<DbObjectType, Cache> cache in this.caches)
			{
				IDbObjectModel result;
				if (this.TryFindModel(cache.Value, parentName, name, out result))
					return result;
			}

			return null;
		}

		// Function: TryFindModel
		private bool TryFindModel(Cache cache, string parentName, string name, out IDbObjectModel model)
		{
			int position = cache.Position;
			// The search starts from the position stored in the cache. The position reached is
			// written back to the cache only when a model is found.
			model = parentName == null ? Reader.FindByName(cache.Collection, name, ref position) : Reader.FindByParent(cache.Collection, name, parentName, ref position);
			if (model != null)
			{
				cache.Position = position;
				return true;
			}
			return false;
		}
	}
}
