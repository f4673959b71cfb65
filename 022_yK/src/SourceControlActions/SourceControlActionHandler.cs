using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.Shell.Common;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace SourceControlActions
{
	/// <summary>
	/// Provides base functionality for handling duplex messages from source control tasks.
	/// </summary>
	internal abstract class SourceControlActionHandler
	{
		private Devart.SytaTor.SourceControl.Committing.CommitContext outputWindowController;

		private SourceControlOperations.LinkWizardModel sourceControlModel;

		private OperationStep taskInfo;

		protected abstract SourceControlOperations.SourceControlOperation GetActionType();

		protected abstract void PrepareTasks(List<SourceControlOperations.ISourceControlTask> tasks);

		protected abstract Task ExecuteActionAsync(OperationParameters actionParams);

		protected SourceControlActionHandler(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext controller)
		{
			SourceControlModel = model;
			SetOutputWindowController(controller);
		}

		protected Devart.SytaTor.SourceControl.Committing.CommitContext GetOutputWindowController()
		{
			return outputWindowController;
		}

		private void SetOutputWindowController(Devart.SytaTor.SourceControl.Committing.CommitContext controller)
		{
			outputWindowController = controller;
		}

		protected SourceControlOperations.LinkWizardModel SourceControlModel
		{
			get
			{
				return sourceControlModel;
			}
			set
			{
				sourceControlModel = value;
			}
		}

		protected OperationStep GetTaskInfo()
		{
			return taskInfo;
		}

		private void SetTaskInfo(OperationStep value)
		{
			taskInfo = value;
		}

		/// <summary>
		/// Runs one action end to end: the state goes to Started, the step list is published, the
		/// action executes, then the state goes to Finished. On any failure it goes to Failed and
		/// the exception is rethrown.
		/// </summary>
		public async Task RunAsync(OperationParameters actionParams, SourceControlOperations.ISourceControlTask taskInfo)
		{
			// The cast assumes the caller passes a OperationStep; any other SourceControlOperations.ISourceControlTask fails here, before the try,
			// so no Failed state is reported.
			SetTaskInfo((OperationStep)taskInfo);
			try
			{
				ReportTaskState(TaskState.Started);
				List<SourceControlOperations.ISourceControlTask> tasks = new List<SourceControlOperations.ISourceControlTask>();
				PrepareTasks(tasks);
				// Published before execution so the output window knows every step up front, even
				// if execution then fails.
				NotifyPrepareTasks(tasks);
				Tracer.WriteInfoLine("{0} is started", (object)SourceControlTextHelper.GetAlgorithmTypeText(GetActionType()));
				// Only the awaited action is timed; preparing and publishing the steps are not
				// counted in the duration.
				using (new PerformanceHandle(TracePerformance))
				{
					await ExecuteActionAsync(actionParams);
				}
				Tracer.WriteInfoLine("{0} is done", (object)SourceControlTextHelper.GetAlgorithmTypeText(GetActionType()));
				ReportTaskState(TaskState.Finished);
			}
			catch (Exception e)
			{
				// A failed run clears these three model collections so no partial results outlive
				// it.
				SourceControlModel.GetNewObjects().Clear();
				SourceControlModel.GetModifiedObjects().Clear();
				SourceControlModel.GetDeletedObjects().Clear();
				// The plain enum name is logged here, whereas the start and finish lines use
				// SourceControlTextHelper.GetAlgorithmTypeText.
				Tracer.WriteInfoLine("{0} is failed with '{1}'", (object)GetActionType().ToString(), (object)e.Message);
				ReportTaskState(TaskState.Failed, e);
				// Rethrown after reporting so the caller still sees the failure.
				throw;
			}
		}

		protected void NotifyPrepareTasks(List<SourceControlOperations.ISourceControlTask> tasks)
		{
			SourceControlOperations.ISourceControlTaskListener output = GetOutputWindowController().Facade;
			if (output != null)
			{
				output.OnPrepareTasks(GetActionType(), tasks);
			}
		}

		/// <summary>
		/// Nothing is reported when there is no output window or no task info. Both the state and
		/// the error are written to the task info before it is sent.
		/// </summary>
		protected void ReportTaskState(TaskState state, Exception error = null)
		{
			SourceControlOperations.ISourceControlTaskListener output = GetOutputWindowController().Facade;
			if (output != null && GetTaskInfo() != null)
			{
				GetTaskInfo().SetTaskState(state);
				GetTaskInfo().SetException(error);
				output.OnTaskProgress(GetTaskInfo());
			}
		}

		private void TracePerformance(int duration)
		{
			Tracer.WriteInfoLine(string.Format("<<<<<< Performance trace >>>>>> {0} duration: {1}", (object)SourceControlTextHelper.GetAlgorithmTypeText(GetActionType()), (object)duration));
		}
	}
}
