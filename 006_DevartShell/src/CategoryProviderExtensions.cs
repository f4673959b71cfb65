using System;
using System.Linq;

namespace Devart.Shell
{
	public static class CategoryProviderExtensions
	{
		/// <summary>
		/// The provider's category of that id; null when it has none.
		/// </summary>
		public static ICategory GetCategory(this ICategoryProvider provider, Guid id)
		{
			return provider.GetCategories().FirstOrDefault(c => c.Id == id);
		}
	}
}
