using System;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The formats of a comparison report; EnabledReports combines the ones a document offers. The
	/// other names are the spellings the callers use for the same formats.
	/// </summary>
	[Flags]
	public enum ReportType
	{
		None = 0,
		Html = 1,
		Excel = 2,
		Csv = 4,
		Xml = 8,
		XmlExcel = 16,
		PdfExcel = 32,
		SyncScript = 64,
		DbSizeScript = 128,
		DataDifferenceReport = 256,

		Default = Html,
		XmlForExcel = XmlExcel,
		Sync = SyncScript,
	}
}
