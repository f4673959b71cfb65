namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Names of the provider's column type codes (the "ProviderType" of a schema table row).
	/// </summary>
	public static class MySqlColumnType
	{
		/// <summary>
		/// The type's name in capitals (e.g. "BLOB", "GEOMETRY"); the given name where the code is not one
		/// of the provider's.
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
	}
}
