using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Byte strings of MinLength..MaxLength bytes, MaxLength limited by the column's length.
	/// </summary>
	[Serializable]
	public class BinaryGeneratorOptions : GeneratorOptions
	{
		public BinaryGeneratorOptions()
		{
		}

		public BinaryGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public int MinLength { get; set; } = 1;

		public int MaxLength { get; set; } = 16;

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			int allowed = GetMaxAllowedLength(column);
			MaxLength = Math.Min(MaxLength, allowed);
			MinLength = Math.Min(MinLength, MaxLength);
		}

		/// <summary>
		/// The column's declared length; 8000 when it has none.
		/// </summary>
		protected virtual int GetMaxAllowedLength(DgColumn column)
		{
			return column.DataType.Length > 0 ? column.DataType.Length : 8000;
		}
	}
}
