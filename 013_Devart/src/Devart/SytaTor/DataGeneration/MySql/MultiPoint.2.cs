/*
 * A multi-point shape made of Point items. Its text form is a list of coordinate pairs, while its
 * binary form is a counted list of full point records, each with its own header, read by
 * Point.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class MultiPoint : IGeometryObject
    {
        List<Point> _points;

        public MultiPoint(List<Point> objects)
        {
            _points = objects;
        }


        /// <summary>
        /// Geometry.ParseStringPoints checks the tag and returns (x, y) pairs, which are turned
        /// into Points in the same order.
        /// </summary>
        public static MultiPoint Parse(string val, ref int startIndex)
        {
            var tupleList = Geometry.ParseStringPoints(Geometry.MultiPointTypeName, val, ref startIndex);
            var pointList = new List<Point>();
            foreach (var item in tupleList)
            {
                pointList.Add(new Point(item.Item1, item.Item2));
            }

            return new MultiPoint(pointList);
        }

        public static MultiPoint Parse(byte[] val)
        {
            int startIndex = 0;
            return Parse(val, ref startIndex);
        }

        /// <summary>
        /// After the header comes a 4-byte count, then that many point records. Each record is
        /// header plus 16 bytes, read in sequence with startIndex advancing.
        /// </summary>
        public static MultiPoint Parse(byte[] val, ref int startIndex)
        {
            Geometry.ParseByteArrayTypeAndSrid(GeometryType.MultiPoint, val, ref startIndex, "Invalid geometry multipoint WKB format");
            var pointCount = Geometry.ParseByteArrayInt(val, ref startIndex, "Invalid geometry multipoint WKB format");

            var pointList = new List<Point>();
            while (pointCount-- > 0)
            {
                var point = Point.Parse(val, ref startIndex);
                pointList.Add(point);
            }

            return new MultiPoint(pointList);
        }

        /// <summary>
        /// Writes the 5-byte header and then the points through Geometry.AddBytesArray.
        /// </summary>
        public byte[] ToBinary()
        {
            var resultList = new List<byte>() { 1 };
            resultList.AddRange(BitConverter.GetBytes((int)GeometryType.MultiPoint));

            Geometry.AddBytesArray(resultList, _points);

            return resultList.ToArray();
        }

        public override string ToString()
        {
            return $"{Geometry.MultiPointTypeName}({ContentToString()})";
        }

        /// <summary>
        /// Uses each point's bare "x y" text, not its tagged ToString. Points (1, 2) and (3.5, 4)
        /// give "1 2,3.5 4".
        /// </summary>
        public string ContentToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            int i = 0;
            foreach (var item in _points)
            {
                if (i++ > 0) stringBuilder.Append(",");
                stringBuilder.Append(item.ContentToString());
            }

            return stringBuilder.ToString();
        }
    }
}
