using System;
using System.Drawing;

namespace Devart.SytaTor
{
	/// <summary>
	/// A colour made darker or lighter by an amount taken off or added to each of its red, green and blue (alpha kept).
	/// </summary>
	public static class ColorExtensions
	{
		public static Color Dark(this Color color, float amount)
		{
			return Shift(color, -amount);
		}

		public static Color Light(this Color color, float amount)
		{
			return Shift(color, amount);
		}

		private static Color Shift(Color color, float amount)
		{
			return Color.FromArgb(color.A, Channel(color.R, amount), Channel(color.G, amount), Channel(color.B, amount));
		}

		private static int Channel(int value, float amount)
		{
			return (int)Math.Max(0, Math.Min(255, value + amount));
		}
	}
}
