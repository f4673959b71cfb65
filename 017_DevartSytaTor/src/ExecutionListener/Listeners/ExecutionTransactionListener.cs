/*
 * Reminds the user about open transactions after a query runs. It skips providers that do not
 * register IExecutionTransactionService, and it skips runs when the reminder option is off, when
 * the run was disconnected or cancelled, or when it failed with no connection. Otherwise it counts
 * open transactions on a BackgroundWorker and shows a notification when the count is above zero.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Devart.SytaTor.ExecutionListener.Listeners
{
	internal class ExecutionTransactionListener : BaseExecutionListener
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExecutionTransactionListener()
		{ }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AfterExecution(QueryExecutedEventArgs args)
		{
			if(!ServiceManager.GetContainer(args.ConnectionSupport.Provider).IsRegistered<IExecutionTransactionService>())
				return;

			bool canShowMessages = ServiceManager.Options.GetOptionGroup("ExecutionNotificationsOptions").GetValue<bool>("EnableTransactionReminder");
			if(!canShowMessages || args.Status == ExecutionStatus.Disconnect || args.Status == ExecutionStatus.Cancel || (args.Status == ExecutionStatus.Error && args.Connection == null))
			{
				return;
			}

			// Each execution gets its own worker. The args travel as the worker's Argument and
			// come back inside the Tuple, so the handlers share no instance state.
			var worker = new BackgroundWorker();
			worker.DoWork += new DoWorkEventHandler(worker_Execute);
			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_Completed);
			worker.RunWorkerAsync(args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void BeforeExecution(BeforeScriptExecuteEventArgs args)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void worker_Execute(object sender, DoWorkEventArgs e)
		{
			var args = (QueryExecutedEventArgs)e.Argument;
			// The count is taken on the worker's thread using the connection, moniker and query
			// text from the execution.
			int transactionCount = ServiceManager.GetContainer(args.ConnectionSupport.Provider).Resolve<IExecutionTransactionService>().GetOpenTransactionCount(args.Connection, args.Moniker, args.QueryText);
			e.Result = new Tuple<int, QueryExecutedEventArgs>(transactionCount, args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void worker_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			// A failure while counting arrives here as e.Error and is rethrown instead of being
			// reported as a count.
			if(e.Error != null)
				throw e.Error;

			var result = (Tuple<int, QueryExecutedEventArgs>)e.Result;

			// A count of 0 shows nothing; a count of 2 is formatted into the transaction line
			// under the document name.
			if(result.Item1 > 0)
			{
				var sb = new StringBuilder();
				sb.AppendFormat(ExecutionWarningsSR.ExecutionNotificationsTextDocument, Path.GetFileName(result.Item2.FileName));
				sb.AppendLine();
				sb.AppendFormat(ExecutionWarningsSR.ExecutionNotificationsTextTransaction, result.Item1);

				ShowNotification(sb.ToString(), ExecutionWarningsSR.ExecutionTransactionCaption, 21, result.Item2);
			}
		}
	}
}
