/*
 * Gives a linear ring's point list its own tag in text and its own header in binary. Parsing and
 * reading reuse the ring's point helpers and only add or check that framing.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class LineString : LinearRing
    {
        /// <summary>
        /// Copies the ring's points into a new list, so later changes to the ring's list do not
        /// affect this line.
        /// </summary>
        public LineString(LinearRing ring) : base(ring)
        {
        }

        public LineString(List<Point> points) : base(points)
        {
        }

        public new static LineString FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        public new static LineString FromBinary(byte[] data, ref int position)
        {
            GeometryHelper.ReadHeader(GeometryType.LineString, data, ref position, "Invalid geometry lineString WKB format");
            // After the header, the body has the same layout as a bare ring: a point count
            // followed by 16 bytes of coordinates per point.
            return new LineString(ReadPoints(data, ref position));
        }

        public static LineString Parse(string text, ref int position)
        {
            List<Tuple<double, double>> coordinates = GeometryHelper.ParseCoordinateList(GeometryHelper.LineStringTag, text, ref position);
            List<Point> linePoints = new List<Point>();
            foreach (Tuple<double, double> coordinate in coordinates)
            {
                linePoints.Add(new Point(coordinate.Item1, coordinate.Item2));
            }
            return new LineString(linePoints);
        }

        public override byte[] ToBinary()
        {
            // Prefixes the ring body with byte 1 (little-endian) and type code 2. A line of two
            // points therefore takes 1 + 4 + 4 + 2 × 16 = 41 bytes.
            List<byte> bytes = new List<byte> { 1 };
            bytes.AddRange(BitConverter.GetBytes(2));
            bytes.AddRange(base.ToBinary());
            return bytes.ToArray();
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GeometryHelper.LineStringTag, ContentToString());
        }
    }
}
