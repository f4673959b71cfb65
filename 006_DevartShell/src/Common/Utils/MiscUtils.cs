using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Devart.Shell.Common.Utils
{
	public static class MiscUtils
	{
		/// <summary>
		/// The bitmap in the assembly's manifest resource whose name ends with name; null where there is none.
		/// </summary>
		public static Bitmap GetBitmap (Assembly assembly, string name)
		{
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
				if (!resourceName.EndsWith(name, StringComparison.OrdinalIgnoreCase))
					continue;
				using (Stream stream = assembly.GetManifestResourceStream(resourceName))
				{
					if (stream != null)
						return new Bitmap(Image.FromStream(stream));
				}
			}
			return null;
		}
	}
}
