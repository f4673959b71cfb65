// Stand-in for DevExpress.XtraPrinting.GraphicsUnitConverter (DevExpress WinForms is not served): converts lengths between units.
using System;
using System.Drawing;

namespace DevExpress.XtraPrinting
{
	public static class GraphicsUnitConverter
	{
		public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
		{
			return value * UnitsPerInch(toUnit) / UnitsPerInch(fromUnit);
		}

		private static float UnitsPerInch(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Inch:
					return 1f;
				case GraphicsUnit.Point:
					return 72f;
				case GraphicsUnit.Millimeter:
					return 25.4f;
				case GraphicsUnit.Document:
					return 300f;
				case GraphicsUnit.Display:
					return 100f;
				case GraphicsUnit.Pixel:
				case GraphicsUnit.World:
					return 96f;
				default:
					throw new ArgumentOutOfRangeException("unit");
			}
		}
	}
}
