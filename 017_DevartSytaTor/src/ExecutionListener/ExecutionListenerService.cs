/*
 * Relays the shell's before-script and query-executed events to registered listeners. The
 * constructor subscribes to both events, and each handler calls every listener in registration
 * order. Dispose unsubscribes but does not remove or dispose the listeners.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.ExecutionListener
{
	internal class ExecutionListenerService : IExecutionListenerService
	{
		private List<IExecutionListener> listenerCollection;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExecutionListenerService()
		{
			// A capacity of 3 matches the most listeners the module registers; the list still
			// grows if more are added.
			listenerCollection = new List<IExecutionListener>(3);

			ServiceManager.Events.GetEvent<QueryExecutedEvent>().Subscribe(OnQueryExecuted);
			ServiceManager.Events.GetEvent<BeforeScriptExecuteEvent>().Subscribe(BeforeScriptExecute);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			ServiceManager.Events.GetEvent<BeforeScriptExecuteEvent>().Unsubscribe(BeforeScriptExecute);
			ServiceManager.Events.GetEvent<QueryExecutedEvent>().Unsubscribe(OnQueryExecuted);

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BeforeScriptExecute(BeforeScriptExecuteEventArgs e)
		{
			// Every listener receives the same args object, so a CancelExecution set by an earlier
			// listener is visible to later ones.
			foreach(IExecutionListener current in listenerCollection)
			{
				current.BeforeExecution(e);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnQueryExecuted(QueryExecutedEventArgs e)
		{
			foreach(IExecutionListener current in listenerCollection)
			{
				current.AfterExecution(e);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RegistrateListener(IExecutionListener listener)
		{
			Guard.ArgumentNotNull(listener, "listener");

			listenerCollection.Add(listener);
		}
	}
}
