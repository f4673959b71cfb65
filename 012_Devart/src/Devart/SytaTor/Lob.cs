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
			this.content = content == DBNull.Value ? null : content;
			initialValueType = this.content?.GetType();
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

		/// <summary>
		/// The value the lob was filled from, as it came (a stream's owner may have closed it since).
		/// </summary>
		protected object content;

		/// <summary>
		/// The type of the value the lob was filled from; null when it was empty.
		/// </summary>
		protected Type initialValueType;

		/// <summary>
		/// The value as a viewer of that format shows it: text for the text formats, the bytes' hexadecimal digits for
		/// Hex, the bytes for Image.
		/// </summary>
		public virtual object GetFormattedValue(LobFormat format)
		{
			if (Value == null)
				return null;
			byte[] bytes = Value as byte[] ?? (Value is string text ? Encoding.GetBytes(text) : null);
			if (LobFormatDetector.IsText(format))
				return Value is byte[] ? Encoding.GetString(bytes) : Convert.ToString(Value, System.Globalization.CultureInfo.CurrentCulture);
			if (format == LobFormat.Hex && bytes != null)
				return BitConverter.ToString(bytes).Replace("-", string.Empty);
			return bytes ?? Value;
		}
	}
}
