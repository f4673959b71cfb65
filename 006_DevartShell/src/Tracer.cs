using System;
using System.Diagnostics;

namespace Devart.Shell
{
	/// <summary>
	/// Writes diagnostics to the trace listeners.
	/// </summary>
	public static class Tracer
	{
		public static void WriteException (Exception exception)
		{
			Trace.TraceError(exception.ToString());
		}
	}
}
