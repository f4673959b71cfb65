using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the ENUM and SET options page: the weighted members it edits.
	/// </summary>
	public class EnumGeneratorOptionsViewModel : GeneratorOptionsViewModel
	{
		public EnumGeneratorOptionsViewModel(EnumGeneratorOptions options)
			: base(options)
		{
		}

		public new EnumGeneratorOptions Options
		{
			get { return (EnumGeneratorOptions)base.Options; }
		}
	}
}
