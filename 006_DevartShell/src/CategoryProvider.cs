using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell
{
	/// <summary>
	/// The connection categories of a provider. Connections of this program have no category, so there are none.
	/// </summary>
	public class CategoryProvider : ICategoryProvider
	{
		public IEnumerable<ICategory> GetCategories ()
		{
			return Enumerable.Empty<ICategory>();
		}
	}
}
