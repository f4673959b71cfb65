using System;

namespace Devart.Shell
{
	/// <summary>
	/// The connection categories of each provider: every provider has the registered category provider's (none, as
	/// connections of this program have no category), and none is added or removed.
	/// </summary>
	public class CategoryService : ICategoryService
	{
		private readonly ICategoryProvider provider;

		public CategoryService (ICategoryProvider provider)
		{
			this.provider = provider;
		}

		public event EventHandler<EventArgs<ICategory>> CategoryAdded;

		public event EventHandler<EventArgs<ICategory>> CategoryRemoved;

		public ICategoryProvider GetCategoryProvider (Guid providerId)
		{
			return provider;
		}
	}
}
