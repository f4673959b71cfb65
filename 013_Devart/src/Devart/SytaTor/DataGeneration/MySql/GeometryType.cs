namespace Devart.SytaTor.DataGeneration.MySql
{
    /// <summary>
    /// The WKB type codes of the geometry kinds MySQL stores.
    /// </summary>
    internal enum GeometryType
    {
        Point = 1,
        LineString = 2,
        Polygon = 3,
        MultiPoint = 4,
        MultiLineString = 5,
        MultiPolygon = 6,
        GeometryCollection = 7
    }
}
