using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell.Trial
{
	/// <summary>
	/// Exports the shell's trial tools. The command-line shell has none: activation runs in the studio shell.
	/// </summary>
	public class ToolsModuleExporter : IExportModule
	{
		public IEnumerable<Type> GetExports ()
		{
			return Type.EmptyTypes;
		}
	}
}
