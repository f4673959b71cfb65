using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    /// <summary>
    /// Reads and writes geometry as WKT ("POINT(1 2)") and as little-endian WKB (a byte-order byte,
    /// a 4-byte type, then the body).
    /// </summary>
    internal static class GeometryHelper
    {
        public static readonly string PointTag = "POINT";
        public static readonly string LineStringTag = "LINESTRING";
        public static readonly string PolygonTag = "POLYGON";
        public static readonly string MultiPointTag = "MULTIPOINT";
        public static readonly string MultiLineStringTag = "MULTILINESTRING";
        public static readonly string MultiPolygonTag = "MULTIPOLYGON";
        public static readonly string GeometryCollectionTag = "GEOMETRYCOLLECTION";

        /// <summary>
        /// Checks the 5-byte header of the expected kind and moves position past it.
        /// </summary>
        public static void ReadHeader(GeometryType type, byte[] data, ref int position, string errorMessage)
        {
            if (data == null || data.Length - position < 9)
                throw new ArgumentException(errorMessage);
            position++;
            if (BitConverter.ToInt32(data, position) != (int)type)
                throw new ArgumentException(errorMessage);
            position += 4;
        }

        public static int ReadInt32(byte[] data, ref int position)
        {
            int value = BitConverter.ToInt32(data, position);
            position += 4;
            return value;
        }

        public static int ReadCount(byte[] data, ref int position, string errorMessage)
        {
            if (data == null || data.Length - position < 4)
                throw new ArgumentException(errorMessage);
            int count = ReadInt32(data, ref position);
            if (count < 0)
                throw new ArgumentException(errorMessage);
            return count;
        }

        public static void AppendBinary<T>(List<byte> bytes, IEnumerable<T> items) where T : IGeometryObject
        {
            bytes.AddRange(BitConverter.GetBytes(items.Count()));
            foreach (T item in items)
                bytes.AddRange(item.ToBinary());
        }

        /// <summary>
        /// "(a),(b)": each item's content in parentheses, comma separated.
        /// </summary>
        public static string JoinContents<T>(IEnumerable<T> items) where T : IGeometryObject
        {
            return string.Join(",", items.Select(item => "(" + item.ContentToString() + ")"));
        }

        /// <summary>
        /// "x y" with invariant numbers; anything but two parts is rejected.
        /// </summary>
        public static Tuple<double, double> ParseCoordinate(string text)
        {
            string[] parts = text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
                throw new ArgumentException("Invalid geometry point format");
            return new Tuple<double, double>(
                double.Parse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture),
                double.Parse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// "x y,x y,...", at least two points.
        /// </summary>
        public static List<Tuple<double, double>> ParseCoordinates(string text)
        {
            string[] parts = text.Split(',');
            if (parts.Length < 2)
                throw new ArgumentException("Invalid geometry points format");
            return parts.Select(ParseCoordinate).ToList();
        }

        /// <summary>
        /// Parses "TAG(x y,x y)" at position (also "TAG((x y),(x y))" for multipoints); position is left on the closing ')'.
        /// </summary>
        public static List<Tuple<double, double>> ParseCoordinateList(string tag, string text, ref int position)
        {
            if (position >= text.Length || string.CompareOrdinal(text, position, tag, 0, tag.Length) != 0)
                throw new ArgumentException("Invalid geometry points format");
            position += tag.Length;
            int open = text.IndexOf('(', position);
            if (open < 0)
                throw new ArgumentException("Invalid geometry points format");
            int depth = 0;
            int close = open;
            for (; close < text.Length; close++)
            {
                if (text[close] == '(')
                    depth++;
                else if (text[close] == ')' && --depth == 0)
                    break;
            }
            if (close >= text.Length)
                throw new ArgumentException("Invalid geometry points format");
            position = close;
            string content = text.Substring(open + 1, close - open - 1).Replace("(", string.Empty).Replace(")", string.Empty);
            return ParseCoordinates(content);
        }

        public static List<Tuple<double, double>> ParsePoints(string tag, string text, ref int position)
        {
            return ParseCoordinateList(tag, text, ref position);
        }

        /// <summary>
        /// The text between the next '(' and the ')' after it; position is left on that ')'.
        /// </summary>
        public static string ReadParenthesized(string text, ref int position)
        {
            int open = text.IndexOf('(', position);
            int close = open < 0 ? -1 : text.IndexOf(')', open);
            if (open < 0 || open >= close)
                throw new ArgumentException("Invalid geometry points format");
            position = close;
            return text.Substring(open + 1, close - open - 1);
        }

        /// <summary>
        /// Parses the geometry whose tag stands at position; null when the tag is unknown.
        /// </summary>
        public static IGeometryObject ParseGeometry(string text, ref int position)
        {
            int open = text.IndexOf('(', position);
            if (open < 0)
                return null;
            string tag = text.Substring(position, open - position).Trim().ToUpperInvariant();
            if (tag == PointTag)
                return Point.Parse(text, ref position);
            if (tag == LineStringTag)
                return LineString.Parse(text, ref position);
            if (tag == PolygonTag)
                return Polygon.Parse(text, ref position);
            if (tag == MultiPointTag)
                return MultiPoint.Parse(text, ref position);
            if (tag == MultiLineStringTag)
                return MultiLineString.Parse(text, ref position);
            if (tag == MultiPolygonTag)
                return MultiPolygon.Parse(text, ref position);
            if (tag == GeometryCollectionTag)
                return GeometryCollection.Parse(text, ref position);
            return null;
        }

        /// <summary>
        /// Reads the WKB geometry at position, of whatever kind its header names.
        /// </summary>
        public static IGeometryObject ReadGeometry(byte[] data, ref int position)
        {
            if (data == null || data.Length - position < 9)
                throw new ArgumentException("Invalid geometry WKB format");
            switch ((GeometryType)BitConverter.ToInt32(data, position + 1))
            {
                case GeometryType.Point:
                    return Point.FromBinary(data, ref position);
                case GeometryType.LineString:
                    return LineString.FromBinary(data, ref position);
                case GeometryType.Polygon:
                    return Polygon.FromBinary(data, ref position);
                case GeometryType.MultiPoint:
                    return MultiPoint.FromBinary(data, ref position);
                case GeometryType.MultiLineString:
                    return MultiLineString.FromBinary(data, ref position);
                case GeometryType.MultiPolygon:
                    return MultiPolygon.FromBinary(data, ref position);
                case GeometryType.GeometryCollection:
                    return GeometryCollection.FromBinary(data, ref position);
                default:
                    throw new ArgumentException("Invalid geometry WKB format");
            }
        }
    }
}
