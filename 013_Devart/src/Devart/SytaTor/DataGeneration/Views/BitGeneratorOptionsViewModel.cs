using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the two-valued options page: the share of true values it edits.
	/// </summary>
	public class BitGeneratorOptionsViewModel
	{
		public BitGeneratorOptionsViewModel(BitGeneratorOptions options)
		{
			Options = options;
		}

		public BitGeneratorOptions Options { get; }
	}
}
