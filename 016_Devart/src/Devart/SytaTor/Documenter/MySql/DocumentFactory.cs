/*
 * Declares the MySQL documenter's document factory. Its attributes tie it to the ddoc extension, a
 * save-only file filter and the Documenter feature under one GUID, and its constructor hands the
 * MySQL provider id to the shared factory base.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor;
using Devart.Shell;

using Devart.SytaTor.Documenter;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// Factory for source file description document
	/// </summary>
	[DocumentFactoryFilter(Name = "DocumenterDocumentFileFilter", Order = 8195, Resource = typeof(DocumenterSR), Usage = FilterUsages.Save)]
	[DocumentFactoryExtension(Extension = "ddoc", Order = 1234)]
	[Guid("D710C7F8-D88F-48F7-A8F5-E6442AD14B22")]
	[DocumentFactoryAttribute("D710C7F8-D88F-48F7-A8F5-E6442AD14B22", Feature = "Documenter")]
	internal class DocumentFactory : SytaTor.Documenter.DocumentFactory
	{
		public DocumentFactory()
			: base(Constants.MySqlProviderId)
		{
		}
	}
}
