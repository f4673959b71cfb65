/*
 * Presents a MySQL server documentation model and gives it a SectionsToInclude list that holds the
 * choices of which sections appear in the output. At construction it gathers the section
 * collections of the real model from every database and from Users and Roles.
 * CreateSectionsToIncludeProperty then collects the same kinds of sections from a blank server
 * template, merges both sets into the list, subscribes to its changes and adds it as a member.
 * BindModel later binds that list.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using MySqlDocumenter;

namespace Devart.SytaTor.Documenter.MySql
{
    internal class MySqlServerViewModel : ObjectViewModel
    {
        public MySqlServerViewModel(IDocModel model, IIncludedSection section, IEventAggregator eventAggregator)
            : base(model, section, eventAggregator)
        {
            // Runs in the constructor so that the SectionsToInclude member already exists when
            // BindModel looks it up.
            this.InitializeSectionsToInclude();
        }

        public override void BindModel(DataBinding dataBinding)
        {
            base.BindModel(dataBinding);
            IProperty property = base.GetMember("SectionsToInclude");
            if (property != null)
            {
                // The member's value is the list of properties built by
                // CreateSectionsToIncludeProperty, which is why the cast holds.
                CollectionViewModel.BindSectionsToInclude(dataBinding, (IEnumerable<IProperty>)property.Value);
            }
        }

        private void InitializeSectionsToInclude()
        {
            Dictionary<IDocModelCollection, SectionToInclude.Section> dictionary = new Dictionary<IDocModelCollection, SectionToInclude.Section>();
            // Only the Databases, Users and Roles members are read. For databases the sections sit
            // one level deeper, in every member of each database whose value is a
            // DocModelCollection.
            foreach (IProperty member in base.Members)
            {
                if (member.Name == "Databases")
                {
                    foreach (IDocModel value3 in (IEnumerable<IDocModel>)((DocModelCollection)member.Value))
                    {
                        foreach (IProperty member2 in value3.Members)
                        {
                            if (member2.Value is DocModelCollection docModelCollection)
                            {
                                SectionToInclude.SectionToIncludeUtils.CreateSectionsToInclude(dictionary, docModelCollection);
                            }
                        }
                    }
                    continue;
                }
                if (member.Name == "Users")
                {
                    DocModelCollection docModelCollection2 = (DocModelCollection)member.Value;
                    SectionToInclude.SectionToIncludeUtils.CreateSectionsToInclude(dictionary, docModelCollection2);
                }
                else if (member.Name == "Roles")
                {
                    DocModelCollection docModelCollection3 = (DocModelCollection)member.Value;
                    SectionToInclude.SectionToIncludeUtils.CreateSectionsToInclude(dictionary, docModelCollection3);
                }
            }
            Property sectionsProperty = this.CreateSectionsToIncludeProperty(dictionary, base.Model, base.IncludedSection);
            // Changes to the section choices are forwarded to this view model's OnPropertyChanged.
            SectionToInclude.SectionToIncludeUtils.SubscribeToPropertyChanged(sectionsProperty, base.OnPropertyChanged);
            base.AddMember(sectionsProperty);
        }

        /// <summary>
        /// Combines the real collections in sections with collections from a freshly built
        /// template. The template is a Root named Project that holds a Servers collection with one
        /// blank server from MySqlServerModelBuilder, renamed after the real server.
        /// </summary>
        private Property CreateSectionsToIncludeProperty(Dictionary<IDocModelCollection, SectionToInclude.Section> sections, DocModel model, IIncludedSection includedSection)
        {
            List<IProperty> list = new List<IProperty>(10);
            // flag is true when the view model covers a single collection rather than the whole
            // server. In that case the server name comes from GetServer, and only the template
            // member with the collection's own name is used.
            bool flag = model is DocModelCollection;
            Dictionary<IDocModelCollection, SectionToInclude.Section> dictionary = new Dictionary<IDocModelCollection, SectionToInclude.Section>();
            DocModel docModel = new DocModel("Root");
            docModel.Name = "Project";
            DocModel value = (DocModel)new MySqlServerModelBuilder(null, null).Build(docModel);
            value.Name = ((flag ? model.GetServer().Name : model.Name));
            List<IDocModel> list2 = new List<IDocModel>();
            list2.Add(value);
            DocModelCollection docModelCollection = new DocModelCollection();
            ((DocModel)docModelCollection).Name = "Servers";
            docModelCollection.AddObjects(list2, DocumenterSR.Servers, PresentationType.Collection, false);
            docModel.AddMember((IProperty)new Property("Servers", docModelCollection, false));
            IDocModel[] array = null;
            IDocModelCollection users = null;
            IDocModelCollection roles = null;
            if (flag)
            {
                // Only the first object of the chosen template collection is used, so one blank
                // database supplies the section layout. Template Users and Roles are taken only in
                // the server case.
                array = new IDocModel[1]
                {
                    ((DocModelCollection)((DocModel)value.GetMember(model.Name).Value)).Objects.First()
                };
            }
            else
            {
                array = new IDocModel[1]
                {
                    ((DocModelCollection)((DocModel)value.GetMember("Databases").Value)).Objects.First()
                };
                users = (IDocModelCollection)value.GetMember("Users").Value;
                roles = (IDocModelCollection)value.GetMember("Roles").Value;
            }
            IDocModel[] array2 = array;
            foreach (IDocModel iDocModel in array2)
            {
                // Each template object receives the current included-section settings through the
                // root, then adds its section collections to the local dictionary.
                SectionToInclude.SectionToIncludeUtils.ApplyPropertiesIncluded(docModel, (DocModel)iDocModel, includedSection);
                SectionToInclude.SectionToIncludeUtils.CreateSectionsToInclude(dictionary, iDocModel);
            }
            if (users != null)
            {
                SectionToInclude.SectionToIncludeUtils.ApplyPropertiesIncluded(docModel, (DocModel)users, includedSection);
                SectionToInclude.SectionToIncludeUtils.CreateSectionsToInclude(dictionary, (IDocModel)users);
            }
            // Template roles are used only when the real model has a Roles member, which matches
            // the check further down.
            if (roles != null && model.HasMember("Roles"))
            {
                SectionToInclude.SectionToIncludeUtils.ApplyPropertiesIncluded(docModel, (DocModel)roles, includedSection);
                SectionToInclude.SectionToIncludeUtils.CreateSectionsToInclude(dictionary, (IDocModel)roles);
            }
            // Candidates for the Description and SqlScript entries are the real sections, then the
            // template sections, then the model itself or its own Databases, Users and Roles
            // collections.
            List<IDocModelCollection> list3 = new List<IDocModelCollection>(sections.Keys);
            list3.AddRange(dictionary.Keys);
            if (flag)
            {
                list3.Add((IDocModelCollection)model);
            }
            else
            {
                list3.Add((IDocModelCollection)(DocModelCollection)model.GetMember("Databases").Value);
                list3.Add((IDocModelCollection)(DocModelCollection)model.GetMember("Users").Value);
                if (model.HasMember("Roles"))
                {
                    list3.Add((IDocModelCollection)(DocModelCollection)model.GetMember("Roles").Value);
                }
            }
            list.Add(this.CreateIncludableProperty(list3, "Description", DocumenterSR.PropertyNameDescription));
            list.Add(this.CreateIncludableProperty(list3, "SqlScript", DocumenterSR.PropertyNameSqlScript));
            string[] array3 = new string[2]
            {
                "Description",
                "SqlScript"
            };
            // Template collections with the same name form one group, and each group becomes a
            // single property, built against the real sections, with the two names above.
            foreach (IGrouping<string, IDocModelCollection> item in from s in dictionary.Keys
                                                                    group s by ((IDocModel)s).Name)
            {
                list.Add((IProperty)DatabasesCollectionViewModel.CreatePropertiesBySection(sections, item, array3));
            }
            return new Property("SectionsToInclude", list, PresentationType.List, true, DocumenterSR.SectionsToInclude);
        }

        /// <summary>
        /// The holder's sources are the collections whose first object has the name as a property
        /// or a member. Empty collections are skipped because FirstOrDefault returns null for them.
        /// </summary>
        private IProperty CreateIncludableProperty(List<IDocModelCollection> collections, string name, string displayName)
        {
            SectionToInclude.IncludablePropertyHolder includablePropertyHolder = new SectionToInclude.IncludablePropertyHolder();
            ((SectionToInclude.PropertyHolder)includablePropertyHolder).DisplayName = displayName;
            ((SectionToInclude.PropertyHolder)includablePropertyHolder).Name = name;
            foreach (IDocModelCollection item in collections)
            {
                IDocModel iDocModel = item.Objects.FirstOrDefault();
                if (iDocModel != null && (iDocModel.GetProperty(name) != null || iDocModel.GetMember(name) != null))
                {
                    ((SectionToInclude.PropertyHolder)includablePropertyHolder).AddSource(item);
                }
            }
            return includablePropertyHolder;
        }
    }
}
