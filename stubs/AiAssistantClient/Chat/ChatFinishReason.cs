// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): why a streamed answer ended.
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
