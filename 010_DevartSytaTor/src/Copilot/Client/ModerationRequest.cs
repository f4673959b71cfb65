/*
 * Text sent to the moderation call to be classified.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class ModerationRequest
	{
		public string Text { get; set; }
	}
}
