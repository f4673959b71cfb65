using System;
using Devart.Shell.Common;

namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// Reports an error raised away from its caller (a background operation).
		/// </summary>
		public static void HandleException (object sender, Exception exception)
		{
			Tracer.WriteException(exception);
			Console.Error.WriteLine(exception.Message);
		}
	}
}
