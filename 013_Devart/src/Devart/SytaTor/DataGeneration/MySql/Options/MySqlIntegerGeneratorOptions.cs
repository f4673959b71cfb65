using System;

using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	/// <summary>
	/// Represents a IntegerGeneratorOptions for MySql
	/// </summary>
	[Serializable]
	public class MySqlIntegerGeneratorOptions : IntegerGeneratorOptions
	{
		/// <summary>
		/// Initializes a new instance of <see cref="MySqlIntegerGeneratorOptions"/> class.
		/// </summary>
		public MySqlIntegerGeneratorOptions() : this(null, null)
		{
		}

		/// <summary>
		/// These fields begin at the full Int32 range and are narrowed only by Assign.
		/// </summary>
		private int defaultMinValue = int.MinValue;
		private int defaultMaxValue = int.MaxValue;
		private int minAllowedValue = int.MinValue;

		private int maxAllowedValue = int.MaxValue;

		/// <summary>
		/// Initializes a new instance of MySqlIntegerGeneratorOptions class
		/// </summary>
		/// <param name="column">An instance of DgColumn class.</param>
		/// <param name="settings">An instance of DgSettings class.</param>
		public MySqlIntegerGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
		{
		}

		/// <summary>
		/// Get default max value of the integer option.
		/// </summary>
		public override int DefaultMaxValue => defaultMaxValue;

		/// <summary>
		/// Gets default min value of the integer options.
		/// </summary>
		public override int DefaultMinValue => defaultMinValue;

		/// <summary>
		/// Gets min allowed value of the integer options.
		/// </summary>
		public override int MinAllowedValue => minAllowedValue;

		/// <summary>
		/// Gets max allowed value of the integer options.
		/// </summary>
		public override int MaxAllowedValue => maxAllowedValue;

		/// <summary>
		/// An overriden Assign method.
		/// </summary>
		/// <param name="column">A target column.</param>
		/// <param name="settings">A target settings.</param>
		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);

			// Check if min value is zero
			if (IsDefaultMinValueZero(column))
			{
				minAllowedValue = 0;
				defaultMinValue = column.IsAutoIncrement ? 1 : 0;
			}

			if (column.IsAutoIncrement)
			{
				// Caps auto-increment defaults at 9999999; for example, a default max of
				// 2147483647 becomes 9999999.
				defaultMaxValue = Math.Min(9999999, defaultMaxValue);
			}
		}
	}
}
