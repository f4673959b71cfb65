namespace Devart.SytaTor.FindInvalidObjects.ConsoleMode
{
	/// <summary>
	/// The formats /report writes.
	/// </summary>
	public enum ExportToReportFormat
	{
		Csv
	}
}
