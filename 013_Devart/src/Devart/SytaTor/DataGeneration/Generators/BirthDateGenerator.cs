using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Birth dates of people aged from MinAge to MaxAge years today.
	/// </summary>
	[DgGeneratedType("date")]
	[DgGeneratedType("datetime")]
	[DgGeneratedType("timestamp")]
	[DgMatchPattern(Table = ".*", Column = ".*(birth|dob).*", Priority = 2)]
	[DgOptionsType(typeof(BirthDateGeneratorOptions))]
	public class BirthDateGenerator : DataGenerator<DateTime>
	{
		public BirthDateGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override DateTime GenerateNextRandom(IDgContext context)
		{
			BirthDateGeneratorOptions options = (BirthDateGeneratorOptions)Options;
			DateTime today = DateTime.Today;
			int minAge = Math.Max(0, Math.Min(options.MinAge, options.MaxAge));
			// The oldest was born the day after their (MaxAge + 1)th birthday before today; the youngest on their MinAge-th.
			DateTime earliest = today.AddYears(-Math.Max(options.MaxAge, minAge) - 1).AddDays(1);
			DateTime latest = today.AddYears(-minAge);
			return earliest.AddDays(Random.Next((int)(latest - earliest).TotalDays + 1));
		}
	}
}
