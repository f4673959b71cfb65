namespace Devart.Shell
{
	/// <summary>
	/// The views of a document window.
	/// </summary>
	public interface IDocumentViewCollection
	{
		/// <summary>
		/// The view of that name; null where the window has none.
		/// </summary>
		IDocumentView Find(string name);
	}
}
