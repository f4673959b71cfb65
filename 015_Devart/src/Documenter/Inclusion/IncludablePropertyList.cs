/*
 * Wraps a property list so its inclusion flag reads and writes a shared IncludableList model and
 * raises PropertyChanged on change; the constructor adds no items to the list.
 */
namespace Documenter.Inclusion
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Devart.SytaTor.Documenter;

    class IncludablePropertyList : List<IProperty>, IIncludable, INotifyPropertyChanged
    {
        IncludableList<IProperty> _model;
        // ctor
        public IncludablePropertyList(IncludableList<IProperty> model)
        {
            _model = model;
        }
        /// <summary>
        /// Notification fires only when the model's flag actually changes, so setting the same
        /// value twice raises nothing the second time.
        /// </summary>
        public bool Included { get { return _model.Included; } set { if (_model.Included != value) { _model.Included = value; OnPropertyChanged("Included"); } } }
        #region INotifyPropertyChanged Members
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
