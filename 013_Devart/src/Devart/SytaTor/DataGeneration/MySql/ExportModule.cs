/*
 * Lists the MySQL data generation types handed to the shell integration: the generators data
 * source, the document factory, the IoC registration, the module and two option groups.
 */
using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;
namespace Devart.SytaTor.DataGeneration.MySql
{
	public class ExportModule : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return (new Type[]
			{
				typeof(MySqlDgGeneratorsDataSource),
				typeof(MySqlDgDocumentFactory),
				typeof(IocModuleRegistration),
				typeof(Module),
				typeof(MySqlDgOptionGroupcs),
				typeof(Devart.SytaTor.DataGeneration.MySql.Options.DataSyncOptionGroup),
			});
		}
	}
}
