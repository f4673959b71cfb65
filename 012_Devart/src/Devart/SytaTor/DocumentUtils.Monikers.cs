using System;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor
{
	public static partial class DocumentUtils
	{
		/// <summary>
		/// The moniker of a new SQL document named after name: name.sql, or name (2).sql and so on while an open
		/// document has it. The view is the one the document opens on.
		/// </summary>
		public static string GenerateSqlMoniker(string name, string view)
		{
			IDocumentService documents = ServiceManager.Container.IsRegistered<IDocumentService>() ? ServiceManager.GetService<IDocumentService>() : null;
			string moniker = name + ".sql";
			for (int i = 2; documents != null && documents.Any(d => string.Equals(d.Moniker, moniker, StringComparison.OrdinalIgnoreCase)); i++)
				moniker = name + " (" + i + ").sql";
			return moniker;
		}
	}
}
