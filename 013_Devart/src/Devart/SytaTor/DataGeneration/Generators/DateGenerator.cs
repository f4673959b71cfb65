/*
 * Returns the DateTime drawn by the base class's NextDate with the time of day set to midnight
 * through the Date property, which keeps the Kind.
 */
using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Dates without a time of day.
	/// </summary>
	[DgOptionsType(typeof(DateGeneratorOptions))]
	public class DateGenerator : DateGeneratorBase<DateTime>
	{
		public DateGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override DateTime GenerateNextRandom(IDgContext context)
		{
			return ((DateTime)NextDate(context)).Date;
		}
	}
}
