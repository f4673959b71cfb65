/*
 * Formats preview values by decoding MySQL geometry binary into its text form. The
 * DgRegisterIgnore attribute keeps this class out of generator registration.
 */
using System;
using System.Runtime.CompilerServices;

namespace PreviewFormatters {
	[Devart.SytaTor.DataGeneration.Generators.DgRegisterIgnore]
	class DbValueFormatter : Devart.SytaTor.DataGeneration.Interfaces.IDgPreviewFormatter {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbValueFormatter() : base() {
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Format(object value) {
			// Database nulls and null references are returned as they are, without decoding.
			if (Convert.IsDBNull(value) || value == null) {
				return value;
			}
			// The "as" cast turns any value that is not a byte array into null before it reaches
			// FromBinary.
			return Devart.SytaTor.DataGeneration.MySql.Geometry.FromBinary(value as Byte[]).ToString();
		}
	}
}
