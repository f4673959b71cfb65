/*
 * Commit step of the engine actions. It declares a Checkin task from the Database to the
 * SourceFolder and runs the engine's commit over the rows that match the given items.
 */
using System.Threading.Tasks;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace SourceControlActions
{
	/// <summary>
	/// The document's commit: the checked rows' objects written from the database to the working copy with the comment.
	/// </summary>
	internal class CommitOperation : EngineActionHandler
	{
		public CommitOperation(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected override SourceControlOperations.SourceControlOperation GetActionType() => SourceControlOperations.SourceControlOperation.Commit;

		protected override SourceControlOperations.SourceControlTaskType StepType => SourceControlOperations.SourceControlTaskType.Checkin;

		protected override SourceControlOperations.SourceControlLocation StepSource => SourceControlOperations.SourceControlLocation.Database;

		protected override SourceControlOperations.SourceControlLocation StepTarget => SourceControlOperations.SourceControlLocation.SourceFolder;

		protected override Task RunAsync(SourceControlEngine engine, OperationParameters actionParams)
		{
			// The parameters must be CommitParameters, or the cast throws InvalidCastException.
			// FindRows matches the items to engine rows, and the message and token come from the
			// same parameters.
			CommitParameters commit = (CommitParameters)actionParams;
			return engine.CommitAsync(FindRows(engine, commit.GetItems()), commit.GetMessage(), commit.GetCancellationToken());
		}
	}
}
