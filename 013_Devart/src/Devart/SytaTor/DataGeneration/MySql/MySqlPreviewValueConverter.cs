/*
 * Converts MySQL column values into preview forms. For spatial types it parses the raw bytes into
 * a preview object, but only when the geometry type read from the bytes matches the column type.
 * For DATE, DATETIME and TIMESTAMP it formats the DateTime with a pattern taken from the
 * DataGeneration options. Every other case falls through to the base converter, including a type
 * mismatch or a parse that throws ArgumentException.
 */
using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql
{
	internal class MySqlPreviewValueConverter : BasePreviewValueConverter
	{
		protected override object PrepareNotNullValue(string dataType, object value)
		{
			if (dataType == "LINESTRING")
			{
				// If the value is not a byte array, the header cannot be read, or the header names
				// another geometry kind, this block is skipped and the base call at the end of the
				// method handles the value.
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? geometryType) && geometryType == GeometryType.LineString)
				{
					try
					{
						return LineStringPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						// An ArgumentException from parsing means the bytes could not be read as
						// this shape, so the original value goes to the base converter instead.
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else if (dataType == "MULTILINESTRING")
			{
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? geometryType) && geometryType == GeometryType.MultiLineString)
				{
					try
					{
						return MultiLineStringPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else if (dataType == "POINT")
			{
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? geometryType) && geometryType == GeometryType.Point)
				{
					try
					{
						return PointPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else if (dataType == "MULTIPOINT")
			{
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? geometryType) && geometryType == GeometryType.MultiPoint)
				{
					try
					{
						return MultiPointPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else if (dataType == "POLYGON")
			{
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? geometryType) && geometryType == GeometryType.Polygon)
				{
					try
					{
						return PolygonPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else if (dataType == "MULTIPOLYGON")
			{
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? geometryType) && geometryType == GeometryType.MultiPolygon)
				{
					try
					{
						return MultiPolygonPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else if (dataType == "GEOMETRYCOLLECTION" || dataType == "GEOMCOLLECTION")
			{
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? geometryType) && geometryType == GeometryType.GeometryCollection)
				{
					try
					{
						return GeometryCollectionPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else if (dataType == "GEOMETRY")
			{
				// A GEOMETRY column accepts any readable geometry kind, so the type read from the
				// header is discarded rather than compared.
				if (value is byte[] bytes && GeometryTypeReader.TryReadGeometryType(bytes, out GeometryType? _))
				{
					try
					{
						return GeometryPreview.FromBytes(bytes);
					}
					catch (ArgumentException)
					{
						return base.PrepareNotNullValue(dataType, value);
					}
				}
			}
			else
			{
				if (dataType == "DATE")
				{
					// A null or empty option value falls back to the standard .NET short-date
					// specifier "d".
					string dateTimeFormat = (string)ServiceManager.Options.GetValue("DataGeneration", "DatePreviewFormat");
					if (string.IsNullOrEmpty(dateTimeFormat))
					{
						dateTimeFormat = "d";
					}
					// The value must be a boxed DateTime, because the cast throws for any other
					// type.
					return ((DateTime)value).ToString(dateTimeFormat);
				}
				if (dataType == "DATETIME")
				{
					string dateTimeFormat2 = (string)ServiceManager.Options.GetValue("DataGeneration", "DateTimePreviewFormat");
					if (string.IsNullOrEmpty(dateTimeFormat2))
					{
						// "F" is the .NET full date and long time pattern.
						dateTimeFormat2 = "F";
					}
					return ((DateTime)value).ToString(dateTimeFormat2);
				}
				if (dataType == "TIMESTAMP")
				{
					string dateTimeFormat3 = (string)ServiceManager.Options.GetValue("DataGeneration", "DateTimeOffsetPreviewFormat");
					if (string.IsNullOrEmpty(dateTimeFormat3))
					{
						// "u" is the universal sortable pattern with layout yyyy-MM-dd HH:mm:ssZ,
						// applied to the value as it is without converting to UTC.
						dateTimeFormat3 = "u";
					}
					return ((DateTime)value).ToString(dateTimeFormat3);
				}
			}
			// Reached by every type not handled above and by spatial values whose bytes fail the
			// type check.
			return base.PrepareNotNullValue(dataType, value);
		}
	}
}
