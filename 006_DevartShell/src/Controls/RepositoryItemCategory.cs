using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors.Repository;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The editor of a connection category cell: it knows the categories Fill gives it and shows a category by its name.
	/// </summary>
	public class RepositoryItemCategory : RepositoryItemButtonEdit
	{
		private readonly List<ICategory> categories = new List<ICategory>();

		public IList<ICategory> Categories
		{
			get { return categories; }
		}

		public void Fill (IEnumerable<ICategory> items)
		{
			categories.Clear();
			categories.AddRange(items ?? Enumerable.Empty<ICategory>());
		}

		public override string GetDisplayText (object editValue)
		{
			return editValue is ICategory category ? category.Name : base.GetDisplayText(editValue);
		}
	}
}
