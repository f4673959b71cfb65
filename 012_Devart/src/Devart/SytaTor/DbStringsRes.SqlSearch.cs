namespace Devart.SytaTor
{
	public static partial class DbStringsRes
	{
		public static string ButtonEdit_Hint
		{
			get { return "Edit Object"; }
		}

		public static string ChooseConnectionForSearchTooltip
		{
			get { return "Choose a connection to search in"; }
		}

		public static string ChooseDatabaseForSearchTooltipTemplate
		{
			get { return "Choose {0} to search in"; }
		}

		public static string ConfirmDeleteObjects
		{
			get { return "Are you sure you want to delete the selected objects?"; }
		}

		public static string EnterSearchTextTooltip
		{
			get { return "Enter the text to search for"; }
		}




		public static string StartSearchTooltip
		{
			get { return "Start search"; }
		}

		public static string StopSearchTooltip
		{
			get { return "Stop search"; }
		}
	}
}
