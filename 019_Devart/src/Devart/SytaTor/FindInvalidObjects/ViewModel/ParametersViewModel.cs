/*
 * Exposes the connection of a shared Parameters object to a view. The setter goes through
 * ChangeConnection only when the value differs. A PropertyChanged subscription re-raises the
 * model's Connection notification, so the view updates however the connection was changed. Dispose
 * detaches that handler; until it is called, Parameters keeps this view model reachable.
 */
using System;
using System.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.FindInvalidObjects.Model;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.ViewModel
{
    /// <summary>
    /// Represents view model for find invalid objects parameters.
    /// </summary>
    public class ParametersViewModel : ViewModelBase, IDisposable
    {
        private readonly Parameters parameters;

        public ParametersViewModel(Parameters parameters)
        {
            this.parameters = parameters;
            this.parameters.PropertyChanged += this.OnParametersChanged;
        }

        public void Dispose() => parameters.PropertyChanged -= this.OnParametersChanged;

        public IDataConnectionSupport Connection
        {
            get => parameters.Connection;
            
            set
            {
                if (parameters.Connection != value)
                {
                    parameters.ChangeConnection(value);
                }
            }
        }

        private void OnParametersChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's event args are forwarded unchanged; this works because the model
            // property and this property share the name Connection.
            if (e.PropertyName == nameof(Connection))
                RaisePropertyChanged(e);
        }
    }
}
