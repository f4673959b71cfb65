/*
 * Turns the root documentation model into the navigation tree: a cover-page node plus a Servers
 * node with one child per server. Under each server it adds Databases, Users and Roles group
 * nodes, but only when the server's IsSupport flag is true and the collection is non-empty, so an
 * unsupported server appears with no children. Database nodes are the only ones whose checked
 * state can come from the caller's selectedNames, and group items use fixed image ids.
 */
using System.Linq;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using Devart.SytaTor.Documenter;

namespace Devart.SytaTor.Documenter.MySql
{
	internal class TreeBuilder : IDocumentTreeBuilder
	{
		public TreeViewModel Build(DocModel model, string[] selectedNames)
		{
			TreeViewModel treeViewModel = new TreeViewModel();
			DocModel propertyValue = model.GetPropertyValue<DocModel>("CoverPage");
			// The cover page is a leaf that cannot be filtered, and its check box mirrors the
			// page's Included flag.
			treeViewModel.CoverPage = new TreeNodeViewModel(propertyValue.DisplayName, false) {
				DocModel = propertyValue,
				AllowFilter = false,
				ImageIndex = ServiceManager.Images.GetImageIndex(propertyValue.ImageId),
				Checked = propertyValue.Included
			};
			DocModelCollection memberValue = model.GetMemberValue<DocModelCollection>("Servers");
			// The Servers node reports children only when the collection's ObjectsCount is
			// positive.
			TreeNodeViewModel treeNodeViewModel = new TreeNodeViewModel(memberValue.Name, memberValue.ObjectsCount > 0) {
				ImageIndex = ServiceManager.Images.GetImageIndex(memberValue.ImageId),
				DocModel = memberValue
			};

			foreach (DocModel item in memberValue) {
				bool propertyValue2 = item.GetPropertyValue<bool>("IsSupport");
				// A server node always claims children, even when IsSupport is false and none are
				// added below.
				TreeNodeViewModel item2 = new TreeNodeViewModel(item.DisplayName, hasChild: true) {
					ImageIndex = ServiceManager.Images.GetImageIndex(item.ImageId),
					DocModel = item
				};
				// Databases and Users are read without a null check, so the code expects every
				// server model to expose both; Roles below is the optional member.
				DocModelCollection docModelCollection = (DocModelCollection)item.GetMember("Databases").Value;

				if (propertyValue2 && docModelCollection.Count() > 0) {
					TreeNodeViewModel treeNodeViewModel2 = new TreeNodeViewModel(docModelCollection.DisplayName, hasChild: true);
					treeNodeViewModel2.DocModel = docModelCollection;
					treeNodeViewModel2.ImageIndex = ServiceManager.Images.GetImageIndex(docModelCollection.ImageId);

					foreach (DocModel item3 in docModelCollection) {
						treeNodeViewModel2.Nodes.Add(new TreeNodeViewModel(item3.Name, hasChild: true) {
							DocModel = item3,
							Checked = ((selectedNames == null) ? item3.Included : selectedNames.Contains(item3.Name)),
							ImageIndex = ServiceManager.Images.GetImageIndex(1006)
						});
					}

					item2.Nodes.Add(treeNodeViewModel2);
				}

				DocModelCollection docModelCollection2 = (DocModelCollection)item.GetMember("Users").Value;

				if (propertyValue2 && docModelCollection2.Count() > 0) {
					TreeNodeViewModel treeNodeViewModel3 = new TreeNodeViewModel(docModelCollection2.DisplayName, hasChild: true);
					treeNodeViewModel3.DocModel = docModelCollection2;
					treeNodeViewModel3.ImageIndex = ServiceManager.Images.GetImageIndex(docModelCollection2.ImageId);

					foreach (DocModel item4 in docModelCollection2) {
						// User and role entries are leaves, and their Checked value is left as
						// constructed.
						treeNodeViewModel3.Nodes.Add(new TreeNodeViewModel(item4.Name, hasChild: false) {
							DocModel = item4,
							ImageIndex = ServiceManager.Images.GetImageIndex(1400)
						});
					}

					item2.Nodes.Add(treeNodeViewModel3);
				}

				IProperty member = item.GetMember("Roles");

				if (member != null) {
					// The as cast treats a Roles value that is not a collection the same as an
					// empty one.
					DocModelCollection docModelCollection3 = member.Value as DocModelCollection;
					
					if (propertyValue2 && docModelCollection3 != null && docModelCollection3.Count() > 0) {
						TreeNodeViewModel treeNodeViewModel4 = new TreeNodeViewModel(docModelCollection3.DisplayName, hasChild: true);
						treeNodeViewModel4.DocModel = docModelCollection3;
						treeNodeViewModel4.ImageIndex = ServiceManager.Images.GetImageIndex(docModelCollection3.ImageId);

						foreach (DocModel item5 in docModelCollection3) {
							treeNodeViewModel4.Nodes.Add(new TreeNodeViewModel(item5.Name, hasChild: false) {
								DocModel = item5,
								ImageIndex = ServiceManager.Images.GetImageIndex(1403)
							});
						}

						item2.Nodes.Add(treeNodeViewModel4);
					}
				}

				// Every server is added, whether or not any group was attached.
				treeNodeViewModel.Nodes.Add(item2);
			}

			treeViewModel.ServersPage = treeNodeViewModel;
			return treeViewModel;
		}
	}
}
