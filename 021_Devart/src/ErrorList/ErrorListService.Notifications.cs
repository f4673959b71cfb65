using Devart.Shell;
using System;

namespace ErrorList;

/// <summary>
/// The notification half of ErrorListService: the provider of a removed error is told, and queued actions carry their argument.
/// </summary>
internal partial class ErrorListService
{
    private static void NotifyRemoved(IError error)
    {
        error.ErrorProvider?.OnRemoveError(error);
    }

    /// <summary>
    /// An action with its argument, queued on the sync thread as one object.
    /// </summary>
    private sealed class ActionCaller<T> where T : class
    {
        private readonly Action<T> action;
        private readonly T argument;

        public ActionCaller(Action<T> action, T argument)
        {
            this.action = action;
            this.argument = argument;
        }

        public void Call()
        {
            action(argument);
        }
    }
}
