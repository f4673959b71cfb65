namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// Which compared objects a report lists: as its options say of identical objects (None), all,
	/// those that differ, those the synchronization takes, those the objects filter shows, or those
	/// the document shows (ComparisonData).
	/// </summary>
	public enum ReportIncludeObjects
	{
		None,
		All,
		Diff,
		SelectForSync,
		Filtered,
		ComparisonData
	}
}
