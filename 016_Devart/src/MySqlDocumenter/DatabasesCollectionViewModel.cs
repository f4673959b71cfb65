/*
 * Builds the "SectionsToInclude" property tree for a databases collection view.
 * FillSectionsToInclude gathers sections from every collection-valued member of the listed
 * objects. CreateSectionsToIncludeByServer then builds a detached Project/Servers model around a
 * newly built server model, takes one template object from it and gathers that object's sections
 * too. It merges both sets into top-level Description and SqlScript holders plus one property per
 * template section name. BindModel binds that same property, so it finds nothing until
 * FillSectionsToInclude has added it.
 */
namespace MySqlDocumenter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Devart.SytaTor;
    using Devart.SytaTor.Documenter;
    using Devart.SytaTor.Documenter.SectionToInclude;
    using Devart.SytaTor.Documenter.ViewModel;
    using Devart.Shell;

    internal class DatabasesCollectionViewModel : CollectionViewModel
    {
        public DatabasesCollectionViewModel(IDocModel docModel, IIncludedSection includedSection, IEventAggregator events)
            : base(docModel, includedSection, events)
        {
        }

        public override void BindModel(DataBinding dataBinding)
        {
            // When the member has not been added yet, nothing is bound; a value that is not an
            // IEnumerable<IProperty> reaches BindSectionsToInclude as null through the "as" cast.
            IProperty member = base.GetMember("SectionsToInclude");
            if (member != null)
            {
                CollectionViewModel.BindSectionsToInclude(dataBinding, member.Value as IEnumerable<IProperty>);
            }
        }

        internal static Property CreateSectionsToIncludeByServer(Dictionary<IDocModelCollection, Section> sectionsToIncludeDict, DocModel model, IIncludedSection includedSection)
        {
            List<IProperty> list = new List<IProperty>(10);
            // A DocModelCollection passed as model selects the collection path, where the server
            // name comes from GetServer; any other model supplies its own name.
            bool fromServer = model is DocModelCollection;
            Dictionary<IDocModelCollection, Section> section = new Dictionary<IDocModelCollection, Section>();
            // A standalone Project root with a Servers collection is assembled around a freshly
            // built server model; only one object taken from it below is used as the template
            // whose sections are gathered.
            DocModel docModel = new DocModel("Root");
            docModel.Name = "Project";
            DocModel docModel2 = (DocModel)new MySqlServerModelBuilder(null, null).Build(docModel);
            docModel2.Name = fromServer ? model.GetServer().Name : model.Name;
            List<IDocModel> list2 = new List<IDocModel>();
            list2.Add(docModel2);
            DocModelCollection docModelCollection = new DocModelCollection();
            docModelCollection.Name = "Servers";
            docModelCollection.AddObjects(list2, DocumenterSR.Servers, PresentationType.Object, false);
            docModel.AddMember(new Property("Servers", docModelCollection, false));
            IDocModel[] array = null;
            if (fromServer)
            {
                // In the collection path the template collection is looked up by the model's own
                // name, for example "Databases"; First throws if that collection has no objects.
                array = new IDocModel[] { ((DocModelCollection)docModel2.GetMember(model.Name).Value).Objects.First() };
            }
            else
            {
                array = new IDocModel[] { ((DocModelCollection)docModel2.GetMember("Databases").Value).Objects.First() };
            }
            // The array always holds exactly one template object, and its sections go into the
            // local dictionary, kept apart from sectionsToIncludeDict so that only template
            // sections drive the per-section groups built further down.
            foreach (IDocModel docModel3 in array)
            {
                SectionToIncludeUtils.ApplyPropertiesIncluded(docModel, docModel3, includedSection);
                SectionToIncludeUtils.CreateSectionsToInclude(section, docModel3);
            }
            // The candidate sources are the real section collections, the template section
            // collections and the databases collection itself (the model, or its Databases
            // member); each holder below keeps only those whose first object carries its name.
            List<IDocModelCollection> list3 = new List<IDocModelCollection>(sectionsToIncludeDict.Keys);
            list3.AddRange(section.Keys);
            if (fromServer)
            {
                list3.Add((IDocModelCollection)model);
            }
            else
            {
                list3.Add((DocModelCollection)model.GetMember("Databases").Value);
            }
            list.Add(DatabasesCollectionViewModel.CreateObjectProperties(list3, "Description", DocumenterSR.PropertyNameDescription));
            list.Add(DatabasesCollectionViewModel.CreateObjectProperties(list3, "SqlScript", DocumenterSR.PropertyNameSqlScript));
            // These names are left out of the per-section groups because they are already offered
            // as the two top-level holders.
            string[] static_ = new string[] { "Description", "SqlScript" };
            // Template collections are grouped by Name, so two template collections both named
            // "Tables" yield a single section property.
            foreach (IGrouping<string, IDocModelCollection> keyValuePair in from s in section.Keys
                                                                            group s by s.Name)
            {
                list.Add(DatabasesCollectionViewModel.CreatePropertiesBySection(sectionsToIncludeDict, keyValuePair, static_));
            }
            return new Property("SectionsToInclude", list)
            {
                Visible = true,
                DisplayName = DocumenterSR.SectionsToInclude
            };
        }


        /// <summary>
        /// Builds one section node named after the group's first collection. Its sources are every
        /// collection in the group plus each real collection with the same name. Child holders come
        /// from the visible Members of the first collection's first object. Visible Properties go
        /// under a nested "Properties" holder, which is attached only when it ends up non-empty.
        /// Names in staticProperties are skipped in both passes. First throws if that collection
        /// holds no objects.
        /// </summary>
        internal static Property CreatePropertiesBySection(Dictionary<IDocModelCollection, Section> sectionsToIncludeDict, IGrouping<string, IDocModelCollection> keyValuePair, string[] staticProperties)
        {
            IDocModelCollection src = keyValuePair.First<IDocModelCollection>();
            List<IProperty> list = new List<IProperty>();
            List<IDocModelCollection> list2 = new List<IDocModelCollection>(sectionsToIncludeDict.Count);
            list2.AddRange(keyValuePair);
            foreach (KeyValuePair<IDocModelCollection, Section> keyValuePair2 in sectionsToIncludeDict)
                if (keyValuePair2.Key.Name == keyValuePair.Key)
                    list2.Add(keyValuePair2.Key);
            var firstObj = src.Objects.First<IDocModel>();
            foreach (IProperty p in firstObj.Members)
                if (p.Visible && !staticProperties.Contains<string>(p.Name))
                {
                    IncludablePropertyHolder newMemberProperty = new IncludablePropertyHolder()
                    {
                        Name = p.Name,
                        DisplayName = p.DisplayName
                    };
                    newMemberProperty.AddSource(list2);
                    list.Add(newMemberProperty);
                }
            List<IProperty> list4 = new List<IProperty>();
            IncludablePropertyHolder newPropertiesProperty = new IncludablePropertyHolder()
            {
                DisplayName = DocumenterSR.Properties,
                Name = "Properties",
                Value = list4
            };
            newPropertiesProperty.AddSource(list2);
            foreach (IProperty p in firstObj.Properties)
                if (p.Visible && !staticProperties.Contains<string>(p.Name))
                {
                    IncludablePropertyHolder newPropertyProperty = new IncludablePropertyHolder()
                    {
                        Name = p.Name,
                        DisplayName = p.DisplayName
                    };
                    newPropertyProperty.AddSource(list2);
                    list4.Add(newPropertyProperty);
                }
            if (list4.Count > 0)
                list.Add(newPropertiesProperty);
            return new Property(src.Name, list)
            {
                DisplayName = src.DisplayName
            };
        }


        protected override void FillSectionsToInclude()
        {
            // Only members whose value is a DocModelCollection contribute real sections; other
            // members are ignored.
            Dictionary<IDocModelCollection, Section> sectionsToIncludeDict = new Dictionary<IDocModelCollection, Section>();
            foreach (IDocModel model in Objects)
                foreach (IProperty property in model.Members)
                {
                    DocModelCollection collection = property.Value as DocModelCollection;
                    if (collection != null)
                        SectionToIncludeUtils.CreateSectionsToInclude(sectionsToIncludeDict, collection);
                }
            Property prop = DatabasesCollectionViewModel.CreateSectionsToIncludeByServer(sectionsToIncludeDict, Model, IncludedSection);
            // The whole built tree is wired to OnPropertyChanged before AddMember, so the member
            // BindModel later finds is already subscribed.
            SectionToIncludeUtils.SubscribeToPropertyChanged(prop, OnPropertyChanged);
            AddMember(prop);
        }


        /// <summary>
        /// A collection becomes a source only if it has at least one object and that first object
        /// has a property or member with the given name. Empty collections are skipped, so the
        /// returned holder can end up with no sources at all.
        /// </summary>
        internal static IProperty CreateObjectProperties(List<IDocModelCollection> collections, string name, string displayName)
        {
            IncludablePropertyHolder holder = new IncludablePropertyHolder()
            {
                DisplayName = displayName,
                Name = name
            };
            foreach (IDocModelCollection collection in collections)
            {
                IDocModel firstObj = collection.Objects.FirstOrDefault<IDocModel>();
                if (firstObj != null)
                {
                    if (firstObj.GetProperty(name) != null || firstObj.GetMember(name) != null)
                        holder.AddSource(collection);
                }
            }
            return holder;
        }
    }
}
