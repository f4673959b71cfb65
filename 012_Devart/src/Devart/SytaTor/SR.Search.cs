namespace Devart.SytaTor
{
	/// <summary>
	/// The product's general texts (partial: each part adds the texts its callers name); here the search's.
	/// </summary>
	public static partial class SR
	{
		public static string FindObjectForm_CannotFindObject
		{
			get { return "Cannot find the object '{0}' in Database Explorer."; }
		}

		public static string FindObjectForm_SearchStatusData
		{
			get { return "Searching data... Found: {0}"; }
		}

		public static string FindObjectForm_SearchStatusName
		{
			get { return "Searching objects by name... Found: {0}"; }
		}

		public static string FindObjectForm_SearchStatusSource
		{
			get { return "Searching object definitions... Found: {0}"; }
		}
	}
}
