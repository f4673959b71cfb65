/*
 * Options for bit columns: integer values from 0 up to a ceiling derived from the column's bit
 * width. Assign recomputes the ceiling before delegating to the base, and both DefaultMaxValue and
 * MaxAllowedValue report it.
 */
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Options;
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	[XmlInclude(typeof(NumericalType))]
	public class MySqlBitGeneratorOptions : NumericGeneratorOptions<long>
	{
		public MySqlBitGeneratorOptions()
			: base(null, null)
		{
		}
		public MySqlBitGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}
		/// <summary>
		/// Stays 1 until Assign sees a column, so a deserialized instance without a column allows
		/// only 0 and 1.
		/// </summary>
		private long maxAllowed = 1;

		[XmlIgnore]
		public override NumericalType NumericalType { get { return NumericalType.Integer; } }

		[XmlIgnore]
		public override long DefaultMaxValue
		{
			get { return maxAllowed; }
		}

		[XmlIgnore]
		public override long DefaultMinValue
		{
			get { return 0; }
		}

		[XmlIgnore]
		public override long MinAllowedValue
		{
			get { return 0; }
		}

		[XmlIgnore]
		public override long MaxAllowedValue
		{
			get { return maxAllowed; }
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			// Set before base.Assign, so any read of MaxAllowedValue or DefaultMaxValue made
			// during the base assignment already reflects the column.
			this.maxAllowed = GetMaxValue(column.DataType.Precision);
			base.Assign(column, settings);
		}

		/// <summary>
		/// Builds a mask of sizeInBits one-bits. Precision 8 runs seven shifts, giving 255. Null, 0
		/// or 1 gives 1. 64 is reduced to 63, giving long.MaxValue, because 64 one-bits would not
		/// fit a positive long.
		/// </summary>
		private static long GetMaxValue(int? precision)
		{
			long maxValue = 1;
			if (!precision.HasValue)
			{
				return maxValue;
			}
			int sizeInBits = precision.Value;
			if (sizeInBits == 64)
			{
				sizeInBits--;
			}
			for (int i = 1; i < sizeInBits; ++i)
			{
				maxValue = (maxValue << 1) | 1;
			}
			return maxValue;
		}
	}
}
