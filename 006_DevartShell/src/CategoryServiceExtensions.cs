using System;

namespace Devart.Shell
{
	public static class CategoryServiceExtensions
	{
		/// <summary>
		/// The picture provider of the categories a provider keeps; null when that provider has no pictures.
		/// </summary>
		public static ICategoryImageProvider GetCategoryImageProviderByCategory(this ICategoryService service, Guid providerId)
		{
			return service.GetCategoryProvider(providerId) as ICategoryImageProvider;
		}
	}
}
