using System.Drawing;

namespace Devart.Shell
{
	public static class ColorExtensions
	{
		/// <summary>
		/// The colour at half its brightness, its alpha kept.
		/// </summary>
		public static Color ReduceLuminosity(this Color color)
		{
			return Color.FromArgb(color.A, color.R / 2, color.G / 2, color.B / 2);
		}
	}
}
