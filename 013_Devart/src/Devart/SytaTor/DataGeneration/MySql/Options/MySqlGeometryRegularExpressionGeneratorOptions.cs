/*
 * Builds default regular expressions for MySQL spatial columns, choosing one by the column type
 * name. Each pattern describes well-known-text shapes such as POINT(...), LINESTRING(...),
 * POLYGON((...)) and their multi forms. The patterns are assembled from static fragments, with
 * literal parentheses escaped. GEOMETRY becomes an alternation of all six shape patterns, and
 * GEOMETRYCOLLECTION wraps that alternation in a GEOMETRYCOLLECTION(...) prefix.
 */
using System;
using System.Text;

using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	/// <summary>
	/// Represents a RegularExpressionGeneratorOptions for MySql
	/// </summary>
	[Serializable]
	public class MySqlGeometryRegularExpressionGeneratorOptions : RegularExpressionGeneratorOptions
	{
		/// <summary>
		/// Initializes a new instance of MySqlGeometryRegularExpressionGeneratorOptions class
		/// </summary>
		public MySqlGeometryRegularExpressionGeneratorOptions()
		{
		}

		/// <summary>
		/// Initializes a new instance of MySqlGeometryRegularExpressionGeneratorOptions class
		/// </summary>
		/// <param name="column">An instance of DgColumn class.</param>
		/// <param name="settings">An instance of DgSettings class.</param>
		public MySqlGeometryRegularExpressionGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
		{
		}

		/// <summary>
		/// Coordinate fragment that is put in place of {0} in the point and line formats below.
		/// </summary>
		private static string unsignedDoubleDefaultRegexp = @"\d{,5}.?\d{1,2}(E[-+]?[0-3]\d)?";
		protected override string GetDefaultExpression(DgColumnType dbColumnType)
		{
			var dbColumntypeHelper = Container.Resolve<IDgColumnTypeHelper>();
			var isUnsigned = dbColumntypeHelper.IsUnsigned(dbColumnType);
			var typeName = dbColumnType.Name;

			// Names are compared exactly and case-sensitively. Any type name not listed falls
			// through to an empty expression.
			switch (typeName)
			{
				case "POINT":
					return CreatePointRegex();
				case "LINESTRING":
					return CreateLineStringRegex();
				case "MULTILINESTRING":
					return CreateMultiLineStringRegex();
				case "POLYGON":
					return CreatePolygonRegex();
				case "MULTIPOLYGON":
					return CreateMultiPolygonRegex();
				case "MULTIPOINT":
					return CreateMultiPointRegex();				
				case "GEOMETRY":
					return CreateGeometryRegex();				
				case "GEOMETRYCOLLECTION":
				case "GEOMCOLLECTION":
					return CreateGeometryCollectionRegex();
			}

			return string.Empty;
		}

		/// <summary>
		/// An overriden Assign method
		/// </summary>
		/// <param name="column">A target column.</param>
		/// <param name="settings">A target settings.</param>
		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);

			// Set after base.Assign, so this overrides whatever size the base chose.
			ColumnMaxSize = 1000;
		}

		     /// <summary>
		     /// Used as a format string: {{1,3}} becomes the quantifier {1,3}, and {0} becomes the
		     /// coordinate fragment. Each line has five vertices whose x values rise through bands
		     /// such as 12.5, 34.1, and so on up to 9x. The second format uses the same layout in
		     /// the 100s, for example 105.3.
		     /// </summary>
		     private static string lineContentFormat = @"1\d.\d{{1,3}} {0}, 3\d.\d{{1,3}} {0}, 5\d.\d{{1,3}} {0}, 7\d.\d{{1,3}} {0}, 9\d.\d{{1,3}} {0}";
        static string lineContentFormat2 = @"10\d.\d{{1,3}} {0}, 30\d.\d{{1,3}} {0}, 50\d.\d{{1,3}} {0}, 70\d.\d{{1,3}} {0}, 90\d.\d{{1,3}} {0}";
        /// <summary>
        /// A closed ring that starts and ends at "10 10", with optional points between four fixed
        /// corner bands. These strings are only appended or passed as format arguments, never used
        /// as the format itself, so their single braces stay intact. The second ring repeats the
        /// shape around "100 100".
        /// </summary>
        static string polygonContent = @"10 10, (2\d.\d{1,2} 1\d.\d{1,2},)? 4\d.\d{1,2} 1\d.\d{1,2}, (5\d.\d{1,2} 3\d.\d{1,2},)? 5\d.\d{1,2} 5\d.\d{1,2}, (3\d.\d{1,2} 5\d.\d{1,2},)? 1\d.\d{1,2} 5\d.\d{1,2}, 10 10";
        static string polygonContent2 = @"100 100, (12\d.\d{1,2} 11\d.\d{1,2},)? 14\d.\d{1,2} 11\d.\d{1,2}, (15\d.\d{1,2} 13\d.\d{1,2},)? 15\d.\d{1,2} 15\d.\d{1,2}, (13\d.\d{1,2} 15\d.\d{1,2},)? 11\d.\d{1,3} 15\d.\d{1,2}, 100 100";

		private static string CreatePointContentRegex()
		{
			var sb = new StringBuilder();
			sb.AppendFormat("{0} {0}", unsignedDoubleDefaultRegexp);
			return sb.ToString();
		}

		private static string CreatePointRegex()
		{
			var sb = new StringBuilder();
			sb.AppendFormat(@"POINT\({0}\)", CreatePointContentRegex());
			return sb.ToString();
		}

		private static string CreateMultiPointContentRegex() 
		{
			var sb = new StringBuilder();
			// One point followed by 1 to 10 more, so a multipoint has 2 to 11 points.
			sb.AppendFormat(@"{0}(, {0}){{1,10}}", CreatePointContentRegex());
			return sb.ToString();
		}

		private static string CreateMultiPointRegex() 
		{
			var sb = new StringBuilder();
			sb.AppendFormat(@"MULTIPOINT\({0}\)", CreateMultiPointContentRegex());
			return sb.ToString();
		}

		private static string CreateLineStringRegex()
		{
			var sb = new StringBuilder();
			sb.Append(@"LINESTRING\(");
			sb.AppendFormat(lineContentFormat, unsignedDoubleDefaultRegexp);
			sb.Append(@"\)");
			return sb.ToString();
		}

		private static string CreatePolygonRegex()
		{
			var sb = new StringBuilder();
			sb.AppendFormat(@"POLYGON\(\({0}\)\)", polygonContent);
			return sb.ToString();
		}

		private static string CreateMultiLineStringRegex()
		{
			var sb = new StringBuilder();
			sb.Append(@"MULTILINESTRING\(\(");
			sb.AppendFormat(lineContentFormat, unsignedDoubleDefaultRegexp);
			sb.Append(@"\),\(");
			// The second line uses the 100s-range format, so the two member lines do not overlap.
			sb.AppendFormat(lineContentFormat2, unsignedDoubleDefaultRegexp);
			sb.Append(@"\)\)");
			return sb.ToString();
		}

		private static string CreateMultiPolygonRegex()
		{
			var sb = new StringBuilder();
			sb.Append(@"MULTIPOLYGON\(\(\(");
			sb.Append(polygonContent);
			sb.Append(@"\)\),\(\(");
			sb.Append(polygonContent2);
			sb.Append(@"\)\)\)");
			return sb.ToString();
		}

		private static string CreateGeometryRegex()
		{
			var sb = new StringBuilder();
            // Each shape sits in its own group, joined by "|". The result is not anchored, so any
            // one of the six shapes matches.
            sb.AppendFormat(@"({0})|({1})|({2})|({3})|({4})|({5})", CreatePointRegex(), CreateMultiPointRegex(), CreatePolygonRegex(),
                                        CreateMultiPolygonRegex(), CreateLineStringRegex(), CreateMultiLineStringRegex());
			return sb.ToString();
		}

		private static string CreateGeometryCollectionRegex()
		{
			var sb = new StringBuilder();
			// The outer group lets exactly one member shape appear inside GEOMETRYCOLLECTION(...).
			sb.AppendFormat(@"GEOMETRYCOLLECTION\((({0})|({1})|({2})|({3})|({4})|({5}))\)", CreatePointRegex(), CreateMultiPointRegex(), CreatePolygonRegex(),
                                        CreateMultiPolygonRegex(), CreateLineStringRegex(), CreateMultiLineStringRegex());
			return sb.ToString();
		}
	}
}
