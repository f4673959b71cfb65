using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The base of the options pages' view models: the options they edit, with change notice for bound editors.
	/// </summary>
	public abstract class GeneratorOptionsViewModel : INotifyPropertyChanged
	{
		protected GeneratorOptionsViewModel(IGeneratorOptions options)
		{
			Options = options;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public IGeneratorOptions Options { get; }

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
