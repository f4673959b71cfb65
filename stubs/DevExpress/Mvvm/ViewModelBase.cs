// Stands in for DevExpress.Mvvm.ViewModelBase (DevExpress MVVM framework, not served): a view model that tells its
// bindings which properties changed.
using System.ComponentModel;

namespace DevExpress.Mvvm
{
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void RaisePropertiesChanged(params string[] propertyNames)
		{
			foreach (string name in propertyNames)
				RaisePropertyChanged(name);
		}
	}
}
