using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the date and time options page: the date range it edits.
	/// </summary>
	public class DateTimeOptionsViewModel
	{
		public DateTimeOptionsViewModel(DateGeneratorOptions options)
		{
			Options = options;
		}

		public DateGeneratorOptions Options { get; }
	}
}
