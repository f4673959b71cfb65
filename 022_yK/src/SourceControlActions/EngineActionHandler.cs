using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace SourceControlActions
{
	/// <summary>
	/// One operation of the source-control document run on the built engine of its link (the context's Engine): the step
	/// it shows, the engine's call, then the document's change lists refilled from the engine's rows - the commit list with
	/// the database's changes, the get-latest list with the working copy's (from the working copy's side), the conflicts
	/// with the objects both changed.
	/// </summary>
	internal abstract class EngineActionHandler : SourceControlActionHandler
	{
		private OperationStep step;

		protected EngineActionHandler(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
			: base(model, context)
		{
		}

		protected abstract SourceControlOperations.SourceControlTaskType StepType { get; }

		protected abstract SourceControlOperations.SourceControlLocation StepSource { get; }

		protected abstract SourceControlOperations.SourceControlLocation StepTarget { get; }

		protected abstract Task RunAsync(SourceControlEngine engine, OperationParameters actionParams);

		protected override void PrepareTasks(List<SourceControlOperations.ISourceControlTask> tasks)
		{
			step = new OperationStep(StepType, StepSource, StepTarget, GetTaskInfo());
			tasks.Add(step);
		}

		protected override async Task ExecuteActionAsync(OperationParameters actionParams)
		{
			SourceControlEngine engine = GetOutputWindowController().Engine;
			ReportStep(step, Devart.SytaTor.Controls.TaskState.InProgress, null);
			try
			{
				await RunAsync(engine, actionParams);
			}
			catch (System.Exception exception)
			{
				ReportStep(step, Devart.SytaTor.Controls.TaskState.Faulted, exception);
				throw;
			}
			finally
			{
				FillLists(engine.Model);
			}
			ReportStep(step, Devart.SytaTor.Controls.TaskState.Completed, null);
		}

		private void ReportStep(OperationStep reported, Devart.SytaTor.Controls.TaskState state, System.Exception exception)
		{
			SourceControlOperations.ISourceControlTaskListener listener = GetOutputWindowController().Facade;
			if (listener == null)
				return;
			reported.SetTaskState(state);
			reported.SetException(exception);
			listener.OnTaskProgress(reported);
		}

		/// <summary>
		/// The engine's rows of the nodes given (a node is made from its row's comparison object).
		/// </summary>
		protected static List<SourceControlRevisionItem> FindRows(SourceControlEngine engine, IEnumerable<ComparisonObjectTreeNode> nodes)
		{
			List<SourceControlRevisionItem> rows = engine.Model.ComparedDatabaseRevisions.Concat(engine.Model.Revisions).Distinct().ToList();
			return nodes.Select(node => rows.FirstOrDefault(row => row.ComparisonObject.Source == node.Source && row.ComparisonObject.Target == node.Target
					|| row.ComparisonObject.Source == node.Target && row.ComparisonObject.Target == node.Source))
				.Where(row => row != null).Distinct().ToList();
		}

		private void FillLists(ISourceControlModel model)
		{
			Fill(SourceControlModel.GetNewObjects(), model.ComparedDatabaseRevisions.Where(r => r.ChangeState == SourceControlComparisonState.LocalChangedRemoteUnlinked), false);
			Fill(SourceControlModel.GetModifiedObjects(), model.Revisions.Where(r => r.ChangeState == SourceControlComparisonState.RemoteChangedLocalUnlinked), true);
			Fill(SourceControlModel.GetDeletedObjects(), model.Revisions.Where(r => r.ChangeState == SourceControlComparisonState.BothChanged), false);
			// The dependencies are built again for the objects read now.
			SourceControlModel.SetNewObjectDependencies(null);
			SourceControlModel.SetModifiedObjectDependencies(null);
			SourceControlModel.SetDeletedObjectDependencies(null);
		}

		/// <summary>
		/// The rows' nodes; a get-latest node has the working copy as its source (reversed), as the get-latest rows read it.
		/// </summary>
		private static void Fill(IList<ComparisonObjectTreeNode> list, IEnumerable<SourceControlRevisionItem> rows, bool reversed)
		{
			list.Clear();
			foreach (SourceControlRevisionItem row in rows)
			{
				ComparisonObjectTreeNode node = row.ObjectType == ComparisonObjectType.Data ? new Devart.SytaTor.SourceControl.Databases.DbObjectComparisonTableDataModel(row.ComparisonObject, row.State) : new ComparisonObjectTreeNode(row.ComparisonObject);
				// The engine names a table's rows on one side alone by the side that lacks them (CompareDataAction), a node
				// by the side that holds them.
				if (row.ObjectType == ComparisonObjectType.Data && (row.State == SourceControlComparisonState.InSource || row.State == SourceControlComparisonState.InTarget))
					node.State = row.State == SourceControlComparisonState.InSource ? SourceControlComparisonState.InTarget : SourceControlComparisonState.InSource;
				if (reversed)
					ComparisonObjectTreeNode.Swap(node);
				list.Add(node);
			}
		}
	}
}
