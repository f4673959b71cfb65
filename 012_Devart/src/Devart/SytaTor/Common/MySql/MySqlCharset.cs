using System.Collections.Generic;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Character sets where no server is asked: the collations a scripts folder may name as its default.
	/// </summary>
	public static class MySqlCharset
	{
		public static readonly IList<string> Collations = new[]
		{
			"ascii_bin", "ascii_general_ci", "binary", "cp1250_general_ci", "cp1251_general_ci", "latin1_bin",
			"latin1_general_ci", "latin1_swedish_ci", "ucs2_general_ci", "utf16_general_ci", "utf32_general_ci",
			"utf8_bin", "utf8_general_ci", "utf8_unicode_ci", "utf8mb3_general_ci", "utf8mb4_0900_ai_ci", "utf8mb4_bin",
			"utf8mb4_general_ci", "utf8mb4_unicode_ci"
		};
	}
}
