/*
 * Message load result whose text is always the fixed string "Moderation failed".
 */
namespace Devart.SytaTor.Copilot.Data
{
	public class ModerationFailedResult : IMessageLoadResult
	{
		public string Result => "Moderation failed";
	}
}
