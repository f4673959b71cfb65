using Devart.Shell;
using Devart.SytaTor.Compare.ConsoleMode;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// The "datacompare" verb for MySQL; all behaviour comes from the base provider.
	/// </summary>
	[CommandLineProvider("datacompare", Feature = "DataComparerCommandLine")]
	internal class MySqlDataCompareCommandLine : CompareCommandLineProvider
	{
		public MySqlDataCompareCommandLine()
			: base(Constants.MySqlProviderId, ComparisonType.Data)
		{
		}
	}
}
