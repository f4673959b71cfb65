using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the string options page: the length range it edits.
	/// </summary>
	public class StringOptionsViewModel : GeneratorOptionsViewModel
	{
		public StringOptionsViewModel(StringGeneratorOptions options)
			: base(options)
		{
		}

		public new StringGeneratorOptions Options
		{
			get { return (StringGeneratorOptions)base.Options; }
		}
	}
}
