/*
 * MySQL data comparison wizard that offers saving to a command line only when the
 * DataComparerCommandLine feature is available. It registers its pages in order: connections, then
 * options, then table mapping. Each page is registered with a string id, caption, description and
 * help keyword.
 */
using Devart.SytaTor.Compare.Wizards;
using Devart.Shell;
using static Devart.SytaTor.CompareSR;
using Devart.SytaTor.Utils;

namespace MySqlComparisonWizards
{
	class MySqlDataComparisonWizard : DataComparisonWizard
	{
		public MySqlDataComparisonWizard(IIocContainer container) 
			: base(container)
		{

		}

		protected override bool AllowSaveToCommandLine => ServiceManager.Features.IsAvailable("DataComparerCommandLine");

		protected override void RegisterPages()
		{
			RegisterPage(typeof(MySqlDataComparisonConnectionPage), "PageDataComparisonConnections", ComparisonSourceTargetPageCaption, ComparisonSourceTargetPageDescription, DbHelpKeywords.DataComparisonConnectionsPage);
			RegisterPage(typeof(MySqlDataComparisonOptionsPage), "PageDataComparisonOptions", DataComparisonOptionsPage_Caption, DataComparisonOptionsPage_Description, DbHelpKeywords.DataComparisonOptionsPage);
			RegisterPage(typeof(DataComparisonMappingPage), "PageComparisonMapping", DataComparisonMappingPage_Caption, DataComparisonMappingPage_Description, DbHelpKeywords.DataComparisonMappingPage);
		}
	}
}
