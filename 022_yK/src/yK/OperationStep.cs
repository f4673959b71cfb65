using System;
using Devart.SytaTor.Controls;

namespace yK
{
    /// <summary>
    /// Describes one step of an operation, identified either by a kB4N.SourceControlTaskType operation or by a kB4N.SourceControlOperation action
    /// kind; the unused one is set to None.
    /// </summary>
    internal class OperationStep : kB4N.ISourceControlTask
    {
        private kB4N.SourceControlTaskType operation;

        private kB4N.SourceControlOperation actionKind;

        private kB4N.SourceControlLocation source;

        private kB4N.SourceControlLocation target;

        private kB4N.ISourceControlTask innerStep;

        private TaskState taskState;

        private Exception exception;

        /// <summary>
        /// Marks the step by operation; the action kind is None.
        /// </summary>
        public OperationStep(kB4N.SourceControlTaskType operation, kB4N.SourceControlLocation source, kB4N.SourceControlLocation target)
        {
            SetOperation(operation);
            SetActionKind(kB4N.SourceControlOperation.None);
            SetSource(source);
            SetTarget(target);
        }

        /// <summary>
        /// Marks the step by action kind; the operation is None.
        /// </summary>
        public OperationStep(kB4N.SourceControlOperation actionKind, kB4N.SourceControlLocation source, kB4N.SourceControlLocation target)
        {
            SetActionKind(actionKind);
            SetOperation(kB4N.SourceControlTaskType.None);
            SetSource(source);
            SetTarget(target);
        }

        /// <summary>
        /// innerStep may nest another step within this one.
        /// </summary>
        public OperationStep(kB4N.SourceControlTaskType operation, kB4N.SourceControlLocation source, kB4N.SourceControlLocation target, kB4N.ISourceControlTask innerStep)
            : this(operation, source, target)
        {
            SetInnerStep(innerStep);
        }

        public OperationStep(kB4N.SourceControlOperation actionKind, kB4N.SourceControlLocation source, kB4N.SourceControlLocation target, kB4N.ISourceControlTask innerStep)
            : this(actionKind, source, target)
        {
            SetInnerStep(innerStep);
        }

        public kB4N.SourceControlTaskType GetOperation()
        {
            return operation;
        }

        private void SetOperation(kB4N.SourceControlTaskType value)
        {
            operation = value;
        }

        public kB4N.SourceControlOperation GetActionKind()
        {
            return actionKind;
        }

        private void SetActionKind(kB4N.SourceControlOperation value)
        {
            actionKind = value;
        }

        public kB4N.SourceControlLocation GetSource()
        {
            return source;
        }

        private void SetSource(kB4N.SourceControlLocation value)
        {
            source = value;
        }

        public kB4N.SourceControlLocation GetTarget()
        {
            return target;
        }

        private void SetTarget(kB4N.SourceControlLocation value)
        {
            target = value;
        }

        public kB4N.ISourceControlTask GetInnerStep()
        {
            return innerStep;
        }

        private void SetInnerStep(kB4N.ISourceControlTask value)
        {
            innerStep = value;
        }

        public TaskState GetTaskState()
        {
            return taskState;
        }

        /// <summary>
        /// State and exception are the only mutable parts and are filled in as the step runs.
        /// </summary>
        public void SetTaskState(TaskState value)
        {
            taskState = value;
        }

        public Exception GetException()
        {
            return exception;
        }

        public void SetException(Exception value)
        {
            exception = value;
        }

        kB4N.SourceControlTaskType kB4N.ISourceControlTask.TaskType
        {
            get { return GetOperation(); }
        }

        kB4N.SourceControlLocation kB4N.ISourceControlTask.Source
        {
            get { return GetSource(); }
        }

        kB4N.SourceControlLocation kB4N.ISourceControlTask.Target
        {
            get { return GetTarget(); }
        }

        kB4N.SourceControlOperation kB4N.ISourceControlTask.Operation
        {
            get { return GetActionKind(); }
        }

        kB4N.ISourceControlTask kB4N.ISourceControlTask.Parent
        {
            get { return GetInnerStep(); }
        }

        TaskState kB4N.ISourceControlTask.State
        {
            get { return GetTaskState(); }
        }

        Exception kB4N.ISourceControlTask.Error
        {
            get { return GetException(); }
        }
    }
}
