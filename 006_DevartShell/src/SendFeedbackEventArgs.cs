namespace Devart.Shell
{
	/// <summary>
	/// A report of problems for support: its text and the files that go with it.
	/// </summary>
	public class SendFeedbackEventArgs
	{
		public SendFeedbackEventArgs (string text, Attachments attachments)
		{
			Text = text;
			Attachments = attachments;
		}

		public string Text { get; }

		public Attachments Attachments { get; }
	}
}
