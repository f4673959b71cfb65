/*
 * Holds constant MySQL texts of the data generator: a generator name and description, and
 * validation messages for point, line, polygon and vertex counts. Each property returns the same
 * literal on every read.
 */
namespace Devart.SytaTor.MySql
{
	/// <summary>
	/// MySQL texts of the data generator; MySQL-only generators name their display name and description here (DgInfo).
	/// </summary>
	public static class MySqlDataGeneratorSR
	{
		public static string GeneratorNameUnsignedBigint => "bigint unsigned";
		/// <summary>
		/// The "cannot be less than" and "cannot be greater than" messages carry a {0} for the
		/// allowed bound. For example, formatting with 2 gives "The minimum number of points cannot
		/// be less than 2."
		/// </summary>
		public static string ValidationMinPointCannotBeLessThanMinAllowed => "The minimum number of points cannot be less than {0}.";
		public static string ValidationMaxPointCannotBeMoreThanMaxAllowed => "The maximum number of points cannot be greater than {0}.";
		/// <summary>
		/// The "less than or equal" messages have no placeholder; they compare a count's two
		/// entered bounds.
		/// </summary>
		public static string ValidationMinPointLessOrEqualToMaxPoint => "The minimum number of points must be less than or equal to the maximum.";
		public static string ValidationMinLineCannotBeLessThanMinAllowed => "The minimum number of lines cannot be less than {0}.";
		public static string ValidationMaxLineCannotBeMoreThanMaxAllowed => "The maximum number of lines cannot be greater than {0}.";
		public static string ValidationMinLineLessOrEqualToMaxLine => "The minimum number of lines must be less than or equal to the maximum.";
		public static string ValidationMinPolygonCannotBeLessThanMinAllowed => "The minimum number of polygons cannot be less than {0}.";
		public static string ValidationMaxPolygonCannotBeMoreThanMaxAllowed => "The maximum number of polygons cannot be greater than {0}.";
		public static string ValidationMinPolygonLessOrEqualToMaxPolygon => "The minimum number of polygons must be less than or equal to the maximum.";
		/// <summary>
		/// The vertex messages follow the same three-part pattern as points, lines and polygons.
		/// </summary>
		public static string ValidationMinVertexCannotBeLessThanMinAllowed => "The minimum number of vertices cannot be less than {0}.";
		public static string ValidationMaxVertexCannotBeMoreThanMaxAllowed => "The maximum number of vertices cannot be greater than {0}.";
		public static string ValidationMinVertexLessOrEqualToMaxVertex => "The minimum number of vertices must be less than or equal to the maximum.";
		/// <summary>
		/// Pairs with GeneratorNameUnsignedBigint at the top of the class.
		/// </summary>
		public static string GeneratorDescriptionUnsignedBigint => "Fills BIGINT UNSIGNED columns with random integers from the given range.";
	}
}
