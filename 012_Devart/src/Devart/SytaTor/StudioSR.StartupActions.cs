/*
 * Supplies, as static string properties, the fixed English texts that name each startup action,
 * from restoring the latest session or project, through opening a comparison wizard or a new
 * document, to showing an empty environment. Every getter returns the same literal on each call.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the studio's startup actions, offered on the General options page.
	/// </summary>
	public static partial class StudioSR
	{
		public static string StartupActionLatestSession
		{
			get { return "Restore the latest session"; }
		}

		public static string StartupActionLatestProject
		{
			get { return "Open the latest project"; }
		}

		public static string StartupActionDataComparisonWizard
		{
			get { return "Show the New Data Comparison wizard"; }
		}

		public static string StartupActionSchemaComparisonWizard
		{
			get { return "Show the New Schema Comparison wizard"; }
		}

		public static string StartupActionCreateQuery
		{
			get { return "Create a new query"; }
		}

		public static string StartupActionCreateSql
		{
			get { return "Create a new SQL document"; }
		}

		public static string StartupActionEmptyEnvironment
		{
			get { return "Show an empty environment"; }
		}
	}
}
