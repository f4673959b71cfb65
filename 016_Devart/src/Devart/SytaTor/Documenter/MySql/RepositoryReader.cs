/*
 * Base class for readers that look up models in the one stored collection of the reader's storage
 * type. BeforeFetch creates the cache with position 0. Each FindModel overload searches from that
 * shared position and updates it, so BeforeFetch must run before any lookup.
 */
namespace Devart.SytaTor.Documenter.MySql
{
	// Class: RepositoryReader
	internal abstract class RepositoryReader : StorageReader
	{
		protected Cache cache;

		// Constructor: RepositoryReader
		protected RepositoryReader(DbObjectType type, string className)
			: base(type, className)
		{
		}

		// Procedure: BeforeFetch
		public override void BeforeFetch()
		{
			base.BeforeFetch();
			this.cache = new Cache(this.Context.GetCollection(this, this.storageType), 0);
		}

		// Function: FindModel
		protected IDbObjectModel FindModel(string name, bool create)
		{
			return Reader.FindOrCreate(this.cache.Collection, name, create, ref this.cache.Position);
		}

		// Function: FindModel
		protected override IDbObjectModel FindModel(string name)
		{
			return Reader.FindByName(this.cache.Collection, name, ref this.cache.Position);
		}

		// Function: FindModel
		protected IDbObjectModel FindModel(string parent, string name)
		{
			// Only this overload checks for a missing collection and returns null.
			if (this.cache.Collection == null)
				return null;

			return Reader.FindByParent(this.cache.Collection, name, parent, ref this.cache.Position);
		}
	}
}
