/*
 * Chooses the view model for a documentation model. Collections are matched by Name, giving
 * dedicated view models for Servers and Databases and a generic one otherwise. Single models are
 * matched by ObjectType, with Database and Server special-cased and ObjectViewModel for the rest.
 * Every view model receives the Events aggregator held by this factory, which is null until the
 * property is set.
 */
using System;
using System.ComponentModel;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using MySqlDocumenter;

namespace Devart.SytaTor.Documenter.MySql
{
	internal class ViewModelFactory : IViewModelFactory
	{
		private IEventAggregator _events;

		public IEventAggregator Events
		{
			get
			{
				return _events;
			}
			set
			{
				_events = value;
			}
		}

		public INotifyPropertyChanged CreateViewModel(IDocModel model, IIncludedSection includedSection)
		{
			// Collections are tested before single models, so a DocModelCollection is never given
			// an object view model here.
			DocModelCollection docModelCollection = model as DocModelCollection;

			if (docModelCollection != null) {
				if (docModelCollection.Name == "Servers") {
					return new ServersCollectionViewModel(docModelCollection, includedSection, Events);
				}
				else if (docModelCollection.Name == "Databases") {
					return new DatabasesCollectionViewModel(docModelCollection, includedSection, Events);
				}
				else {
					return new CollectionViewModel(docModelCollection, includedSection, Events);
				}
			}

			DocModel docModel = model as DocModel;

			if (docModel != null && docModel.ObjectType == "Database") {
				return new DatabaseViewModel(docModel, includedSection, Events);
			}
			else if (docModel != null && docModel.ObjectType == "Server") {
				return new MySqlServerViewModel(docModel, includedSection, Events);
			}
			else if (docModel != null) {
				return new ObjectViewModel(docModel, includedSection, Events);
			}
			else {
				// A null model also lands here, where model.GetType() throws
				// NullReferenceException before the ArgumentException is created.
				throw new ArgumentException("Unknown model type " + model.GetType().ToString());
			}

		}
	}
}
