/*
 * Hands the shell a fixed list of types to load for the MySQL edition. The list holds more than
 * export modules. Next to them it has types named as option groups, option pages, settings
 * providers, command-line handlers, IoC registrations and document factories, covering execution
 * warnings and notifications, comparison, data generation, source control, search, documenting and
 * shell options. No other logic runs here: what this exporter returns is exactly the array below.
 */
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
		/// <summary>
		/// Builds a new array on every call, with each type listed once. A type added to the
		/// project is returned by this exporter only after it is written into this array, and
		/// taking a line out stops it being returned here. The order of the array is the order in
		/// which the types are returned.
		/// </summary>
		public IEnumerable<Type> GetExports()
		{
			return new Type[]
			{
				typeof(Devart.SytaTor.ExecutionWarnings.MySql.ExportModule),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionListenerModule),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionWarnings.ExecutionWarningsOptionGroup),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionWarnings.ExecutionWarningsSettingsProvider),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionNotifications.NotificationsOptionGroup),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionNotifications.StudioNotificationsOptionsPage),
				typeof(Devart.SytaTor.ExecutionListener.ExecutionNotifications.AddinNotificationsOptionsPage),
				typeof(NotificationsOptionsSettingsProvider),
				typeof(Devart.SytaTor.DataGeneration.ConsoleMode.MySqlCommandLineProvider),
				typeof(Devart.SytaTor.Shell.ExportModule),
				typeof(Options2.ShellOptionGroup),
				typeof(Devart.Shell.DocumentsOptionGroup),
				typeof(Devart.Shell.Studio.RestoreDocumentsOptionGroup),
				typeof(Devart.SytaTor.Options.ServerDescribingOptionGroup),
				typeof(Devart.SytaTor.ObjectExplorer.MySql.ExportModule),
				typeof(Devart.SytaTor.DbObjectModels.Controllers.MySql.ExportModule),
				typeof(Devart.SytaTor.CodeAnalysis.MySql.ExportModule),
				typeof(Devart.SytaTor.Compare.MySql.MySqlComparisonServiceRegistration),
				typeof(Devart.SytaTor.Compare.MySql.MySqlSchemaCompareCommandLine),
				typeof(Devart.SytaTor.Compare.MySql.MySqlDataCompareCommandLine),
				typeof(Devart.SytaTor.Common.MySql.MySqlRepositoryIocRegistration),
				typeof(Devart.SytaTor.FindInvalidObjects.ExportModule),
				typeof(Devart.SytaTor.FindInvalidObjects.MySql.ExportModule),
				typeof(Devart.SytaTor.Compare.MySql.MySqlScriptsFolderCommandLine),
				typeof(Devart.SytaTor.Compare.UI.MySql.ExportModule),
				typeof(Devart.SytaTor.Common.MySql.MySqlCoreExportModule),
				typeof(Devart.SytaTor.SqlSearch.MySql.ExportModule),
				typeof(Devart.SytaTor.SqlSearch.ExportModule),
				typeof(Devart.SytaTor.SourceControl.IocModuleRegistration),
				typeof(Devart.SytaTor.SourceControl.MySql.ExportModule),
				typeof(Devart.SytaTor.SourceControl.GlobalSourceControlOptions),
				typeof(Devart.SytaTor.DataGeneration.MySql.Module),
				typeof(DocumentFactories.MySqlDataGeneratorDocumentFactory),
				typeof(Devart.SytaTor.Documenter.MySql.ExportModule),
				typeof(Devart.SytaTor.DataGeneration.MySql.MySqlDgOptionGroupcs),
				typeof(Devart.SytaTor.Copilot.MySql.ExportModule),
				typeof(Devart.SytaTor.Compare.UI.IocModuleRegistration),
				typeof(Devart.Shell.EditorStylesOptionGroup),
				typeof(Devart.SytaTor.SourceControl.SourceControlDocumentFactory),
			};
		}
	}
}
