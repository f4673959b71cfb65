/*
 * Holds several polygons and converts them to and from well-known text and binary. Text parsing
 * uses two nested loops over a shared position. The outer loop finds each polygon's '(' and the
 * inner loop reads that polygon's rings one bracketed group at a time, until the next ')' comes
 * before the next ','. Binary reading checks the header, reads a count and then reads each polygon
 * with Polygon.FromBinary.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class MultiPolygon : IGeometryObject
    {
        private List<Polygon> polygons;

        public MultiPolygon(List<Polygon> polygons)
        {
            this.polygons = polygons;
        }

        public static MultiPolygon Parse(string text, ref int position)
        {
            if (position >= text.Length || !text.Substring(position, GeometryHelper.MultiPolygonTag.Length).Equals(GeometryHelper.MultiPolygonTag))
            {
                throw new ArgumentException("Invalid geometry multipolygon format");
            }
            position += GeometryHelper.MultiPolygonTag.Length;
            List<Polygon> parsedPolygons = new List<Polygon>();
            position = text.IndexOf('(', position);
            if (position < 0)
            {
                throw new ArgumentException("Invalid geometry multipolygon format");
            }
            position++;
            while (text.Length > position)
            {
                // Moves just inside the next polygon's own '(' so the inner loop starts at its
                // first ring.
                position = text.IndexOf('(', position) + 1;
                List<LinearRing> rings = new List<LinearRing>();
                // Starts at position. If the inner loop never runs, the empty ring list makes the
                // check below throw.
                int polygonEnd = position;
                while (text.Length > position)
                {
                    string content = GeometryHelper.ReadParenthesized(text, ref position);
                    rings.Add(LinearRing.Parse(content));
                    position++;
                    int ringComma = text.IndexOf(',', position);
                    // After a ring, a ',' before the next ')' means another ring follows;
                    // otherwise that ')' closes the polygon.
                    polygonEnd = text.IndexOf(')', position);
                    if (ringComma < 0 || ringComma >= polygonEnd)
                    {
                        break;
                    }
                    position = ringComma + 1;
                }
                // A polygon needs at least one ring, and position must not have run past the
                // polygon's closing ')'.
                if (position > polygonEnd || rings.Count == 0)
                {
                    throw new ArgumentException("Invalid geometry multipolygon format");
                }
                // Steps past the polygon's ')' before looking for the separator to the next
                // polygon.
                position = polygonEnd + 1;
                parsedPolygons.Add(new Polygon(rings));
                int comma = text.IndexOf(',', position);
                position = text.IndexOf(')', position);
                // The same rule one level up: a comma before the next ')' means another polygon
                // follows; otherwise that ')' closes the list. Position is set to the comma, and
                // the next pass moves on to the following '('.
                if (comma < 0 || comma > position)
                {
                    break;
                }
                position = comma;
            }
            // Leaves position on a closing ')' for an enclosing parser.
            int end = text.IndexOf(')', position);
            if (end < 0)
            {
                throw new ArgumentException("Invalid geometry multipolygon format");
            }
            position = end;
            return new MultiPolygon(parsedPolygons);
        }

        public static MultiPolygon FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        public static MultiPolygon FromBinary(byte[] data, ref int position)
        {
            GeometryHelper.ReadHeader(GeometryType.MultiPolygon, data, ref position, "Invalid geometry multipolygon WKB format");
            int count = GeometryHelper.ReadCount(data, ref position, "Invalid geometry multipolygon WKB format");
            List<Polygon> readPolygons = new List<Polygon>();
            while (count-- > 0)
            {
                // The polygon reader reads each polygon with its own header and rings.
                readPolygons.Add(Polygon.FromBinary(data, ref position));
            }
            return new MultiPolygon(readPolygons);
        }

        public byte[] ToBinary()
        {
            List<byte> bytes = new List<byte> { 1 };
            // 6 is the well-known binary type code for a multi polygon; byte 1 marks little-endian
            // order.
            bytes.AddRange(BitConverter.GetBytes(6));
            GeometryHelper.AppendBinary(bytes, polygons);
            return bytes.ToArray();
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GeometryHelper.MultiPolygonTag, ContentToString());
        }

        public string ContentToString()
        {
            return GeometryHelper.JoinContents(polygons);
        }
    }
}
