/*
 * Moderation verdict; Flagged stays false when the service sends nothing.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class ModerationResult
	{
		public bool Flagged { get; set; }
	}
}
