/*
 * A LinearRing that carries its own header. Parsing reads the header and then the inherited point
 * list, and ToBinary puts the byte order and LineString type code in front of the ring's bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class LineString : LinearRing
    {
        public LineString(LinearRing ring) : base(ring) { }

        public LineString(List<Point> points) : base(points) { }

        public static LineString Parse(byte[] val)
        {
            int startIndex = 0;
            return Parse(val, ref startIndex);
        }

        /// <summary>
        /// Checks the type through Geometry.ParseByteArrayTypeAndSrid, then reads the points with
        /// the inherited ParseByteArrayPointList. startIndex ends after the last point.
        /// </summary>
        public static LineString Parse(byte[] val, ref int startIndex)
        {
            Geometry.ParseByteArrayTypeAndSrid(GeometryType.LineString, val, ref startIndex, "Invalid geometry lineString WKB format");

            return new LineString(ParseByteArrayPointList(val, ref startIndex));
        }

        /// <summary>
        /// The coordinate pairs from Geometry.ParseStringPoints become Point objects in the same
        /// order.
        /// </summary>
        public static LineString Parse(string val, ref int startIndex)
        {
            var points = Geometry.ParseStringPoints(Geometry.LineStringTypeName, val, ref startIndex);

            var pointList = new List<Point>();
            foreach (var point in points)
            {
                pointList.Add(new Point(point.Item1, point.Item2));
            }

            return new LineString(pointList);
        }

        /// <summary>
        /// The base ToBinary supplies the ring body; this override adds only the 5-byte header in
        /// front of it.
        /// </summary>
        public override byte[] ToBinary()
        {
            var resultList = new List<byte>() { 1 };
            resultList.AddRange(BitConverter.GetBytes((int)GeometryType.LineString));

            resultList.AddRange(base.ToBinary());

            return resultList.ToArray();
        }

        public override string ToString()
        {
            return $"{Geometry.LineStringTypeName}({ContentToString()})";
        }
    }
}
