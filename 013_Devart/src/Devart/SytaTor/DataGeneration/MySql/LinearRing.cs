/*
 * An ordered list of points with no tag or header of its own, used as the building block that line
 * strings and polygons wrap. Text is parsed from a bare coordinate list, and binary is a 32-bit
 * count followed by fixed-size coordinate pairs. Both directions keep the point order. Subclasses
 * reuse ReadPoints and the headerless ToBinary and add their own framing.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class LinearRing : IGeometryObject
    {
        /// <summary>
        /// Protected so subclasses can reuse it. The list given to the list constructor is kept as
        /// is, not copied.
        /// </summary>
        protected List<Point> points;

        public LinearRing(List<Point> points)
        {
            this.points = points;
        }

        /// <summary>
        /// Copies the point references into a fresh list. The points themselves are shared, and a
        /// Point's coordinates cannot change after construction.
        /// </summary>
        public LinearRing(LinearRing other)
        {
            points = new List<Point>();
            points.AddRange(other.points);
        }

        /// <summary>
        /// Expects only the coordinate text, with no tag or surrounding parentheses, since rings
        /// appear inside other shapes.
        /// </summary>
        public static LinearRing Parse(string text)
        {
            List<Tuple<double, double>> coordinates = GeometryHelper.ParseCoordinates(text);
            List<Point> ringPoints = new List<Point>();
            foreach (Tuple<double, double> coordinate in coordinates)
            {
                ringPoints.Add(new Point(coordinate.Item1, coordinate.Item2));
            }
            return new LinearRing(ringPoints);
        }

        public static LinearRing FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        public static LinearRing FromBinary(byte[] data, ref int position)
        {
            // At least four bytes are needed for the point count; ReadPoints then checks the rest.
            if (data == null || data.Length - position < 4)
            {
                throw new ArgumentException("Invalid geometry linearRing WKB format");
            }
            return new LinearRing(ReadPoints(data, ref position));
        }

        public virtual byte[] ToBinary()
        {
            List<byte> bytes = new List<byte>();
            // There is no byte-order flag or type code. A ring's binary is only the count and the
            // coordinates, 4 + 16 × n bytes, for example 68 bytes for four points.
            bytes.AddRange(BitConverter.GetBytes(points.Count));
            foreach (Point point in points)
            {
                bytes.AddRange(point.GetCoordinateBytes());
            }
            return bytes.ToArray();
        }

        public override string ToString()
        {
            return ContentToString();
        }

        /// <summary>
        /// Points are joined as "x y" pairs separated by commas, for example "0 0,1 0,1 1".
        /// </summary>
        public virtual string ContentToString()
        {
            StringBuilder builder = new StringBuilder();
            int index = 0;
            foreach (Point point in points)
            {
                if (index++ > 0)
                {
                    builder.Append(",");
                }
                builder.Append(point.ContentToString());
            }
            return builder.ToString();
        }

        protected static List<Point> ReadPoints(byte[] data, ref int position)
        {
            int count = GeometryHelper.ReadCount(data, ref position, "Invalid geometry linearRing WKB format");
            // Each point is two 8-byte doubles, so the presence of all coordinates is checked up
            // front; a count of 3 needs 48 bytes after the count.
            if (data.Length - position < 16 * count)
            {
                throw new ArgumentException("Invalid geometry linearRing WKB format");
            }
            List<Point> result = new List<Point>();
            while (count-- > 0)
            {
                Tuple<double, double> coordinates = Point.ReadCoordinates(data, ref position);
                result.Add(new Point(coordinates.Item1, coordinates.Item2));
            }
            return result;
        }
    }
}
