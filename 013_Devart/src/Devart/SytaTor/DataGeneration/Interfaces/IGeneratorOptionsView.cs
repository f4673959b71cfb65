using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// A generator's options page: it is given its view model, then OnReady binds its editors to it.
	/// </summary>
	public interface IGeneratorOptionsView
	{
		GeneratorOptionsViewModel ViewModel { get; set; }

		void OnReady();
	}
}
