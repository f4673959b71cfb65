using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.SqlSearch.MySql
{
	public class ExportModule : IExportModule
	{
		/// <summary>
		/// Lists the types the shell loads from this module: the container registration and the
		/// MySQL search tool window.
		/// </summary>
		public IEnumerable<Type> GetExports()
		{
			return new Type[] {
				typeof(IocModuleRegistration),
				typeof(ComposedToolWindows.SqlSearchToolWindowMySql)
			};
		}
	}
}
