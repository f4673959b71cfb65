/*
 * A two-dimensional point with converters between tagged text, binary records, and bare coordinate
 * text. The binary record is the byte order, a 4-byte type code, and two doubles. The text form
 * uses invariant-culture numbers, so the decimal point is always '.'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class Point : IGeometryObject
    {
        double _x;
        double _y;
        public Point(double x, double y)
        {
            this._x = x;
            this._y = y;
        }

        public double X
        {
            get { return _x; }
        }

        public double Y
        {
            get { return _y; }
        }


        /// <summary>
        /// Reads the tag, then the text between the first '(' and the next ')'. startIndex is left
        /// on that ')' for the caller.
        /// </summary>
        public static Point Parse(string val, ref int startIndex)
        {
            if (startIndex >= val.Length || !val.Substring(startIndex, Geometry.PointTypeName.Length).Equals(Geometry.PointTypeName))
            {
                throw new ArgumentException("Invalid geometry point format");
            }

            startIndex += Geometry.PointTypeName.Length;

            var openingBracketIndex = val.IndexOf('(', startIndex);
            var closingBracketIndex = val.IndexOf(')', openingBracketIndex);

            // Throws when no ')' follows the '(', which includes the case where IndexOf returns
            // -1.
            if (openingBracketIndex >= closingBracketIndex)
            {
                throw new ArgumentException("Invalid geometry point format");
            }

            startIndex = closingBracketIndex;

            // Only the text inside the brackets is passed to Geometry.ParsePoint to get the
            // coordinates.
            var coordinate = Geometry.ParsePoint(val.Substring(openingBracketIndex + 1, closingBracketIndex - openingBracketIndex - 1));
            return new Point(coordinate.Item1, coordinate.Item2);
        }

        public static Point Parse(byte[] val)
        {
            int startIndex = 0;
            return Parse(val, ref startIndex);
        }

        public static Point Parse(byte[] val, ref int startIndex)
        {
            Geometry.ParseByteArrayTypeAndSrid(GeometryType.Point, val, ref startIndex, "Invalid geometry point WKB format");
            var parsedCoordinates = ParseByteArrayPoint(val, ref startIndex);

            return new Point(parsedCoordinates.Item1, parsedCoordinates.Item2);
        }

        /// <summary>
        /// At least 16 bytes must remain. For example, with a length of 21 and startIndex at 5, x
        /// is read from bytes 5 to 12 and y from 13 to 20, and startIndex ends at 21. BitConverter
        /// reads in the machine's byte order.
        /// </summary>
        public static Tuple<double, double> ParseByteArrayPoint(byte[] val, ref int startIndex)
        {
            if (val == null || val.Length - startIndex < 2 * sizeof(double))
            {
                throw new ArgumentException("Invalid geometry point format");
            }

            double x = BitConverter.ToDouble(val, startIndex);
            startIndex += sizeof(double);

            double y = BitConverter.ToDouble(val, startIndex);
            startIndex += sizeof(double);

            return new Tuple<double, double>(x, y);
        }

        /// <summary>
        /// The result is 21 bytes: 1 for the order byte, 4 for the type code, and 16 for the
        /// coordinates.
        /// </summary>
        public byte[] ToBinary()
        {
            var resultList = new List<byte>() { 1 };
            resultList.AddRange(BitConverter.GetBytes((int)GeometryType.Point));
            resultList.AddRange(ToByteArray());
            return resultList.ToArray();
        }

        /// <summary>
        /// Coordinates only, without a header: x in bytes 0 to 7 and y in bytes 8 to 15. This is
        /// the layout ParseByteArrayPoint reads.
        /// </summary>
        public byte[] ToByteArray()
        {
            var resultArray = new byte[2 * 8];
            var xBytes = BitConverter.GetBytes(_x);
            Array.Copy(xBytes, 0, resultArray, 0, xBytes.Length);

            var yBytes = BitConverter.GetBytes(_y);
            Array.Copy(yBytes, 0, resultArray, 8, yBytes.Length);

            return resultArray;
        }

        public override string ToString()
        {
            return $"{Geometry.PointTypeName}({ContentToString()})";
        }

        /// <summary>
        /// A point at (1.5, -2) gives "1.5 -2", whatever the current culture is.
        /// </summary>
        public string ContentToString()
        {
            return $"{_x.ToString(CultureInfo.InvariantCulture)} {_y.ToString(CultureInfo.InvariantCulture)}";
        }
    }
}
