// Stand-in for the AI Assistant service client (the maker's AI service cannot be had). It answers as the
// service's API does, but locally: sign-in is refused with ServerUnavailable (sign-in services are not
// rebuilt), a chat answer is streamed word by word and says that the service cannot be reached, quoting the
// question and naming the tools offered; chat names are made from the first question.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Client
{
	public class CopilotChatClient
	{
		private const int MaxChatNameLength = 40;

		public CopilotChatClient(string serviceUrl, string token)
		{
			ServiceUrl = serviceUrl;
			Token = token;
		}

		public string ServiceUrl { get; }

		public string Token { get; }

		private string Unreachable => "The AI Assistant service at " + ServiceUrl + " cannot be reached from this build.";

		public Task<LogInResult> LoginAsync(LogInRequest request)
		{
			return Refuse<LogInResult>(request);
		}

		public Task<LogInResult> LogoutAsync(LogInRequest request)
		{
			return Refuse<LogInResult>(request);
		}

		public Task<LicenseStatusResult> CheckLicenseAsync(LogInRequest request)
		{
			return Refuse<LicenseStatusResult>(request);
		}

		private Task<T> Refuse<T>(LogInRequest request)
		{
			if (request == null || string.IsNullOrEmpty(request.LicenseNumber))
				return Task.FromException<T>(new LogInException(LogInErrorCode.InvalidLicenseNumber));
			return Task.FromException<T>(new LogInException(LogInErrorCode.ServerUnavailable, Unreachable));
		}

		public async Task CompleteChatStreamingAsync(ChatRequest request, Func<ChatStreamingResult, Task> onUpdate, CancellationToken cancellationToken)
		{
			string answer = MakeAnswer(request);
			foreach (string word in answer.Split(' '))
			{
				cancellationToken.ThrowIfCancellationRequested();
				StreamingChatCompletionUpdate update = new StreamingChatCompletionUpdate();
				update.ContentUpdate.Add(ChatMessageContentPart.CreateTextPart(word + " "));
				await onUpdate(new ChatStreamingResult { Update = update });
			}
			await onUpdate(new ChatStreamingResult { Update = new StreamingChatCompletionUpdate { FinishReason = ChatFinishReason.Stop } });
		}

		public Task<ChatCompletionResult> CompleteChatAsync(ChatRequest request)
		{
			// Used to turn a question into a search query: the question itself is the best query
			// without the service.
			return Task.FromResult(new ChatCompletionResult { ChatCompletion = new ChatCompletion(LastUserText(request?.Messages)) });
		}

		public Task<string> GenerateChatNameAsync(GenerateNameRequest request)
		{
			string question = string.Join(" ", LastUserText(request?.Messages).Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			if (question.Length > MaxChatNameLength)
			{
				int cut = question.LastIndexOf(' ', MaxChatNameLength);
				question = question.Substring(0, cut > 0 ? cut : MaxChatNameLength) + "...";
			}
			return Task.FromResult(question);
		}

		public Task<ModerationResult> ClassifyTextAsync(ModerationRequest request)
		{
			// Without the service nothing is classified; no question is flagged.
			return Task.FromResult(new ModerationResult { Flagged = false });
		}

		public Task QueryMoreTokensAsync(QueryMoreTokensRequest request)
		{
			return Task.FromException(new HttpRequestException(Unreachable));
		}

		public Task ReportMessageFeedbackAsync(FeedbackRequest request)
		{
			return Task.FromException(new HttpRequestException(Unreachable));
		}

		private string MakeAnswer(ChatRequest request)
		{
			string answer = Unreachable;
			string question = LastUserText(request?.Messages);
			if (question.Length > 0)
				answer += " Your message was: \"" + question + "\".";
			if (request?.Tools != null && request.Tools.Count > 0)
				answer += " Tools offered: " + string.Join(", ", request.Tools.Select(t => t.Name)) + ".";
			return answer;
		}

		private static string LastUserText(IEnumerable<ChatMessage> messages)
		{
			return messages?.OfType<UserChatMessage>().LastOrDefault()?.Text ?? string.Empty;
		}
	}
}
