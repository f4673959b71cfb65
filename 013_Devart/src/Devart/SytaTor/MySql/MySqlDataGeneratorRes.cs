/*
 * Holds constant label texts for the option views of the MySQL geometry generators. Each property
 * is named after a view and a label and returns the same literal on every read.
 */
namespace Devart.SytaTor.MySql
{
	/// <summary>
	/// Label texts of the MySQL geometry generators' option views.
	/// </summary>
	public static class MySqlDataGeneratorRes
	{
		/// <summary>
		/// The point view labels a Min and a Max corner, each split into X and Y.
		/// </summary>
		public static string MySqlPointGeneratorView_lbMin_Text => "Min";
		public static string MySqlPointGeneratorView_lbMax_Text => "Max";
		public static string MySqlPointGeneratorView_lbX_Text => "X:";
		public static string MySqlPointGeneratorView_lbY_Text => "Y:";
		/// <summary>
		/// The multipoint view repeats the corner labels and adds a label for the number of points.
		/// </summary>
		public static string MySqlMultiPointGeneratorView_lbMin_Text => "Min";
		public static string MySqlMultiPointGeneratorView_lbMax_Text => "Max";
		public static string MySqlMultiPointGeneratorView_lbX_Text => "X:";
		public static string MySqlMultiPointGeneratorView_lbY_Text => "Y:";
		public static string MySqlMultiPointGeneratorView_lbPoint_Text => "Points:";
		public static string MySqlLineStringGeneratorView_lbMin_Text => "Min";
		public static string MySqlLineStringGeneratorView_lbMax_Text => "Max";
		public static string MySqlLineStringGeneratorView_lbX_Text => "X:";
		public static string MySqlLineStringGeneratorView_lbY_Text => "Y:";
		public static string MySqlLineStringGeneratorView_lbPoint_Text => "Points:";
		/// <summary>
		/// The multilinestring view counts both points and lines next to its corner labels.
		/// </summary>
		public static string MySqlMultiLineStringGeneratorView_lbMin_Text => "Min";
		public static string MySqlMultiLineStringGeneratorView_lbMax_Text => "Max";
		public static string MySqlMultiLineStringGeneratorView_lbX_Text => "X:";
		public static string MySqlMultiLineStringGeneratorView_lbY_Text => "Y:";
		public static string MySqlMultiLineStringGeneratorView_lbPoint_Text => "Points:";
		public static string MySqlMultiLineStringGeneratorView_lbLine_Text => "Lines:";
		/// <summary>
		/// The multipolygon view counts vertices and polygons instead of points.
		/// </summary>
		public static string MySqlMultiPolygonGeneratorView_lbMin_Text => "Min";
		public static string MySqlMultiPolygonGeneratorView_lbMax_Text => "Max";
		public static string MySqlMultiPolygonGeneratorView_lbX_Text => "X:";
		public static string MySqlMultiPolygonGeneratorView_lbY_Text => "Y:";
		public static string MySqlMultiPolygonGeneratorView_lbVertex_Text => "Vertices:";
		public static string MySqlMultiPolygonGeneratorView_lbPolygon_Text => "Polygons:";
		/// <summary>
		/// The geometry collection view has no X and Y labels, only Min, Max and the number of
		/// objects.
		/// </summary>
		public static string MySqlGeometryCollectionGeneratorView_lbMin_Text => "Min";
		public static string MySqlGeometryCollectionGeneratorView_lbMax_Text => "Max";
		public static string MySqlGeometryCollectionGeneratorView_lbGeometryObjects_Text => "Geometry objects:";
		/// <summary>
		/// The polygon view adds a vertex count to the X and Y corner labels.
		/// </summary>
		public static string MySqlPolygonGeneratorView_lbMin_Text => "Min";
		public static string MySqlPolygonGeneratorView_lbMax_Text => "Max";
		public static string MySqlPolygonGeneratorView_lbX_Text => "X:";
		public static string MySqlPolygonGeneratorView_lbY_Text => "Y:";
		public static string MySqlPolygonGeneratorView_lbVertex_Text => "Vertices:";
	}
}
