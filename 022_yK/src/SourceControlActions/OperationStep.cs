/*
 * Holds the description of one source-control step: an operation or an action kind, source and
 * target locations, and an optional nested step, plus a state and an exception that can change
 * later. The constructors fill every identifying field through private setters, so after
 * construction only SetTaskState and SetException change anything. The ISourceControlTask members
 * are implemented explicitly and each one forwards to the matching Get method. Callers holding the
 * interface read TaskType, Operation, Parent, State and Error, while callers holding the class use
 * the getters.
 */
using System;
using Devart.SytaTor.Controls;

namespace SourceControlActions
{
    /// <summary>
    /// Describes one step of an operation, identified either by a SourceControlOperations.SourceControlTaskType operation or by a SourceControlOperations.SourceControlOperation action
    /// kind; the unused one is set to None.
    /// </summary>
    internal class OperationStep : SourceControlOperations.ISourceControlTask
    {
        /// <summary>
        /// Set to None when the step is built from an action kind, so only one of this field and
        /// actionKind carries a value, unless a caller passes None itself.
        /// </summary>
        private SourceControlOperations.SourceControlTaskType operation;

        private SourceControlOperations.SourceControlOperation actionKind;

        private SourceControlOperations.SourceControlLocation source;

        private SourceControlOperations.SourceControlLocation target;

        /// <summary>
        /// Null unless one of the four-argument constructors supplied it; the interface exposes it
        /// as Parent.
        /// </summary>
        private SourceControlOperations.ISourceControlTask innerStep;

        /// <summary>
        /// No constructor sets this field, so it holds the default TaskState value until
        /// SetTaskState is called.
        /// </summary>
        private TaskState taskState;

        /// <summary>
        /// Null until SetException is called; changing the state does not clear it.
        /// </summary>
        private Exception exception;

        /// <summary>
        /// Marks the step by operation; the action kind is None.
        /// </summary>
        public OperationStep(SourceControlOperations.SourceControlTaskType operation, SourceControlOperations.SourceControlLocation source, SourceControlOperations.SourceControlLocation target)
        {
            SetOperation(operation);
            // Setting None explicitly, rather than relying on the field default, makes the unused
            // kind equal None whatever numeric value None has.
            SetActionKind(SourceControlOperations.SourceControlOperation.None);
            SetSource(source);
            SetTarget(target);
        }

        /// <summary>
        /// Marks the step by action kind; the operation is None.
        /// </summary>
        public OperationStep(SourceControlOperations.SourceControlOperation actionKind, SourceControlOperations.SourceControlLocation source, SourceControlOperations.SourceControlLocation target)
        {
            SetActionKind(actionKind);
            SetOperation(SourceControlOperations.SourceControlTaskType.None);
            SetSource(source);
            SetTarget(target);
        }

        /// <summary>
        /// innerStep may nest another step within this one.
        /// </summary>
        public OperationStep(SourceControlOperations.SourceControlTaskType operation, SourceControlOperations.SourceControlLocation source, SourceControlOperations.SourceControlLocation target, SourceControlOperations.ISourceControlTask innerStep)
            : this(operation, source, target)
        {
            // The chained constructor runs first, so operation, action kind, source and target are
            // already set when the inner step is stored.
            SetInnerStep(innerStep);
        }

        /// <summary>
        /// Chains to the action-kind constructor, so here the operation becomes None and the action
        /// kind carries the value.
        /// </summary>
        public OperationStep(SourceControlOperations.SourceControlOperation actionKind, SourceControlOperations.SourceControlLocation source, SourceControlOperations.SourceControlLocation target, SourceControlOperations.ISourceControlTask innerStep)
            : this(actionKind, source, target)
        {
            SetInnerStep(innerStep);
        }

        public SourceControlOperations.SourceControlTaskType GetOperation()
        {
            return operation;
        }

        private void SetOperation(SourceControlOperations.SourceControlTaskType value)
        {
            operation = value;
        }

        public SourceControlOperations.SourceControlOperation GetActionKind()
        {
            return actionKind;
        }

        private void SetActionKind(SourceControlOperations.SourceControlOperation value)
        {
            actionKind = value;
        }

        public SourceControlOperations.SourceControlLocation GetSource()
        {
            return source;
        }

        private void SetSource(SourceControlOperations.SourceControlLocation value)
        {
            source = value;
        }

        public SourceControlOperations.SourceControlLocation GetTarget()
        {
            return target;
        }

        private void SetTarget(SourceControlOperations.SourceControlLocation value)
        {
            target = value;
        }

        public SourceControlOperations.ISourceControlTask GetInnerStep()
        {
            return innerStep;
        }

        private void SetInnerStep(SourceControlOperations.ISourceControlTask value)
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

        /// <summary>
        /// These explicit members can only be reached through an ISourceControlTask reference. Each
        /// reads through its getter, so a value changed by SetTaskState or SetException shows on
        /// the next read.
        /// </summary>
        SourceControlOperations.SourceControlTaskType SourceControlOperations.ISourceControlTask.TaskType
        {
            get { return GetOperation(); }
        }

        SourceControlOperations.SourceControlLocation SourceControlOperations.ISourceControlTask.Source
        {
            get { return GetSource(); }
        }

        SourceControlOperations.SourceControlLocation SourceControlOperations.ISourceControlTask.Target
        {
            get { return GetTarget(); }
        }

        /// <summary>
        /// The interface's Operation returns the action kind field, while TaskType returns the
        /// operation field.
        /// </summary>
        SourceControlOperations.SourceControlOperation SourceControlOperations.ISourceControlTask.Operation
        {
            get { return GetActionKind(); }
        }

        /// <summary>
        /// Parent maps to the nested inner step, so a step built without one reports a null Parent.
        /// </summary>
        SourceControlOperations.ISourceControlTask SourceControlOperations.ISourceControlTask.Parent
        {
            get { return GetInnerStep(); }
        }

        TaskState SourceControlOperations.ISourceControlTask.State
        {
            get { return GetTaskState(); }
        }

        Exception SourceControlOperations.ISourceControlTask.Error
        {
            get { return GetException(); }
        }
    }
}
