/*
 * A polygon made of LinearRing items, built with the GeometryHelper routines. It parses bracketed
 * ring lists from text, reads a counted list of rings from binary, and writes both forms back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class Polygon : IGeometryObject
    {
        List<LinearRing> _lineStrings;

        public Polygon(List<LinearRing> objects)
        {
            _lineStrings = objects;
        }


        /// <summary>
        /// On return, startIndex is on the polygon's closing bracket, ready for an enclosing
        /// parser.
        /// </summary>
        public static Polygon Parse(string val, ref int startIndex)
        {
            if (startIndex >= val.Length || !val.Substring(startIndex, GeometryHelper.PolygonTag.Length).Equals(GeometryHelper.PolygonTag))
            {
                throw new ArgumentException("Invalid geometry polygon format");
            }

            startIndex += GeometryHelper.PolygonTag.Length;

            var lineStrings = new List<LinearRing>();
            startIndex = val.IndexOf('(', startIndex);
            if (startIndex < 0)
            {
                throw new ArgumentException("Invalid geometry polygon format");
            }

            startIndex++;

            while (val.Length > startIndex)
            {
                // GeometryHelper.ReadParenthesized gives the text of one ring, which
                // LinearRing.Parse turns into points.
                var lineString = GeometryHelper.ReadParenthesized(val, ref startIndex);
                lineStrings.Add(LinearRing.Parse(lineString));

                // Steps past the ring. A comma before the next ')' means another ring follows;
                // otherwise that ')' closes the polygon. In "((a),(b))" the loop continues after
                // (a) and stops after (b).
                startIndex++;
                int commaIndex = val.IndexOf(',', startIndex);
                startIndex = val.IndexOf(')', startIndex);

                if (commaIndex < 0 || commaIndex > startIndex)
                {
                    break;
                }

                // Moves to the bracket that opens the next ring after the comma.
                startIndex = val.IndexOf('(', commaIndex);
            }

            // startIndex is already on a ')', so IndexOf, which includes the start position, keeps
            // it.
            int endInd = val.IndexOf(')', startIndex);

            startIndex = endInd;

            return new Polygon(lineStrings);
        }

        public static Polygon FromBinary(byte[] val)
        {
            int startIndex = 0;
            return FromBinary(val, ref startIndex);
        }

        /// <summary>
        /// Header, then a 4-byte ring count. The rings are read one after another by
        /// LinearRing.FromBinary.
        /// </summary>
        public static Polygon FromBinary(byte[] val, ref int startIndex)
        {
            GeometryHelper.ReadHeader(GeometryType.Polygon, val, ref startIndex, "Invalid geometry polygon WKB format");
            int linestringCount = GeometryHelper.ReadCount(val, ref startIndex, "Invalid geometry polygon WKB format");

            var lineList = new List<LinearRing>();
            while (linestringCount-- > 0)
            {
                var linestring = LinearRing.FromBinary(val, ref startIndex);
                lineList.Add(linestring);
            }

            return new Polygon(lineList);
        }

        /// <summary>
        /// Writes byte order 1 and the Polygon type code, then the rings through
        /// GeometryHelper.AppendBinary.
        /// </summary>
        public byte[] ToBinary()
        {
            var resultList = new List<byte>() { 1 };
            resultList.AddRange(BitConverter.GetBytes((int)GeometryType.Polygon));

            GeometryHelper.AppendBinary(resultList, _lineStrings);

            return resultList.ToArray();
        }

        public override string ToString()
        {
            return $"{GeometryHelper.PolygonTag}({ContentToString()})";
        }

        public string ContentToString()
        {
            return GeometryHelper.JoinContents(_lineStrings);
        }
    }
}
