namespace Devart.SytaTor
{
	/// <summary>
	/// The captions of the Find Invalid Objects window's controls.
	/// </summary>
	public static class FindInvalidObjectsRes
	{
		public static string InvalidObjectParametersView_lbConnection_Text
		{
			get { return "Connection"; }
		}

		public static string DatabasesView_lbShowBeakForm_Text
		{
			get { return "Databases"; }
		}

		public static string SelectDatabasesPopupControl_filterControl_ToolTip
		{
			get { return "Type to filter the databases"; }
		}

		public static string FindInvalidObjectsView_bar_Text
		{
			get { return "Tools"; }
		}
	}
}
