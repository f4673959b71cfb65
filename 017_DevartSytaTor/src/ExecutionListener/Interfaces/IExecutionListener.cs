namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	/// <summary>
	/// Told before a script runs (and may cancel it) and after each query of it has run.
	/// </summary>
	public interface IExecutionListener
	{
		void BeforeExecution(BeforeScriptExecuteEventArgs args);

		void AfterExecution(QueryExecutedEventArgs args);
	}
}
