using System.Threading.Tasks;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace yK
{
	/// <summary>
	/// The document's undo: the checked rows' objects put back in the database as the base scripts have them.
	/// </summary>
	internal class UndoOperation : EngineActionHandler
	{
		public UndoOperation(kB4N.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected override kB4N.SourceControlOperation GetActionType() => kB4N.SourceControlOperation.Undo;

		protected override kB4N.SourceControlTaskType StepType => kB4N.SourceControlTaskType.Revert;

		protected override kB4N.SourceControlLocation StepSource => kB4N.SourceControlLocation.DatabaseFolder;

		protected override kB4N.SourceControlLocation StepTarget => kB4N.SourceControlLocation.Database;

		protected override Task RunAsync(SourceControlEngine engine, sFs actionParams)
		{
			return engine.UndoAsync(FindRows(engine, ((uFN)actionParams).BFH()), actionParams.rFh());
		}
	}
}
