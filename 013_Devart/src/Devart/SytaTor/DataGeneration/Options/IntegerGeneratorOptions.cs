using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// INT options: the full Int32 range unless a provider narrows it.
	/// </summary>
	[Serializable]
	public class IntegerGeneratorOptions : NumericGeneratorOptions<int>
	{
		public IntegerGeneratorOptions()
		{
		}

		public IntegerGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public override int DefaultMinValue => int.MinValue;

		public override int DefaultMaxValue => int.MaxValue;

		public override int MinAllowedValue => int.MinValue;

		public override int MaxAllowedValue => int.MaxValue;
	}
}
