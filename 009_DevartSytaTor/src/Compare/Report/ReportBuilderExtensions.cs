using Devart.SytaTor.Utils.Report;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// A comparison's report built by its renderer.
	/// </summary>
	public static class ReportBuilderExtensions
	{
		/// <summary>
		/// Writes the report; the builder (where the comparison has one) is finished when it is written.
		/// </summary>
		public static void RenderReport(this ReportBuilder builder, IReportRenderer renderer)
		{
			renderer.Render();
			builder?.FinishBuild();
		}
	}
}
