using System;
using System.Drawing;
using Devart.Shell;

namespace Devart.SytaTor.UI
{
	public static partial class UiUtils
	{
		/// <summary>
		/// The picture of a connection category (null without the category service or a picture).
		/// </summary>
		public static Image GetCategoryImage(Guid categoryId)
		{
			return ServiceManager.TryGetService<ICategoryService>()?.GetCategoryImageProviderByCategory(categoryId).GetImage(categoryId);
		}
	}
}
