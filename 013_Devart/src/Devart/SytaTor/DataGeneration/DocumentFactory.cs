using System;
using System.IO;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// Opens data generation projects (.dgen) of a provider as DataGenerationDocument.
	/// </summary>
	public abstract class DocumentFactory : IDocumentFactory
	{
		public const string Extension = ".dgen";

		protected DocumentFactory(string providerId)
		{
			ProviderId = providerId;
		}

		public string ProviderId { get; }

		/// <summary>
		/// DataGenerationDocument for a .dgen file (in any case), else null: the moniker is not this factory's.
		/// </summary>
		public Type GetDocumentType(string moniker)
		{
			return string.Equals(Path.GetExtension(moniker ?? string.Empty), Extension, StringComparison.OrdinalIgnoreCase) ? typeof(DataGenerationDocument) : null;
		}

		public IDocument CreateDocument(string moniker, IDocumentData documentData)
		{
			return new DataGenerationDocument(ProviderId, documentData);
		}
	}
}
