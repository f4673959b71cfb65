namespace Devart.Shell
{
	public static class DocumentActivationExtensions
	{
		/// <summary>
		/// Brings the document forward: it becomes the document service's active document and its window is shown in front.
		/// </summary>
		public static void OnActivate(this IDocument document)
		{
			IDocumentService documents = ServiceManager.Documents;
			if (documents != null)
				documents.ActiveDocument = document;
			document.Window?.Show();
		}
	}
}
