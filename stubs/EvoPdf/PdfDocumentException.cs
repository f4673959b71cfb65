// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System;

namespace EvoPdf
{
	public class PdfDocumentException : Exception
	{
		public PdfDocumentException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
