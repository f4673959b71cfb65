/*
 * Exports DefaultShortcutScheme as the only type this module gives to the shell.
 */
using System;
using System.Collections.Generic;
using AnalysisSupport;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.CodeAnalysis
{
	public class ExportModule : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return new Type[1]
			{
				typeof(DefaultShortcutScheme)
			};
		}
	}
}
