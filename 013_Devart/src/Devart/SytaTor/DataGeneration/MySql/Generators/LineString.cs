/*
 * Holds an ordered list of points and converts it between three forms: WKT text parsed by
 * GeometryHelper.ParsePoints, a binary block that starts with a 4-byte point count followed by
 * each point's bytes, and comma-separated text. The ref offset overloads read a block that sits
 * inside a larger buffer and advance the caller's offset past it. ReadPoints and the protected
 * list are shared with subclasses, which can override ToBinary and ContentToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
  using IGeometryObject = global::Devart.SytaTor.DataGeneration.MySql.IGeometryObject;

  // WKB field “points” of LineStrings
  internal class LineString : IGeometryObject
  {
    protected List<GeometryPoint> points;

    /// <summary>
    /// Keeps the caller's list itself, so later changes to that list show up in this object.
    /// </summary>
    public LineString(List<GeometryPoint> points)
    {
      this.points = points;
    }

    /// <summary>
    /// Copies the entries into a new list, so adding or removing points on either object leaves the
    /// other unchanged.
    /// </summary>
    public LineString(LineString other)
    {
      this.points = new List<GeometryPoint>();
      this.points.AddRange(other.points);
    }


    #region Static

    public static LineString Parse(string strWKT)
    {
      List<Tuple<double, double>> result = GeometryHelper.ParsePoints(strWKT);

      List<GeometryPoint> points = new List<GeometryPoint>();

      foreach (var point in result)
        points.Add(new GeometryPoint(point.Item1, point.Item2));

      return new LineString(points);
    }

    public static LineString FromBinary(byte[] wkb)
    {
      int offset = 0;

      return FromBinary(wkb, ref offset);
    }

    public static LineString FromBinary(byte[] wkb, ref int offset)
    {
      // Only checks that the 4-byte count fits. The point data is checked in ReadPoints once the
      // count is known.
      if (wkb == null || wkb.Length - offset < 4)
        throw new ArgumentException("Invalid geometry linearRing WKB format");

      List<GeometryPoint> points = ReadPoints(wkb, ref offset);

      return new LineString(points);
    }

    #endregion

    public virtual byte[] ToBinary()
    {
      List<byte> wkb = new List<byte>();

      int numPoints = points.Count;

      // An empty list still writes the count, giving a 4-byte block that holds zero.
      wkb.AddRange(BitConverter.GetBytes((int)numPoints));

      foreach (var p in points)
      {
        wkb.AddRange(p.GetBytes());
      }

      return wkb.ToArray();
    }

    public override string ToString()
    {
      return ContentToString();
    }

    public virtual string ContentToString()
    {
      StringBuilder sb = new StringBuilder();
      int index = 0;

      foreach (GeometryPoint point in points)
      {
        // Puts a comma before every point except the first, so two points give "p1,p2" and an
        // empty list gives an empty string.
        if (index++ > 0)
          sb.Append(",");

        sb.Append(point.ToString());
      }

      return sb.ToString();
    }

    protected static List<GeometryPoint> ReadPoints(byte[] wkb, ref int offset)
    {

      int numPoints = GeometryHelper.ReadInt32(wkb, ref offset, "Invalid geometry linearRing WKB format");

      // Each point is two 8-byte doubles. For example, 3 points need 48 bytes after the count.
      int doublesLength = 16 * numPoints;

      if (wkb.Length - offset < doublesLength)
        throw new ArgumentException("Invalid geometry linearRing WKB format");

      List<GeometryPoint> result = new List<GeometryPoint>();

      while (numPoints-- > 0)
      {
        Tuple<double, double> point = GeometryPoint.ReadCoordinates(wkb, ref offset);

        result.Add(new GeometryPoint(point.Item1, point.Item2));
      }

      return result;
    }
  }
}
