using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Writes a comparison wizard's settings as the arguments of its verb (/schemacompare or /datacompare): the saved
	/// document (/compfile) or the two sides (/source, /target: a connection string naming its database, or a scripts
	/// folder), and /syncfile when the synchronization saves its script to a file.
	/// </summary>
	public class ComparisonCommandLineBuilder
	{
		private readonly IIocContainer container;
		private readonly IWin32Window owner;

		public ComparisonCommandLineBuilder(IIocContainer container, IWin32Window owner)
		{
			this.container = container;
			this.owner = owner;
		}

		/// <summary>
		/// Asks for the file the arguments go to (defaultFileName proposed), then writes them.
		/// </summary>
		public void SaveAsCommandLine<T>(ComparisonDocument<T> document, DatabaseComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider, string defaultFileName) where T : class, IComparisonObject
		{
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*", DefaultExt = "txt", FileName = defaultFileName ?? GetVerb<T>() + ".txt" })
			{
				if (dialog.ShowDialog(owner) == DialogResult.OK)
					SaveArgumentsFile(dialog.FileName, document, comparison, sourceProvider, targetProvider);
			}
		}

		public void SaveArgumentsFile<T>(string fileName, ComparisonDocument<T> document, DatabaseComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider) where T : class, IComparisonObject
		{
			File.WriteAllText(fileName, GetArguments(document, comparison, sourceProvider, targetProvider), Encoding.UTF8);
		}

		/// <summary>
		/// The arguments, one a line. A saved document stands for both sides; otherwise each side is written as the verb
		/// reads it.
		/// </summary>
		public static string GetArguments<T>(ComparisonDocument<T> document, DatabaseComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider) where T : class, IComparisonObject
		{
			List<string> arguments = new List<string> { "/" + GetVerb<T>() };
			if (document != null && !document.IsNew && !string.IsNullOrEmpty(document.FileName))
			{
				arguments.Add(Switch("compfile", document.FileName));
			}
			else
			{
				arguments.Add(Switch("source", GetSide(sourceProvider)));
				arguments.Add(Switch("target", GetSide(targetProvider)));
			}
			IOptionGroup options = comparison?.Options;
			if (options != null && options.IsOptionSupported("SynchronizeType") && options.GetValue<SynchronizeType>("SynchronizeType") == SynchronizeType.SaveToFile)
			{
				string syncFile = options.GetValue<string>("SynchronizationFileName");
				if (!string.IsNullOrEmpty(syncFile))
					arguments.Add(Switch("syncfile", syncFile));
			}
			return string.Join(System.Environment.NewLine, arguments) + System.Environment.NewLine;
		}

		private static string GetVerb<T>()
		{
			return typeof(T) == typeof(SchemaComparisonObject) ? "schemacompare" : "datacompare";
		}

		internal static string GetSide(IMetadataProvider provider)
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

		internal static string Switch(string name, string value)
		{
			return "/" + name + ":\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}
	}
}
