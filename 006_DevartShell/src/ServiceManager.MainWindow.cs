using System;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Common;

namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// The window messages are shown over: the program's first open form; null without one (the command line).
		/// </summary>
		public static IWin32Window MainWindow
		{
			get { return Application.OpenForms.Cast<Form>().FirstOrDefault(); }
		}

		/// <summary>
		/// Writes an exception a component caught and handled to the trace log.
		/// </summary>
		public static void TraceException (object sender, Exception exception)
		{
			Tracer.WriteException(exception);
		}
	}
}
