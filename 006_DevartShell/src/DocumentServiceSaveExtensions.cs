using System.Windows.Forms;

namespace Devart.Shell
{
	public static class DocumentServiceSaveExtensions
	{
		/// <summary>
		/// Saves the document to fileName (null: its own file); SaveAs lets the user choose the file first. A document with
		/// file formats of its own writes itself (not as a copy: it takes the file's name). False when the document declined
		/// (OnSaving), the user cancelled, or the document can't be saved.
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
			// A document with no file of its own yet is saved as the user chooses, as File > Save does.
			if (options == SaveOptions.SaveAs || fileName == null && (saved.IsNew || !System.IO.Path.IsPathRooted(path)))
			{
				using (SaveFileDialog dialog = new SaveFileDialog { FileName = path, Filter = string.Join("|", (saved as Common.Document.IPersistFileFormat)?.GetFormatList() ?? saved.GetFormatList()), OverwritePrompt = true })
				{
					if (dialog.ShowDialog(ServiceManager.MainWindow) != DialogResult.OK)
						return false;
					path = dialog.FileName;
				}
			}
			if (saved is Common.Document.IPersistFileFormat persisted)
				persisted.Save(path, 0, false);
			else
				saved.Save(path, 0, true);
			(service as DocumentService)?.RaiseDocumentSaved(document);
			return true;
		}
	}
}
