using System;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A category provider that has a picture for each of its categories.
	/// </summary>
	public interface ICategoryImageProvider
	{
		Image GetImage(ICategory category);

		/// <summary>
		/// Every category's picture.
		/// </summary>
		IImageCollection GetImageList();

		/// <summary>
		/// The picture of the category with that id (one of GetImageList's); null for a category with none.
		/// </summary>
		Image GetImage(Guid categoryId);
	}
}
