/*
 * Fixed English column headers for data comparison results, returned by read-only properties:
 * added, changed, removed and equal rows, rows only in source or only in target, and different
 * rows. Each getter returns the same literal every time.
 */
namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Headers of the data comparison in the source-control document's compare pane.
	/// </summary>
	internal static partial class VersionControlSR
	{
		public static string DataCompareAddedHeader
		{
			get { return "Added"; }
		}

		public static string DataCompareChangedHeader
		{
			get { return "Changed"; }
		}

		public static string DataCompareRemovedHeader
		{
			get { return "Removed"; }
		}

		public static string DataCompareEqualHeader
		{
			get { return "Equal"; }
		}

		public static string DataCompareSourceHeader
		{
			get { return "Only in Source"; }
		}

		public static string DataCompareDifferentHeader
		{
			get { return "Different"; }
		}

		public static string DataCompareTargetHeader
		{
			get { return "Only in Target"; }
		}
	}
}
