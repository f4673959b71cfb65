/*
 * Turns non-null preview values into displayable form according to the MySQL column type name. For
 * spatial types it passes the raw byte array to the matching reader. For DATE it formats the value
 * as text. Every other type goes to the base converter. When a spatial value is not a byte array,
 * it is returned unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Properties;
using Devart.SytaTor.Resources;

namespace GeometryPreview {
	class GeometryValueConverter : BasePreviewValueConverter {
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override Object PrepareNotNullValue(String typeName, Object value) {
			// Type names are compared exactly and case-sensitively, so "linestring" falls through
			// to the base converter.
			if (typeName == "LINESTRING") {
				Byte[] data;
				data = value as Byte[];
				if (data == null) {
					return value;
				}
				return Sghjw7cPyo17DSGG1DS.LineStringReader.muXGAS9sFj(data);
			}
			if (typeName == "MULTILINESTRING") {
				Byte[] data2;
				data2 = value as Byte[];
				if (data2 == null) {
					return value;
				}
				return zTaveTcQCM4C2wAItdB.MultiLineStringReader.NgUGR0UBKo(data2);
			}
			if (typeName == "POINT") {
				Byte[] data3;
				data3 = value as Byte[];
				if (data3 == null) {
					return value;
				}
				return fvIPw9cg5KXMAO57Fqs.PointReader.LfCGbePWdC(data3);
			}
			if (typeName == "MULTIPOINT") {
				Byte[] data4;
				data4 = value as Byte[];
				if (data4 == null) {
					return value;
				}
				return SM8sSxcotvRNqS5SHTP.MultiPointReader.hP9Grc3yWV(data4);
			}
			if (typeName == "POLYGON") {
				Byte[] data5;
				data5 = value as Byte[];
				if (data5 == null) {
					return value;
				}
				return OD1mECcx176JQOh4IZC.PolygonReader.d6u12N88To(data5);
			}
			if (typeName == "MULTIPOLYGON") {
				Byte[] data6;
				data6 = value as Byte[];
				if (data6 == null) {
					return value;
				}
				return OMAu66cut9YWXvVBThF.MultiPolygonReader.RPnG51nqi3(data6);
			}
			// Both spellings of the collection type name share one decoding path.
			if (typeName == "GEOMETRYCOLLECTION" || typeName == "GEOMCOLLECTION") {
				Byte[] data7;
				data7 = value as Byte[];
				if (data7 == null) {
					return value;
				}
				return J6CyZCcC5lQre9otYDX.GeometryHexConverter.E28GNNq549(data7);
			}
			// The generic GEOMETRY column can hold any spatial kind, so it uses the general binary
			// decoder instead of a kind-specific reader.
			if (typeName == "GEOMETRY") {
				Byte[] data8;
				data8 = value as Byte[];
				if (data8 == null) {
					return value;
				}
				return GeometryValues.wnbq9sc1dh8uc6mtaft.FromBinary(data8);
			}
			// The cast throws InvalidCastException if a DATE value is not a DateTime. The output
			// is two-digit day, two-digit month and four-digit year, and each "/" becomes the
			// current culture's date separator.
			if (typeName == "DATE") {
				return ((DateTime)value).ToString("dd/MM/yyyy");
			}
			return base.PrepareNotNullValue(typeName, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GeometryValueConverter() : base() {
		}
	}
}
