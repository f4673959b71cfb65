using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.Compare.UI;

namespace Devart.SytaTor.Compare.Export.CmdParser.SchemaComparison
{
	/// <summary>
	/// The schema comparison wizard's command line: the command-line editor over the wizard's settings, or their
	/// /schemacompare arguments saved to a file, as the schema comparison's command-line editor gives them.
	/// </summary>
	public class CmdParserController
	{
		private readonly SchemaComparisonCmdSettingsEditor editor;

		public CmdParserController(IIocContainer container, IWin32Window owner)
		{
			editor = new SchemaComparisonCmdSettingsEditor(container, owner);
		}

		/// <summary>
		/// Shows the command-line editor with the arguments of the wizard's settings.
		/// </summary>
		public void SaveAsCommandLine(ComparisonDocument<SchemaComparisonObject> document, Devart.SytaTor.Compare.SchemaComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			editor.ShowEditor(document, comparison, sourceProvider, targetProvider);
		}

		public void SaveArgumentsFile(string fileName, ComparisonDocument<SchemaComparisonObject> document, Devart.SytaTor.Compare.SchemaComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			editor.SaveCommandLine(fileName, document, comparison, sourceProvider, targetProvider);
		}
	}
}
