/*
 * Wraps any geometry that the shared helper can recognize in one object, so callers can parse
 * well-known text or read well-known binary without knowing the concrete shape. Every output call
 * is passed on to the wrapped shape unchanged.
 */
using System;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class Geometry : IGeometryObject
    {
        private IGeometryObject geometry;

        private Geometry(IGeometryObject geometry)
        {
            this.geometry = geometry;
        }

        public static Geometry Parse(string text, ref int position)
        {
            // The helper returns null for text it cannot recognize, and that is turned into an
            // ArgumentException here rather than a wrapper around nothing.
            IGeometryObject parsed = GeometryHelper.ParseGeometry(text, ref position);
            if (parsed != null)
            {
                return new Geometry(parsed);
            }
            throw new ArgumentException("Invalid geometry format");
        }

        public static Geometry FromBinary(byte[] data)
        {
            int position = 0;
            return FromBinary(data, ref position);
        }

        /// <summary>
        /// Reading starts at position and moves it forward, so a caller can read several geometries
        /// from one buffer in sequence.
        /// </summary>
        public static Geometry FromBinary(byte[] data, ref int position)
        {
            return new Geometry(GeometryHelper.ReadGeometry(data, ref position));
        }

        public byte[] ToBinary()
        {
            return geometry.ToBinary();
        }

        public string ContentToString()
        {
            return geometry.ContentToString();
        }

        public override string ToString()
        {
            return geometry.ToString();
        }
    }
}
