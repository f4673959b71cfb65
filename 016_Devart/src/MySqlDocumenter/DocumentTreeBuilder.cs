/*
 * Turns a document model into the navigation tree: a cover page node from the "CoverPage" property
 * and a servers node with one child per server. Each server node gets Databases, Users and, when
 * that member exists, Roles child nodes, but only when its IsSupport property is true and the
 * collection is non-empty. Database nodes take their check state from ignoreDatabases when it is
 * given, otherwise from each model's Included flag. Users and roles get plain nodes with no check
 * state set.
 */
namespace MySqlDocumenter
{
    using System.Linq;
    using Devart.SytaTor.Documenter;
    using Devart.SytaTor.Documenter.ViewModel;
    using Devart.Shell;



    internal class DocumentTreeBuilder : IDocumentTreeBuilder
    {



        /// <summary>
        /// Every server object must expose Databases and Users members holding DocModelCollection
        /// values; Roles alone may be absent or hold something else.
        /// </summary>
        public TreeViewModel Build(DocModel documentModel, string[] ignoreDatabases)
        {
            TreeViewModel treeViewModel = new TreeViewModel();
            DocModel propertyValue = documentModel.GetPropertyValue<DocModel>("CoverPage");
            treeViewModel.CoverPage = new TreeNodeViewModel(propertyValue.DisplayName, false);
            treeViewModel.CoverPage.DocModel = propertyValue;
            // The cover page cannot be filtered, and its check state mirrors its Included flag.
            treeViewModel.CoverPage.AllowFilter = false;
            treeViewModel.CoverPage.ImageIndex = ServiceManager.Images.GetImageIndex(propertyValue.ImageId);
            treeViewModel.CoverPage.Checked = propertyValue.Included;
            DocModelCollection memberValue = documentModel.GetMemberValue<DocModelCollection>("Servers");
            TreeNodeViewModel treeNodeViewModel = new TreeNodeViewModel(memberValue.Name, memberValue.ObjectsCount > 0);
            treeNodeViewModel.ImageIndex = ServiceManager.Images.GetImageIndex(memberValue.ImageId);
            treeNodeViewModel.DocModel = memberValue;
            foreach (IDocModel obj in memberValue)
            {
                // IsSupport gates all three sub-collections: an unsupported server still gets its
                // own node but no children.
                bool isSupport = obj.GetPropertyValue<bool>("IsSupport");
                TreeNodeViewModel treeNodeViewModel2 = new TreeNodeViewModel(obj.DisplayName, true);
                treeNodeViewModel2.ImageIndex = ServiceManager.Images.GetImageIndex(obj.ImageId);
                treeNodeViewModel2.DocModel = (DocModel)obj;

                DocModelCollection databases = (DocModelCollection)obj.GetMember("Databases").Value;
                if (isSupport && databases.Count() > 0)
                {
                    TreeNodeViewModel treeNodeViewModel3 = new TreeNodeViewModel(databases.DisplayName, true);
                    treeNodeViewModel3.DocModel = databases;
                    treeNodeViewModel3.ImageIndex = ServiceManager.Images.GetImageIndex(databases.ImageId);
                    foreach (DocModel model in databases)
                    {
                        // With ignoreDatabases given, a node is checked exactly when its name is
                        // in that array; for example ["db1"] checks only the node named db1, and
                        // null falls back to model.Included.
                        treeNodeViewModel3.Nodes.Add(new TreeNodeViewModel(model.Name, true)
                        {
                            DocModel = model,
                            Checked = (ignoreDatabases == null) ? model.Included : ignoreDatabases.Contains(model.Name),
                            ImageIndex = ServiceManager.Images.GetImageIndex(1006)
                        });
                    }
                    treeNodeViewModel2.Nodes.Add(treeNodeViewModel3);
                }
                DocModelCollection users = (DocModelCollection)obj.GetMember("Users").Value;
                if (isSupport && users.Count() > 0)
                {
                    TreeNodeViewModel treeNodeViewModel4 = new TreeNodeViewModel(users.DisplayName, true);
                    treeNodeViewModel4.DocModel = users;
                    treeNodeViewModel4.ImageIndex = ServiceManager.Images.GetImageIndex(users.ImageId);
                    foreach (DocModel model2 in users)
                    {
                        treeNodeViewModel4.Nodes.Add(new TreeNodeViewModel(model2.Name, false)
                        {
                            DocModel = model2,
                            ImageIndex = ServiceManager.Images.GetImageIndex(1400)
                        });
                    }
                    treeNodeViewModel2.Nodes.Add(treeNodeViewModel4);
                }

                var rolesMember = obj.GetMember("Roles");
                if (rolesMember != null)
                {
                    DocModelCollection roles = rolesMember.Value as DocModelCollection;

                    // The "as" cast yields null for a non-collection value, which skips the Roles
                    // node just like an empty collection.
                    if (isSupport && roles != null && roles.Count() > 0)
                    {
                        TreeNodeViewModel treeNodeViewModel5 = new TreeNodeViewModel(roles.DisplayName, true);
                        treeNodeViewModel5.DocModel = roles;
                        treeNodeViewModel5.ImageIndex = ServiceManager.Images.GetImageIndex(roles.ImageId);
                        foreach (DocModel model3 in roles)
                        {
                            treeNodeViewModel5.Nodes.Add(new TreeNodeViewModel(model3.Name, false)
                            {
                                DocModel = model3,
                                ImageIndex = ServiceManager.Images.GetImageIndex(1403)
                            });
                        }
                        treeNodeViewModel2.Nodes.Add(treeNodeViewModel5);
                    }
                }

                // The server node is attached only after its child nodes, keeping servers in the
                // collection's order.
                treeNodeViewModel.Nodes.Add(treeNodeViewModel2);
            }
            treeViewModel.ServersPage = treeNodeViewModel;
            return treeViewModel;
        }
    }
}
