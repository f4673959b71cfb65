// Stand-in for DevExpress.Utils.Svg.SvgImage (DevExpress WinForms is not served): holds the SVG bytes.
// No SVG renderer here: Render gives a blank bitmap of the asked size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace DevExpress.Utils.Svg
{
	public class SvgImage
	{
		public SvgImage (byte[] data)
		{
			Data = data;
		}

		public byte[] Data { get; }

		public static SvgImage FromStream (Stream stream)
		{
			using (MemoryStream memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return new SvgImage(memory.ToArray());
			}
		}

		/// <summary>The named manifest resource of the assembly; an empty image when the assembly has none.</summary>
		public static SvgImage FromResources (string name, Assembly assembly)
		{
			using (Stream stream = assembly.GetManifestResourceStream(name))
			{
				return stream == null ? new SvgImage(new byte[0]) : FromStream(stream);
			}
		}

		public static implicit operator SvgImage (byte[] data)
		{
			return data == null ? null : new SvgImage(data);
		}

		/// <summary>A copy; the action may change the style values of each element (none are parsed here).</summary>
		public SvgImage Clone (Action<SvgElement, Dictionary<string, object>> customize)
		{
			return new SvgImage((byte[])Data.Clone());
		}

		public Image Render (Size size, ISvgPaletteProvider palette, DefaultBoolean useCache, DefaultBoolean autoSize)
		{
			return new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
		}
	}

	public class SvgElement
	{
	}
}
