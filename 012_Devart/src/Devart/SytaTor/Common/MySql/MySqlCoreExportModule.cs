using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Joins the MySQL object model's services and the SQL document to the shell.
	/// </summary>
	public class MySqlCoreExportModule : IExportModule
	{
		public IEnumerable<Type> GetExports()
		{
			return new Type[] { typeof(MySqlIocRegistration), typeof(DeclarationRepository.DeclarationRepositoryIocRegistration), typeof(ScriptSupport.MySql.SqlDocumentFactory) };
		}
	}
}
