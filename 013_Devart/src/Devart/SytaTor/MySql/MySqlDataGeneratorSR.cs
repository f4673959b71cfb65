namespace Devart.SytaTor.MySql
{
	/// <summary>
	/// MySQL texts of the data generator; MySQL-only generators name their display name and description here (DgInfo).
	/// </summary>
	public static class MySqlDataGeneratorSR
	{
		public static string GeneratorNameUnsignedBigint => "bigint unsigned";
		public static string GeneratorDescriptionUnsignedBigint => "Fills BIGINT UNSIGNED columns with random integers from the given range.";
	}
}
