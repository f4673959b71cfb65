/*
 * Lists the types the host registers for the MySQL CRUD feature: the IoC registration module, the
 * CRUD options, the user-settings provider, and, only when the host IDE is Visual Studio, the
 * options page. Because this is an iterator, the IDE check runs only when the sequence is
 * enumerated.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.Controllers.MySql
{
	using Devart.Shell;
	using Devart.Shell.Integration.Interfaces;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud;
	using Devart.SytaTor.DbObjectModels.Controllers.MySql.Crud;
	using Devart.SytaTor.DbObjectModels.Controllers;

	///<summary>
	/// ExportModule inmplementation
	///</summary>
	public class ExportModule : IExportModule
	{
		/// <summary>
		/// Enumerates top-level types to be registered in IoC container 
		/// </summary>
		public IEnumerable<Type> GetExports()
		{
			yield return typeof(IocModuleRegistration);
			yield return typeof(MySqlCrudOptions);

			if (ServiceManager.Shell.IdeType == IdeType.VisualStudio)
			{
				yield return typeof(MySqlCrudOptionsPage);
			}
			yield return typeof(CrudUserSettingsProvider);
		}
	}
}
