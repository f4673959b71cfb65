/*
 * Double options for MySQL that cap the precision at 15 digits and derive the allowed value range
 * from precision and scale, the same way the float options do with their smaller cap.
 */
using System;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlDoubleGeneratorOptions : FloatPointGeneratorOptions<double>
	{
		public MySqlDoubleGeneratorOptions()
			: this(null, null)
		{

		}
		/// <summary>
		/// Initialized before the base constructor runs, so 15 is in place for any
		/// SetPrecisionScale call made during construction.
		/// </summary>
		private int maxAllowedPrecisionForFloat = 15;
		public MySqlDoubleGeneratorOptions(DgColumn column, DgSettings settings)
				: base(column, settings)
		{
			Increment = 1d;
		}

		/// <summary>
		/// Missing column precision, or a Precision above 15, becomes 15. Column scale 4 with
		/// Precision 15 stays 4; a scale above Precision becomes 0.
		/// </summary>
		protected override void SetPrecisionScale(DgColumn column)
		{
			base.SetPrecisionScale(column);
			int precision = column.DataType.Precision ?? 0;
			int scale = column.DataType.Scale ?? 0;
			if (precision == 0 || Precision > maxAllowedPrecisionForFloat)
			{
				Precision = maxAllowedPrecisionForFloat;
			}
			if (Precision >= scale)
			{
				Scale = scale > 0 ? scale : 0;
			}
			else
			{
				Scale = 0;
			}
		}

		/// <summary>
		/// Both zero gives the 15-digit bound, equal precision and scale give 0, and any other
		/// bound is truncated to a whole number.
		/// </summary>
		public override double MinAllowedValue
		{
			get
			{
				if (Precision == 0 && Scale == 0)
				{
					return (double)MathHelper.GetMinDecimal(Unsigned, maxAllowedPrecisionForFloat);
				}
				return (double)Math.Truncate(Precision == Scale ? 0 : MathHelper.GetMinDecimal(Unsigned, Precision, Scale));
			}
		}
		public override double MaxAllowedValue
		{
			get
			{
				if (Precision == 0 && Scale == 0)
				{
					return (double)MathHelper.GetMaxDecimal(maxAllowedPrecisionForFloat);
				}
				return (double)Math.Truncate(Precision == Scale ? 0 : MathHelper.GetMaxDecimal(Precision, Scale));
			}
		}
	}
}
