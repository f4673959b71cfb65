/*
 * Bundles, as settable properties, the code context, syntax context, default owner name map and
 * environment descriptor a search uses.
 */
using Devart.SytaTor.Copilot.Metadata;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.SqlComplete.Core.Contexts;

namespace Devart.SytaTor.SqlComplete.Core.Search
{
	public class SearchStrategyParameters
	{
		public ICodeContext CodeContext { get; set; }

		public ISyntaxContext SyntaxContext { get; set; }

		public IDefaultNameMap DefaultOwners { get; set; }

		public ISqlCompleteEnvironmentDescriptor Environment { get; set; }
	}
}
