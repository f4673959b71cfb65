/*
 * Registers a document factory for files with the sql extension, with an open-dialog filter taken
 * from a resource. Every moniker, whether of an existing file or a new document, yields a
 * SqlDocument built from that moniker and the document's data.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Shell;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// Opens .sql files and new SQL documents as SQL documents.
	/// </summary>
	[DocumentFactory("3C0D9E5A-6F1B-4E2C-9A7D-8B4F2E1C5D60")]
	[DocumentFactoryExtension(Extension = "sql", Order = 100)]
	[DocumentFactoryFilter(Resource = typeof(DbStringsRes), Name = "SqlFileFilter", Usage = FilterUsages.All, Order = 16384)]
	[Guid("3C0D9E5A-6F1B-4E2C-9A7D-8B4F2E1C5D60")]
	internal sealed class SqlDocumentFactory : IDocumentFactory
	{
		public Type GetDocumentType(string moniker)
		{
			return typeof(SqlDocument);
		}

		public IDocument CreateDocument(string moniker, IDocumentData documentData)
		{
			return new SqlDocument(moniker, documentData);
		}
	}
}
