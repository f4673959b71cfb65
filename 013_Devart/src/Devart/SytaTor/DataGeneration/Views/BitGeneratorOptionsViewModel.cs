using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the two-valued options page: the share of true values it edits.
	/// </summary>
	public class BitGeneratorOptionsViewModel : GeneratorOptionsViewModel
	{
		public BitGeneratorOptionsViewModel(BitGeneratorOptions options)
			: base(options)
		{
		}

		public new BitGeneratorOptions Options
		{
			get { return (BitGeneratorOptions)base.Options; }
		}
	}
}
