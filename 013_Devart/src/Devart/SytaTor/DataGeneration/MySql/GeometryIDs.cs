/*
 * Shared helpers for MySQL geometry values in two encodings. One is text such as LINESTRING(0 0,1
 * 1); the other is binary, laid out as one byte-order byte, a four-byte type code and then
 * type-specific data. GeometryObjectFromString and GeometryObjectFromBinary pick the Point,
 * MultiPoint, Polygon, MultiPolygon, LineString or MultiLineString parser by keyword or by type
 * code. The other helpers validate binary headers and counts, serialize object lists and parse
 * coordinate text, and each one that reads input advances a ref index. Integers are read and
 * written with BitConverter in the machine's byte order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class GeometryIDs
    {
        /// <summary>
        /// Maps a text keyword to the parser for that geometry kind, using the default
        /// case-sensitive string comparer. GEOMETRYCOLLECTION and GEOMCOLLECTION have no entry, so
        /// GeometryObjectFromString returns null for those keywords.
        /// </summary>
        private static Dictionary<string, ConstructGeometryObject> matchedIDs;

        public static readonly string Point = "POINT";
        public static readonly string MultiPoint = "MULTIPOINT";
        public static readonly string LineString = "LINESTRING";
        public static readonly string MultiLineString = "MULTILINESTRING";
        public static readonly string Polygon = "POLYGON";
        public static readonly string MultiPolygon = "MULTIPOLYGON";
        public static readonly string GeometryCollection = "GEOMETRYCOLLECTION";
        public static readonly string GeomCollection = "GEOMCOLLECTION";

        static GeometryIDs()
        {
            GeometryIDs.matchedIDs = new Dictionary<string, ConstructGeometryObject>();
            GeometryIDs.matchedIDs.Add(Point, (string value, ref int currentIndex) => DataGeneration.MySql.Point.GeometryObjectFromString(value, ref currentIndex));
            GeometryIDs.matchedIDs.Add(MultiPoint, (string value, ref int currentIndex) => DataGeneration.MySql.MultiPoint.GeometryObjectFromString(value, ref currentIndex));
            GeometryIDs.matchedIDs.Add(Polygon, (string value, ref int currentIndex) => DataGeneration.MySql.Polygon.GeometryObjectFromString(value, ref currentIndex));
            GeometryIDs.matchedIDs.Add(MultiPolygon, (string value, ref int currentIndex) => DataGeneration.MySql.MultiPolygon.GeometryObjectFromString(value, ref currentIndex));
            GeometryIDs.matchedIDs.Add(LineString, (string value, ref int currentIndex) => DataGeneration.MySql.LineString.GeometryObjectFromString(value, ref currentIndex));
            GeometryIDs.matchedIDs.Add(MultiLineString, (string value, ref int currentIndex) => DataGeneration.MySql.MultiLineString.GeometryObjectFromString(value, ref currentIndex));
        }

        /// <summary>
        /// Requires at least 9 bytes from offset, skips the byte-order byte without reading it, and
        /// compares the next four bytes with the expected type code. On success offset moves 5
        /// bytes, so 0 becomes 5. A length failure leaves offset unchanged, but a type mismatch
        /// throws after offset has already moved by one.
        /// </summary>
        public static void ValidateGeometryType(DataGeneration.MySql.GeometryType geometryType, byte[] bytes, ref int offset, string errorMessage)
        {
            if (bytes == null || bytes.Length - offset < 9)
                throw new ArgumentException(errorMessage);

            // Ignore endianness
            offset++;

            // check type
            if (BitConverter.ToInt32(bytes, offset) != (int)geometryType)
                throw new ArgumentException(errorMessage);
            offset += 4;
        }

        /// <summary>
        /// Reads the type code at byte 1, which assumes the geometry starts at byte 0. Arrays
        /// shorter than 9 bytes and codes outside GeometryType both return false with type set to
        /// null.
        /// </summary>
        public static bool TryGetGeometryType(byte[] bytes, out DataGeneration.MySql.GeometryType? type)
        {
            if (bytes == null || bytes.Length < 9)
            {
                type = default(DataGeneration.MySql.GeometryType?);
                return false;
            }

            int typeInt = BitConverter.ToInt32(bytes, 1);
            if (Enum.IsDefined(typeof(DataGeneration.MySql.GeometryType), typeInt))
            {
                type = (DataGeneration.MySql.GeometryType)typeInt;
                return true;
            }

            type = default(DataGeneration.MySql.GeometryType?);
            return false;
        }

        /// <summary>
        /// Advances offset past the four-byte count only when the count is non-negative; zero is
        /// accepted. There is no length check here, so too few bytes raise BitConverter's own
        /// exception instead of one carrying errorMessage.
        /// </summary>
        public static int ValidateGeometryCount(byte[] bytes, ref int offset, string errorMessage)
        {
            int count = BitConverter.ToInt32(bytes, offset);
            if (count < 0)
                throw new ArgumentException(errorMessage);
            offset += 4;
            return count;
        }

        /// <summary>
        /// Writes the count as four bytes, followed by each object's binary form. The sequence is
        /// enumerated twice, by Count() and by foreach, so it must yield the same items both times.
        /// </summary>
        public static void AppendGeometryObjectsBinary<T>(List<byte> result, IEnumerable<T> geometryObjects) where T : DataGeneration.MySql.IGeometryObject
        {
            int geometryObjectsCount = geometryObjects.Count();
            result.AddRange(BitConverter.GetBytes(geometryObjectsCount));
            foreach (var geometryObject in geometryObjects)
            {
                result.AddRange(geometryObject.ToBinary());
            }
        }

        /// <summary>
        /// Wraps each object's content in parentheses and joins the results with commas and no
        /// spaces. Contents "0 0" and "1 1" give "(0 0),(1 1)".
        /// </summary>
        public static string GetObjectsContentToString<T>(IEnumerable<T> geometryObjects) where T : DataGeneration.MySql.IGeometryObject
        {
            StringBuilder result = new StringBuilder();
            int index = 0;

            foreach (var geometryPoint in geometryObjects)
            {
                if (index++ > 0)
                {
                    result.Append(",");
                }
                result.AppendFormat("({0})", geometryPoint.ContentToString());
            }

            return result.ToString();
        }

        /// <summary>
        /// Trims, then splits on single spaces and requires exactly two parts. " 1.5 2 " gives
        /// (1.5, 2), while "1  2" with two inner spaces yields three parts and throws. Parsing uses
        /// the invariant culture, so the period is the decimal separator.
        /// </summary>
        public static Tuple<double, double> GetPointFromString(string pointString)
        {
            string[] values = pointString.Trim().Split(' ');
            if (values.Length != 2)
                throw new ArgumentException("Invalid geometry point format");

            double x = double.Parse(values[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            double y = double.Parse(values[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            return new Tuple<double, double>(x, y);
        }

        /// <summary>
        /// Requires at least two comma-separated points, so a lone coordinate pair is rejected. The
        /// Trim in GetPointFromString absorbs a space after a comma, while an empty piece, such as
        /// one from a trailing comma, fails its two-part check.
        /// </summary>
        public static List<Tuple<double, double>> GetPointsFromString(string positionsString)
        {
            var pointStrings = positionsString.Split(',');
            if (pointStrings.Length < 2)
                throw new ArgumentException("Invalid geometry points format");

            var result = new List<Tuple<double, double>>();
            foreach (var pointString in pointStrings)
            {
                result.Add(GetPointFromString(pointString));
            }
            return result;
        }

        /// <summary>
        /// The identifier must start exactly at currentIndex, and currentIndex ends on the closing
        /// parenthesis, not past it. If fewer characters remain than the identifier length,
        /// Substring throws before the comparison is made.
        /// </summary>
        public static List<Tuple<double, double>> GetPointsFromString(string identifier, string value, ref int currentIndex)
        {
            if ((currentIndex >= value.Length) || !value.Substring(currentIndex, identifier.Length).Equals(identifier))
                throw new ArgumentException("Invalid geometry points format");
            currentIndex += identifier.Length;

            string positionsString = GetContentString(value, ref currentIndex);
            return GetPointsFromString(positionsString);
        }

        /// <summary>
        /// Returns the text between the first '(' at or after currentIndex and the next ')',
        /// leaving currentIndex on that ')'. For "LINESTRING(0 0,1 1)" with currentIndex 10, open
        /// is 10, close is 18, the result is "0 0,1 1" and currentIndex becomes 18. Nesting is not
        /// tracked, so "((0 0,1 1))" yields "(0 0,1 1". A missing ')' gives -1 and throws here.
        /// </summary>
        public static string GetContentString(string value, ref int currentIndex)
        {
            int openIndex = value.IndexOf('(', currentIndex);
            int closeIndex = value.IndexOf(')', openIndex);
            if (openIndex >= closeIndex)
                throw new ArgumentException("Invalid geometry points format");
            currentIndex = closeIndex;

            return value.Substring(openIndex + 1, closeIndex - openIndex - 1);
        }

        /// <summary>
        /// The keyword is everything from currentIndex up to the first '(', with no trimming.
        /// "POINT (1 2)" therefore yields "POINT " and returns null, as does any differently cased
        /// keyword. The parser receives currentIndex unchanged, still pointing at the keyword.
        /// </summary>
        public static DataGeneration.MySql.IGeometryObject GeometryObjectFromString(string geometryString, ref int currentIndex)
        {
            int openIndex = geometryString.IndexOf('(', currentIndex);
            string identifier = geometryString.Substring(currentIndex, openIndex - currentIndex);

            if (!matchedIDs.ContainsKey(identifier))
                return null;

            return matchedIDs[identifier](geometryString, ref currentIndex);
        }

        /// <summary>
        /// Peeks at the type code one byte past currentIndex without moving the index, so the
        /// chosen parser starts on the byte-order byte. Any type code without a case below throws.
        /// </summary>
        public static DataGeneration.MySql.IGeometryObject GeometryObjectFromBinary(byte[] value, ref int currentIndex)
        {
            if (value == null || value.Length - currentIndex < 9)
                throw new ArgumentException("Invalid geometry WKB format");

            DataGeneration.MySql.GeometryType type = (DataGeneration.MySql.GeometryType)BitConverter.ToInt32(value, currentIndex + 1);
            DataGeneration.MySql.IGeometryObject result = null;

            switch (type)
            {
                case DataGeneration.MySql.GeometryType.Point:
                    result = DataGeneration.MySql.Point.GeometryObjectFromBinary(value, ref currentIndex);
                    break;
                case DataGeneration.MySql.GeometryType.MultiPoint:
                    result = DataGeneration.MySql.MultiPoint.GeometryObjectFromBinary(value, ref currentIndex);
                    break;
                case DataGeneration.MySql.GeometryType.Polygon:
                    result = DataGeneration.MySql.Polygon.GeometryObjectFromBinary(value, ref currentIndex);
                    break;
                case DataGeneration.MySql.GeometryType.MultiPolygon:
                    result = DataGeneration.MySql.MultiPolygon.GeometryObjectFromBinary(value, ref currentIndex);
                    break;
                case DataGeneration.MySql.GeometryType.LineString:
                    result = DataGeneration.MySql.LineString.GeometryObjectFromBinary(value, ref currentIndex);
                    break;
                case DataGeneration.MySql.GeometryType.MultiLineString:
                    result = DataGeneration.MySql.MultiLineString.GeometryObjectFromBinary(value, ref currentIndex);
                    break;
                default:
                    throw new ArgumentException("Invalid geometry WKB format");
            }

            return result;
        }

        private delegate DataGeneration.MySql.IGeometryObject ConstructGeometryObject(string value, ref int currentIndex);
    }
}
