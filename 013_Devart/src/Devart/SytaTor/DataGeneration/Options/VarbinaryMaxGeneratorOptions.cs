using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Large binary values (BLOB types): up to 1024 bytes unless the type holds less.
	/// </summary>
	[Serializable]
	public class VarbinaryMaxGeneratorOptions : BinaryGeneratorOptions
	{
		public VarbinaryMaxGeneratorOptions()
		{
			MaxLength = 1024;
		}

		public VarbinaryMaxGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			MaxLength = 1024;
			base.Assign(column, settings);
		}
	}
}
