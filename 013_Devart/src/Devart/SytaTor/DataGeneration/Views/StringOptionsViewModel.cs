using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the string options page: the length range it edits.
	/// </summary>
	public class StringOptionsViewModel
	{
		public StringOptionsViewModel(StringGeneratorOptions options)
		{
			Options = options;
		}

		public StringGeneratorOptions Options { get; }
	}
}
