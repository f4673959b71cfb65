/*
 * Gives the view the selected databases and a label text that includes the selection count. It
 * raises change notifications when the database collection's state or structure changes, or when
 * Parameters.Databases is replaced by another collection. The constructor subscribes to these
 * events and Dispose unsubscribes, so Dispose must be called to detach this object from the shared
 * Parameters.
 */
using System;
using System.ComponentModel;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.FindInvalidObjects.Model;
using Devart.SytaTor.Resources;

namespace Devart.SytaTor.FindInvalidObjects.ViewModel
{
	public class DatabasesViewModel : ViewModelBase, IDisposable
	{
		private readonly Parameters _parameters;

		public DatabasesViewModel(Parameters parameters)
		{
			_parameters = parameters;
			_parameters.PropertyChanged += parameters_PropertyChanged;
			((IDataSource)_parameters.Databases).StateChanged += Databases_StateChanged;
			((IDataSource)_parameters.Databases).StructureChanged += Databases_StateChanged;
		}

		public void Dispose()
		{
			_parameters.PropertyChanged -= parameters_PropertyChanged;
			((IDataSource)_parameters.Databases).StateChanged -= Databases_StateChanged;
			((IDataSource)_parameters.Databases).StructureChanged -= Databases_StateChanged;
		}

		public string DatabasesText
		{
			get
			{
				// With 3 databases selected this yields "<label> (3)". With none selected it
				// yields the plain label.
				if (_parameters.Databases.SelectedDatabases.Count > 0)
				{
					return string.Format("{0} ({1})", FindInvalidObjectsRes.DatabasesView_lbShowBeakForm_Text,
						_parameters.Databases.SelectedDatabases.Count);
				}

				return FindInvalidObjectsRes.DatabasesView_lbShowBeakForm_Text;
			}
		}

		public IDataSource Databases => _parameters.Databases.SelectedDatabases;

		private void parameters_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Parameters.Databases))
			{
				// The cast assumes a Databases change arrives as PropertyValueChangedEventArgs
				// carrying the old and new collections. Moving the handlers from the old
				// collection to the new one keeps updates tied to whichever collection is current,
				// so Dispose later unsubscribes from the right one.
				var typedE = (PropertyValueChangedEventArgs<DatabasesDataModel>)e;
				((IDataSource)typedE.OldValue).StateChanged -= Databases_StateChanged;
				((IDataSource)typedE.OldValue).StructureChanged -= Databases_StateChanged;
				((IDataSource)typedE.NewValue).StateChanged += Databases_StateChanged;
				((IDataSource)typedE.NewValue).StructureChanged += Databases_StateChanged;

				OnPropertyChanged(nameof(Databases), nameof(DatabasesText));
			}
		}

		/// <summary>
		/// Both StateChanged and StructureChanged arrive here. Only the text changes, because the
		/// Databases property still points at the same collection.
		/// </summary>
		private void Databases_StateChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(nameof(DatabasesText));
		}
	}
}
