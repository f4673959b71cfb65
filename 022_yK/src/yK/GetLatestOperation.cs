using System.Threading.Tasks;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace yK
{
	/// <summary>
	/// The document's get latest: the checked rows' scripts of the working copy applied to the database.
	/// </summary>
	internal class GetLatestOperation : EngineActionHandler
	{
		public GetLatestOperation(kB4N.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected override kB4N.SourceControlOperation GetActionType() => kB4N.SourceControlOperation.GetLatest;

		protected override kB4N.SourceControlTaskType StepType => kB4N.SourceControlTaskType.Synchronize;

		protected override kB4N.SourceControlLocation StepSource => kB4N.SourceControlLocation.SourceFolder;

		protected override kB4N.SourceControlLocation StepTarget => kB4N.SourceControlLocation.Database;

		protected override Task RunAsync(SourceControlEngine engine, sFs actionParams)
		{
			return engine.GetLatestAsync(FindRows(engine, ((uFN)actionParams).BFH()), actionParams.rFh());
		}
	}
}
