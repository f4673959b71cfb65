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
			// DBNull and null pass through unchanged so the preview shows them as empty rather
			// than formatting them.
			if (Convert.IsDBNull(value) || value == null) {
				return value;
			}
			return J6CyZCcC5lQre9otYDX.GeometryHexConverter.E28GNNq549(value as Byte[]).ToString();
		}
	}
}
