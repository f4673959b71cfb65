using System;
using Devart.SytaTor.DataGeneration.Enums;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// DECIMAL(p,s) values: the range the digits allow, (10,0) when the column gives none; unsigned columns start at zero.
	/// </summary>
	[Serializable]
	public class DecimalGeneratorOptions : FloatPointGeneratorOptions<decimal>
	{
		public DecimalGeneratorOptions()
		{
		}

		public DecimalGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public override NumericalType NumericalType
		{
			get { return NumericalType.Float; }
		}

		public override decimal MinAllowedValue
		{
			get { return MathHelper.GetMinDecimal(Unsigned, Precision, Scale); }
		}

		public override decimal MaxAllowedValue
		{
			get { return MathHelper.GetMaxDecimal(Precision, Scale); }
		}

		protected override void SetPrecisionScale(DgColumn column)
		{
			base.SetPrecisionScale(column);
			if (Precision <= 0)
				Precision = 10;
			Scale = Math.Max(0, Math.Min(Scale, Precision));
			Increment = decimal.One / (decimal)Math.Pow(10, Scale);
		}
	}
}
