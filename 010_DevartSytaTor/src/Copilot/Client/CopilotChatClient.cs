/*
 * Maps request objects onto calls to the AI Assistant service through the inherited PostAsync and
 * PostStreamingAsync. Chat requests are turned into JSON by the ToWire pair, and answers are read
 * back from JObject. Each streamed chunk is parsed by ReadUpdate before the caller's callback sees
 * it. Sign-in calls run through LogInCallAsync, which turns HTTP failures into LogInException and
 * keeps the error code when CreateError has built a LogInServiceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;
using Newtonsoft.Json.Linq;

namespace Devart.SytaTor.Copilot.Client
{
	/// <summary>
	/// The AI Assistant service's chat client. Sign-in, sign-out and the licence check are made with
	/// the service key; the other calls with the user's token from the sign-in.
	/// </summary>
	public class CopilotChatClient : AiServiceClient
	{
		public CopilotChatClient(string serviceUrl, string token)
			: base(serviceUrl, token)
		{
		}

		public Task<LogInResult> LoginAsync(LogInRequest request)
		{
			return LogInCallAsync<LogInResult>("/api/login", request);
		}

		public Task<LogInResult> LogoutAsync(LogInRequest request)
		{
			return LogInCallAsync<LogInResult>("/api/logout", request);
		}

		public Task<LicenseStatusResult> CheckLicenseAsync(LogInRequest request)
		{
			return LogInCallAsync<LicenseStatusResult>("/api/license", request);
		}

		/// <summary>
		/// Streams the answer: onUpdate gets each piece of text and tool call as the service sends
		/// it, the last update carries the finish reason.
		/// </summary>
		public Task CompleteChatStreamingAsync(ChatRequest request, Func<ChatStreamingResult, Task> onUpdate, CancellationToken cancellationToken)
		{
			// Each chunk is parsed with JObject.Parse, so text that is not a single JSON object
			// throws inside the callback; ReadUpdate always runs before onUpdate.
			return PostStreamingAsync("/api/chat/stream", ToWire(request), data => onUpdate(ReadUpdate(JObject.Parse(data))), cancellationToken);
		}

		public async Task<ChatCompletionResult> CompleteChatAsync(ChatRequest request)
		{
			// A null answer gives empty text and a null balance. Balance is read only when it is a
			// JSON object, so null or a number leaves it null.
			JObject answer = await PostAsync<JObject>("/api/chat", ToWire(request));
			return new ChatCompletionResult
			{
				ChatCompletion = new ChatCompletion((string)answer?["Text"] ?? string.Empty),
				Balance = answer?["Balance"]?.Type == JTokenType.Object ? answer["Balance"].ToObject<TokenBalance>() : null
			};
		}

		public async Task<string> GenerateChatNameAsync(GenerateNameRequest request)
		{
			// Only the messages are sent, converted by the same ToWire as the chat history. The
			// result is null when the answer or its Name is missing.
			JObject answer = await PostAsync<JObject>("/api/chat/name", new JObject { ["Messages"] = new JArray(request.Messages.Select(ToWire)) });
			return (string)answer?["Name"];
		}

		public async Task<ModerationResult> ClassifyTextAsync(ModerationRequest request)
		{
			// A null response becomes a ModerationResult whose Flagged is false.
			return await PostAsync<ModerationResult>("/api/moderation", request) ?? new ModerationResult();
		}

		public Task QueryMoreTokensAsync(QueryMoreTokensRequest request)
		{
			return PostAsync<JObject>("/api/tokens", request);
		}

		public Task ReportMessageFeedbackAsync(FeedbackRequest request)
		{
			return PostAsync<JObject>("/api/feedback", request);
		}

		/// <summary>
		/// Sign-in failures come back as LogInException: the service's error code, ServerUnavailable
		/// for a server fault and NetworkError when the service cannot be reached.
		/// </summary>
		private async Task<T> LogInCallAsync<T>(string path, LogInRequest request)
		{
			// Checked before any call: a null request or an empty licence number throws
			// InvalidLicenseNumber, with the enum name as the message.
			if (request == null || string.IsNullOrEmpty(request.LicenseNumber))
				throw new LogInException(LogInErrorCode.InvalidLicenseNumber);
			try
			{
				// LogInServiceException derives from HttpRequestException, so the when filter
				// below keeps it out of the NetworkError branch. Other exception types, such as
				// cancellation, pass through unchanged.
				return await PostAsync<T>(path, request);
			}
			catch (HttpRequestException e) when (!(e is LogInServiceException))
			{
				throw new LogInException(LogInErrorCode.NetworkError, e.InnerException?.Message ?? e.Message);
			}
			catch (LogInServiceException e)
			{
				throw new LogInException(e.ErrorCode, e.Message);
			}
		}

		protected override Exception CreateError(HttpStatusCode status, JObject error, string message)
		{
			LogInErrorCode code;
			// Example: ErrorCode "TrialExpired" gives that code whatever the status. A missing or
			// unknown code with 503 gives ServerUnavailable, and with 404 gives the base class's
			// error. This TryParse is case-sensitive and also accepts numeric text.
			if (Enum.TryParse((string)error?["ErrorCode"], out code))
				return new LogInServiceException(code, message);
			if ((int)status >= 500)
				return new LogInServiceException(LogInErrorCode.ServerUnavailable, message);
			return base.CreateError(status, error, message);
		}

		private static JObject ToWire(ChatRequest request)
		{
			// Null Messages becomes an empty array. Tools go through JArray.FromObject with their
			// own property names, while messages use ToWire.
			return new JObject
			{
				["ConversationId"] = request.ConversationId,
				["ProductName"] = request.ProductName,
				["Assistant"] = request.Assistant,
				["Messages"] = new JArray((request.Messages ?? new ChatMessage[0]).Select(ToWire)),
				["Tools"] = request.Tools == null ? new JArray() : JArray.FromObject(request.Tools)
			};
		}

		private static JObject ToWire(ChatMessage message)
		{
			// Content is the joined text parts, which is an empty string for an assistant message
			// that holds only tool calls.
			var wire = new JObject { ["Role"] = message.Role, ["Content"] = message.Text };
			// ToolCalls is written only when there is at least one call, with ToolName renamed to
			// Name and ToolArguments to Arguments.
			if (message is AssistantChatMessage assistant && assistant.ToolCalls.Count > 0)
			{
				wire["ToolCalls"] = new JArray(assistant.ToolCalls.Select(c => new JObject { ["Id"] = c.Id, ["Name"] = c.ToolName, ["Arguments"] = c.ToolArguments }));
			}
			if (message is ToolChatMessage tool)
			{
				// Tool messages add only the call id; Elapsed is never sent.
				wire["ToolCallId"] = tool.ToolCallId;
			}
			return wire;
		}

		private static ChatStreamingResult ReadUpdate(JObject data)
		{
			// Missing or empty Content adds no text part, and a missing ToolCalls array adds no
			// calls.
			var update = new StreamingChatCompletionUpdate();
			string content = (string)data["Content"];
			if (!string.IsNullOrEmpty(content))
			{
				update.ContentUpdate.Add(ChatMessageContentPart.CreateTextPart(content));
			}
			foreach (JToken call in (data["ToolCalls"] as JArray) ?? new JArray())
			{
				// A call without Index gets 0: {"ToolCalls":[{"Id":"c1"}]} yields one update with
				// Index 0 and a null name and null arguments.
				update.ToolCallUpdates.Add(new StreamingChatToolCallUpdate
				{
					Index = (int?)call["Index"] ?? 0,
					ToolCallId = (string)call["Id"],
					ToolName = (string)call["Name"],
					ToolArgumentsUpdate = (string)call["Arguments"]
				});
			}
			ChatFinishReason reason;
			// "Stop" sets FinishReason, while "stop" or a missing value leaves it null.
			if (Enum.TryParse((string)data["FinishReason"], out reason))
			{
				update.FinishReason = reason;
			}
			return new ChatStreamingResult
			{
				Update = update,
				Balance = data["Balance"]?.Type == JTokenType.Object ? data["Balance"].ToObject<TokenBalance>() : null
			};
		}

		/// <summary>
		/// A refusal of the sign-in service that carries its error code.
		/// </summary>
		private sealed class LogInServiceException : HttpRequestException
		{
			public LogInServiceException(LogInErrorCode errorCode, string message)
				: base(message)
			{
				ErrorCode = errorCode;
			}

			public LogInErrorCode ErrorCode { get; }
		}
	}
}
