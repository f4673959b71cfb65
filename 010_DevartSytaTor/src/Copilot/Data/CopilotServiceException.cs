/*
 * Carries a ChatFinishReason alongside the exception message so that CopilotMessageModel.SetError
 * can choose user text and decide whether the message is storable. Instances come only from the
 * static factories, each pairing a fixed message with one reason.
 */
using System;
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Data
{
	class CopilotServiceException: Exception
	{
		readonly ChatFinishReason _reason;

		CopilotServiceException(string message, ChatFinishReason reason)
			: base(message)
		{
			_reason = reason;
		}

		public ChatFinishReason Reason => _reason;

		public static CopilotServiceException TokenLimitExceeded()
		{
			return new CopilotServiceException("User token limit is exceeded.", ChatFinishReason.TokenLimitExceeded);
		}

		public static CopilotServiceException TooManyRequests()
		{
			// Too many requests is tagged as Canceled, so SetError shows the generic service error
			// and marks the message non-storable.
			return new CopilotServiceException("Too many requests.", ChatFinishReason.Canceled);
		}

		public static CopilotServiceException Length()
		{
			return new CopilotServiceException("Incomplete model output due to MaxTokens parameter or token limit exceeded.", ChatFinishReason.Length);
		}

		public static CopilotServiceException ContentFilter()
		{
			return new CopilotServiceException("Omitted content due to a content filter flag.", ChatFinishReason.ContentFilter);
		}

		public static CopilotServiceException FunctionCall()
		{
			return new CopilotServiceException("Deprecated function call in favor of tool calls.", ChatFinishReason.FunctionCall);
		}

		public static CopilotServiceException UnknownFunction(string name)
		{
			// The tool name is placed in the message text, and the reason is ToolCalls.
			return new CopilotServiceException($"Unknown tool call: {name}.", ChatFinishReason.ToolCalls);
		}

		public static CopilotServiceException FromFinishReason(ChatFinishReason finishReason)
		{
			// The message includes the enum name of any reason no other factory covers.
			return new CopilotServiceException(string.Format("Unknown reason: {0}.", finishReason), finishReason);
		}
	}
}
