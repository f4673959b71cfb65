/*
 * Base for the documentation runners. RunAsync runs the subclass's synchronous Run on a
 * Task.Factory task. Protected helpers let subclasses size the progress bar, report each model as
 * it is generated, and register each model's output file path with the DocWriter resolver.
 * CountProgressSteps sets MaxValue by walking the same included models that VisitIncludedModels
 * yields. Calling it before the ReportModelProgress calls keeps CurrentValue within range.
 * DocWriter must be set before WriteModel is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using App.Documentation.Utilities;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Repository;
using ResourceUrls;
using GenerationWorkflow;

namespace App.Documentation.Generation
{
	internal abstract class DocGeneratorBase : IGenerationRunner
	{
		private ResourceUrlResolver docWriter;

		public abstract void Run(IDocModel rootModel, IProgress progress);

		public abstract void Reset();

		protected abstract void GenerateModel(DocModel databaseDocModel, GenerationModel generationModel);

		protected ResourceUrlResolver DocWriter
		{
			get
			{
				return docWriter;
			}
			set
			{
				docWriter = value;
			}
		}

		public Task RunAsync(IDocModel rootModel, IProgress progress)
		{
			// Exceptions thrown by Run, cancellation included, are captured in the returned task
			// and surface when it is awaited.
			return System.Threading.Tasks.Task.Factory.StartNew(() => Run(rootModel, progress));
		}

		protected void ReportModelProgress(DocModel databaseDocModel, GenerationModel generationModel, IProgress progress)
		{
			progress.CurrentValue++;
			// The message is set before GenerateModel runs, so it names the model being generated,
			// not the last one finished.
			progress.SetMessage(string.Format(Devart.SytaTor.DocumenterSR.GenerationProgress, databaseDocModel.DisplayName));
			GenerateModel(databaseDocModel, generationModel);
		}
		
		protected void CountProgressSteps(IEnumerable<IDocModel> databaseModelList, GenerationModel generationModel, IProgress progress)
		{
			// Counts one step for the generation model if it is included, one for each included
			// database, and one for each collection or object the visitor reports under that
			// database.
			progress.MaxValue = 0;
			if (generationModel.Included)
			{
				progress.MaxValue++;
			}
			int num = 0;
			foreach (IDocModel item in databaseModelList)
			{
				if (((DocModel) item).Included)
				{
					num++;
					if (num > 0)
					{
						progress.MaxValue++;
					}
					DocumentationUtils.VisitIncludedModels((DocModel) item, generationModel, progress, IncrementMaxProgress);
				}
			}

		}

		protected void IncrementMaxProgress(DocModel docModel, GenerationModel generationModel, IProgress progress)
		{
			progress.MaxValue++;
		}

		protected void WriteModel(DocModel memberModel, GenerationModel generationModel, IProgress progress)
		{
			// Throws NullReferenceException if the subclass has not assigned DocWriter yet.
			DocWriter.RegisterUid(memberModel, GetFilePath(memberModel));
		}
		
		private string GetFilePath(DocModel model)
		{
			// A model that is a collection, or has a collection member, gets its own folder so its
			// children land inside it. Example: model Orders with a collection member, owned by
			// dbo, owned by Sales under Root, gives Sales\dbo\Orders\Orders.html.
			bool flag = model is DocModelCollection || model.Members.Any((IProperty m) => m.Value is DocModelCollection);
			StringBuilder stringBuilder = new StringBuilder(20);
			if (flag)
			{
				StringBuilder stringBuilder2 = stringBuilder;
				string text = DocumentationUtils.SanitizeName(model.Name);
				char directorySeparatorChar = Path.DirectorySeparatorChar;
				stringBuilder2.Append(text + directorySeparatorChar);
			}
			// Each owner is inserted at the front so the outermost ancestor comes first. The walk
			// stops at the first owner whose ObjectType is "Root", which adds no folder.
			for (IDocModel docModel = model.Owner; docModel.ObjectType != "Root"; docModel = docModel.Owner)
			{
				StringBuilder stringBuilder3 = stringBuilder;
				int index = 0;
				string text2 = DocumentationUtils.SanitizeName(docModel.Name);
				char directorySeparatorChar = Path.DirectorySeparatorChar;
				stringBuilder3.Insert(index, text2 + directorySeparatorChar);
			}
			stringBuilder.Append(DocumentationUtils.SanitizeName(model.Name) + ".html");
			return stringBuilder.ToString();
		}
	}
}
