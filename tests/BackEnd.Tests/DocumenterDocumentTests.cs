/*
 * Runs inside a studio host, finds the exported document factory registered for the ddoc
 * extension, and creates a new document for a file in a temporary directory. It then checks the
 * document's name, new state, Design view and provider. The directory is made in the constructor
 * and deleted in Dispose, which xUnit calls after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DataGenerator;
using Devart.Shell;
using Devart.Shell.Common.Document;
using DocumenterUi;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The .ddoc document through the factory 016 exports, in the studio, behind the licence check (Windows Forms: needs DISPLAY).
	/// </summary>
	public class DocumenterDocumentTests : IDisposable
	{
		private readonly string directory = Path.Combine(Path.GetTempPath(), "ddoc-" + Guid.NewGuid().ToString("N"));

		public DocumenterDocumentTests ()
		{
			Directory.CreateDirectory(directory);
		}

		public void Dispose ()
		{
			Directory.Delete(directory, true);
		}

		[Fact]
		public void DdocFilesOpenThroughTheExportedFactoryWithTheirDesignView ()
		{
			StudioHost.Run("Ent", shell =>
			{
				// Single fails if no exported type handles ddoc, or if more than one does.
				Type type = shell.ExportedTypes.Single(t => typeof(IDocumentFactory).IsAssignableFrom(t)
					&& t.GetCustomAttributes<DocumentFactoryExtensionAttribute>().Any(e => e.Extension == "ddoc"));
				Assert.Equal("Documenter", type.GetCustomAttribute<DocumentFactoryAttribute>().Feature);
				// The true argument lets Activator use a non-public constructor.
				IDocumentFactory factory = (IDocumentFactory)Activator.CreateInstance(type, true);
				string fileName = Path.Combine(directory, "shop.ddoc");
				Assert.Equal(typeof(DataGeneratorDocument), factory.GetDocumentType(fileName));
				// The file does not exist, so the document is created new from empty DocumentData;
				// it is disposed at the end of the using block.
				DataGeneratorDocument document = (DataGeneratorDocument)factory.CreateDocument(fileName, new DocumentData());
				using (document)
				{
					Assert.Equal("shop.ddoc", document.Name);
					Assert.True(document.IsNew);
					IDocumentView design = document.Views.Single(v => v.Name == "Design");
					Assert.IsType<DocumenterDocumentView>(design.Control);
					Assert.Same(document, document.GetView().Document);
					Assert.Equal(Devart.SytaTor.Constants.MySqlProviderId, document.GetProviderId());
				}
			});
		}
	}
}
