using System.IO;
using Devart.Shell;

namespace Devart.SytaTor
{
	public static partial class DocumentUtils
	{
		/// <summary>
		/// A moniker for a new SQL document no open document has: the file name given (".sql" added when it has no
		/// extension), or "SQL1.sql", "SQL2.sql"... for none; a number is added to a name an open document has.
		/// The view ("Code", "Design") is the one the document opens in and does not change the name.
		/// </summary>
		public static string GenerateSqlMoniker(string fileName, string view)
		{
			string name = string.IsNullOrEmpty(fileName) ? "SQL" : Path.GetFileNameWithoutExtension(fileName);
			string extension = string.IsNullOrEmpty(Path.GetExtension(fileName)) ? ".sql" : Path.GetExtension(fileName);
			IDocumentService documents = ServiceManager.Documents;
			for (int number = string.IsNullOrEmpty(fileName) ? 1 : 0; ; number++)
			{
				string moniker = name + (number == 0 ? string.Empty : number.ToString()) + extension;
				if (documents == null || documents.FindDocument(moniker) == null)
					return moniker;
			}
		}
	}
}
