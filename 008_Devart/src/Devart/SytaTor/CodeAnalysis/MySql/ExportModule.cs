using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.CodeAnalysis.MySql
{
	/// <summary>
	/// The MySQL code analysis: its module, the rule profiles and the exports of the analysis framework.
	/// </summary>
	public class ExportModule : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return new Type[]
			{
				typeof(MySqlCodeAnalysisModule),
				typeof(CodeAnalysisProfileOptionGroup),
				typeof(Devart.SytaTor.CodeAnalysis.ExportModule),
			};
		}
	}
}
