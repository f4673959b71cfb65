using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace SourceControlOperations
{
	/// <summary>
	/// The operations of a source-control document run on the built engine of its link: refresh, commit, get latest and
	/// undo each as a step the document's progress lists. A conflict the user takes his side of moves to the commit list,
	/// one he takes the repository's side of to the get-latest list.
	/// </summary>
	internal class LinkOperationsManager : SourceControlActions.QueuedOperationsManager
	{
		private readonly SourceControlActions.RefreshOperation refresh;

		private readonly SourceControlActions.CommitOperation commit;

		private readonly SourceControlActions.GetLatestOperation getLatest;

		public LinkOperationsManager(Devart.Shell.IIocContainer container, LinkWizardModel state)
			: base(container, state)
		{
			// The dependency step compares the sides' objects with pooled compare tasks.
			GetContext().ServerRepository.Register(SourceControlTaskType.Compare, typeof(CompareTask), 2);
			GetContext().Engine = new SourceControlEngine(new SourceControlModel(state.Link, state.Options?.DatabaseFolderPath));
			refresh = new SourceControlActions.RefreshOperation(state, GetContext());
			commit = new SourceControlActions.CommitOperation(state, GetContext());
			getLatest = new SourceControlActions.GetLatestOperation(state, GetContext());
		}

		protected override Task ExecuteRefresh(SourceControlActions.OperationParameters parameters)
		{
			return refresh.RunAsync(parameters, new SourceControlActions.OperationStep(SourceControlOperation.Refresh, SourceControlLocation.None, SourceControlLocation.None));
		}

		protected override Task ExecuteCommit(SourceControlActions.OperationParameters parameters)
		{
			return commit.RunAsync(parameters, new SourceControlActions.OperationStep(SourceControlOperation.Commit, SourceControlLocation.Database, SourceControlLocation.SourceFolder));
		}

		protected override Task ExecuteGetLatest(SourceControlActions.OperationParameters parameters)
		{
			return getLatest.RunAsync(parameters, new SourceControlActions.OperationStep(SourceControlOperation.GetLatest, SourceControlLocation.SourceFolder, SourceControlLocation.Database));
		}

		protected override void OnAddObjects(IEnumerable<ComparisonObjectTreeNode> objects)
		{
			Move(objects.ToList(), GetState().GetNewObjects(), false);
		}

		/// <summary>
		/// A get-latest row reads its node from the working copy's side.
		/// </summary>
		protected override void OnRemoveObjects(IEnumerable<ComparisonObjectTreeNode> objects)
		{
			Move(objects.ToList(), GetState().GetModifiedObjects(), true);
		}

		private void Move(List<ComparisonObjectTreeNode> objects, IList<ComparisonObjectTreeNode> to, bool reversed)
		{
			foreach (ComparisonObjectTreeNode item in objects)
			{
				if (!GetState().GetDeletedObjects().Remove(item))
					continue;
				if (reversed)
					ComparisonObjectTreeNode.Swap(item);
				to.Add(item);
			}
		}
	}
}
