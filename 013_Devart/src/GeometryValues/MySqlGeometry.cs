/*
 * Wraps a parsed geometry value and forwards binary and text output to it. Instances come from
 * text through Parse, or from bytes through FromBinary and ReadFrom, and each path uses
 * GeometryParser.
 */
using System;
using Devart.SytaTor.DataGeneration.MySql;
using jd0ciOltZAcJU0wiIr;

namespace GeometryValues
{
	internal class MySqlGeometry : IGeometryObject
	{
		private IGeometryObject geometry;

		private MySqlGeometry(IGeometryObject c)
		{
			geometry = c;
		}

		/// <summary>
		/// position is passed by reference, so the caller sees where parsing stopped. A null result
		/// from the parser becomes an ArgumentException.
		/// </summary>
		public static MySqlGeometry Parse(string c, ref int position)
		{
			IGeometryObject geometryObject = GeometryParser.W6mP1sH6O(c, ref position);
			if (geometryObject != null)
			{
				return new MySqlGeometry(geometryObject);
			}
			throw new ArgumentException("Invalid geometry format");
		}

		public static MySqlGeometry FromBinary(byte[] data)
		{
			int position = 0;
			return ReadFrom(data, ref position);
		}

		public static MySqlGeometry ReadFrom(byte[] data, ref int position)
		{
			return new MySqlGeometry(GeometryParser.bdyMm96FV(data, ref position));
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
