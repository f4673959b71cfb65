/*
 * Produces DECIMAL values through the base class's NextDecimal and returns the options' MinValue
 * and MaxValue, in that order, as the obligatory boundary values.
 */
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// DECIMAL values of the column's precision and scale.
	/// </summary>
	[DgOptionsType(typeof(DecimalGeneratorOptions))]
	public class DecimalGenerator : FloatPointGeneratorBase<decimal>
	{
		public DecimalGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override decimal GenerateNextRandom(IDgContext context)
		{
			return NextDecimal();
		}

		/// <summary>
		/// Both bounds are read from the options on each call, so later changes to the options show
		/// up here.
		/// </summary>
		protected override List<decimal> GenerateObligatoryBoundaryValues()
		{
			DecimalGeneratorOptions options = (DecimalGeneratorOptions)Options;
			return new List<decimal> { options.MinValue, options.MaxValue };
		}
	}
}
