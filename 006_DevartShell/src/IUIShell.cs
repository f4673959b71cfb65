using System;
using Devart.Shell.Common.Document;

namespace Devart.Shell
{
	public interface IUIShell
	{
		/// <summary>
		/// Opens the document given by moniker in an editor of the factory (Guid.Empty: the factory the file's kind picks).
		/// </summary>
		IDocumentWindow OpenEditor(string moniker, Guid editorFactoryId, DocumentData documentData, bool showWhenOpen);
	}
}
