using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A column's data type as the generators see it: the type name, its size and the provider's own type object.
	/// </summary>
	[Serializable]
	public class DgColumnType
	{
		public DgColumnType()
		{
		}

		public DgColumnType(string name, int length = 0, int? precision = null, int? scale = null)
		{
			Name = name;
			Length = length;
			Precision = precision;
			Scale = scale;
		}

		public string Name { get; set; }

		public int Length { get; set; }

		/// <summary>
		/// Digits (numbers), display width (integers), fraction digits (times) or bits (BIT); null when the type has none.
		/// </summary>
		public int? Precision { get; set; }

		public int? Scale { get; set; }

		public bool Unsigned { get; set; }

		/// <summary>
		/// The provider's column type (MySqlColumnType for MySQL), or null when the type was built from a name.
		/// </summary>
		public object NativeType { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
