/*
 * Wraps a documentation model in an editable copy and wires its inclusion toggles, description
 * text and save buttons into UI bindings. The constructor copies every property and member of the
 * model into wrappers, builds a nested view model for each row of a table-style member, and
 * subscribes one handler to every wrapper and list. When an Included flag changes, that handler
 * builds a uid for the affected item and records the new flag in the shared included-section
 * store. BindModel and BindCommands walk the wrapped lists to register toggles, text bindings and
 * save commands by key.
 */
namespace Devart.SytaTor.Documenter.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;
    using Devart.SytaTor.Documenter.SectionToInclude;
    using Devart.Shell;
    using Devart.Shell.Common;
    using Devart.ComponentModel.MVVM;
    using global::App.Bindings;
    using global::Documenter.Events.ObjectViewModels;
    using global::Documenter.Inclusion;
    using global::IncludableWrappers;
    using global::PropertyWrappers;

    public class ObjectViewModel : ViewModelBase, IDocModel, IBindable
    {
        #region Fields

        /// <summary>
        /// Wrapped top-level properties, held in an includable list so the whole block has its own
        /// Included flag, copied from the model in WrapModel and written back in OnPropertyChanged.
        /// </summary>
        private IncludableList<IProperty> protectedProperties;
        /// <summary>
        /// Wrapped members in the model's order, in a plain list with no block-level flag.
        /// </summary>
        private List<IProperty> protectedMembers;
        private DocModel model;
        private ICommand saveDescriptionCommand;
        private IIncludedSection m_IncludedSection;
        private IEventAggregator events;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Order matters: Events and IncludedSection are assigned before WrapModel because the
        /// nested view models built for table rows receive them. Model must be set before any
        /// change notification reaches OnPropertyChanged. The cast to DocModel throws if another
        /// IDocModel type is passed.
        /// </summary>
        public ObjectViewModel(IDocModel model, IIncludedSection includedSection, IEventAggregator events)
        {
            Events = events;
            SaveDescriptionCommand = new DescriptionSaveCommand(this, events);
            Model = (DocModel)model;
            IncludedSection = includedSection;

            protectedProperties = new IncludableList<IProperty>(10);
            protectedMembers = new List<IProperty>(10);
            WrapModel(this, model);

            // Subscribed after wrapping, so a notification caused by copying the block flag in
            // WrapModel is not handled.
            protectedProperties.PropertyChanged += OnPropertyChanged;
        }

        #endregion Ctors

        #region Properties

        #region IDocModel

        public string Name { get { return model.Name; } }

        public string DisplayName { get { return model.DisplayName; } }

        public int ImageId { get { return model.ImageId; } }

        public string ObjectType { get { return model.ObjectType; } }

        public string Id { get { return model.Id; } }

        public IDocModel Owner { get { return model.Owner; } }

        /// <summary>
        /// Return the wrapper lists built in WrapModel, not the model's own lists.
        /// </summary>
        public IEnumerable<IProperty> Properties { get { return protectedProperties; } }

        public IEnumerable<IProperty> Members { get { return protectedMembers; } }

        #endregion IDocModel

        public DocModel Model
        {
            get { return model; }
            private set { model = value; }
        }

        protected ICommand SaveDescriptionCommand
        {
            get { return saveDescriptionCommand; }
            set { saveDescriptionCommand = value; }
        }

        protected IIncludedSection IncludedSection
        {
            get { return m_IncludedSection; }
            private set { m_IncludedSection = value; }
        }

        protected IEventAggregator Events
        {
            get { return events; }
            set { events = value; }
        }

        #endregion Properties

        #region Methods

        #region Public methods.

        /// <summary>
        /// Registers a toggle keyed by name for each visible property. The block toggle for the
        /// whole list is added only when at least one property is visible, so a model whose
        /// properties are all hidden gets no block toggle. Members are bound afterwards by
        /// BindMembers.
        /// </summary>
        public virtual void BindModel(DataBinding binding)
        {
            bool hasIncludedItems = false;
            foreach (var property in Properties)
            {
                if (property.Visible)
                {
                    hasIncludedItems = true;
                    DocumentBindingExtensions.BindToggle(binding, property, property.Name, "Included");
                }
            }

            if (hasIncludedItems)
            {
                DocumentBindingExtensions.BindToggle(binding, Properties, DocumentBindingExtensions.IncludableKey((IIncludable)Properties), "Included");
            }

            BindMembers(binding);
        }

        /// <summary>
        /// Adds one save command per editable description. A row of a visible table member gets one
        /// when its own Description member is visible, keyed by the row's model key. A visible
        /// member named Description shown as a description gets one keyed by its property key.
        /// </summary>
        public virtual void BindCommands(CommandsBinding binding)
        {
            foreach (var member in Members)
            {
                if (member.Visible)
                {
                    if (member.PresentationType == PresentationType.Table || member.PresentationType == PresentationType.TableNameDescription)
                    {
                        var list = member.Value as IEnumerable<IDocModel>;
                        if (list != null)
                        {
                            foreach (var doc in list)
                            {
                                var desc = doc.GetMember("Description");
                                if (desc != null && desc.Visible)
                                {
                                    var vm = doc as ObjectViewModel;
                                    // Rows built by WrapModel are ObjectViewModels, so each such
                                    // button publishes its own row; any other row falls back to
                                    // this model's command.
                                    binding.Add("btnSave_" + DocumentBindingExtensions.ModelKey(doc), vm == null ? SaveDescriptionCommand : vm.SaveDescriptionCommand);
                                }
                            }
                        }
                    }
                    else if (member.PresentationType == PresentationType.Description && member.Name == "Description" && member.Visible)
                    {
                        binding.Add("btnSave_" + DocumentBindingExtensions.PropertyKey(member), SaveDescriptionCommand);
                    }
                }
            }
        }

        public void AddProperty(IProperty property)
        {
            protectedProperties.Add(property);
        }

        public void AddMember(IProperty member)
        {
            protectedMembers.Add(member);
        }

        public IProperty GetProperty(string name)
        {
            return protectedProperties.FirstOrDefault(p => p.Name == name);
        }

        public IProperty GetMember(string name)
        {
            return protectedMembers.FirstOrDefault(p => p.Name == name);
        }

        #endregion Public methods.

        #region Protected methods.

        /// <summary>
        /// Binds each visible member by its presentation type, and IIncludable members also get an
        /// Included toggle. Here only Table rows get description text bindings, while BindCommands
        /// also covers TableNameDescription.
        /// </summary>
        protected void BindMembers(DataBinding binding)
        {
            foreach (var member in Members)
            {
                if (member.Visible)
                {
                    var included = member as IIncludable;
                    if (included != null)
                    {
                        DocumentBindingExtensions.BindToggle(binding, member, DocumentBindingExtensions.IncludableKey(included), "Included");
                    }
                    if (member.PresentationType == PresentationType.Table)
                    {
                        var list = member.Value as IEnumerable<IDocModel>;
                        if (list != null)
                        {
                            foreach (var doc in list)
                            {
                                var desc = doc.GetMember("Description");
                                if (desc != null)
                                {
                                    DocumentBindingExtensions.BindText(binding, doc, DocumentBindingExtensions.ModelKey(doc), desc.Name);
                                }
                            }
                        }
                    }
                    else if (member.PresentationType == PresentationType.PropertyTable)
                    {
                        // The cast throws if a PropertyTable member's value is not an
                        // IList<IProperty>.
                        foreach (var property in (IList<IProperty>)member.Value)
                        {
                            if (property.Visible)
                            {
                                DocumentBindingExtensions.BindToggle(binding, property, property.Name, "Included");
                            }
                        }
                    }
                    else if (member.PresentationType == PresentationType.Description)
                    {
                        // Description text is bound against this view model, keyed by the member's
                        // property key.
                        DocumentBindingExtensions.BindText(binding, this, DocumentBindingExtensions.PropertyKey(member), member.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the model's properties and members into wrapper, keeping their order and their
        /// split. Both lists are joined into one, and propCount marks the boundary. With 3
        /// properties and 2 members, indices 0 to 2 go to AddProperty and 3 to 4 go to AddMember.
        /// </summary>
        protected void WrapModel(IDocModel wrapper, IDocModel model)
        {
            ((IIncludable)wrapper.Properties).Included = ((IIncludable)model.Properties).Included;

            List<IProperty> allProperties = new List<IProperty>(model.Properties);
            int propCount = allProperties.Count;

            allProperties.AddRange(model.Members);

            for (int i = 0; i < allProperties.Count; i++)
            {
                IProperty property = allProperties[i];
                // Includable sources get the includable wrapper so their Included flag stays
                // editable. Owner is null for top-level entries.
                IProperty newProperty = property is IIncludable ? (IProperty)new IncludablePropertyWrapper(property, null) : new PropertyWrapper(property, null);
                // A nested includable list is replaced by a new list. Its items are wrapped with
                // the parent property's name as owner, which later becomes the owner part of their
                // uid.
                var list = property.Value as IncludableList<IProperty>;
                if (list != null)
                {
                    var newList = new IncludablePropertyList(list);
                    newProperty.Value = newList;

                    newList.PropertyChanged += OnPropertyChanged;
                    for (int j = 0; j < list.Count; j++)
                    {
                        IProperty p = list[j];
                        var newP = p is IIncludable ? (IProperty)new IncludablePropertyWrapper(p, property.Name) : new PropertyWrapper(p, property.Name);
                        ((INotifyPropertyChanged)newP).PropertyChanged += OnPropertyChanged;
                        newList.Add(newP);
                    }
                }

                // Table rows become child ObjectViewModels that share this store and aggregator,
                // so wrapping recurses through nested models.
                if (property.PresentationType == PresentationType.Table || property.PresentationType == PresentationType.TableNameDescription)
                {
                    var models = property.Value as IList<IDocModel>;
                    if (models != null)
                    {
                        List<IDocModel> newList = new List<IDocModel>(models.Count);
                        newProperty.Value = newList;

                        foreach (var m in models)
                        {
                            newList.Add(new ObjectViewModel(m, IncludedSection, Events));
                        }
                    }
                }

                if (i < propCount)
                {
                    wrapper.AddProperty(newProperty);
                }
                else
                {
                    wrapper.AddMember(newProperty);
                }

                ((INotifyPropertyChanged)newProperty).PropertyChanged += OnPropertyChanged;
            }
        }

        /// <summary>
        /// Handles changes from the block list, every wrapper and every nested list. A change on
        /// the block list is first written back to the model's own property list. For Included
        /// changes the sender must be IIncludable, because it is cast before its type is checked.
        /// </summary>
        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == Properties)
            {
                ((IIncludable)Model.Properties).Included = ((IIncludable)Properties).Included;
            }

            if (e.PropertyName == "Included")
            {
                PropertyHolder ph = sender as PropertyHolder;
                IIncludable included = (IIncludable)sender;
                if (ph != null)
                {
                    // A PropertyHolder can stand for several collections, so one entry is stored
                    // for each source collection.
                    foreach (IDocModelCollection c in ph.SourceList)
                    {
                        IncludedSection.Add(CreateUid(c, ph, "Properties"), included.Included);
                    }
                }
                else
                {
                    PropertyWrapper property = sender as PropertyWrapper;
                    string uid;
                    if (property != null)
                    {
                        // A top-level wrapper named X gets the model uid plus ".Properties[X]". An
                        // item named X in a nested list owned by Y gets the model uid plus
                        // ".Y[X]".
                        uid = CreateUid(Model, property, string.IsNullOrEmpty(property.Owner) ? "Properties" : property.Owner);
                    }
                    else
                    {
                        // Any other includable sender, such as the block list, is stored as
                        // ".Properties[Properties]".
                        uid = BuildUid(Model, "Properties", "Properties");
                    }
                    IncludedSection.Add(uid, included.Included);
                }
            }
            // Every change, Included or not, is passed on under the same property name.
            OnPropertyChanged(e.PropertyName);
        }

        protected static string CreateUid(IDocModel model, IProperty property, string owner = "Properties")
        {
            return BuildUid(model, property.Name, owner);
        }

        #endregion Protected methods.

        #region Private methods.

        /// <summary>
        /// Formats a uid as the model's uid followed by ".owner[name]". The builder capacity is
        /// only an initial size.
        /// </summary>
        private static string BuildUid(IDocModel model, string name, string owner)
        {
            StringBuilder sb = new StringBuilder(10);
            sb.Append(UidHelper.CreateUid(model)).AppendFormat(".{0}[{1}]", owner, name);
            return sb.ToString();
        }

        #endregion Private methods.

        #endregion Methods

        /// <summary>
        /// Publishes the owning view model on the aggregator's ObjectViewModelEvent. It can always
        /// run and ignores its parameter.
        /// </summary>
        private class DescriptionSaveCommand : ICommand
        {
            private IEventAggregator events;
            private ObjectViewModel m_ObjectViewModel;

            public DescriptionSaveCommand(ObjectViewModel objectViewModel, IEventAggregator events)
            {
                this.events = events;
                m_ObjectViewModel = objectViewModel;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                events.GetEvent<ObjectViewModelEvent>().Publish(m_ObjectViewModel);
            }
        }
    }
}
