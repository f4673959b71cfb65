namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// What the compare pane of the source-control document shows for the selected row.
	/// </summary>
	internal enum VersionControlCompareMode
	{
		SchemaCompare,
		InlineCompare,
		DataCompare,
		DataCompareLibraryMissing
	}
}
