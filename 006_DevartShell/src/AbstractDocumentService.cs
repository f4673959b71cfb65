using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The base of the shell's document services: which file types their documents' factories open.
	/// </summary>
	public abstract class AbstractDocumentService
	{
		/// <summary>
		/// Each file type of the factories' filters, in the filters' order: its patterns ("*.xml;*.xsd") and its
		/// description ("XML Files (*.xml;*.xsd)").
		/// </summary>
		public abstract IEnumerable<Tuple<string, string>> GetSupportedExtensions();
	}
}
