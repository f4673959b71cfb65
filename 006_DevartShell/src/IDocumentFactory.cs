using System;

namespace Devart.Shell
{
	/// <summary>
	/// Makes the documents of one kind; the shell picks a factory by its DocumentFactoryExtension attributes.
	/// </summary>
	public interface IDocumentFactory
	{
		Type GetDocumentType(string moniker);

		IDocument CreateDocument(string moniker, IDocumentData documentData);
	}
}
