namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Names of comparison states as grids, reports and the console show them (the state enum has
	/// several names for one value, so its own ToString names none reliably).
	/// </summary>
	public static class CompareUtils
	{
		public static string GetComparisonStateName(ComparisonState state)
		{
			switch (state)
			{
				case ComparisonState.Equal:
					return "Equal";
				case ComparisonState.Different:
					return "Different";
				case ComparisonState.Source:
					return "Only in source";
				case ComparisonState.Target:
					return "Only in target";
				case ComparisonState.Conflict:
					return "Conflict";
				case ComparisonState.Skipped:
					return "Skipped";
				case ComparisonState.NotComparable:
					return "Not comparable";
				case ComparisonState.All:
					return "All";
				default:
					return "Unknown";
			}
		}
	}
}
