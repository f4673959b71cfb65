namespace Devart.Shell
{
	/// <summary>
	/// A document open in the shell; Window is the window that shows it (null once closed).
	/// </summary>
	public interface IDocument
	{
		IDocumentWindow Window { get; }

		string Moniker { get; }

		string Name { get; set; }

		bool Modified { get; }

		bool IsNew { get; }

		bool ReadOnly { get; }

		/// <summary>
		/// Reads the document from the file given.
		/// </summary>
		void Load(string fileName);

		/// <summary>
		/// Reads the document's content from the file given, keeping its own moniker and name.
		/// </summary>
		void Reload(string fileName);
	}
}
