/*
 * Lists SqlSearchModule as the only type this assembly exports through IExportModule.
 */
using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.SqlSearch;

namespace Devart.SytaTor.SqlSearch
{
	public class ExportModule : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return new[]
			{
				typeof (SqlSearchModule)
			};
		}
	}
}
