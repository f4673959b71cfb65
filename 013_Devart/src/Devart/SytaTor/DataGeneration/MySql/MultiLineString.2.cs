/*
 * A multi-line-string shape made of LineString items. It parses bracketed text into rings, reads a
 * counted binary list in which each line string has its own header, and writes both forms back
 * through the Geometry helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class MultiLineString : IGeometryObject
    {
        List<LineString> _lineStrings;

        public MultiLineString(List<LineString> objects)
        {
            _lineStrings = objects;
        }


        /// <summary>
        /// On return, startIndex sits on the closing bracket of the multi-line-string, following
        /// the same convention as the other shape parsers.
        /// </summary>
        public static MultiLineString Parse(string val, ref int startIndex)
        {
            if (startIndex >= val.Length || !val.Substring(startIndex, Geometry.MultiLineStringTypeName.Length).Equals(Geometry.MultiLineStringTypeName))
            {
                throw new ArgumentException("Invalid geometry multilinestring format");
            }

            startIndex += Geometry.MultiLineStringTypeName.Length;

            var lineStrings = new List<LineString>();
            startIndex = val.IndexOf('(', startIndex);
            if (startIndex < 0)
            {
                throw new ArgumentException("Invalid geometry multilinestring format");
            }

            startIndex++;

            while (val.Length > startIndex)
            {
                var lineString = Geometry.ParseLineString(val, ref startIndex); ;
                // Geometry.ParseLineString gives the text of one line; LinearRing.ParseRing turns
                // it into points, and the result is wrapped as a LineString.
                lineStrings.Add(new LineString(LinearRing.ParseRing(lineString)));

                // Steps past the current line. If the next comma comes after the next ')', that
                // ')' closes the whole list. For example, in "((a),(b))" the comma follows (a),
                // but after (b) only ')' remains.
                startIndex++;
                int commaIndex = val.IndexOf(',', startIndex);
                startIndex = val.IndexOf(')', startIndex);

                if (commaIndex < 0 || commaIndex > startIndex)
                {
                    break;
                }

                // Jumps to the bracket that opens the next line after the comma.
                startIndex = val.IndexOf('(', commaIndex);
            }

            // startIndex is already on a ')' here, and IndexOf includes the start position, so
            // this keeps that same bracket.
            int endInd = val.IndexOf(')', startIndex);

            startIndex = endInd;

            return new MultiLineString(lineStrings);
        }

        public static MultiLineString Parse(byte[] val)
        {
            int startIndex = 0;
            return Parse(val, ref startIndex);
        }

        /// <summary>
        /// The header is followed by a 4-byte count. Each line string is then read by
        /// LineString.Parse, which checks its own header.
        /// </summary>
        public static MultiLineString Parse(byte[] val, ref int startIndex)
        {
            Geometry.ParseByteArrayTypeAndSrid(GeometryType.MultiLineString, val, ref startIndex, "Invalid geometry multilinestring WKB format");
            int linestringCount = Geometry.ParseByteArrayInt(val, ref startIndex, "Invalid geometry multilinestring WKB format");

            var lineList = new List<LineString>();
            while (linestringCount-- > 0)
            {
                var linestring = LineString.Parse(val, ref startIndex);
                lineList.Add(linestring);
            }

            return new MultiLineString(lineList);
        }

        /// <summary>
        /// Writes byte order 1 and the type code, then appends the line strings through
        /// Geometry.AddBytesArray.
        /// </summary>
        public byte[] ToBinary()
        {
            var resultList = new List<byte>() { 1 };
            resultList.AddRange(BitConverter.GetBytes((int)GeometryType.MultiLineString));

            Geometry.AddBytesArray(resultList, _lineStrings);

            return resultList.ToArray();
        }

        public override string ToString()
        {
            return $"{Geometry.MultiLineStringTypeName}({ContentToString()})";
        }

        public string ContentToString()
        {
            return Geometry.GetContentString(_lineStrings);
        }
    }
}
