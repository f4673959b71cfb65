using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare.Report;

namespace Devart.SytaTor.Compare.ConsoleMode
{
	/// <summary>
	/// Writes comparison parameters as the switches of /schemacompare or /datacompare, one attribute at a time: a file or
	/// side as /name:"value" (a quote in it doubled), options as /compoptions:"Name=Value;...", a flag as /name, a flag
	/// turned off as /name:No. An attribute with nothing to write is left out.
	/// </summary>
	public class CompareCommandLineGenerator
	{
		/// <summary>
		/// Synchronization options the verb takes from its own switches (/sync, /syncfile).
		/// </summary>
		private static readonly string[] SwitchOptions = { "SynchronizeType", "SynchronizationFileName" };

		public CompareCommandLineGenerator(IIocContainer container, CompareCommandLineParameters parameters)
		{
			Container = container;
			Parameters = parameters;
		}

		public IIocContainer Container { get; }

		public CompareCommandLineParameters Parameters { get; }

		/// <summary>
		/// The switches of the attributes named, in their order, after the program when NeedAssemblyName.
		/// </summary>
		public string GetCommandLineText(IEnumerable<string> attributeNames)
		{
			List<string> parts = new List<string>();
			if (Parameters.NeedAssemblyName)
				parts.Add("\"" + typeof(CompareCommandLineGenerator).Assembly.Location + "\"");
			foreach (string attributeName in attributeNames)
			{
				string text = GetAttributeText(attributeName);
				if (!string.IsNullOrEmpty(text))
					parts.Add(text);
			}
			return string.Join(Parameters.UseLineFeedBetweenAttributes ? Environment.NewLine : " ", parts);
		}

		/// <summary>
		/// The /source or /target switch: a connection string naming its database, or a scripts folder.
		/// </summary>
		public string GetProviderText(bool isSource)
		{
			string side = GetSide(isSource ? Parameters.SourceProvider : Parameters.TargetProvider);
			return string.IsNullOrEmpty(side) ? string.Empty : Switch(isSource ? "source" : "target", side);
		}

		protected virtual string GetAttributeText(string attributeName)
		{
			ComparisonReportOptionGroup report = Parameters.ReportOptionGroup;
			switch (attributeName)
			{
				case "schemacompare":
				case "datacompare":
					return "/" + attributeName;
				case "source":
					return GetProviderText(true);
				case "target":
					return GetProviderText(false);
				case "compfile":
					return FileSwitch(attributeName, Parameters.CompFile);
				case "compoptions":
					return OptionsSwitch(attributeName, Parameters.ComparisonOptions, Parameters.DefaultComparisonOptions);
				case "syncoptions":
					return OptionsSwitch(attributeName, Parameters.SynchronizationOptions, Parameters.DefaultSynchronizationOptions);
				case "report":
					return FileSwitch(attributeName, Parameters.ReportFile);
				case "reportformat":
					// Html has aliases (Default) its name might be written as.
					return report == null ? null : "/" + attributeName + ":" + (report.ReportType == ReportType.Html ? "Html" : report.ReportType.ToString());
				case "IncludeObjects":
					return report == null ? null : "/" + attributeName + ":" + report.IncludeObjects;
				case "ScriptDiffsStyle":
					return report == null ? null : "/" + attributeName + ":" + report.ScriptDiffsStyle;
				case "AppendTimestampReport":
				case "IncludeComparisonSettings":
				case "DifferentPerColumns":
				case "IncludeObjectsData":
					return "/" + attributeName;
				case "IncludeSyncWarnings":
				case "IncludeSyncScript":
				case "HideUnmodifiedColumns":
					// On unless the command line turns them off; they are written only when they are off.
					return "/" + attributeName + ":No";
				case "filter":
					return FileSwitch(attributeName, Parameters.ObjectFilterFile);
				case "log":
					return FileSwitch(attributeName, Parameters.LogFile);
				case "sync":
					// The synchronization runs on the target only when it goes to the database; a script goes to /syncfile.
					return Parameters.SynchronizeType == SynchronizeType.ExecuteAgainstServer ? "/sync" : null;
				case "syncfile":
					return FileSwitch(attributeName, Parameters.SyncFile);
				case "argfile":
					return FileSwitch(attributeName, Parameters.ArgFile);
				default:
					return null;
			}
		}

		private static string FileSwitch(string attributeName, string path)
		{
			return string.IsNullOrEmpty(path) ? null : Switch(attributeName, path);
		}

		/// <summary>
		/// The options that differ from their defaults (all of them unless SkipDefaultOptionsValue), each as Name=Value;
		/// options whose value is no plain value (a number, flag, name or text) are left out.
		/// </summary>
		private string OptionsSwitch(string attributeName, IOptionGroup options, IOptionGroup defaults)
		{
			if (options == null)
				return null;
			if (defaults == null && Parameters.SkipDefaultOptionsValue)
			{
				defaults = (IOptionGroup)options.Clone();
				defaults.SetDefaults();
			}
			List<string> values = new List<string>();
			foreach (string name in options.OptionNames.Where(name => !SwitchOptions.Contains(name)))
			{
				object value = options.GetValue(name);
				if (value == null || !(value is string || value is Enum || value.GetType().IsPrimitive))
					continue;
				if (Parameters.SkipDefaultOptionsValue && defaults.IsOptionSupported(name) && Equals(defaults.GetValue(name), value))
					continue;
				values.Add(name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			return values.Count == 0 ? null : Switch(attributeName, string.Join(";", values));
		}

		/// <summary>
		/// A side as /source and /target take it: a scripts folder's path, or the connection string with the side's database
		/// in it.
		/// </summary>
		private static string GetSide(IMetadataProvider provider)
		{
			if (provider is IScriptFolderMetadataProvider folder)
				return folder.FolderPath;
			IDatabaseMetadataProvider database = provider as IDatabaseMetadataProvider;
			if (database == null || database.ConnectionSupport == null)
				return null;
			System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = database.ConnectionSupport.ConnectionString };
			builder["Database"] = database.SchemaName;
			return builder.ConnectionString;
		}

		/// <summary>
		/// /name:"value", a quote in the value doubled.
		/// </summary>
		private static string Switch(string name, string value)
		{
			return "/" + name + ":\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}
	}
}
