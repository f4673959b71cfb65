using System.Linq;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// Fills a database's tree node once the database is read: a node for each kind of object it holds (its visible
	/// collections that are not empty), with a leaf for each object.
	/// </summary>
	internal class DatabaseTreeBuilder : IDatabaseTreeBuilder
	{
		public void Build(TreeNodeViewModel node, IDocModel database)
		{
			foreach (IProperty member in database.Members) {
				DocModelCollection collection = member.Value as DocModelCollection;
				if (!member.Visible || collection == null || !collection.Any())
					continue;
				TreeNodeViewModel group = new TreeNodeViewModel(collection.DisplayName, true) {
					DocModel = collection,
					ImageIndex = ServiceManager.Images.GetImageIndex(collection.ImageId)
				};
				foreach (DocModel item in collection) {
					group.Nodes.Add(new TreeNodeViewModel(item.Name, false) {
						DocModel = item,
						ImageIndex = ServiceManager.Images.GetImageIndex(item.ImageId)
					});
				}
				node.Nodes.Add(group);
			}
		}
	}
}
