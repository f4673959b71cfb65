/*
 * Why a streamed answer ended, parsed by name from the service's FinishReason.
 */
namespace Devart.SytaTor.Copilot.Data.Chat
{
	public enum ChatFinishReason
	{
		Stop,
		Length,
		ContentFilter,
		ToolCalls,
		FunctionCall,
		TokenLimitExceeded,
		StringTooShort,
		Canceled
	}
}
