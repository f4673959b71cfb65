using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the date and time options page: the date range it edits (date options), else the time-of-day
	/// range (time options).
	/// </summary>
	public class DateTimeOptionsViewModel : GeneratorOptionsViewModel
	{
		public DateTimeOptionsViewModel(IGeneratorOptions options)
			: base(options)
		{
		}

		public DateGeneratorOptions DateOptions
		{
			get { return Options as DateGeneratorOptions; }
		}

		public ITimeOptions TimeOptions
		{
			get { return Options as ITimeOptions; }
		}
	}
}
