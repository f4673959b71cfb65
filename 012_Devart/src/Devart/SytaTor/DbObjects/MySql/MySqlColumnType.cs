using System;
using System.Collections.Generic;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.DbObjects.MySql
{
	/// <summary>
	/// A MySQL column's type as the data tools use it: the upper-case name, sizes, UNSIGNED, the ENUM and SET
	/// members, and the column it belongs to.
	/// </summary>
	public class MySqlColumnType
	{
		private static readonly HashSet<string> SpatialTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"GEOMETRY", "POINT", "LINESTRING", "POLYGON", "MULTIPOINT", "MULTILINESTRING", "MULTIPOLYGON", "GEOMETRYCOLLECTION", "GEOMCOLLECTION"
		};

		public string Name { get; set; }

		public int? Length { get; set; }

		public int? Precision { get; set; }

		public int? Scale { get; set; }

		public bool IsUnsigned { get; set; }

		public IList<string> Values { get; } = new List<string>();

		public MySqlColumn Column { get; set; }

		/// <summary>
		/// The type as information_schema writes it (int(10) unsigned, enum('a','b')).
		/// </summary>
		public string Definition { get; set; }

		public bool IsSpatial
		{
			get { return IsSpatialType(Name); }
		}

		public static bool IsSpatialType(string typeName)
		{
			return typeName != null && SpatialTypes.Contains(typeName);
		}

		/// <summary>
		/// The name in capitals (e.g. "BLOB", "GEOMETRY") of a column type code of the provider (the "ProviderType" of a
		/// schema table row); the given name where the code is not one of the provider's.
		/// </summary>
		public static string GetTypeName(string name, int providerType)
		{
			switch (providerType)
			{
				case 249:
					return "TINYBLOB";
				case 250:
					return "MEDIUMBLOB";
				case 251:
					return "LONGBLOB";
				case 252:
					return "BLOB";
				case 255:
					return "GEOMETRY";
				case 245:
					return "JSON";
				case 253:
				case 15:
					return "VARCHAR";
				case 254:
					return "CHAR";
				default:
					return name;
			}
		}

		public string GetTypeString()
		{
			return Definition ?? Name;
		}

		/// <summary>
		/// The type of a column type text; null when the text is not a data type.
		/// </summary>
		public static MySqlColumnType Parse(string columnType)
		{
			MySqlDataTypeModel model = MySqlScriptObjectMapper.ParseDataType(columnType, null);
			if (model == null)
				return null;
			MySqlColumnType type = new MySqlColumnType
			{
				Name = model.Name.ToUpperInvariant(),
				Length = model.Length,
				Precision = model.Precision,
				Scale = model.Scale,
				IsUnsigned = model.IsUnsigned,
				Definition = model.Definition
			};
			foreach (string value in model.Values)
				type.Values.Add(value);
			return type;
		}
	}
}
