// Stand-in for Devart.Cef.Runtime, the start of the embedded Chromium runtime (not served). The WebBrowser stand-in is the
// Windows Forms browser, which needs no runtime of its own: Start only records the log file and succeeds.
namespace Devart.Cef
{
	public static class Runtime
	{
		public static bool IsStarted { get; private set; }

		public static string LogFile { get; private set; }

		/// <summary>
		/// Starts the runtime found in runtimePath, logging to logFile; true when it runs.
		/// </summary>
		public static bool Start(string runtimePath, string logFile)
		{
			LogFile = logFile;
			IsStarted = true;
			return true;
		}
	}
}
