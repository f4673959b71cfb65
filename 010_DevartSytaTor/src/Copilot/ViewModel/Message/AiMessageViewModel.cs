using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.View;
using Devart.SytaTor.Copilot.ViewModel.WebSearch;
using Devart.Windows.Forms.Data;

namespace Devart.SytaTor.Copilot.ViewModel.Message
{
	public class AiMessageViewModel : MessageViewModel
	{
		private string _content;
		private string _status;
		private MessageViewModel _userMessage;

		internal AiMessageViewModel(CopilotMessageModel message, 
			Markdown formatter, 
			WebSearchImages webSearchImages) : 
			base(message, formatter, webSearchImages)
		{
		}

		/// <summary>
		/// _status is set only by GetStatus; until it matches one of these types, the stored text
		/// is shown.
		/// </summary>
		public override string Text
		{
			get
			{
				switch (_status) 
				{
					case "ServiceError":
						return CopilotSR.ServiceErrorMessage;
					case "ModerationFailed":
						return CopilotSR.ModerationMessage;
					default:
						return base.Text;
				}
			}
		}

		public override string Content
		{
			get
			{
				if (IsLoading)
				{
					// Loading output is not cached, because it changes with each progress update.
					return Formatter.Format(this.Message.LoadingProgress);					
				}
				if (string.IsNullOrEmpty(_content))
				{
					// An empty Text is returned as-is and is not cached, so formatting is retried
					// on the next read.
					if (string.IsNullOrEmpty(this.Text))
					{
						return this.Text;
					}
					return _content = Formatter.Format(this.Text);
				}
				return _content;
			}
		}

		public MessageViewModel UserMessage
		{
			get { return _userMessage; }
			internal set { _userMessage = value; }
		}

		/// <summary>
		/// Clearing the cache makes the next Content read format the current Text again.
		/// </summary>
		public override void Reset()
		{
			_content = null;
			base.Reset();
		}

		protected override Status GetStatus(CopilotMessageModel message)
		{
			// The first matching entry wins. ServiceError gives an error status, the next three
			// give warnings, and MetadataRequired gives success. With no match, _status is left
			// unchanged and null is returned.
			if (message.Data != null)
			{
				HistoryMessageData index = message.GetData("ServiceError");
				if (index != null)
				{
					_status = index.Type;
					return new Status(StatusKind.Error, index.Data as string);
				}
				HistoryMessageData chat = message.GetData("ModerationFailed");
				if (chat != null)
				{
					_status = chat.Type;
					return new Status(StatusKind.Warning, chat.Data as string);
				}
				HistoryMessageData actionBatch = message.GetData("TokenLimitExceeded");
				if (actionBatch != null)
				{
					_status = actionBatch.Type;
					return new Status(StatusKind.Warning, actionBatch.Data as string);
				}
				HistoryMessageData progressSteps = message.GetData("TokenQuotaNearLimit");
				if (progressSteps != null)
				{
					_status = progressSteps.Type;
					return new Status(StatusKind.Warning, progressSteps.Data as string);
				}
				HistoryMessageData metadataRequired = message.GetData("MetadataRequired");
				if (metadataRequired != null)
				{
					_status = metadataRequired.Type;
					return new Status(StatusKind.Success, metadataRequired.Data as string);
				}
			}
			return null;
		}

		protected override void OnMessagePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnMessagePropertyChanged(sender, e);
			// Raising Content here lets bound views re-read the formatted progress text.
			if (e.PropertyName == "LoadingProgress")
			{
				RaisePropertyChanged("Content");
			}
		}
	}
}
