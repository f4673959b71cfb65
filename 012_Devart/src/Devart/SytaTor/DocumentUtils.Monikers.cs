using System;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor
{
	public static partial class DocumentUtils
	{
		/// <summary>
		/// The moniker of a new document: the name with the extension, numbered (name1, name2...) while an open document
		/// has it.
		/// </summary>
		public static string GenerateMoniker(string name, string extension)
		{
			string moniker = name + extension;
			IDocumentService documents = ServiceManager.TryGetService<IDocumentService>();
			for (int n = 1; documents != null && documents.Any(d => string.Equals(d.Moniker, moniker, StringComparison.OrdinalIgnoreCase)); n++)
				moniker = name + n + extension;
			return moniker;
		}
	}
}
