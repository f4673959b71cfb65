using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Text of MinLength..MaxLength characters, MaxLength limited by what the column holds.
	/// </summary>
	[Serializable]
	public class StringGeneratorOptions : GeneratorOptions
	{
		public StringGeneratorOptions()
		{
		}

		public StringGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		public StringGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public int MinLength { get; set; } = 1;

		public int MaxLength { get; set; } = 50;

		public int MaxAllowedLength { get; set; } = 8000;

		/// <summary>
		/// Whole words (true) or random letters.
		/// </summary>
		public bool UseWords { get; set; } = true;

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			MaxAllowedLength = GetMaxStringAllowedLenght(column);
			MaxLength = Math.Min(MaxLength, MaxAllowedLength);
			MinLength = Math.Min(MinLength, MaxLength);
		}

		/// <summary>
		/// The column's declared length, 8000 when it has none.
		/// </summary>
		protected virtual int GetMaxStringAllowedLenght(DgColumn column)
		{
			if (column == null || column.DataType == null || column.DataType.Length <= 0)
				return 8000;
			return column.DataType.Length;
		}
	}
}
