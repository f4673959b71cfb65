using System.Collections.Generic;

namespace SourceControlOperations
{
	/// <summary>
	/// Receives the task list before an operation starts, then one call per task as it progresses.
	/// </summary>
	internal interface ISourceControlTaskListener
	{
		void OnPrepareTasks(SourceControlOperation operation, IEnumerable<ISourceControlTask> tasks);

		void OnTaskProgress(ISourceControlTask task);
	}
}
