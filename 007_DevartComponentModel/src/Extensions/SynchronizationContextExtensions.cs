using System.Threading;

namespace Devart.ComponentModel.Extensions
{
  public static class SynchronizationContextExtensions
  {
    /// <summary>
    /// Runs the callback at once on the context's own thread (or with no context), and posts it to the context otherwise.
    /// </summary>
    public static void PostIfNotCurrent(this SynchronizationContext context, SendOrPostCallback callback, object state)
    {
      if (context == null || context == SynchronizationContext.Current)
        callback(state);
      else
        context.Post(callback, state);
    }
  }
}
