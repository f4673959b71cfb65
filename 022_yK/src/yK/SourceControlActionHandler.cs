using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.Shell.Common;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace yK
{
	/// <summary>
	/// Provides base functionality for handling duplex messages from source control tasks.
	/// </summary>
	internal abstract class SourceControlActionHandler
	{
		private wok outputWindowController;

		private qkl sourceControlModel;

		private UEQ taskInfo;

		protected abstract k7X GetActionType();

		protected abstract void PrepareTasks(List<y7c> tasks);

		protected abstract Task ExecuteActionAsync(sFs actionParams);

		protected SourceControlActionHandler(qkl model, wok controller)
		{
			SourceControlModel = model;
			SetOutputWindowController(controller);
		}

		protected wok GetOutputWindowController()
		{
			return outputWindowController;
		}

		private void SetOutputWindowController(wok controller)
		{
			outputWindowController = controller;
		}

		protected qkl SourceControlModel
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

		protected UEQ GetTaskInfo()
		{
			return taskInfo;
		}

		private void SetTaskInfo(UEQ value)
		{
			taskInfo = value;
		}

		/// <summary>
		/// Runs one action end to end: the state goes to Started, the step list is published, the
		/// action executes, then the state goes to Finished. On any failure it goes to Failed and
		/// the exception is rethrown.
		/// </summary>
		public async Task RunAsync(sFs actionParams, y7c taskInfo)
		{
			// The cast assumes the caller passes a UEQ; any other y7c fails here, before the try,
			// so no Failed state is reported.
			SetTaskInfo((UEQ)taskInfo);
			try
			{
				ReportTaskState(TaskState.Started);
				List<y7c> tasks = new List<y7c>();
				PrepareTasks(tasks);
				// Published before execution so the output window knows every step up front, even
				// if execution then fails.
				NotifyPrepareTasks(tasks);
				Tracer.WriteInfoLine("{0} is started", (object)EKD.XKR(GetActionType()));
				// Only the awaited action is timed; preparing and publishing the steps are not
				// counted in the duration.
				using (new PerformanceHandle(TracePerformance))
				{
					await ExecuteActionAsync(actionParams);
				}
				Tracer.WriteInfoLine("{0} is done", (object)EKD.XKR(GetActionType()));
				ReportTaskState(TaskState.Finished);
			}
			catch (Exception e)
			{
				// A failed run clears these three model collections so no partial results outlive
				// it.
				SourceControlModel.Bki().Clear();
				SourceControlModel.dku().Clear();
				SourceControlModel.okB().Clear();
				// The plain enum name is logged here, whereas the start and finish lines use
				// EKD.XKR.
				Tracer.WriteInfoLine("{0} is failed with '{1}'", (object)GetActionType().ToString(), (object)e.Message);
				ReportTaskState(TaskState.Failed, e);
				// Rethrown after reporting so the caller still sees the failure.
				throw;
			}
		}

		protected void NotifyPrepareTasks(List<y7c> tasks)
		{
			G7e output = GetOutputWindowController().jop();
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
			G7e output = GetOutputWindowController().jop();
			if (output != null && GetTaskInfo() != null)
			{
				GetTaskInfo().NEm(state);
				GetTaskInfo().dE6(error);
				output.OnTaskProgress(GetTaskInfo());
			}
		}

		private void TracePerformance(int duration)
		{
			Tracer.WriteInfoLine(string.Format("<<<<<< Performance trace >>>>>> {0} duration: {1}", (object)EKD.XKR(GetActionType()), (object)duration));
		}
	}
}
