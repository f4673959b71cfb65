using System;
using System.Collections.Generic;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// What callers ask of the category service besides its categories.
	/// </summary>
	public static class CategoryServiceExtensions
	{
		/// <summary>
		/// The pictures of the provider's categories. Categories carry no pictures in this program (images are missing
		/// art): the list is empty and no category has one.
		/// </summary>
		public static ICategoryImageProvider GetCategoryImageProvider(this ICategoryService service, string providerId)
		{
			return new NoCategoryImages();
		}

		/// <summary>
		/// The picture provider of the categories a provider keeps; one with no pictures when that provider has none.
		/// </summary>
		public static ICategoryImageProvider GetCategoryImageProviderByCategory(this ICategoryService service, Guid providerId)
		{
			return service.GetCategoryProvider(providerId) as ICategoryImageProvider ?? new NoCategoryImages();
		}

		private sealed class NoCategoryImages : ICategoryImageProvider, IImageCollection
		{
			private readonly List<Image> images = new List<Image>();

			public IImageCollection GetImageList()
			{
				return this;
			}

			public Image GetImage(Guid categoryId)
			{
				return null;
			}

			public Image GetImage(ICategory category)
			{
				return null;
			}

			public object Images
			{
				get { return images; }
			}

			public int Count
			{
				get { return images.Count; }
			}

			public Image this[int index]
			{
				get { return images[index]; }
			}
		}
	}
}
