using System.Threading.Tasks;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace SourceControlActions
{
	/// <summary>
	/// The document's refresh: the database compared with the working copy and the base scripts (the working copy made and
	/// read first, on the first refresh).
	/// </summary>
	internal class RefreshOperation : EngineActionHandler
	{
		private bool initialized;

		public RefreshOperation(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected override SourceControlOperations.SourceControlOperation GetActionType() => SourceControlOperations.SourceControlOperation.Refresh;

		protected override SourceControlOperations.SourceControlTaskType StepType => SourceControlOperations.SourceControlTaskType.Compare;

		protected override SourceControlOperations.SourceControlLocation StepSource => SourceControlOperations.SourceControlLocation.Database;

		protected override SourceControlOperations.SourceControlLocation StepTarget => SourceControlOperations.SourceControlLocation.SourceFolder;

		protected override async Task RunAsync(SourceControlEngine engine, OperationParameters actionParams)
		{
			if (initialized)
				await engine.RefreshAsync(actionParams.GetCancellationToken());
			else
				await engine.InitializeAsync(actionParams.GetCancellationToken());
			initialized = true;
			// The three sides' objects, for the dependency steps of the next operation.
			// They are read here, one after another: the steps that use them run at once, and one connection serves one reader.
			WorkingSchemaMetadataProvider sides = new WorkingSchemaMetadataProvider(engine.Model);
			sides.Refresh();
			GetOutputWindowController().ServerSourceControlRepository = new Devart.SytaTor.SourceControl.SchemaMetadataRepository(sides.CurrentSchemaMetadata);
			GetOutputWindowController().DiskSourceControlRepository = new Devart.SytaTor.SourceControl.SchemaMetadataRepository(sides.WorkingSchemaMetadata);
			GetOutputWindowController().LocalRepository = new Devart.SytaTor.SourceControl.SchemaMetadataRepository(sides.BaseSchemaMetadata);
		}
	}
}
