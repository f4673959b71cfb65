namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the studio's New SQL and New Query commands and of its bars.
	/// </summary>
	public static partial class StudioSR
	{
		public static string NewSqlEditorCmdText2
		{
			get { return "&SQL"; }
		}

		public static string NewSqlEditorCmdToolTip
		{
			get { return "Creates a new SQL document"; }
		}

		public static string NewQueryBuilderToolCmdTooltip
		{
			get { return "Creates a new query in the query builder"; }
		}

		public static string Standard
		{
			get { return "Standard"; }
		}

		public static string DatabaseBar_DisplayName
		{
			get { return "&Database"; }
		}
	}
}
