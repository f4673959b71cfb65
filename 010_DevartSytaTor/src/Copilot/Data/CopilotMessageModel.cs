/*
 * Wraps one chat history message and fills it from an asynchronous load. LoadAsync runs the
 * caller's load function and passes this model as the progress sink, so the function can report
 * progress through SetProgress. It then turns the result or the exception into the message text,
 * extra typed data entries and the Storable flag. The finally block always clears the loading
 * state and signals a change to Message. Cancellation and access errors propagate, and all other
 * failures become an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.Metadata;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.Data
{
	public class CopilotMessageModel : BindableBase, IMessageLoadProgress
	{
		/// <summary>
		/// These strings are the Type keys of the HistoryMessageData entries added below, and
		/// GetData looks entries up by these keys.
		/// </summary>
		public const string MetadataRequiredStatus = "MetadataRequired";
		public const string ModerationFailedStatus = "ModerationFailed";
		public const string MetadataStatus = "Metadata";
		public const string ServerErrorStatus = "ServiceError";
		public const string TokenLimitExceededStatus = "TokenLimitExceeded";
		public const string TokenQuotaNearLimit = "TokenQuotaNearLimit";
		public const string WebSearchStatus = "WebSearch";

		IHistoryMessage _message;
		string _progress;
		bool _isLoading = false;
		/// <summary>
		/// Storable stays true unless SetError clears it.
		/// </summary>
		bool _storable = true;

		public CopilotMessageModel(IHistoryMessage message)
		{
			_message = message;
		}

		public CopilotMessageModel(string role, string message, DateTime createdAt, HistoryMessageData[] data)
			: this(new HistoryMessage(Guid.NewGuid(), role, message, createdAt, data)) {}

		public Guid Id => _message.Id;
		public string Role => _message.Role;
		public string Message {
			get => _message.Message;
			// This setter and the CreatedAt setter cast the wrapped message, so they work only
			// while it is the nested HistoryMessage; otherwise the cast throws
			// InvalidCastException.
			private set => ((HistoryMessage)_message).Message = value;
		}
		public DateTime CreatedAt {
			get => _message.CreatedAt;
			private set => ((HistoryMessage)_message).CreatedAt = value;
		}
		public HistoryMessageData[] Data => _message.Data;
		public MessageQuality Quality => _message.Quality;

		public bool IsLoading {
			get => _isLoading;
			private set => _isLoading = value;
		}

		public string LoadingProgress {
			get => _progress;
			private set {
				// Change notification fires only when the text differs, so repeating the same
				// progress string raises nothing.
				if (_progress != value) {
					_progress = value;
					OnPropertyChanged(nameof(LoadingProgress));
				}
			}
		}

		public bool Storable {
			get => _storable;
			private set => _storable = value;
		}

		public void SetProgress(string progress)
		{
			LoadingProgress = progress;
		}

		internal HistoryMessageData GetData(string type)
		{
			return _message.GetData(type);
		}

		internal void InitFromHistory(IHistoryMessage message)
		{
			_message = message;
		}

		internal async Task LoadAsync(CopilotContext context, Func<IMessageLoadProgress, System.Threading.CancellationToken, System.Threading.Tasks.Task<IMessageLoadResult>> loadTask, System.Threading.CancellationToken cancellation)
		{
			try
			{
				IsLoading = true;
				var task = loadTask(this, cancellation);
				IMessageLoadResult result;
				Exception error = null;
				try
				{
					result = await task;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (UnauthorizedAccessException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// Any other failure is traced and reported, then passed to SetResult as the
					// error instead of propagating.
					ServiceManager.TraceException(this, ex);
					ServiceManager.Analytics?.TrackInternalError(ex, new {
						hostLevel = false,
						hostId = new Guid("{C42535D3-D087-4F47-8832-0B2D97667CF4}")
					});
					result = null;
					error = ex;
				}
				// The timestamp becomes the completion time in local time, not the time the
				// request started.
				CreatedAt = DateTime.Now;
				SetResult(context, result, error);
			}
			finally
			{
				IsLoading = false;
				LoadingProgress = null;
				// The Message setter raises no notification, so the change is raised here once,
				// after any update.
				OnPropertyChanged(nameof(Message));
			}
		}

		void SetResult(CopilotContext context, IMessageLoadResult result, Exception error)
		{
			if (error != null)
			{
				SetError(error);
			}
			else if (result is ModerationFailedResult moderationFailed)
			{
				// When moderation fails, Message stays as it was and only a status entry carrying
				// the moderation text is added.
				_message.AddData(new HistoryMessageData(ModerationFailedStatus, CopilotSR.ModerationMessage));
			}
			else if (result is MetadataResult metadataResult)
			{
				Message = result.Result;
			}
			else if (result is ChatCompletionResult chatResult)
			{
				context.User.UpdateBalance(chatResult.Balance);
				Message = result.Result;

				// The metadata-required entry is added only if session metadata is invalid and at
				// least one tool call used an IMetadataTool.
				if (!context.Metadata.IsValid)
				{
					bool metadataUsed = chatResult.ToolCalls.Any(t => t.Tool is IMetadataTool);
					if (metadataUsed)
					{
						_message.AddData(new HistoryMessageData(MetadataRequiredStatus, CopilotSR.MetadataRequiredMessage));
					}
				}

				if (context.User.IsTokenQuotaNearLimit)
				{
					// The value shown is the used share, for example 100 - 15 remaining = 85.
					_message.AddData(new HistoryMessageData(TokenQuotaNearLimit, string.Format(CopilotSR.TokenQuotaNearLimit, 100 - context.User.TokensRemainingPercent)));
				}

				if (chatResult.WebSearchResult?.Items != null)
				{
					_message.AddData(new HistoryMessageData(WebSearchStatus, chatResult.WebSearchResult));
				}
			}
			else
			{
				// Any other result type, including MetadataResult above, only replaces the text.
				Message = result.Result;
			}
		}

		void SetError(Exception ex)
		{
			if (ex is CopilotServiceException chatServiceEx)
			{
				// Only Length, ContentFilter and TokenLimitExceeded get their own text; any other
				// reason shows the generic service error.
				var message = chatServiceEx.Reason switch {
					ChatFinishReason.Length => CopilotSR.MessageLengthStatus,
					ChatFinishReason.ContentFilter => CopilotSR.ModerationMessage,
					ChatFinishReason.TokenLimitExceeded => CopilotSR.TokenExceededStatus,
					_ => CopilotSR.ServiceErrorMessage,
				};

				Message = message;
				// Only truncated or filtered replies stay storable; for example, a
				// TokenLimitExceeded failure makes the message non-storable.
				Storable = chatServiceEx.Reason == ChatFinishReason.Length || chatServiceEx.Reason == ChatFinishReason.ContentFilter;
				// The exception text is stored under the TokenLimitExceeded key, whatever the
				// reason.
				_message.AddData(new HistoryMessageData(TokenLimitExceededStatus, chatServiceEx.Message));
			}
			else
			{
				// A non-service exception leaves Message unchanged and records its text under the
				// service-error key.
				_message.AddData(new HistoryMessageData(ServerErrorStatus, ex.Message));
				Storable = false;
			}
		}

		class HistoryMessage : IHistoryMessage
		{
			readonly List<HistoryMessageData> _data;
			readonly Guid _id;
			readonly string _role;
			readonly MessageQuality _quality;

			public HistoryMessage(Guid id, string role, string message, DateTime createdAt, HistoryMessageData[] data)
			{
				_id = id;
				_role = role;
				Message = message;
				CreatedAt = createdAt;
				// The incoming array is copied into a new list, so later AddData calls never
				// change the caller's array, and a null array becomes an empty list.
				_data = data != null ? new List<HistoryMessageData>(data) : new List<HistoryMessageData>();
			}

			public Guid Id => _id;
			public string Role => _role;
			public string Message { get; set; }
			public DateTime CreatedAt { get; set; }
			/// <summary>
			/// Each read returns a new array copy, so changing it does not alter the stored
			/// entries.
			/// </summary>
			public HistoryMessageData[] Data => _data.ToArray();
			public MessageQuality Quality => _quality;

			public void AddData(HistoryMessageData data)
			{
				_data.Add(data);
			}

			public HistoryMessageData GetData(string type)
			{
				return _data.FirstOrDefault(d => d.Type == type);
			}
		}
	}
}
