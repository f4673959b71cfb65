using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.MySql
{
	/// <summary>
	/// Where each part's ExportModule joins the program: the shell follows each listed export module through.
	/// </summary>
	public class MySqlModuleExporter : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return new Type[]
			{
				typeof(Devart.SytaTor.DataGeneration.ConsoleMode.MySqlCommandLineProvider),
			};
		}
	}
}
