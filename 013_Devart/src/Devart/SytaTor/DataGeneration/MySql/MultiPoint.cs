/*
 * Holds a set of points and converts it to and from well-known text and binary. Text parsing turns
 * the coordinate pairs the helper extracts for the multi point tag into points. Binary reading
 * checks the header, reads a count, then reads each member as a complete point record with its own
 * header.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class MultiPoint : IGeometryObject
    {
        private List<Point> points;

        public MultiPoint(List<Point> points)
        {
            this.points = points;
        }

        public static MultiPoint Parse(string text, ref int position)
        {
            // The tag is passed to the helper together with the shared position; each returned
            // pair becomes one point, in order.
            List<Tuple<double, double>> coordinates = GeometryHelper.ParseCoordinateList(GeometryHelper.MultiPointTag, text, ref position);
            List<Point> parsedPoints = new List<Point>();
            foreach (Tuple<double, double> coordinate in coordinates)
            {
                parsedPoints.Add(new Point(coordinate.Item1, coordinate.Item2));
            }
            return new MultiPoint(parsedPoints);
        }

        public static MultiPoint FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        public static MultiPoint FromBinary(byte[] data, ref int position)
        {
            GeometryHelper.ReadHeader(GeometryType.MultiPoint, data, ref position, "Invalid geometry multipoint WKB format");
            int count = GeometryHelper.ReadCount(data, ref position, "Invalid geometry multipoint WKB format");
            List<Point> readPoints = new List<Point>();
            while (count-- > 0)
            {
                // Members are whole point records, 21 bytes each (flag, type code, two doubles),
                // not the bare coordinate pairs used inside a ring.
                readPoints.Add(Point.FromBinary(data, ref position));
            }
            return new MultiPoint(readPoints);
        }

        public byte[] ToBinary()
        {
            List<byte> bytes = new List<byte> { 1 };
            // 4 is the well-known binary type code for a multi point; byte 1 marks little-endian
            // order.
            bytes.AddRange(BitConverter.GetBytes(4));
            GeometryHelper.AppendBinary(bytes, points);
            return bytes.ToArray();
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GeometryHelper.MultiPointTag, ContentToString());
        }

        /// <summary>
        /// Points are written as bare "x y" pairs without their own tags. Points (1,2) and (3,4)
        /// give "1 2,3 4", which ToString wraps in the tag and parentheses.
        /// </summary>
        public string ContentToString()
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
    }
}
