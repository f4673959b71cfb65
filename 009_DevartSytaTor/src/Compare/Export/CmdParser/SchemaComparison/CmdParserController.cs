using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Export.CmdParser.SchemaComparison
{
	/// <summary>
	/// Writes the schema comparison wizard's settings as the arguments of the /schemacompare verb, as
	/// ComparisonCommandLineBuilder writes any comparison's.
	/// </summary>
	public class CmdParserController
	{
		private readonly ComparisonCommandLineBuilder builder;

		public CmdParserController(IIocContainer container, IWin32Window owner)
		{
			builder = new ComparisonCommandLineBuilder(container, owner);
		}

		/// <summary>
		/// Asks for the file the arguments go to, then writes them.
		/// </summary>
		public void SaveAsCommandLine(ComparisonDocument<SchemaComparisonObject> document, Devart.SytaTor.Compare.SchemaComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			builder.SaveAsCommandLine(document, comparison, sourceProvider, targetProvider, null);
		}

		public void SaveArgumentsFile(string fileName, ComparisonDocument<SchemaComparisonObject> document, Devart.SytaTor.Compare.SchemaComparison comparison, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			builder.SaveArgumentsFile(fileName, document, comparison, sourceProvider, targetProvider);
		}
	}
}
