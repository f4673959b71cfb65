/*
 * Turns a user query into a chat answer for a copilot session. It first moderates the query, then
 * picks earlier session messages and can add web and documentation sources. It then streams a
 * completion from the chat client. When the model asks for tools, each tool's result is added to
 * the message list and the request is sent again, until a round ends without tool calls. Each call
 * builds a new chat client from the container's factory with the caller's token. A session that
 * still has its default name is renamed from the query and the answer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Client;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.Data.WebSearch;
using Devart.Shell;

namespace Devart.SytaTor.Copilot
{
	internal sealed class CopilotEngine
	{
		public CopilotEngine(IIocContainer container, string assistant, IProductInfo productInfo)
		{
			this.container = Argument.VerifyNotNull(container, "container");
			this.assistant = Argument.VerifyNotNull(assistant, "assistant");
			this.productInfo = Argument.VerifyNotNull(productInfo, "productInfo");

			// The message selector is created here rather than resolved from the container, so
			// each engine holds its own.
			this.messageRepository = new Services.RecentChatMessageSelector();
		}

		public async Task<IMessageLoadResult> LoadMessageAsync(CopilotSessionModel session, CopilotContext context,
			bool webSearch, string userQuery, string loginToken, IMessageLoadProgress progress, CancellationToken cancellationToken)
		{
			progress.SetProgress(CopilotSR.MessageGeneratingAnswer);

			CopilotChatClient copilotClient = CreateChatClient(loginToken);
			// A flagged query returns ModerationFailedResult at once, before history is read or a
			// completion is requested.
			if (await IsFlaggedUserQueryAsync(copilotClient, userQuery))
			{
				return new ModerationFailedResult();
			}

			// Moderation and web search do not take the token, so these checks between steps are
			// where a cancel takes effect before streaming starts.
			cancellationToken.ThrowIfCancellationRequested();

			var userMessages = messageRepository.SelectMessages(session);

			WebSearchResult webSearchResult = null;
			if (webSearch)
			{
				webSearchResult = await SearchForWebSourcesAsync(userQuery, session.Id, loginToken, progress);
			}

			cancellationToken.ThrowIfCancellationRequested();

			IMessageLoadResult result = await LoadMessageCoreAsync(session.Id, copilotClient, context, userMessages, webSearchResult, progress, cancellationToken);

			cancellationToken.ThrowIfCancellationRequested();

			// The name request sends only this query and the returned answer text, not the earlier
			// history.
			if (session.HasDefaultName)
			{
				CopilotSessionModel model = session;
				var generatedName = await copilotClient.GenerateChatNameAsync(new GenerateNameRequest
				{
					Messages = new ChatMessage[]
					{
						new UserChatMessage(userQuery),
						new AssistantChatMessage(result.Result),
					},
				});

				model.Name = generatedName;
			}

			return result;
		}

		/// <summary>
		/// The welcome page is the chat window's greeting to the user (CopilotSR.GreetingTextLine1
		/// and 2), which the chat view shows from the model; nothing is asked of the service.
		/// </summary>
		public Task DisplayWelcomePageAsync(UserModel user)
		{
			// Only the argument is checked; the returned task is already complete.
			Argument.VerifyNotNull(user, "user");
			return Task.CompletedTask;
		}

		public async Task QueryMoreTokensAsync(UserModel user)
		{
			// The request carries the license number and email of the user whose token authorises
			// the client.
			await CreateChatClient(user.Token).QueryMoreTokensAsync(new QueryMoreTokensRequest { LicenseNumber = user.License.LicenseNumber, Email = user.License.Email });
		}

		private CopilotChatClient CreateChatClient(string authToken)
		{
			var factory = container.Resolve<AiAssistantClientFactory>();
			return factory.CreateChatClient(authToken);
		}

		private async Task<bool> IsFlaggedUserQueryAsync(CopilotChatClient copilotClient, string userQuery)
		{
			ModerationResult checkResult = await copilotClient.ClassifyTextAsync(new ModerationRequest { Text = userQuery });
			return checkResult.Flagged;
		}

		private static IEnumerable<ChatMessage> ConvertToChatMessages(IEnumerable<CopilotMessageModel> messages)
		{
			// Select is lazy, so an unknown role only throws when LoadMessageCoreAsync copies the
			// sequence into its list.
			return messages.Select(MessageToChatMessage);
		}

		/// <summary>
		/// Stored roles are single letters: "u" is user, "s" is system and "a" is assistant; any
		/// other value throws ArgumentException.
		/// </summary>
		private static ChatMessage MessageToChatMessage(CopilotMessageModel m)
		{
			switch (m.Role)
			{
				case "u":
					return new UserChatMessage(m.Message);
				case "s":
					return new SystemChatMessage(m.Message);
				case "a":
					return new AssistantChatMessage(m.Message);
				default:
					throw new ArgumentException("Invalid message role " + m.Role);
			}
		}

		private async Task<WebSearchResult> SearchForWebSourcesAsync(string userQuery, Guid conversationId, string loginToken, IMessageLoadProgress progress)
		{
			progress.SetProgress(CopilotSR.WebSearchProgress);

			var searcher = new Services.WebSearchService(container);
			var webSearchResult = await searcher.SearchAsync(userQuery, conversationId, productInfo, loginToken);

			string documentationSite = "https://docs.vendor.example";

			// Documentation search runs only when at least one web hit starts with the
			// documentation prefix; otherwise the web result is returned unchanged.
			if (webSearchResult.Items.Any(w => w.Link.StartsWith(documentationSite)))
			{
				progress.SetProgress(CopilotSR.DocumentationSearchProgress);

				var searcher2 = new Services.DocumentationSearchService(container);
				var ragResult = await searcher2.SearchAsync(userQuery, productInfo, loginToken);

				// Documentation items come first, then the web hits that do not start with the
				// prefix, so no hit under that prefix appears twice.
				List<WebSourceItem> items = new List<WebSourceItem>();
				items.AddRange(ragResult.Items);
				items.AddRange(webSearchResult.Items.Where(w => !w.Link.StartsWith(documentationSite)));

				return new WebSearchResult(items);
			}

			return webSearchResult;
		}

		private async Task<IMessageLoadResult> LoadMessageCoreAsync(
			Guid conversationId, CopilotChatClient copilotClient, CopilotContext context,
			IEnumerable<CopilotMessageModel> userMessages, WebSearchResult webSearchResult,
			IMessageLoadProgress progress, CancellationToken cancellationToken)
		{
			var chatMessages = new List<ChatMessage>(ConvertToChatMessages(userMessages));
			// Web sources are appended after the history, so they are the last messages the model
			// reads.
			AddWebSourcesToMessages(chatMessages, webSearchResult);

			var toolCalls = new List<ChatToolCallInfo>();

			// NOTE: keep in mind that chat messages are updated from the call below
			StringBuilder resultText = new StringBuilder();
			var toolIndexTracker = new Services.ToolCallAccumulator();

			IEnumerable<ICopilotChatTool> tools = context.CreateTools();

			TokenBalance tokenBalance = null;

			List<ChatTool> chatTools = tools.Select(t => new ChatTool
			{
				Name = t.Name,
				Description = t.Description,
				Parameters = t.Parameters
			}).ToList();

			bool isFinished;

			// isFinished is set to true only in the tool-call branch, so the loop repeats while
			// the model asks for tools. Stop, an unset reason and unknown reasons leave it false
			// and end the loop.
			do
			{
				isFinished = false;
				toolIndexTracker.Clear();

				// This counter only decides when to report progress; it counts characters since
				// the last report.
				int utf16Length = 0;

				await copilotClient.CompleteChatStreamingAsync(new ChatRequest
				{
					ConversationId = conversationId,
					ProductName = productInfo.GetString("ProductName"),
					Assistant = assistant,
					Messages = chatMessages.ToArray(),
					Tools = chatTools
				},
				async result =>
				{
					tokenBalance = result.Balance;

					foreach (ChatMessageContentPart contentUpdate in result.Update.ContentUpdate)
					{
						utf16Length += contentUpdate.Text.Length;
						resultText.Append(contentUpdate.Text);

						// once there are enough characters: update the progress
						if (utf16Length >= 4)
						{
							utf16Length = 0;

							progress.SetProgress(resultText.ToString());
						}
					}

					foreach (StreamingChatToolCallUpdate toolCallUpdate in result.Update.ToolCallUpdates)
					{
						// The accumulator joins streamed tool-call fragments. It is cleared at the
						// start of each round, so calls from earlier rounds are not repeated.
						toolIndexTracker.Append(toolCallUpdate);
					}

					switch (result.Update.FinishReason)
					{
						// not finished, wait for more streaming updates
						case null:
							break;
						case ChatFinishReason.Length:
							throw CopilotServiceException.Length();
						case ChatFinishReason.ContentFilter:
							throw CopilotServiceException.ContentFilter();
						case ChatFinishReason.ToolCalls:
							{
								IReadOnlyList<ChatToolCall> toolCallUpdates = toolIndexTracker.GetToolCalls();

								// The assistant message carrying the tool calls must come before
								// the tool results, so that each result follows the call whose id
								// it answers.
								var pendingMessage = new AssistantChatMessage(toolCallUpdates);
								if (resultText.Length > 0)
								{
									pendingMessage.Content.Add(ChatMessageContentPart.CreateTextPart(resultText.ToString()));
								}

								chatMessages.Add(pendingMessage);

								// execute client tools
								foreach (ChatToolCall toolCall in toolCallUpdates)
								{
									// Tools run one after another; each adds its result message to
									// chatMessages before the next round sends the whole list.
									ICopilotChatTool tool = await MakeToolCall(chatMessages, toolCall, tools, cancellationToken);
									toolCalls.Add(new ChatToolCallInfo(tool));
								}

								isFinished = true;
								break;
							}
						case ChatFinishReason.FunctionCall:
							// old models use this value: deprecated
							throw CopilotServiceException.FunctionCall();
						case ChatFinishReason.Stop:
							break;
						case ChatFinishReason.TokenLimitExceeded:
							throw CopilotServiceException.TokenLimitExceeded();
						case ChatFinishReason.StringTooShort:
							throw CopilotServiceException.FromFinishReason(ChatFinishReason.StringTooShort);
						default:
							break;
					}
				},
				cancellationToken);
			}
			while (isFinished);

			// resultText is never cleared, so the answer holds the text of every round;
			// tokenBalance is whatever the last streamed update carried.
			return new Data.ChatCompletionResult(resultText.ToString(), toolCalls, tokenBalance, webSearchResult);
		}

		private async Task<ICopilotChatTool> MakeToolCall(List<ChatMessage> messages, ChatToolCall toolCall, IEnumerable<ICopilotChatTool> tools, CancellationToken cancellationToken)
		{
			// Names are compared case-insensitively, and the first matching tool wins.
			ICopilotChatTool tool = tools.FirstOrDefault(t => t.Name.Equals(toolCall.ToolName, StringComparison.InvariantCultureIgnoreCase));
			if (tool != null)
			{
				var sw = Stopwatch.StartNew();
				ToolCallResult result = await tool.CallAsync(new ParametersMap(toolCall.ToolArguments), cancellationToken);
				sw.Stop();

				// An empty or null tool result becomes "no result", so every call id still gets an
				// answering message.
				string resultMessage = !string.IsNullOrEmpty(result.Result) ? result.Result : "no result";
				messages.Add(new ToolChatMessage(toolCall.Id, resultMessage) { Elapsed = sw.Elapsed });

				return tool;
			}

			// A name that matches no tool ends the whole completion with an exception.
			throw CopilotServiceException.UnknownFunction(toolCall.ToolName);
		}

		private static void AddWebSourcesToMessages(List<ChatMessage> messages, WebSearchResult webSearchResult)
		{
			// The null-conditional checks make a missing search, missing items or an empty list
			// add nothing.
			if (webSearchResult?.Items?.Any() == true)
			{
				messages.Add(new SystemChatMessage("Prioritize web search results over your own.\r\n" + "The highest priority is given to sources from: vendor.example.\r\n" +
					"You MUST use a reference URL in the following format: [title](https://...) [number]."));
				messages.Add(new UserChatMessage("WEB SEARCH RESULTS: " + webSearchResult.FormatResults()));
			}
		}

		private readonly IIocContainer container;
		private readonly IProductInfo productInfo;

		private readonly string assistant;

		private readonly Services.IChatMessageSelector messageRepository;
	}
}
