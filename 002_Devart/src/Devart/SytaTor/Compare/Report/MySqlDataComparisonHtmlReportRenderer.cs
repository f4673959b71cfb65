namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The HTML report of a MySQL data comparison: the rows read through the comparison's serializer, the values as
	/// MySQL writes them.
	/// </summary>
	public class MySqlDataComparisonHtmlReportRenderer : DataComparisonHtmlReportRenderer
	{
		public MySqlDataComparisonHtmlReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison, IDataSerializer serializer, IDmlGenerator generator)
			: base(options, comparison, serializer, generator)
		{
		}
	}
}
