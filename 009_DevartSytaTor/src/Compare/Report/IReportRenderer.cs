namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// Writes one comparison report to its file.
	/// </summary>
	public interface IReportRenderer
	{
		/// <summary>
		/// The file the report goes to.
		/// </summary>
		string ReportPath { get; }

		void Render();
	}
}
