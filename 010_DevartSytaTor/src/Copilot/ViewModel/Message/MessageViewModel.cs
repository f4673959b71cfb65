/*
 * Base view model for one chat message. It reads text, loading state and rating from a
 * CopilotMessageModel and derives a status and a numbered list of web sources from it. Status
 * comes from the virtual GetStatus, which subclasses override. Both status and web sources are
 * recomputed whenever the message raises a change for its Message property. Derived types override
 * Text, Content or StatusVisible to change what is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.View;
using Devart.SytaTor.Copilot.Data.WebSearch;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.ViewModel.WebSearch;
using Devart.SytaTor.Copilot.Resources;
using Devart.Windows.Forms.Data;

namespace Devart.SytaTor.Copilot.ViewModel.Message
{
	public abstract class MessageViewModel : ModelObject
	{
		private Status _status;
		private bool? _webSourcesVisible;
		private IEnumerable<WebSearchViewModel> _webSources;
		private readonly Markdown _formatter;
		private readonly CopilotMessageModel _message;
		private WebSearchImages _webSearchImages;

		/// <summary>
		/// GetStatus is virtual and is called here, before a derived constructor body runs, so
		/// overrides see only base state.
		/// </summary>
		internal MessageViewModel(CopilotMessageModel message, Markdown formatter, WebSearchImages webSearchImages)
		{
			_message = message;
			_formatter = formatter;
			_webSearchImages = webSearchImages;
			Status = GetStatus(Message);
			UpdateWebSources();
			Message.PropertyChanged += OnMessagePropertyChanged;
		}

		public Guid MessageId => Message.Id;

		public virtual string Text => Message.Message;

		public virtual bool StatusVisible => !string.IsNullOrEmpty(StatusText);

		/// <summary>
		/// A null status, or any other kind, maps to an empty image name.
		/// </summary>
		public string StatusImage
		{
			get
			{
				if (Status?.Kind == StatusKind.Information)
				{
					return CopilotImageNames.StatusInformation;
				}
				else if (Status?.Kind == StatusKind.Warning)
				{
					return CopilotImageNames.StatusWarning;
				}
				else if (Status?.Kind == StatusKind.Error)
				{
					return CopilotImageNames.StatusInvalid;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string GoodResponseImage
		{
			get
			{
				if (Message.Quality == MessageQuality.Good)
				{
					return "GoodResponseChecked";
				}
				else
				{
					return "GoodResponse";
				}
			}
		}

		public string BadResponseImage
		{
			get
			{
				if (Message.Quality == MessageQuality.Bad)
				{
					return "BadResponseChecked";
				}
				else
				{
					return "BadResponse";
				}
			}
		}

		public bool GoodResponseVisible
		{
			// Both rating buttons show while the message is unrated; once rated, only the chosen
			// one stays visible.
			get { return (Message.Quality == MessageQuality.None || Message.Quality == MessageQuality.Good); }
		}

		public bool BadResponseVisible
		{
			get {  return (Message.Quality == MessageQuality.None || Message.Quality == MessageQuality.Bad); }
		}

		public string StatusText => Status?.Description;

		public bool IsLoading => Message.IsLoading;

		public string LoadingProgress => Message.LoadingProgress;

		public virtual bool WebSourcesVisible
		{
			get
			{
				// Null, meaning not yet computed, counts as hidden.
				return _webSourcesVisible == true;
			}

			private set
			{
				_webSourcesVisible = value;
			}
		}

		public IEnumerable<WebSearchViewModel> WebSources
		{
			get
			{
				return _webSources;
			}

			private set
			{
				_webSources = value;
			}
		}

		public virtual string Content => Text;

		internal Markdown Formatter => _formatter;

		protected CopilotMessageModel Message => _message;

		protected Status Status
		{
			get => _status;
			private set => _status = value;
		}

		public virtual void Reset()
		{

		}

		/// <summary>
		/// Compares by reference, not by message content; this is an overload, not an override of
		/// object.Equals.
		/// </summary>
		public bool Equals(CopilotMessageModel message)
		{
			return ReferenceEquals(Message, message);
		}

		protected virtual Status GetStatus(CopilotMessageModel message)
		{
			return null;
		}

		protected virtual void OnMessagePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other property changes, such as loading progress, leave status and web sources as
			// they are.
			if (e.PropertyName == nameof(CopilotMessageModel.Message))
			{
				Status = GetStatus(Message);
				UpdateWebSources();
			}
		}

		private void UpdateWebSources()
		{
			// Sources come from the data entry named WebSearch. Numbering starts at 1 because the
			// count is read before each add, so three items get 1, 2 and 3. A result with no items
			// gives an empty list that stays hidden.
			var webSearchData = (Message.GetData("WebSearch")?.Data as WebSearchResult);
			if (webSearchData != null)
			{
				var webSources = new List<WebSearchViewModel>();
				foreach(var webSource in webSearchData.Items)
				{
					webSources.Add(new WebSearchViewModel(webSources.Count + 1, webSource, _webSearchImages));
				}
				WebSources = webSources;
				WebSourcesVisible = webSources.Count > 0;
			}
			else
			{
				WebSources = null;
				WebSourcesVisible = false;
			}
		}
	}
}
