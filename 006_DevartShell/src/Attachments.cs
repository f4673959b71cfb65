using System;
using System.Collections.Generic;
using System.IO;

namespace Devart.Shell
{
	/// <summary>
	/// The files a report sends: files as they are, and texts written to temporary files, which Dispose deletes.
	/// </summary>
	public class Attachments : List<Attachment>, IDisposable
	{
		public void AddFile (string filePath)
		{
			Add(new Attachment(filePath, false));
		}

		public void AddText (string text)
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
			File.WriteAllText(path, text ?? string.Empty);
			Add(new Attachment(path, true));
		}

		public void Dispose ()
		{
			foreach (Attachment attachment in this)
			{
				if (attachment.Temporary && File.Exists(attachment.FilePath))
					File.Delete(attachment.FilePath);
			}
			Clear();
		}
	}
}
