/*
 * Picks a view model for each documentation node by runtime type and name. Collections named
 * Servers or Databases get dedicated collection view models, and other collections a generic one.
 * Objects of type Database or Server get their own view models, and the rest get a generic object
 * view model. Whatever Events holds at call time is handed to each new view model.
 */
namespace MySqlDocumenter
{
    using Devart.SytaTor.Documenter;
    using Devart.SytaTor.Documenter.ViewModel;
    using Devart.Shell;
    using System;
    using System.ComponentModel;

    internal class MySqlViewModelFactory : IViewModelFactory
    {
        public IEventAggregator Events { get; set; }

        public INotifyPropertyChanged CreateViewModel(IDocModel docModel, IIncludedSection includedSection)
        {
            DocModelCollection docModelCollection = docModel as DocModelCollection;
            if (docModelCollection != null)
            {
                // String == compares ordinally and case-sensitively, so a collection named
                // "servers" falls through to the generic CollectionViewModel.
                if (docModelCollection.Name == "Servers")
                {
                    return new ServersCollectionViewModel(docModelCollection, includedSection, Events);
                }
                if (docModelCollection.Name == "Databases")
                {
                    return new DatabasesCollectionViewModel(docModelCollection, includedSection, Events);
                }
                return new CollectionViewModel(docModelCollection, includedSection, Events);
            }
            DocModel obj = docModel as DocModel;

            if (obj.ObjectType == "Database")
            {
                return new DatabaseViewModel(obj, includedSection, Events);
            }
            if (obj.ObjectType == "Server")
            {
                return new bEt(obj, includedSection, Events);
            }
            if (obj != null)
            {
                return new ObjectViewModel(obj, includedSection, Events);
            }
            throw new ArgumentException("Unknown model type " + docModel.GetType().ToString());
        }
    }
}
