/*
 * Runs a documentation export in stages: GenerateDocumentationAsync validates every database model
 * picked for documentation, has the describer process them, then hands the whole document model to
 * ExportAsync. ExportAsync picks a generation runner by output file format, awaits it and resets
 * it. The document view's lock-update mode is switched off for the work and always switched back
 * on in a finally block. The progress cancellation token is checked between the stages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataGenerator;
using App.Describer;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Repository;
using Devart.Shell;
using DocumentationGenerator;
using Documenter.Generation;
using DocumenterPdfExport;
using GenerationWorkflow;

namespace App.Documentation.Export
{
	internal class DocumentExporter
	{
		private IIocContainer container;

		public DocumentExporter(IIocContainer container)
		{
			this.container = container;
		}

		public async Task ExportAsync(DocModel docModel, GenerationOptions generationOptions, IProgress progress)
		{
			// The runner is created before the first cancellation check, so an unsupported format
			// throws ArgumentException even when cancellation was already requested.
			IGenerationRunner generatorBase = GetGenerator(generationOptions);
			progress.CancellationToken.ThrowIfCancellationRequested();
			try
			{
				await generatorBase.RunAsync(docModel, progress);
			}
			finally
			{
				// Clears and finishes the progress display whether the runner succeeded, failed or
				// was cancelled.
				progress.StartProgress(string.Empty);
				progress.FinishProgress();
			}
			// Reset is reached only when the run finished and no cancellation came in afterwards;
			// any exception or cancellation skips it.
			progress.CancellationToken.ThrowIfCancellationRequested();
			generatorBase.Reset();
		}

		public async Task GenerateDocumentationAsync(DataGeneratorDocument document, DescriberController describer, IProgress progress)
		{
			try
			{
				document.GetView().ToggleLockUpdateMode(false);
				// This sequence is enumerated twice, once by the validation loop and again by
				// ToArray for the describer.
				IEnumerable<IDocModel> databasesForDocumentation = DocModelUtils.GetDatabasesForDocumentation(document.Model);
				DocModelUtils docModelUtils = IocContainerExtentions.Resolve<DocModelUtils>(container);
				using (IEnumerator<IDocModel> enumerator = databasesForDocumentation.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						IDocModel current = enumerator.Current;
						string header;
						// The first model that fails validation stops the whole export, and the
						// describer is never called; the header text from the check becomes the
						// MessageException message.
						if (!docModelUtils.IsValidDocModel(current, out header))
						{
							throw new MessageException(header);
						}
					}
				}
				await describer.DescribeAsync(databasesForDocumentation.ToArray(), document.GetIncludedItems(), progress);
				progress.CancellationToken.ThrowIfCancellationRequested();
				// The full document model is exported, not only the database models that were
				// validated and described.
				await ExportAsync(document.Model, document.Properties.GetGenerationOptions(), progress);
			}
			catch (Exception exception)
			{
				// Reports the cancellation or failure to the user, then rethrows so callers still see it.
				progress.SetMessage(exception);
				throw;
			}
			finally
			{
				document.GetView().ToggleLockUpdateMode(true);
			}
		}

		/// <summary>
		/// Each supported format gets a new runner that shares the container and the options.
		/// </summary>
		private IGenerationRunner GetGenerator(GenerationOptions generationOptions)
		{
			switch (generationOptions.FileFormat)
			{
			case FileFormat.Html:
				return new HtmlDocumentationGenerator(container, generationOptions);
			case FileFormat.Pdf:
				return new PdfDocumentationGenerator(container, generationOptions);
			case FileFormat.Markdown:
				// Markdown maps to MarkdownDocumentationGenerator; unknown formats throw.
				return new MarkdownDocumentationGenerator(container, generationOptions);
			default:
				throw new ArgumentException("Not supported", "format");
			}
		}
	}
}
