using System;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The pictures of a provider's connection categories.
	/// </summary>
	public interface ICategoryImageProvider
	{
		/// <summary>
		/// Every category's picture.
		/// </summary>
		IImageCollection GetImageList();

		/// <summary>
		/// The category's picture (one of GetImageList's); null for a category with none.
		/// </summary>
		Image GetImage(Guid categoryId);

		Image GetImage(ICategory category);
	}
}
