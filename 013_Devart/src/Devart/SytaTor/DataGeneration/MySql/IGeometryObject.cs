/*
 * Defines the contract shared by the MySQL shape classes: a text body without the type tag, and a
 * full binary form. GeometryCollection holds a list of any such shapes. It reads them from tagged
 * text or from binary through GeometryHelper, and writes them back out the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    /// <summary>
    /// Implemented by every shape class so that collections can hold and serialize mixed shapes.
    /// </summary>
    internal interface IGeometryObject
    {
        /// <summary>
        /// Returns only the part inside the outer brackets; ToString adds the tag around it.
        /// </summary>
        string ContentToString();

        byte[] ToBinary();
    }

    /// <summary>
    /// A list of shapes of any type, each kept as IGeometryObject.
    /// </summary>
    internal class GeometryCollection : IGeometryObject
    {
        List<IGeometryObject> _geometries;

        public GeometryCollection(List<IGeometryObject> objects)
        {
            _geometries = objects;
        }


        /// <summary>
        /// On return, startIndex is left on the collection's closing bracket, so the caller
        /// continues from there.
        /// </summary>
        public static GeometryCollection Parse(string val, ref int startIndex)
        {
            if (startIndex >= val.Length || !val.Substring(startIndex, GeometryHelper.GeometryCollectionTag.Length).Equals(GeometryHelper.GeometryCollectionTag))
            {
                throw new ArgumentException("Invalid geometrycollection format");
            }

            startIndex += GeometryHelper.MultiPolygonTag.Length;

            startIndex = val.IndexOf('(', startIndex);
            if (startIndex < 0)
            {
                throw new ArgumentException("Invalid geometrycollection format");
            }

            // Steps past the opening bracket to the first nested shape.
            startIndex++;

            List<IGeometryObject> geometries = new List<IGeometryObject>();
            int nextPointIndex = startIndex;
            while (val.Length > startIndex)
            {
                // Any shape type can be nested here. GeometryHelper.ParseGeometry picks the shape type and
                // leaves startIndex on that shape's closing bracket.
                var obj = GeometryHelper.ParseGeometry(val, ref startIndex);
                if (obj == null)
                {
                    throw new ArgumentException("Invalid geometrycollection format");
                }

                geometries.Add(obj);

                // Steps past the closing bracket of the shape just read. The next comma and next
                // ')' then decide the path: in "(A(..),B(..))" the comma after A comes before B's
                // ')', so parsing goes on. After B no comma remains, so the loop ends.
                startIndex++;
                int commaIndex = val.IndexOf(',', startIndex);
                nextPointIndex = val.IndexOf(')', startIndex);

                if (commaIndex < 0 || commaIndex >= nextPointIndex)
                {
                    break;
                }

                startIndex = commaIndex + 1;
            }

            // Finds the collection's own closing bracket after the last item. The method throws if
            // there is none.
            int endIndex = val.IndexOf(')', startIndex);
            if (endIndex < 0)
            {
                throw new ArgumentException("Invalid geometrycollection format");
            }

            startIndex = endIndex;

            return new GeometryCollection(geometries);
        }

        public static GeometryCollection FromBinary(byte[] val)
        {
            int startIndex = 0;
            return FromBinary(val, ref startIndex);
        }

        public static GeometryCollection FromBinary(byte[] val, ref int startIndex)
        {
            GeometryHelper.ReadHeader(GeometryType.GeometryCollection, val, ref startIndex, "Invalid geometrycollection WKB format");
            // The item count comes from the stream. Each item carries its own byte order and type
            // header, which GeometryHelper.ReadGeometry reads.
            int geometriesCount = GeometryHelper.ReadCount(val, ref startIndex, "Invalid geometrycollection WKB format");

            var geometries = new List<IGeometryObject>();
            while (geometriesCount-- > 0)
            {
                var geometryCollectionItem = GeometryHelper.ReadGeometry(val, ref startIndex);
                geometries.Add(geometryCollectionItem);
            }

            return new GeometryCollection(geometries);
        }

        /// <summary>
        /// Writes byte order 1 and the collection type code, then hands the items to
        /// GeometryHelper.AppendBinary.
        /// </summary>
        public byte[] ToBinary()
        {
            var resultList = new List<byte>() { 1 };
            resultList.AddRange(BitConverter.GetBytes((int)GeometryType.GeometryCollection));

            GeometryHelper.AppendBinary(resultList, _geometries);

            return resultList.ToArray();
        }

        public override string ToString()
        {
            return $"{GeometryHelper.GeometryCollectionTag}({ContentToString()})";
        }

        /// <summary>
        /// Unlike MultiPoint, each item is written with its full tagged ToString, because the items
        /// can be of different types. The items are joined by commas with no spaces.
        /// </summary>
        public string ContentToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            int i = 0;
            foreach (var item in _geometries)
            {
                if (i++ > 0) stringBuilder.Append(",");
                stringBuilder.Append(item.ToString());
            }

            return stringBuilder.ToString();
        }

    }
}
