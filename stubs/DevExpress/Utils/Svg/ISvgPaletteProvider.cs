// Stand-in for DevExpress.Utils.Svg.ISvgPaletteProvider and SvgPaletteHelper (DevExpress WinForms is not served):
// the skin palette; this stand-in has no skins, so a colour is always its fallback value.
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Svg
{
	public interface ISvgPaletteProvider
	{
		Color GetColorByStyleName(string styleName, string defaultColor);
	}

	public static class SvgPaletteHelper
	{
		public static ISvgPaletteProvider GetSvgPalette(UserLookAndFeel lookAndFeel, ObjectState state)
		{
			return DefaultPalette.Instance;
		}

		private class DefaultPalette : ISvgPaletteProvider
		{
			public static readonly DefaultPalette Instance = new DefaultPalette();

			public Color GetColorByStyleName(string styleName, string defaultColor)
			{
				return ColorTranslator.FromHtml(defaultColor);
			}
		}
	}
}
