/*
 * Body of a feedback report on one answer: whether it was positive, the licence id, and the
 * question and answer text.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class FeedbackRequest
	{
		public bool IsPositive { get; set; }

		public string LicenseId { get; set; }

		public string Question { get; set; }

		public string Answer { get; set; }
	}
}
