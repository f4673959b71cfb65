// Stand-in for DevExpress.LookAndFeel.DXSkinColors (DevExpress WinForms is not served): the skin's named colours, as
// plain system colours.
using System.Drawing;

namespace DevExpress.LookAndFeel
{
	public static class DXSkinColors
	{
		public static class FillColors
		{
			public static Color Primary => SystemColors.Highlight;

			public static Color Success => Color.SeaGreen;
		}

		public static class ForeColors
		{
			public static Color DisabledText => SystemColors.GrayText;
		}
	}
}
