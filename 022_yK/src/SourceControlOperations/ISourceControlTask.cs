using System;
using Devart.SytaTor.Controls;

namespace SourceControlOperations
{
	/// <summary>
	/// One step of an operation; Parent lets steps nest under another task.
	/// </summary>
	internal interface ISourceControlTask
	{
		SourceControlTaskType TaskType { get; }

		/// <summary>
		/// Source and Target hold SourceControlLocation.None when the task has no side there.
		/// </summary>
		SourceControlLocation Source { get; }

		SourceControlLocation Target { get; }

		SourceControlOperation Operation { get; }

		ISourceControlTask Parent { get; }

		TaskState State { get; }

		Exception Error { get; }
	}
}
