using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A MySQL data type as a column declares it: the name (lower case), display width or length, precision and scale,
	/// UNSIGNED and ZEROFILL, the members of ENUM and SET, the character set and collation.
	/// </summary>
	public class MySqlDataTypeModel : DbObjectModel, IDataTypeModel
	{
		public MySqlDataTypeModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.DataType; }
		}

		public int? Length { get; set; }

		public int? Precision { get; set; }

		public int? Scale { get; set; }

		public bool IsUnsigned { get; set; }

		public bool IsZerofill { get; set; }

		public bool IsBinary { get; set; }

		public string CharSet { get; set; }

		public string Collate { get; set; }

		public List<string> Values { get; } = new List<string>();

		/// <summary>
		/// The type as information_schema writes it: varchar(40), decimal(6,2), int(10) unsigned, enum('a','b').
		/// </summary>
		public string Definition { get; set; }
	}
}
