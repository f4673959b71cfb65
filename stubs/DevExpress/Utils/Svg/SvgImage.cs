// Stand-in for DevExpress.Utils.Svg.SvgImage (DevExpress WinForms is not served): holds the SVG bytes.
using System.IO;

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
	}
}
