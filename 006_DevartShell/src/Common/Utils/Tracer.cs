using System;
using System.Diagnostics;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// The program's diagnostic log (System.Diagnostics.Trace listeners).
	/// </summary>
	public static class Tracer
	{
		public static void WriteException (Exception exception)
		{
			Trace.WriteLine(exception?.ToString(), "Error");
		}

		public static void WriteErrorLine (string message)
		{
			Trace.WriteLine(message, "Error");
		}

		public static void WriteInfoLine (string format, params object[] args)
		{
			Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args), "Info");
		}
	}
}
