using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The base of the options pages' view models: the options they edit, with change notice for bound editors. A page
	/// whose generator names no view model gets this one.
	/// </summary>
	public class GeneratorOptionsViewModel : INotifyPropertyChanged
	{
		public GeneratorOptionsViewModel(IGeneratorOptions options)
		{
			Options = options;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public IGeneratorOptions Options { get; }

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
