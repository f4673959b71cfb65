namespace Devart.SytaTor.DataExport
{
	public enum RowExportAction
	{
		Continue,
		Skip,
		Cancel
	}
}
