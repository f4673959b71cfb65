/*
 * Runs a data search as an asynchronous UI operation. StartSearch stores the object types and the
 * provider, then starts a task that calls Start(true). DoWork asks the provider about each type in
 * turn and passes every hit to the callback through the synchronizing invoker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;

namespace SearchOperations;

internal class DataSearchOperation : AsyncUIOperation
{
	private IEnumerable<string> objectTypes;

	private IDbObjectFindProvider findProvider;

	private SqlSearchControls.DatabaseObjectsHandler resultCallback;

	private ISynchronizeInvoke syncInvoke;

	public DataSearchOperation(SqlSearchControls.DatabaseObjectsHandler findResult)
	{
        syncInvoke ??= ServiceManager.SyncInvoke;
        resultCallback = findResult;
	}

	public Task StartSearch(IEnumerable<string> dbObjectTypes, IDbObjectFindProvider dbObjectFindProvider)
	{
		objectTypes = dbObjectTypes;
		findProvider = dbObjectFindProvider;
		return Task.Factory.StartNew(RunOperation);
	}

	protected override void DoWork()
	{
		foreach (string item in objectTypes)
		{
			// Cancellation is checked before each type, so the type in progress finishes first.
			if (base.CancelRequested)
			{
				throw new OperationCanceledException();
			}
			if (findProvider.GetObjectsForDataSearch(item, this, out var synchronousResult, out var asynchronousResult))
			{
				// ISynchronizeInvoke.Invoke waits until the callback has run.
				syncInvoke.Invoke(resultCallback, new object[3] { item, synchronousResult, asynchronousResult });
			}
		}
	}

	private void RunOperation()
	{
		Start(true);
	}
}
