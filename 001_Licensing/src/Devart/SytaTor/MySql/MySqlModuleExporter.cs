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
				typeof(Devart.SytaTor.ExecutionListener.IocModuleRegistration),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionWarnings.ExecutionWarningsOptionGroup),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionNotifications.NotificationsOptionGroup),
				typeof(Devart.SytaTor.ExecutionWarnings.MySql.ExecutionWarningsOptionsController),
				typeof(Devart.SytaTor.DataGeneration.ConsoleMode.MySqlCommandLineProvider),
				typeof(Devart.Shell.ErrorListModule),
				typeof(Devart.SytaTor.Shell.Options.TabsAndWindowsOptionGroup),
				typeof(Devart.SytaTor.Shell.Options.ScrollBarOptionGroup),
				typeof(ErrorList.ScrollBarOptionPage),
				typeof(ErrorList.ScrollBarUserSettingsProvider),
				typeof(Devart.SytaTor.ObjectExplorer.MySql.ExportModule),
				typeof(Devart.SytaTor.DbObjectModels.Controllers.MySql.ExportModule),
				typeof(Devart.SytaTor.CodeAnalysis.MySql.ExportModule),
				typeof(Devart.SytaTor.Compare.MySql.MySqlComparisonServiceRegistration),
				typeof(Devart.SytaTor.Compare.MySql.MySqlSchemaCompareCommandLine),
				typeof(Devart.SytaTor.Compare.MySql.MySqlDataCompareCommandLine),
				typeof(Devart.SytaTor.Common.MySql.MySqlRepositoryIocRegistration),
				typeof(InvalidObjectReaders.MySqlFindInvalidObjectsCommandLine),
				typeof(Devart.SytaTor.FindInvalidObjects.MySql.IocModuleRegistration),
				typeof(Devart.SytaTor.Compare.MySql.MySqlScriptsFolderCommandLine),
				typeof(Devart.SytaTor.Compare.UI.MySql.MySqlSchemaCompareModule),
				typeof(Devart.SytaTor.Compare.UI.MySql.MySqlDataCompareModule),
				typeof(Devart.SytaTor.Common.MySql.MySqlCoreExportModule),
				typeof(Devart.SytaTor.SqlSearch.MySql.IocModuleRegistration),
				typeof(Devart.SytaTor.SourceControl.IocModuleRegistration),
				typeof(Devart.SytaTor.SourceControl.MySql.MySqlSourceControlModule),
			};
		}
	}
}
