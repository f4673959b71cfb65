/*
 * Lists the two option types this module exports: the MySQL explorer option group and its general
 * option page.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.ObjectExplorer.Options;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.ObjectExplorer.MySql
{
	public class ExportModule : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return new Type[]
			{
				typeof(MySqlExplorerOptionGroup),
				typeof(Devart.SytaTor.ObjectExplorer.MySql.Options.MySqlExplorerOptionPage)
			};
		}
	}
}
