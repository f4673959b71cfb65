using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Export.CmdParser.SchemaComparison
{
	/// <summary>
	/// Writes the schema comparison wizard's settings as the arguments of the /schemacompare verb: the saved document
	/// (/compfile) or the two sides (/source, /target: a connection string naming its database, or a scripts folder), and
	/// /syncfile when the synchronization saves its script to a file.
	/// </summary>
	public class CmdParserController
	{
		private readonly IIocContainer container;
		private readonly IWin32Window owner;

		public CmdParserController(IIocContainer container, IWin32Window owner)
		{
			this.container = container;
			this.owner = owner;
		}

		/// <summary>
		/// Asks for the file the arguments go to, then writes them.
		/// </summary>
		public void SaveAsCommandLine(ComparisonDocument<SchemaComparisonObject> document, Devart.SytaTor.Compare.SchemaComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*", DefaultExt = "txt", FileName = "schemacompare.txt" })
			{
				if (dialog.ShowDialog(owner) == DialogResult.OK)
					SaveArgumentsFile(dialog.FileName, document, comparison, sourceProvider, targetProvider);
			}
		}

		public void SaveArgumentsFile(string fileName, ComparisonDocument<SchemaComparisonObject> document, Devart.SytaTor.Compare.SchemaComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			File.WriteAllText(fileName, GetArguments(document, comparison, sourceProvider, targetProvider), Encoding.UTF8);
		}

		/// <summary>
		/// The arguments, one a line. A saved document stands for both sides; otherwise each side is written as the verb
		/// reads it.
		/// </summary>
		public static string GetArguments(ComparisonDocument<SchemaComparisonObject> document, Devart.SytaTor.Compare.SchemaComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			List<string> arguments = new List<string> { "/schemacompare" };
			if (document != null && !document.IsNew && !string.IsNullOrEmpty(document.FileName))
			{
				arguments.Add(Switch("compfile", document.FileName));
			}
			else
			{
				arguments.Add(Switch("source", GetSide(sourceProvider)));
				arguments.Add(Switch("target", GetSide(targetProvider)));
			}
			IOptionGroup options = comparison.Options;
			if (options != null && options.IsOptionSupported("SynchronizeType") && options.GetValue<SynchronizeType>("SynchronizeType") == SynchronizeType.SaveToFile)
			{
				string syncFile = options.GetValue<string>("SynchronizationFileName");
				if (!string.IsNullOrEmpty(syncFile))
					arguments.Add(Switch("syncfile", syncFile));
			}
			return string.Join(System.Environment.NewLine, arguments) + System.Environment.NewLine;
		}

		private static string GetSide(IMetadataProvider provider)
		{
			if (provider is IScriptFolderMetadataProvider folder)
				return folder.FolderPath;
			IDatabaseMetadataProvider database = provider as IDatabaseMetadataProvider;
			if (database == null || database.ConnectionSupport == null)
				return null;
			// The connection string with the side's database in it, as /source and /target take it.
			System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = database.ConnectionSupport.ConnectionString };
			builder["Database"] = database.SchemaName;
			return builder.ConnectionString;
		}

		private static string Switch(string name, string value)
		{
			return "/" + name + ":\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}
	}
}
