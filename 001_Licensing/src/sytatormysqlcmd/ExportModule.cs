/*
 * Reports six types as this module's exports: the console provider module plus five exporter or
 * command types. Each GetExports call returns a new array.
 */
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.MySql;
using System.Collections.Generic;
using System;

namespace sytatormysqlcmd
{
	public class ExportModule : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return new Type[6]
			{
			typeof(MySqlConsoleProviderModule),
			typeof(Devart.Shell.Trial.ToolsModuleExporter),
			typeof(Devart.SytaTor.Core.Completion.SytaTorCoreModuleExporter),
			typeof(MySqlModuleExporter),
			typeof(Devart.Shell.Common.CrashReporterModuleExporter),
			typeof(Devart.Shell.AutoUpdateCommand)
			};
		}
	}
}
