/*
 * Carries a chat completion's reply text, tool calls, token balance and web search result, set
 * once in the constructor and exposed through get-only properties.
 */
using System.Collections.Generic;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.Copilot.Data.WebSearch;

namespace Devart.SytaTor.Copilot.Data
{
	public class ChatCompletionResult: IMessageLoadResult
	{

		public ChatCompletionResult(string result, IEnumerable<ChatToolCallInfo> toolCalls, TokenBalance balance, WebSearchResult webSearchResult)
		{
			Result = result;
			ToolCalls = toolCalls;
			Balance = balance;
			WebSearchResult = webSearchResult;
		}

		public string Result { get; }

		public IEnumerable<ChatToolCallInfo> ToolCalls { get; }

		public TokenBalance Balance { get; }

		public WebSearchResult WebSearchResult { get; }
	}
}
