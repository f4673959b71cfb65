/*
 * Records one logged step of a source-control operation: its operation, the side it reads from,
 * the side it writes to, and its state and message. Start, Finish and Fail all go through one
 * setter, which stores both values before reporting the step to the progress sink, so a listener
 * always reads the new state.
 */
using System;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// A logged step: what it does, from which side to which, and how it went.
    /// </summary>
    internal class BaseSchemaAndDataComparisonAction : ILogAction
    {
        /// <summary>
        /// May be null; the step then changes state without reporting anywhere.
        /// </summary>
        private readonly IActionProgressSink progressSink;

        public BaseSchemaAndDataComparisonAction(CompareOptions operation, ReferencePropertyName source, ReferencePropertyName target, IActionProgressSink progressSink)
        {
            Operation = operation;
            Source = source;
            Target = target;
            this.progressSink = progressSink;
        }

        public CompareOptions Operation { get; }

        public ReferencePropertyName Source { get; }

        public ReferencePropertyName Target { get; }

        public LogActionState State { get; private set; }

        public string Message { get; private set; }

        public void Start()
        {
            SetState(LogActionState.Running, null);
        }

        public void Finish(string message = null)
        {
            SetState(LogActionState.Done, message);
        }

        public void Fail(Exception exception)
        {
            SetState(LogActionState.Failed, exception.Message);
        }

        private void SetState(LogActionState state, string message)
        {
            State = state;
            Message = message;
            progressSink?.OnStepChanged(this);
        }

        public override string ToString()
        {
            // Example: Checkin from SourceFolder with Target None while running gives "Checkin
            // SourceFolder: Running"; with a target and a message it reads "Synchronize Database
            // -> SourceFolder: Failed (message)".
            return Operation + " " + Source + (Target == ReferencePropertyName.None ? string.Empty : " -> " + Target) + ": " + State + (Message == null ? string.Empty : " (" + Message + ")");
        }
    }
}
