/*
 * Writes messages to System.Diagnostics.Trace with an Error or Info category, or with none. With
 * no arguments the format text is written as it is, so braces in it never reach string.Format.
 * With arguments, a malformed format makes string.Format throw a FormatException.
 */
using System;
using System.Diagnostics;

namespace Devart.Shell.Common
{
	/// <summary>
	/// The shell's trace log, written to System.Diagnostics.Trace.
	/// </summary>
	public static class Tracer
	{
		public static void WriteException (Exception exception)
		{
			Trace.WriteLine(exception.ToString(), "Error");
		}

		public static void WriteErrorLine (string format, params object[] args)
		{
			Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args), "Error");
		}

		public static void WriteInfoLine (string format, params object[] args)
		{
			Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args), "Info");
		}

		public static void WriteLine (string format, params object[] args)
		{
			Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args));
		}
	}
}
