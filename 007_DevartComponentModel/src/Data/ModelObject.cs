using System.ComponentModel;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// An item of a DataModel: it tells its list (and any other listener) when one of its properties changed.
    /// </summary>
    public class ModelObject : IModelObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
