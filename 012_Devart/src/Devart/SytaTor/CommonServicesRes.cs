namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the common services' option pages.
	/// </summary>
	public static class CommonServicesRes
	{
		public static string EnvOutputOptions_lbSettings_Text
		{
			get { return "Output"; }
		}

		public static string EnvOutputOptions_lbSqlLog_Text
		{
			get { return "SQL Log"; }
		}

		public static string EnvOutputOptions_lbErrorTracing_Text
		{
			get { return "Event Tracing"; }
		}

		public static string EnvOutputOptions_chkShowEventTime_Properties_Caption
		{
			get { return "Show &time for output events"; }
		}

		public static string EnvOutputOptions_chkWriteToSqlLog_Properties_Caption
		{
			get { return "Write queries sent by the program to the &SQL Log"; }
		}

		public static string EnvOutputOptions_chkEnableLogging_Properties_Caption
		{
			get { return "&Log application errors"; }
		}

		public static string EnvOutputOptions_chkDeleteLogFile_Properties_Caption
		{
			get { return "&Delete application log after closing"; }
		}
	}
}
