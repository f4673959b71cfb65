namespace Devart.SytaTor
{
	/// <summary>
	/// The control of the Summary window.
	/// </summary>
	public interface ISummaryWindowControl
	{
		void ShowSummaryObject(ISummaryObject summaryObject, SummaryTypes summaryType);
	}
}
