/*
 * An immutable pair of doubles, the smallest shape the other geometry types are built from. It
 * parses its own tagged text and reads and writes the well-known binary point record.
 * ReadCoordinates and GetCoordinateBytes let rings and multi shapes handle bare 16-byte coordinate
 * pairs without headers. Text output uses the invariant culture, so decimal points do not depend
 * on the machine's locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class Point : IGeometryObject
    {
        private double x;
        private double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X
        {
            get { return x; }
        }

        public double Y
        {
            get { return y; }
        }

        public static Point Parse(string text, ref int position)
        {
            if (position >= text.Length || !text.Substring(position, GeometryHelper.PointTag.Length).Equals(GeometryHelper.PointTag))
            {
                throw new ArgumentException("Invalid geometry point format");
            }
            position += GeometryHelper.PointTag.Length;
            // The coordinates are taken from between the first '(' after the tag and the first ')'
            // after that.
            int start = text.IndexOf('(', position);
            int end = text.IndexOf(')', start);
            // end is -1 when no ')' follows, so this also rejects text without a closing
            // parenthesis.
            if (start >= end)
            {
                throw new ArgumentException("Invalid geometry point format");
            }
            // Leaves position on the ')'; callers such as GeometryCollection.Parse step past it
            // themselves.
            position = end;
            // For "(1.5 2)" the text passed on is "1.5 2".
            Tuple<double, double> coordinates = GeometryHelper.ParseCoordinate(text.Substring(start + 1, end - start - 1));
            return new Point(coordinates.Item1, coordinates.Item2);
        }

        public static Point FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        public static Point FromBinary(byte[] data, ref int position)
        {
            GeometryHelper.ReadHeader(GeometryType.Point, data, ref position, "Invalid geometry point WKB format");
            Tuple<double, double> coordinates = ReadCoordinates(data, ref position);
            return new Point(coordinates.Item1, coordinates.Item2);
        }

        public static Tuple<double, double> ReadCoordinates(byte[] data, ref int position)
        {
            // Exactly 16 bytes are read, x then y as 8-byte doubles, and position ends just past
            // them.
            if (data == null || data.Length - position < 16)
            {
                throw new ArgumentException("Invalid geometry point format");
            }
            double first = BitConverter.ToDouble(data, position);
            position += 8;
            double second = BitConverter.ToDouble(data, position);
            position += 8;
            return new Tuple<double, double>(first, second);
        }

        public byte[] ToBinary()
        {
            // Record layout: byte 1 (little-endian), type code 1 for a point, then the 16
            // coordinate bytes, 21 bytes in all.
            List<byte> bytes = new List<byte> { 1 };
            bytes.AddRange(BitConverter.GetBytes(1));
            bytes.AddRange(GetCoordinateBytes());
            return bytes.ToArray();
        }

        /// <summary>
        /// x fills bytes 0 to 7 and y fills bytes 8 to 15, the same order ReadCoordinates expects.
        /// </summary>
        public byte[] GetCoordinateBytes()
        {
            byte[] result = new byte[16];
            byte[] xBytes = BitConverter.GetBytes(x);
            Array.Copy(xBytes, 0, result, 0, xBytes.Length);
            byte[] yBytes = BitConverter.GetBytes(y);
            Array.Copy(yBytes, 0, result, 8, yBytes.Length);
            return result;
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GeometryHelper.PointTag, ContentToString());
        }

        public string ContentToString()
        {
            // x = 1.5 and y = -2 give "1.5 -2". A comma-decimal culture would otherwise write
            // "1,5", which clashes with the comma used between points.
            return string.Format("{0} {1}", x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture));
        }
    }
}
