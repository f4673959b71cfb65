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
	/// The .ddoc document through the factory 016 exports, behind the licence check (Windows Forms: needs DISPLAY).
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

		/// <summary>
		/// The studio shell's visual style, which the command-line shell lacks.
		/// </summary>
		private sealed class Styles : IVisualStyleService
		{
			public bool IsDark
			{
				get { return false; }
			}

			public event EventHandler StyleChanged;

			public VisualStyle Style { get; set; }

			public System.Drawing.Color GetColor (SkinColors skinColor)
			{
				return System.Drawing.Color.Empty;
			}

			public void Change (VisualStyle style, object sender)
			{
				Style = style;
				StyleChanged?.Invoke(sender, EventArgs.Empty);
			}
		}

		[Fact]
		public void DdocFilesOpenThroughTheExportedFactoryWithTheirDesignView ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				ServiceManager.Container.RegisterInstance<IVisualStyleService>(new Styles());
				Type type = run.Shell.ExportedTypes.Single(t => typeof(IDocumentFactory).IsAssignableFrom(t)
					&& t.GetCustomAttributes<DocumentFactoryExtensionAttribute>().Any(e => e.Extension == "ddoc"));
				Assert.Equal("Documenter", type.GetCustomAttribute<DocumentFactoryAttribute>().Feature);
				IDocumentFactory factory = (IDocumentFactory)Activator.CreateInstance(type, true);
				string fileName = Path.Combine(directory, "shop.ddoc");
				Assert.Equal(typeof(DataGeneratorDocument), factory.GetDocumentType(fileName));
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
			}
		}
	}
}
