namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// A view a document registers: its name, caption, help keyword, description and image.
	/// </summary>
	public class DocumentView : IDocumentView
	{
		public DocumentView (IDocument document, string name, string caption, string helpKeyword, string description, int imageId)
		{
			Document = document;
			Name = name;
			Caption = caption;
			HelpKeyword = helpKeyword;
			Description = description;
			ImageId = imageId;
		}

		/// <summary>
		/// A view whose document is not named; the document registering it holds it.
		/// </summary>
		public DocumentView (string name, string caption, string helpKeyword, string description, int imageId)
			: this(null, name, caption, helpKeyword, description, imageId)
		{
		}

		public IDocument Document { get; }

		public string Name { get; }

		public string Caption { get; }

		public string HelpKeyword { get; }

		public string Description { get; }

		public int ImageId { get; }

		public bool Visible { get; set; }

		public IDocumentViewControl Control { get; set; }
	}
}
