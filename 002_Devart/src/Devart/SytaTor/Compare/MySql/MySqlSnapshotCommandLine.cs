using Devart.Shell;
using Devart.SytaTor.Compare.ConsoleMode;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// The "snapshot" verb for MySQL; all behaviour comes from the base provider.
	/// </summary>
	[CommandLineProvider("snapshot", Feature = "SchemaComparerSnapshot")]
	internal class MySqlSnapshotCommandLine : SnapshotCommandLineProvider
	{
		public MySqlSnapshotCommandLine()
			: base(Constants.MySqlProviderId)
		{
		}
	}
}
