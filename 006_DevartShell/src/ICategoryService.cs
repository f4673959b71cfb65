using System;

namespace Devart.Shell
{
	/// <summary>
	/// The connection categories of each provider, and notice of categories added or removed.
	/// </summary>
	public interface ICategoryService
	{
		event EventHandler<EventArgs<ICategory>> CategoryAdded;

		event EventHandler<EventArgs<ICategory>> CategoryRemoved;

		/// <summary>
		/// Null for a provider with no categories.
		/// </summary>
		ICategoryProvider GetCategoryProvider(Guid providerId);
	}
}
