using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Fills every row with the options' constant, as the column takes it: a character as text, a byte as a one-byte
	/// binary, a boolean as 1 or 0.
	/// </summary>
	public class ConstantGenerator : DataGenerator<object>
	{
		public ConstantGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override object GenerateNextRandom(IDgContext context)
		{
			object value = ((ConstantGeneratorOptions)Options).UserDefinedConstant;
			if (IsUniqueMode && Generated)
				ThrowCollisionException();
			Generated = true;
			if (value == null)
				return DBNull.Value;
			if (value is char c)
				return c.ToString();
			if (value is byte b)
				return new[] { b };
			if (value is bool flag)
				return flag ? (short)1 : (short)0;
			return value;
		}

		private bool Generated { get; set; }

		public override void Reset()
		{
			base.Reset();
			Generated = false;
		}
	}
}
