using System.Drawing;

namespace Devart.Shell.Common.Utils
{
	public static class WinUtils
	{
		private static double? scaleFactor;

		/// <summary>
		/// The screen's DPI over 96; 1 where there is no screen.
		/// </summary>
		public static double ScaleFactor
		{
			get
			{
				if (scaleFactor == null)
				{
					try
					{
						using (Bitmap bitmap = new Bitmap(1, 1))
						using (Graphics graphics = Graphics.FromImage(bitmap))
							scaleFactor = graphics.DpiX / 96.0;
					}
					catch (System.Exception)
					{
						scaleFactor = 1.0;
					}
				}
				return scaleFactor.Value;
			}
		}

		/// <summary>
		/// The pixel count at the screen's DPI.
		/// </summary>
		public static int Scale(int value)
		{
			return (int)System.Math.Round(value * ScaleFactor);
		}

		/// <summary>
		/// Restores the floating-point unit's control word that native code may change before fonts are measured; the
		/// managed runtime keeps its own, so there is nothing to restore here.
		/// </summary>
		public static void FixFPU()
		{
		}

		/// <summary>
		/// Whether the screen shows text larger than at 96 DPI.
		/// </summary>
		public static bool SystemHasLargeFonts
		{
			get { return ScaleFactor > 1.0; }
		}
	}
}
