using System;
using System.IO;
using System.Text;

namespace Devart.SytaTor
{
	/// <summary>
	/// A cell's large value: text or bytes, read from the value itself or from a stream.
	/// </summary>
	public class Lob : ILobData
	{
		public Lob(bool binary)
		{
			Binary = binary;
			Encoding = Encoding.UTF8;
		}

		public bool Binary { get; }

		public bool IsTextStream { get; set; }

		public Encoding Encoding { get; set; }

		public object Value { get; private set; }

		/// <summary>
		/// A stream is read to its end now (its owner closes it after); text comes in the lob's encoding.
		/// </summary>
		public void Initialize(object content)
		{
			if (content is Stream stream)
			{
				using (MemoryStream buffer = new MemoryStream())
				{
					stream.CopyTo(buffer);
					byte[] bytes = buffer.ToArray();
					Value = Binary && !IsTextStream ? (object)bytes : Encoding.GetString(bytes);
				}
			}
			else if (content is string text && Binary)
				Value = Encoding.GetBytes(text);
			else if (content is byte[] bytes && !Binary)
				Value = Encoding.GetString(bytes);
			else
				Value = content == DBNull.Value ? null : content;
		}
	}
}
