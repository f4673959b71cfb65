/*
 * Wraps Parameters.Databases for a database picker. It listens to Parameters for replacement of
 * the whole Databases model, and to the current Databases model for IsLoading changes. It turns
 * both into Databases and CanOperate notifications. When Databases is replaced, the item handler
 * moves from the old model to the new one. It also supplies the message shown when the list view
 * is empty. Dispose detaches from Parameters and from whichever Databases model is current.
 */
using System;
using System.ComponentModel;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.FindInvalidObjects.Model;
using Devart.Windows.Forms.Data;

namespace Devart.SytaTor.FindInvalidObjects.ViewModel
{
    public class SelectDatabaseViewModel : ViewModelBase, IEmptyViewStatusProvider, IDisposable
    {
        /// <summary>
        /// Shared by all instances as fallback messages for the empty-view status.
        /// </summary>
        private static readonly Status EmptyDatabaseStatus = new Status(StatusKind.Information, SR.InformationNoDatabasesOnServer);
        private static readonly Status EmptyFilterStatus = new Status(StatusKind.Information, SR.InformationNoDatabasesMatchingFilter);


        private readonly Parameters parameters;

        public SelectDatabaseViewModel(Parameters parameters)
        {
            this.parameters = parameters;
            this.parameters.PropertyChanged += this.OnParametersPropertyChanged;
            this.parameters.Databases.PropertyChanged += this.OnDatabasesPropertyChanged;
        }

        public void Dispose()
        {
            this.parameters.PropertyChanged -= this.OnParametersPropertyChanged;
            this.parameters.Databases.PropertyChanged -= this.OnDatabasesPropertyChanged;
        }

        public IDataSource Databases => parameters.Databases;

        /// <summary>
        /// The value is false while loading and while Databases is the shared Empty model.
        /// </summary>
        public bool CanOperate => !this.Databases.IsLoading && this.Databases != DatabasesDataModel.Empty;

        public IEmptyViewStatusProvider EmptyViewStatusProvider => this;

        #region IEmptyViewStatusProvider implementation

        Status IEmptyViewStatusProvider.GetEmptyViewStatus(IDataView _)
        {
            // With no databases at all, the model's own Status is shown, or the generic
            // no-databases message if that Status is null. With databases present but an empty
            // view, the filter hid them all.
            return this.parameters.Databases.Count <= 0 ? (this.parameters.Databases.Status ?? EmptyDatabaseStatus) : EmptyFilterStatus;
        }

        #endregion

        public void Refresh() => this.parameters.Databases.Refresh();

        public void SelectAll() => this.parameters.Databases.ToggleCheckState(true);

        public void UnselectAll() => this.parameters.Databases.ToggleCheckState(false);

        private void OnParametersPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof here yields "Databases", which matches the name Parameters raises.
            if (e.PropertyName == nameof(Model.Parameters.Databases))
            {
                // The cast assumes Parameters raises PropertyValueChangedEventArgs for this
                // property; any other args type would throw InvalidCastException.
                var v = (PropertyValueChangedEventArgs<DatabasesDataModel>)e;

                // The old model is unhooked so its events stop arriving, and the new one is hooked
                // so its IsLoading still updates CanOperate.
                v.OldValue.PropertyChanged -= this.OnDatabasesPropertyChanged;
                v.NewValue.PropertyChanged += this.OnDatabasesPropertyChanged;

                this.OnPropertyChanged(nameof(this.Databases), nameof(this.CanOperate));
            }
        }

        private void OnDatabasesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(DatabasesDataModel.IsLoading))
            {
                this.OnPropertyChanged(nameof(this.CanOperate));
            }
        }
    }
}
