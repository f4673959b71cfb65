/*
 * Holds a list of mixed geometries and converts it to and from well-known text and well-known
 * binary. Text parsing walks the string with a shared position: each item goes to the helper's
 * generic parser, then the next comma or closing parenthesis decides whether another item follows.
 * Binary reading checks the collection header, reads a count and then reads that many nested
 * geometries, each with its own header. Output writes the items back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class GeometryCollection : IGeometryObject
    {
        private List<IGeometryObject> geometries;

        public GeometryCollection(List<IGeometryObject> geometries)
        {
            this.geometries = geometries;
        }

        public static GeometryCollection Parse(string text, ref int position)
        {
            if (position >= text.Length || !text.Substring(position, GeometryHelper.GeometryCollectionTag.Length).Equals(GeometryHelper.GeometryCollectionTag))
            {
                throw new ArgumentException("Invalid geometrycollection format");
            }
            position += GeometryHelper.MultiPolygonTag.Length;
            // The opening parenthesis is searched for rather than assumed to sit right after the
            // tag, so anything in between is skipped.
            position = text.IndexOf('(', position);
            if (position < 0)
            {
                throw new ArgumentException("Invalid geometrycollection format");
            }
            // Steps inside the parenthesis so that the generic parser starts at the first item's
            // tag.
            position++;
            List<IGeometryObject> items = new List<IGeometryObject>();
            while (text.Length > position)
            {
                IGeometryObject item = GeometryHelper.ParseGeometry(text, ref position);
                if (item == null)
                {
                    throw new ArgumentException("Invalid geometrycollection format");
                }
                items.Add(item);
                // Sub-parsers such as Point.Parse leave position on the item's own closing ')', so
                // this steps past it before looking for a separator.
                position++;
                int comma = text.IndexOf(',', position);
                int close = text.IndexOf(')', position);
                // A ',' before the next ')' means another item follows. If there is no comma, or
                // the next ')' comes first, the collection's contents are finished. For a
                // collection holding one point, the next ')' after that point is the outer one and
                // there is no comma, so the loop stops.
                if (comma < 0 || comma >= close)
                {
                    break;
                }
                position = comma + 1;
            }
            // Leaves position on the collection's closing ')', the same convention the other
            // parsers follow, so an enclosing parser can continue from there.
            int end = text.IndexOf(')', position);
            if (end < 0)
            {
                throw new ArgumentException("Invalid geometrycollection format");
            }
            position = end;
            return new GeometryCollection(items);
        }

        public static GeometryCollection FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        public static GeometryCollection FromBinary(byte[] data, ref int position)
        {
            // The header (byte-order flag and type code) must match the collection type. The count
            // that follows is the number of nested geometries, and the generic reader reads each
            // one with its own header.
            GeometryHelper.ReadHeader(GeometryType.GeometryCollection, data, ref position, "Invalid geometrycollection WKB format");
            int count = GeometryHelper.ReadCount(data, ref position, "Invalid geometrycollection WKB format");
            List<IGeometryObject> items = new List<IGeometryObject>();
            while (count-- > 0)
            {
                items.Add(GeometryHelper.ReadGeometry(data, ref position));
            }
            return new GeometryCollection(items);
        }

        public byte[] ToBinary()
        {
            // Byte 1 marks little-endian byte order and 7 is the well-known binary type code for a
            // geometry collection; the helper then appends the member geometries.
            List<byte> bytes = new List<byte> { 1 };
            bytes.AddRange(BitConverter.GetBytes(7));
            GeometryHelper.AppendBinary(bytes, geometries);
            return bytes.ToArray();
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GeometryHelper.GeometryCollectionTag, ContentToString());
        }

        /// <summary>
        /// Members are written in full, tags included, and separated by commas without spaces,
        /// because a collection can mix shapes and each needs its own tag to be parsed back.
        /// </summary>
        public string ContentToString()
        {
            StringBuilder builder = new StringBuilder();
            int index = 0;
            foreach (IGeometryObject geometry in geometries)
            {
                if (index++ > 0)
                {
                    builder.Append(",");
                }
                builder.Append(geometry.ToString());
            }
            return builder.ToString();
        }
    }
}
