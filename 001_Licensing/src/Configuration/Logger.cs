using System.Diagnostics;

namespace Configuration
{
    /// <summary>
    /// Writes the licensing configuration's errors to the trace listeners.
    /// </summary>
    internal static class Logger
    {
        public static void Error(string message)
        {
            Trace.WriteLine(message, "Licensing");
        }
    }
}
