using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Documenter.SectionToInclude;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using MySqlDocumenter;

namespace Devart.SytaTor.Documenter.MySql
{
    /// <summary>
    /// View model for a database node that adds a "SectionsToInclude" list, built from the object collections of the
    /// database, to its members: the description and script of every object, then one section an object kind.
    /// </summary>
    internal class DatabaseViewModel : ObjectViewModel
    {
        public DatabaseViewModel(IDocModel model, IIncludedSection section, IEventAggregator eventAggregator)
            : base(model, section, eventAggregator)
        {
            Dictionary<IDocModelCollection, Section> sections = new Dictionary<IDocModelCollection, Section>();
            // Sections come from the database's collections alone, as the databases page builds them: the
            // database's own Objects list (its kinds) is no collection's member list.
            foreach (IProperty member in model.Members)
                if (member.Value is DocModelCollection collection)
                    SectionToIncludeUtils.CreateSectionsToInclude(sections, collection);
            List<IDocModelCollection> collections = sections.Keys.Where(c => c.Objects.Any()).ToList();
            List<IProperty> list = new List<IProperty>
            {
                DatabasesCollectionViewModel.CreateObjectProperties(collections, "Description", DocumenterSR.PropertyNameDescription),
                DatabasesCollectionViewModel.CreateObjectProperties(collections, "SqlScript", DocumenterSR.PropertyNameSqlScript)
            };
            string[] staticProperties = { "Description", "SqlScript" };
            foreach (IGrouping<string, IDocModelCollection> kind in collections.GroupBy(c => c.Name))
                list.Add(DatabasesCollectionViewModel.CreatePropertiesBySection(sections, kind, staticProperties));
            Property sectionsProperty = new Property("SectionsToInclude", list, PresentationType.List, true, DocumenterSR.SectionsToInclude);
            SectionToIncludeUtils.SubscribeToPropertyChanged(sectionsProperty, OnPropertyChanged);
            AddMember(sectionsProperty);
        }

        public override void BindModel(DataBinding dataBinding)
        {
            base.BindModel(dataBinding);
            IProperty property = GetMember("SectionsToInclude");
            if (property != null)
                CollectionViewModel.BindSectionsToInclude(dataBinding, (IEnumerable<IProperty>)property.Value);
        }
    }
}
