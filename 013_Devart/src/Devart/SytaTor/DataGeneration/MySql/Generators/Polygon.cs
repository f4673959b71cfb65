/*
 * Wraps any geometry object that GeometryHelper parses from text or reads from binary, and
 * forwards ToBinary, ContentToString and ToString to it unchanged. The ref offset overloads let a
 * caller parse or read it from the middle of a larger string or buffer. Parse throws
 * ArgumentException when the helper returns null.
 */
using System;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
  using IGeometryObject = global::Devart.SytaTor.DataGeneration.MySql.IGeometryObject;

  internal class Polygon : IGeometryObject
  {
    private IGeometryObject content;

    private Polygon(IGeometryObject content)
    {
      this.content = content;
    }

    #region Static

    public static Polygon Parse(string content, ref int offset)
    {
      IGeometryObject geometry = GeometryHelper.ParseGeometry(content, ref offset);

      if (geometry != null)
        return new Polygon(geometry);

      throw new ArgumentException("Invalid geometry format");
    }

    public static Polygon FromBinary(byte[] wkb)
    {
      int offset = 0;

      return FromBinary(wkb, ref offset);
    }

    public static Polygon FromBinary(byte[] wkb, ref int offset)
    {
      return new Polygon(GeometryHelper.ReadGeometry(wkb, ref offset));
    }

    #endregion

    public byte[] ToBinary()
    {
      return this.content.ToBinary();
    }

    public string ContentToString()
    {
      return content.ContentToString();
    }

    public override string ToString()
    {
      return content.ToString();
    }
  }
}
