using System;
using System.Xml;

namespace Devart.SytaTor
{
	/// <summary>
	/// A document file that cannot be read back: its XML is broken or is not the document's kind. The
	/// cause, when there is one, is the InnerException.
	/// </summary>
	[Serializable]
	public class XmlSerializationException : Exception
	{
		public XmlSerializationException(string message, Exception innerException)
			: base(message, innerException)
		{
			LineNumber = (innerException as XmlException)?.LineNumber ?? 0;
		}

		/// <summary>
		/// The line of the document where reading failed; 0 when unknown.
		/// </summary>
		public int LineNumber { get; private set; }

		/// <summary>
		/// Names the reader's line and position when the reader knows them.
		/// </summary>
		public XmlSerializationException(Exception innerException, XmlReader reader)
			: base(Describe(innerException, reader), innerException)
		{
			LineNumber = reader is IXmlLineInfo lineInfo && lineInfo.HasLineInfo() ? lineInfo.LineNumber : (innerException as XmlException)?.LineNumber ?? 0;
		}

		private static string Describe(Exception innerException, XmlReader reader)
		{
			string message = innerException?.Message ?? "The document cannot be read.";
			return reader is IXmlLineInfo lineInfo && lineInfo.HasLineInfo()
				? string.Format("{0} (line {1}, position {2})", message, lineInfo.LineNumber, lineInfo.LinePosition)
				: message;
		}
	}
}
