/*
 * Page model for a servers collection. FillSectionsToInclude builds its SectionsToInclude member
 * from its own collections, and BindModel binds only that member.
 */
namespace MySqlDocumenter
{
    using System.Collections.Generic;
    using Devart.SytaTor.Documenter;
    using Devart.SytaTor.Documenter.SectionToInclude;
    using Devart.SytaTor.Documenter.ViewModel;
    using Devart.Shell;


    /// <summary>
    /// Servers collection page whose section list comes straight from its own collections.
    /// </summary>
    internal class ServersCollectionViewModel : CollectionViewModel
    {
        public ServersCollectionViewModel(IDocModel docModel, IIncludedSection includedSection, IEventAggregator events)
            : base(docModel, includedSection, events)
        {
        }

        /// <summary>
        /// The base BindModel is not called, so nothing else is bound here. A Value that is not an
        /// IEnumerable&lt;IProperty&gt; reaches BindSectionsToInclude as null.
        /// </summary>
        public override void BindModel(DataBinding dataBinding)
        {
            IProperty member = base.GetMember("SectionsToInclude");
            if (member != null)
            {
                CollectionViewModel.BindSectionsToInclude(dataBinding, member.Value as IEnumerable<IProperty>);
            }
        }

        protected override void FillSectionsToInclude()
        {
            // CreateSectionsToInclude fills this dictionary from this model, with one Section
            // keyed by each collection.
            Dictionary<IDocModelCollection, Section> sectionsToIncludeDict = new Dictionary<IDocModelCollection, Section>();
            SectionToIncludeUtils.CreateSectionsToInclude(sectionsToIncludeDict, this);
            // When no sections are found, no SectionsToInclude member is added, and BindModel then
            // binds nothing.
            if (sectionsToIncludeDict.Count > 0)
            {
                Property prop = SectionToIncludeUtils.CreateServerSectionsToIncludeProperty(sectionsToIncludeDict);
                // Changes inside the new property are routed to this model's OnPropertyChanged
                // before it is added as a member.
                SectionToIncludeUtils.SubscribeToPropertyChanged(prop, OnPropertyChanged);
                AddMember(prop);
            }
        }
    }
}
