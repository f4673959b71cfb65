/*
 * Time options for MySQL that take precision and scale from the column and limit the fraction to
 * at most three digits.
 */
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Options;
using System;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlTimeGeneratorOptions : TimeGeneratorOptions
	{
		public MySqlTimeGeneratorOptions() : base(null, null)
		{
		}

		public MySqlTimeGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
		{
		}
		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			Precision = column.DataType.Precision ?? 0;
			// Scale mirrors Precision, and the fraction digits are capped at 3, so precision 6
			// gives 3 and precision 0 gives 0.
			Scale = Precision;
			this.SetMaximumAllowedFraction(Precision);
		}
		private void SetMaximumAllowedFraction(int precision)
		{
			var scale = precision <= 3 ? precision : 3;
			MaxAllowedFraction = MathHelper.GetMaxDecimal(scale);
		}
	}
}
