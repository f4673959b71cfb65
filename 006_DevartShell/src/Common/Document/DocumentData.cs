namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// How a document is opened: View names the editor's view ("Text", "Code"...); Encoding, the file's (null: the document's
	/// own choice).
	/// </summary>
	public class DocumentData : IDocumentData
	{
		public string View { get; set; }

		public System.Text.Encoding Encoding { get; set; }
	}
}
