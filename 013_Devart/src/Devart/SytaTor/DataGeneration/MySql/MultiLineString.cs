/*
 * Holds several line strings and converts them to and from well-known text and binary. The text
 * parser walks the bracketed groups after the tag one by one. Each group's coordinates become a
 * ring, which is then wrapped as a line string, and parsing stops when the next ')' comes before
 * the next ','. Binary reading checks the header, reads a count and then that many complete line
 * strings, each with its own header.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class MultiLineString : IGeometryObject
    {
        private List<LineString> lineStrings;

        public MultiLineString(List<LineString> lineStrings)
        {
            this.lineStrings = lineStrings;
        }

        public static MultiLineString Parse(string text, ref int position)
        {
            if (position >= text.Length || !text.Substring(position, GeometryHelper.MultiLineStringTag.Length).Equals(GeometryHelper.MultiLineStringTag))
            {
                throw new ArgumentException("Invalid geometry multilinestring format");
            }
            position += GeometryHelper.MultiLineStringTag.Length;
            List<LineString> lines = new List<LineString>();
            // Searched for rather than expected directly after the tag, so anything in between is
            // skipped.
            position = text.IndexOf('(', position);
            if (position < 0)
            {
                throw new ArgumentException("Invalid geometry multilinestring format");
            }
            position++;
            while (text.Length > position)
            {
                // The content of one bracketed group, read from position, is parsed as bare
                // coordinates and wrapped, since a ring and a line string share the same point
                // list.
                string content = GeometryHelper.ReadParenthesized(text, ref position);
                lines.Add(new LineString(LinearRing.Parse(content)));
                position++;
                int comma = text.IndexOf(',', position);
                position = text.IndexOf(')', position);
                // No further comma, or a ')' before it, means the last line has been read.
                // Otherwise parsing resumes at the '(' that follows the comma.
                if (comma < 0 || comma > position)
                {
                    break;
                }
                position = text.IndexOf('(', comma);
            }
            // Leaves position on a closing ')' so that an enclosing parser can continue after it.
            position = text.IndexOf(')', position);
            return new MultiLineString(lines);
        }

        public static MultiLineString FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        public static MultiLineString FromBinary(byte[] data, ref int position)
        {
            GeometryHelper.ReadHeader(GeometryType.MultiLineString, data, ref position, "Invalid geometry multilinestring WKB format");
            int count = GeometryHelper.ReadCount(data, ref position, "Invalid geometry multilinestring WKB format");
            List<LineString> lines = new List<LineString>();
            while (count-- > 0)
            {
                // Each member is a full line string with its own header, unlike a ring, so
                // LineString.FromBinary is used rather than the bare point reader.
                lines.Add(LineString.FromBinary(data, ref position));
            }
            return new MultiLineString(lines);
        }

        public byte[] ToBinary()
        {
            List<byte> bytes = new List<byte> { 1 };
            // Byte 1 marks little-endian order and 5 is the well-known binary type code for a
            // multi line string.
            bytes.AddRange(BitConverter.GetBytes(5));
            GeometryHelper.AppendBinary(bytes, lineStrings);
            return bytes.ToArray();
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GeometryHelper.MultiLineStringTag, ContentToString());
        }

        public string ContentToString()
        {
            return GeometryHelper.JoinContents(lineStrings);
        }
    }
}
