using System.Windows.Forms;

namespace Devart.Shell
{
	public static class DocumentServiceSaveExtensions
	{
		/// <summary>
		/// Saves the document to fileName (null: its own file); SaveAs lets the user choose the file first. False when
		/// the document declined (OnSaving), the user cancelled, or the document can't be saved.
		/// </summary>
		public static bool SaveDocument(this IDocumentService service, IDocument document, SaveOptions options, string fileName)
		{
			Document saved = document as Document;
			if (saved == null)
				return false;
			try
			{
				saved.OnSaving(ref options);
			}
			catch (System.OperationCanceledException)
			{
				return false;
			}
			if (options == SaveOptions.DontSave)
				return false;
			string path = fileName ?? saved.FileName;
			if (options == SaveOptions.SaveAs)
			{
				using (SaveFileDialog dialog = new SaveFileDialog { FileName = path, Filter = string.Join("|", saved.GetFormatList()), OverwritePrompt = true })
				{
					if (dialog.ShowDialog(ServiceManager.MainWindow) != DialogResult.OK)
						return false;
					path = dialog.FileName;
				}
			}
			saved.Save(path, 0, true);
			(service as DocumentService)?.RaiseDocumentSaved(document);
			return true;
		}
	}
}
