/*
 * A multi-polygon shape made of Polygon items, each a list of LinearRing. Text parsing runs two
 * nested loops, rings inside polygons and polygons inside the list, and tells the levels apart by
 * whether the next comma comes before the next ')'. Binary parsing reads a count and then one
 * Polygon.Parse per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class MultiPolygon : IGeometryObject
    {
        List<Polygon> _polygons;

        public MultiPolygon(List<Polygon> objects)
        {
            _polygons = objects;
        }


        /// <summary>
        /// On success, startIndex ends on the closing bracket of the whole multi-polygon.
        /// </summary>
        public static MultiPolygon Parse(string val, ref int startIndex)
        {
            if (startIndex >= val.Length || !val.Substring(startIndex, Geometry.MultiPolygonTypeName.Length).Equals(Geometry.MultiPolygonTypeName))
            {
                throw new ArgumentException("Invalid geometry multipolygon format");
            }

            startIndex += Geometry.MultiPolygonTypeName.Length;

            var polygons = new List<Polygon>();
            startIndex = val.IndexOf('(', startIndex);
            if (startIndex < 0)
            {
                throw new ArgumentException("Invalid geometry multipolygon format");
            }

            startIndex++;

            while (val.Length > startIndex)
            {
                // Moves to the bracket that opens the next polygon and starts just inside it, at
                // its first ring.
                int ind = val.IndexOf('(', startIndex);
                startIndex = ind + 1;
                var ringListList = new List<LinearRing>();
                var nextPointIndex = startIndex;

                // Inner loop: one ring per pass. In "((r1),(r2))" the comma between r1 and r2
                // comes before the polygon's ')', so the loop goes on; after r2 the ')' comes
                // first, so it stops.
                while (val.Length > startIndex)
                {
                    var lineString = Geometry.ParseLineString(val, ref startIndex); ;
                    ringListList.Add(LinearRing.ParseRing(lineString));

                    startIndex++;

                    int commaIndex = val.IndexOf(',', startIndex);
                    nextPointIndex = val.IndexOf(')', startIndex);

                    if (commaIndex < 0 || commaIndex >= nextPointIndex)
                    {
                        break;
                    }
                    startIndex = commaIndex + 1;
                }

                // Rejects a polygon with no rings, or a position that has run past the polygon's
                // closing bracket.
                if (startIndex > nextPointIndex || ringListList.Count == 0)
                {
                    throw new ArgumentException("Invalid geometry multipolygon format");
                }

                // Steps past the polygon's ')' before looking for a comma that leads to another
                // polygon.
                startIndex = nextPointIndex + 1;

                polygons.Add(new Polygon(ringListList));

                int commaInd = val.IndexOf(',', startIndex);
                startIndex = val.IndexOf(')', startIndex);

                // A missing comma, or one after the next ')', means that ')' closes the whole
                // list.
                if (commaInd < 0 || commaInd > startIndex)
                {
                    break;
                }

                // The next pass searches for '(' from this comma, so it lands on the next polygon.
                startIndex = commaInd;
            }

            // Keeps the closing bracket of the list, or throws if there is none.
            int endInd = val.IndexOf(')', startIndex);
            if (endInd < 0)
            {
                throw new ArgumentException("Invalid geometry multipolygon format");
            }

            startIndex = endInd;

            return new MultiPolygon(polygons);
        }

        public static MultiPolygon Parse(byte[] val)
        {
            int startIndex = 0;
            return Parse(val, ref startIndex);
        }

        /// <summary>
        /// Header, 4-byte polygon count, then each polygon read by Polygon.Parse, which checks its
        /// own header.
        /// </summary>
        public static MultiPolygon Parse(byte[] val, ref int startIndex)
        {
            Geometry.ParseByteArrayTypeAndSrid(GeometryType.MultiPolygon, val, ref startIndex, "Invalid geometry multipolygon WKB format");
            int polygonsCount = Geometry.ParseByteArrayInt(val, ref startIndex, "Invalid geometry multipolygon WKB format");

            var polygons = new List<Polygon>();
            while (polygonsCount-- > 0)
            {
                var polygon = Polygon.Parse(val, ref startIndex);
                polygons.Add(polygon);
            }

            return new MultiPolygon(polygons);
        }

        public byte[] ToBinary()
        {
            var resultList = new List<byte>() { 1 };
            resultList.AddRange(BitConverter.GetBytes((int)GeometryType.MultiPolygon));

            Geometry.AddBytesArray(resultList, _polygons);

            return resultList.ToArray();
        }

        public override string ToString()
        {
            return $"{Geometry.MultiPolygonTypeName}({ContentToString()})";
        }

        public string ContentToString()
        {
            return Geometry.GetContentString(_polygons);
        }
    }
}
