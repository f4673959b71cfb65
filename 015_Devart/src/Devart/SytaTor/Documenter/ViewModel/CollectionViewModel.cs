/*
 * Provides the view model for a documented collection. Its items come from the model member named
 * after this object's own Name. Each item that has a "Description" member is wrapped in a child
 * ObjectViewModel, which is bound to text and registered with the private save command. The
 * constructor creates that command and adds a "SectionsToInclude" member when any sections exist.
 * BindModel must run after construction to fill the children, the command's registry and the
 * include toggles. Property changes from the children are re-raised by this object.
 */
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Input;
using App.Bindings;
using Documenter.Events.ObjectViewModels;

namespace Devart.SytaTor.Documenter.ViewModel
{
   using SectionToInclude;
   using Devart.Shell;

   public class CollectionViewModel : ObjectViewModel, IDocModelCollection
   {
      private List<ObjectViewModel> properties;
      public CollectionViewModel(IDocModel model, IIncludedSection includedSection, IEventAggregator events) :
         base(model, includedSection, events)
      {
         // The capacity is only a hint; the list stays empty until BindModel fills it.
         properties = new List<ObjectViewModel>(10);

         // The command is built while properties is still empty, so its dictionary starts with
         // capacity 0 and receives entries only through Register in BindModel.
         SaveDescriptionCommand = new DescriptionSaveCommand(this, events);


         FillSectionsToInclude();
      }

      public int ObjectsCount
      {
         get
         {
            // Objects is enumerated again on every read of this count.
            return Objects.Count();
         }
      }

      public IEnumerable<IDocModel> Objects
      {
         get
         {
            // A missing member gives an empty sequence, but a value that is not an
            // IEnumerable<IDocModel> makes the cast throw InvalidCastException.
            var descr = GetMember(Name);
            if (descr == null)
            {
               return Enumerable.Empty<IDocModel>();
            }

            return (IEnumerable<IDocModel>)descr.Value;
         }
      }

      public override void BindModel(DataBinding binding)
      {
         // The children and the command registry are both cleared, so binding again does not
         // duplicate them. Register uses Dictionary.Add, so two items with the same ModelKey throw
         // ArgumentException.
         properties.Clear();

         var model = (IDocModelCollection)this;
         var command = (DescriptionSaveCommand)SaveDescriptionCommand;
         command.Reset();

         foreach (var colItem in model.Objects)
         {

            // Items without a "Description" member get no child view model and no save entry.
            if (colItem.GetMember("Description") != null)
            {
               var propertyModel = new ObjectViewModel(colItem, null, Events);
               propertyModel.PropertyChanged += new PropertyChangedEventHandler(ControlProperties_PropertyChanged);
               properties.Add(propertyModel);

               var name = DocumentBindingExtensions.ModelKey(colItem);
               command.Register(name, propertyModel);

               DocumentBindingExtensions.BindText(binding, propertyModel, name, "Description");
            }
         }


         var sections = model.GetMember("SectionsToInclude");
         if (sections != null)
         {
            BindSectionsToInclude(binding, (IEnumerable<IProperty>)sections.Value);
         }
      }

      internal void RegisterIncludedSection(IDocModel model, IProperty subObject)
      {
         // subObject must implement IIncludable, otherwise the cast throws InvalidCastException.
         IncludedSection.Add(ObjectViewModel.CreateUid(model, subObject, "Properties"), ((IIncludable)subObject).Included);
      }

      private void ControlProperties_PropertyChanged(object sender, PropertyChangedEventArgs arg)
      {
         OnPropertyChanged(arg.PropertyName);
      }

      /// <summary>
      /// Walks the tree recursively. A section whose value is a list of IProperty is a group: it
      /// gets a toggle only if it is IIncludable, and its children are then visited. Every leaf
      /// gets a toggle. For example, an IIncludable group A with leaves b and c gives three
      /// toggles.
      /// </summary>
      public static void BindSectionsToInclude(DataBinding binding, IEnumerable<IProperty> sections)
      {
         foreach (var subSection in sections)
         {
            var subSectionList = subSection.Value as IEnumerable<IProperty>;
            if (subSectionList != null)
            {
               var isIncludable = (subSection is IIncludable);
               if (isIncludable)
               {
                  DocumentBindingExtensions.BindToggle(binding, subSection, DocumentBindingExtensions.PropertyKey(subSection), "CheckState");
               }

               BindSectionsToInclude(binding, subSectionList);
            }
            else
            {
               DocumentBindingExtensions.BindToggle(binding, subSection, DocumentBindingExtensions.PropertyKey(subSection), "CheckState");
            }
         }
      }

      protected virtual void FillSectionsToInclude()
      {
         Dictionary<IDocModelCollection, Section> sectionsToInclude = new Dictionary<IDocModelCollection, Section>();
         SectionToIncludeUtils.CreateSectionsToInclude(sectionsToInclude, this);

         // The member is added only when at least one section was created.
         if (sectionsToInclude.Count > 0)
         {
            var prop = SectionToIncludeUtils.CreateSectionsToIncludeProperty(sectionsToInclude);
            SectionToIncludeUtils.SubscribeToPropertyChanged(prop, OnPropertyChanged);

            AddMember(prop);
         }
      }

      private class DescriptionSaveCommand : ICommand
      {
         private Dictionary<string, ObjectViewModel> dictionary;
         private IEventAggregator events;

         public DescriptionSaveCommand(CollectionViewModel model, IEventAggregator events)
         {
            this.events = events;
            dictionary = new Dictionary<string, ObjectViewModel>(model.properties.Count);
         }

         public void Register(string uid, ObjectViewModel model)
         {
            dictionary.Add(uid, model);
         }

         public void Reset()
         {
            dictionary.Clear();
         }

         public event EventHandler CanExecuteChanged;

         public bool CanExecute(object parameter)
         {
            // The command is always executable, and CanExecuteChanged is never raised.
            return true;
         }

         public void Execute(object parameter)
         {
            // The parameter is expected to be "btnSave_" followed by the key, so "btnSave_Orders"
            // looks up "Orders". An unregistered key throws KeyNotFoundException.
            string uid = ((string)parameter).Replace("btnSave_", string.Empty);
            events.GetEvent<ObjectViewModelEvent>().Publish(dictionary[uid]);
         }
      }
   }
}
