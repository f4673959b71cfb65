/*
 * Callbacks a listener gets before a script executes and after a query executes.
 */
using Devart.SytaTor;

namespace Devart.SytaTor.ExecutionWarnings.Classes.Text
{
	internal interface IRaiserListener
	{
		void BeforeScriptExecute(BeforeScriptExecuteEventArgs args);

		void QueryExecuted(QueryExecutedEventArgs args);
	}
}
