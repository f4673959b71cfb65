/*
 * Get latest step of the engine actions. It declares a Synchronize task from the SourceFolder to
 * the Database and runs the engine's get latest over the rows that match the given items.
 */
using System.Threading.Tasks;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace SourceControlActions
{
	/// <summary>
	/// The document's get latest: the checked rows' scripts of the working copy applied to the database.
	/// </summary>
	internal class GetLatestOperation : EngineActionHandler
	{
		public GetLatestOperation(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected override SourceControlOperations.SourceControlOperation GetActionType() => SourceControlOperations.SourceControlOperation.GetLatest;

		protected override SourceControlOperations.SourceControlTaskType StepType => SourceControlOperations.SourceControlTaskType.Synchronize;

		protected override SourceControlOperations.SourceControlLocation StepSource => SourceControlOperations.SourceControlLocation.SourceFolder;

		protected override SourceControlOperations.SourceControlLocation StepTarget => SourceControlOperations.SourceControlLocation.Database;

		protected override Task RunAsync(SourceControlEngine engine, OperationParameters actionParams)
		{
			// Any ItemListParameters is accepted, not only GetLatestParameters; other parameter
			// types make the cast throw InvalidCastException.
			return engine.GetLatestAsync(FindRows(engine, ((ItemListParameters)actionParams).GetItems()), actionParams.GetCancellationToken());
		}
	}
}
