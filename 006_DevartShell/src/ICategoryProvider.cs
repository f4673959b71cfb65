using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The connection categories of one provider.
	/// </summary>
	public interface ICategoryProvider
	{
		IEnumerable<ICategory> GetCategories();
	}
}
