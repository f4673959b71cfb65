/*
 * Runs the undo action through the engine. It reports the Undo action type and a Revert step that
 * goes from the DatabaseFolder location to the Database location. RunAsync looks up the engine
 * rows for the items in the parameters and passes them to UndoAsync together with the parameters'
 * cancellation token.
 */
using System.Threading.Tasks;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace SourceControlActions
{
	/// <summary>
	/// The document's undo: the checked rows' objects put back in the database as the base scripts have them.
	/// </summary>
	internal class UndoOperation : EngineActionHandler
	{
		/// <summary>
		/// Adds no state of its own; the model and commit context go straight to the base handler.
		/// </summary>
		public UndoOperation(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected override SourceControlOperations.SourceControlOperation GetActionType() => SourceControlOperations.SourceControlOperation.Undo;

		protected override SourceControlOperations.SourceControlTaskType StepType => SourceControlOperations.SourceControlTaskType.Revert;

		protected override SourceControlOperations.SourceControlLocation StepSource => SourceControlOperations.SourceControlLocation.DatabaseFolder;

		protected override SourceControlOperations.SourceControlLocation StepTarget => SourceControlOperations.SourceControlLocation.Database;

		protected override Task RunAsync(SourceControlEngine engine, OperationParameters actionParams)
		{
			// The cast needs the parameters to be ItemListParameters; any other
			// OperationParameters type throws InvalidCastException before the engine is called.
			return engine.UndoAsync(FindRows(engine, ((ItemListParameters)actionParams).GetItems()), actionParams.GetCancellationToken());
		}
	}
}
