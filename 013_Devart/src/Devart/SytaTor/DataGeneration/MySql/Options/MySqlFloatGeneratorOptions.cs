/*
 * Float options for MySQL that cap the precision at 7 digits and derive the allowed value range
 * from precision and scale. SetPrecisionScale adjusts what the base read from the column, and the
 * min and max getters read the result.
 */
using System;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlFloatGeneratorOptions : FloatPointGeneratorOptions<float>
	{
		public MySqlFloatGeneratorOptions()
			: this(null, null)
		{

		}
		/// <summary>
		/// Field initializers run before the base constructor, so the cap is already 7 if the base
		/// calls SetPrecisionScale while constructing.
		/// </summary>
		private int maxAllowedPrecisionForFloat = 7;
		public MySqlFloatGeneratorOptions(DgColumn column, DgSettings settings)
				: base(column, settings)
		{
			Increment = 1f;
		}

		/// <summary>
		/// A column without a precision, or a Precision above 7, is set to 7. The column's scale is
		/// kept only when it does not exceed Precision: scale 2 with Precision 7 stays 2, and scale
		/// 9 becomes 0.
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
		/// Precision and scale both 0 use the 7-digit bound. Equal precision and scale give 0.
		/// Otherwise the bound is truncated to a whole number.
		/// </summary>
		public override float MinAllowedValue
		{
			get
			{
				if (Precision == 0 && Scale == 0)
				{
					return (float)MathHelper.GetMinDecimal(Unsigned, maxAllowedPrecisionForFloat);
				}
				return (float)Math.Truncate(Precision == Scale ? 0 : MathHelper.GetMinDecimal(Unsigned, Precision, Scale));
			}
		}
		public override float MaxAllowedValue
		{
			get
			{
				if (Precision == 0 && Scale == 0)
				{
					return (float)MathHelper.GetMaxDecimal(maxAllowedPrecisionForFloat);
				}
				return (float)Math.Truncate(Precision == Scale ? 0 : MathHelper.GetMaxDecimal(Precision, Scale));
			}
		}
	}
}
