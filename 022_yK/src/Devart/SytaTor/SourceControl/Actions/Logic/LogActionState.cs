/*
 * Waiting is the zero value, so a new step starts as Waiting.
 */
namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    internal enum LogActionState
    {
        Waiting = 0,
        Running = 1,
        Done = 2,
        Failed = 3,
    }
}
