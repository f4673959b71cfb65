using System;
using Devart.SytaTor.Controls;

namespace yK
{
    /// <summary>
    /// Describes one step of an operation, identified either by a P7d operation or by a k7X action
    /// kind; the unused one is set to None.
    /// </summary>
    internal class OperationStep : y7c
    {
        private P7d operation;

        private k7X actionKind;

        private v7U source;

        private v7U target;

        private y7c innerStep;

        private TaskState taskState;

        private Exception exception;

        /// <summary>
        /// Marks the step by operation; the action kind is None.
        /// </summary>
        public OperationStep(P7d operation, v7U source, v7U target)
        {
            SetOperation(operation);
            SetActionKind(k7X.None);
            SetSource(source);
            SetTarget(target);
        }

        /// <summary>
        /// Marks the step by action kind; the operation is None.
        /// </summary>
        public OperationStep(k7X actionKind, v7U source, v7U target)
        {
            SetActionKind(actionKind);
            SetOperation(P7d.None);
            SetSource(source);
            SetTarget(target);
        }

        /// <summary>
        /// innerStep may nest another step within this one.
        /// </summary>
        public OperationStep(P7d operation, v7U source, v7U target, y7c innerStep)
            : this(operation, source, target)
        {
            SetInnerStep(innerStep);
        }

        public OperationStep(k7X actionKind, v7U source, v7U target, y7c innerStep)
            : this(actionKind, source, target)
        {
            SetInnerStep(innerStep);
        }

        public P7d GetOperation()
        {
            return operation;
        }

        private void SetOperation(P7d value)
        {
            operation = value;
        }

        public k7X GetActionKind()
        {
            return actionKind;
        }

        private void SetActionKind(k7X value)
        {
            actionKind = value;
        }

        public v7U GetSource()
        {
            return source;
        }

        private void SetSource(v7U value)
        {
            source = value;
        }

        public v7U GetTarget()
        {
            return target;
        }

        private void SetTarget(v7U value)
        {
            target = value;
        }

        public y7c GetInnerStep()
        {
            return innerStep;
        }

        private void SetInnerStep(y7c value)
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
    }
}
