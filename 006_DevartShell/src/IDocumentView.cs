namespace Devart.Shell
{
	/// <summary>
	/// One view of a document window ("Text", "Code", "Data"...): its name and whether it shows.
	/// </summary>
	public interface IDocumentView
	{
		string Name { get; }

		string Caption { get; }

		bool Visible { get; set; }

		IDocument Document { get; }

		/// <summary>
		/// The control that shows the view (a text editor for "Code").
		/// </summary>
		IDocumentViewControl Control { get; }
	}
}
