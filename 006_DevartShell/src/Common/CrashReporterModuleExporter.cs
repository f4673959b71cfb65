using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell.Common
{
	/// <summary>
	/// Exports the crash reporter. The crash-report service can't be had here, so there is no module to export: an unhandled
	/// error ends the program with the runtime's own report.
	/// </summary>
	public class CrashReporterModuleExporter : IExportModule
	{
		public IEnumerable<Type> GetExports ()
		{
			return Type.EmptyTypes;
		}
	}
}
