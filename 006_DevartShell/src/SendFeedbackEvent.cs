namespace Devart.Shell
{
	/// <summary>
	/// Asks the shell to send the user's report of problems (a text with files attached) to support.
	/// </summary>
	public class SendFeedbackEvent : CompositePresentationEvent<SendFeedbackEventArgs>
	{
	}
}
