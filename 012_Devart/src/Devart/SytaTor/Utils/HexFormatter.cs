using System;
using System.Text;

namespace Devart.SytaTor.Utils
{
	/// <summary>
	/// A hex dump of bytes: a line of 16 bytes each, with its offset (as many hex digits as the
	/// address width), the bytes in hex and the printable ones as text.
	/// </summary>
	public static class HexFormatter
	{
		private const int BytesPerLine = 16;

		/// <summary>
		/// The hex digits the offset of the data's last line takes (at least 4).
		/// </summary>
		public static int GetAddressWidth(byte[] data)
		{
			int lastOffset = data == null || data.Length == 0 ? 0 : (data.Length - 1) / BytesPerLine * BytesPerLine;
			int width = 1;
			while ((lastOffset >>= 4) > 0)
				width++;
			return Math.Max(4, width);
		}

		public static string Format(byte[] data, int addressWidth)
		{
			StringBuilder dump = new StringBuilder();
			if (data == null)
				return string.Empty;
			for (int offset = 0; offset < data.Length; offset += BytesPerLine)
			{
				int count = Math.Min(BytesPerLine, data.Length - offset);
				dump.Append(offset.ToString("X" + addressWidth)).Append("  ");
				for (int i = 0; i < BytesPerLine; i++)
					dump.Append(i < count ? data[offset + i].ToString("X2") + " " : "   ");
				dump.Append(' ');
				for (int i = 0; i < count; i++)
				{
					byte b = data[offset + i];
					dump.Append(b >= 0x20 && b < 0x7F ? (char)b : '.');
				}
				dump.AppendLine();
			}
			return dump.ToString();
		}
	}
}
