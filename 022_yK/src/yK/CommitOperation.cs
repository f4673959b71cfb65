using System.Threading.Tasks;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace yK
{
	/// <summary>
	/// The document's commit: the checked rows' objects written from the database to the working copy with the comment.
	/// </summary>
	internal class CommitOperation : EngineActionHandler
	{
		public CommitOperation(kB4N.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected override kB4N.SourceControlOperation GetActionType() => kB4N.SourceControlOperation.Commit;

		protected override kB4N.SourceControlTaskType StepType => kB4N.SourceControlTaskType.Checkin;

		protected override kB4N.SourceControlLocation StepSource => kB4N.SourceControlLocation.Database;

		protected override kB4N.SourceControlLocation StepTarget => kB4N.SourceControlLocation.SourceFolder;

		protected override Task RunAsync(SourceControlEngine engine, sFs actionParams)
		{
			qFA commit = (qFA)actionParams;
			return engine.CommitAsync(FindRows(engine, commit.BFH()), commit.eFS(), commit.rFh());
		}
	}
}
