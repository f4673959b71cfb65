using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the ENUM and SET options page: the weighted members it edits.
	/// </summary>
	public class EnumGeneratorOptionsViewModel
	{
		public EnumGeneratorOptionsViewModel(EnumGeneratorOptions options)
		{
			Options = options;
		}

		public EnumGeneratorOptions Options { get; }
	}
}
