using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A category provider that has a picture for each of its categories.
	/// </summary>
	public interface ICategoryImageProvider
	{
		Image GetImage(ICategory category);
	}
}
