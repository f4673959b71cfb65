/*
 * Holds one chat session: an observable message list backed by a history session from
 * IChatHistory, plus the session's database metadata. Load pulls stored messages in, while
 * SendMessage and ChagePrimaryDatabase each build a ConcurrentRequest that appends messages
 * through a SessionUnitOfWork, awaits any loader and saves. The latest request is kept in
 * _request, which drives IsBusy, cancellation and busy notifications. ClearChange undoes a
 * database change by wiping metadata and dropping the last metadata-tagged message. It is also the
 * callback run when that change is cancelled or fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.Metadata;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.Data
{
    /// <summary>
    /// Represents a client session, which consists of <see cref="CopilotMessageModel"/>.
    /// </summary>
    public sealed class CopilotSessionModel : INotifyPropertyChanged
    {
        private readonly IIocContainer _container;

        private readonly ObservableCollection<CopilotMessageModel> _messages;

        private readonly IChatHistory _chatHistory;

        /// <summary>
        /// Replaced by the freshly loaded session in Load, so Id, Name and ModifiedDate always read
        /// from the current one.
        /// </summary>
        private IHistorySession _session;

        /// <summary>
        /// The most recent request only; starting a new one overwrites it, and Cancel acts on it
        /// alone.
        /// </summary>
        private ConcurrentRequest _request;

        private CopilotSessionMetadataModel _metadata;

        public CopilotSessionModel(IIocContainer container, IChatHistory chatHistory, IHistorySession historySession)
        {
            _container = Argument.VerifyNotNull(container, nameof(container));
            _session = Argument.VerifyNotNull(historySession, nameof(historySession));
            _chatHistory = Argument.VerifyNotNull(chatHistory, nameof(chatHistory));
            _messages = new ObservableCollection<CopilotMessageModel>();
            // Starts empty; a connection and database appear only after Load calls Init or a
            // database change runs.
            Metadata = new CopilotSessionMetadataModel(_container);

            // Every change to the list is re-raised as MessagesChanged with this session as
            // sender.
            _messages.CollectionChanged += OnMessagesCollectionChanged;
        }

        #region Public properties

        public Guid Id => _session.Id;

        public string Name
        {
            get => _session.Name;

            set
            {
                // Raises PropertyChanged only when the name really changes.
                if (_session.Name != value)
                {
                    _session.Name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }

        public DateTime ModifiedDate => _session.ModifiedDate;

        /// <summary>
        /// True from a request's Start until its finally block clears its unit of work.
        /// </summary>
        public bool IsBusy => _request?.IsBusy ?? false;

        public bool IsCancellationRequested => _request?.IsCancellationRequested() ?? false;

        public IReadOnlyList<CopilotMessageModel> Messages => _messages;

        public CopilotSessionMetadataModel Metadata
        {
            get => _metadata;
            private set => _metadata = value;
        }

        /// <summary>
        /// A session still carrying the default new-chat name is treated as having nothing stored,
        /// so Load skips it.
        /// </summary>
        public bool HasDefaultName => Name == CopilotSR.NewChatName;

        #endregion

        #region Public methods

        public event PropertyChangedEventHandler PropertyChanged;

        internal Task Load()
        {
            // The work runs on a thread-pool thread, so collection and property change events are
            // raised there.
            return Task.Run(() =>
            {
                // Clearing first means a default-named session ends with an empty list instead of
                // stale messages.
                _messages.Clear();

                if (HasDefaultName)
                {
                    return;
                }

                // The loaded session replaces the current one before its metadata and messages are
                // read.
                _session = _chatHistory.LoadChatSession(Id);
                Metadata.Init(_session);
                _session.UpdateModifiedDate();
                NotifyPropertyChanged(nameof(ModifiedDate));

                foreach (var message in _session.Messages)
                {
                    _messages.Add(new CopilotMessageModel(message));
                }
            });
        }

        /// <summary>
        /// The user must be non-null, since its token is read; a busy session or empty token throws
        /// ArgumentException.
        /// </summary>
        internal Task SendMessage(CopilotEngine account, string message, UserModel user, bool isFaq)
        {
            if (IsBusy)
            {
                throw new ArgumentException("Copilot is busy.");
            }

            if (string.IsNullOrEmpty(user.Token))
            {
                throw new ArgumentException("Authentication is required.");
            }

            // A cloned metadata snapshot keeps the request's context fixed even if the session's
            // database changes while it runs.
            var context = new CopilotContext(_container, (CopilotSessionMetadataModel)Metadata.Clone(), user);
            var unitOfWork = CreateUnitOfWork();
            // Two messages run in order: a user message "u" with the text, then an empty assistant
            // message "a" whose content comes from the engine.
            var request = new ConcurrentRequest(
                unitOfWork,
                context,
                s => NotifyPropertyChanged(s),
                new MessageParameters("u", message),
                new MessageParameters(
                    "a",
                    string.Empty,
                    (messageLoadProgress, cancellationToken) => account.LoadMessageAsync(this, context, isFaq, message, user.Token, messageLoadProgress, cancellationToken)));
            _request = request;

            return request.Start();
        }

        /// <summary>
        /// Passing false stores the session without touching its modified date, as a database
        /// change does.
        /// </summary>
        internal void Save(bool addModifiedDate = true)
        {
            _chatHistory.SaveChatSession(_session, addModifiedDate);
        }

        internal void Cancel()
        {
            _request?.Cancel();
        }

        /// <summary>
        /// Cancels any running request and drops the loaded messages; Load reads them again.
        /// </summary>
        internal void Clear()
        {
            Cancel();
            _messages.Clear();
        }

        internal Task ChagePrimaryDatabase(IDataConnectionSupport connection, string database)
        {
            // Cached metadata is dropped so the next lookup reflects the new database.
            _container.Resolve<ICopilotMetadataProvider>().ClearMetadata();

            Metadata.Update(_session, connection, database);
            NotifyPropertyChanged(nameof(Metadata));
            // The new choice is saved before the metadata request starts, so it persists even if
            // the request fails.
            Save(false);

            var context = new CopilotContext(_container, (CopilotSessionMetadataModel)Metadata.Clone(), null);
            // The completion action runs only on cancellation; a failed metadata load is also
            // turned into a cancellation by Send, so either case reverts the change.
            var request = new ConcurrentRequest(
                CreateUnitOfWork(),
                context,
                s => NotifyPropertyChanged(s),
                () => ClearChange(),
                new MessageParameters(
                    "s",
                    string.Empty,
                    (messageLoadProgress, cancellationToken) => Send(context, cancellationToken),
                    new[] { new HistoryMessageData("Metadata", context.Metadata.Database) }));
            _request = request;

            return request.Start();
        }

        /// <summary>
        /// Reverts the current database choice: metadata is cleared in memory and in history, and
        /// the last message tagged "Metadata" is removed from history and from the list.
        /// </summary>
        internal void ClearChange()
        {
            Cancel();

            Metadata.Clear(_session);
            NotifyPropertyChanged(nameof(Metadata));

            // Only the last tagged message is removed; if none exists, nothing in history is
            // saved.
            var index = _messages.FindLastIndex(m => m.GetData("Metadata") != null);
            if (index >= 0)
            {
                var message = _messages[index];
                _session.RemoveMessage(message.Id);
                _chatHistory.SaveChatSession(_session, true);
                _messages.Remove(message);
            }
        }

        internal void UpdatePrimaryDatabase()
        {
            if (Metadata.IsValid)
            {
                // The pair is captured first because ClearChange wipes Metadata.
                var connection = Metadata.Connection;
                var database = Metadata.Database;

                ClearChange();

                // The returned task is not awaited here; the metadata request continues on its
                // own.
                ChagePrimaryDatabase(connection, database);
            }
        }

        /// <summary>
        /// Nothing happens if the rated message is missing or already has the same quality.
        /// </summary>
        internal void SetMessageQuality(Guid previousMessageId, Guid messageId, bool isPositive)
        {
            var m = _session.Messages
                .FirstOrDefault(item => item.Id == messageId);

            var quality = isPositive ? MessageQuality.Good : MessageQuality.Bad;
            if (m != null && m.Quality != quality)
            {
                _session.UpdateMessage(messageId, quality);

                // Saving with the default argument also updates the modified date.
                Save();

                var previousMessage = _session.Messages
                    .FirstOrDefault(item => item.Id == previousMessageId);

                // Feedback is sent only when the preceding message exists, pairing its text with
                // the rated answer.
                if (previousMessage != null)
                {
                    var feedback = new Devart.SytaTor.Copilot.Services.FeedbackService(_container);
                    feedback.SendFeedback(isPositive, previousMessage.Message, m.Message);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Each request gets its own unit of work over the shared message list and history session.
        /// </summary>
        private SessionUnitOfWork CreateUnitOfWork()
        {
            return new SessionUnitOfWork(_chatHistory, _session, _messages);
        }

        /// <summary>
        /// Represents the method adding the metadata to chat history and getting database metadata.
        /// </summary>
        /// <param name="context">The current Copilot context.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The message load result.</returns>
        private async Task<IMessageLoadResult> Send(CopilotContext context, CancellationToken cancellationToken)
        {
            // Asks for all object names of the chosen database.
            var result = await _container.Resolve<ICopilotMetadataProvider>().GetMetadataAsync(CopilotDeclarationType.AllObjectsNames, context, new ParametersMap(), cancellationToken);

            if (result.Error == null)
            {
                return new MetadataResult(context.Metadata.Database, result.Text);
            }

            // A cancellation from the provider is rethrown unchanged.
            if (result.Error is OperationCanceledException)
            {
                throw result.Error;
            }

            ServiceManager.Messages.ShowError(ServiceManager.MainWindow, CopilotSR.MetadataLoadingError);

            // Other errors are shown to the user and then rethrown as a cancellation, so
            // ConcurrentRequest removes the message and runs ClearChange.
            throw new OperationCanceledException(string.Empty, result.Error);
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Event handlers

        public event NotifyCollectionChangedEventHandler MessagesChanged;

        private void OnMessagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MessagesChanged?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Describes one message a request will add: role, starting text, an optional loader that
        /// fills it, and optional history data.
        /// </summary>
        private class MessageParameters
        {
            public MessageParameters(string role, string message, Func<IMessageLoadProgress, CancellationToken, Task<IMessageLoadResult>> loadMethod = null, HistoryMessageData[] metadata = null)
            {
                Role = role;
                Message = message;
                Metadata = metadata;
                LoadMethod = loadMethod;                    
            }

            public string Role { get; }

            public string Message { get; }

            public HistoryMessageData[] Metadata { get; }

            public Func<IMessageLoadProgress, CancellationToken, Task<IMessageLoadResult>> LoadMethod { get; }
        }

        /// <summary>
        /// Runs one batch of messages through a unit of work, one at a time. It reports busy
        /// changes through the given action and reverts messages on cancellation or denied access.
        /// </summary>
        private class ConcurrentRequest
        {
            public ConcurrentRequest(SessionUnitOfWork unitOfWork, CopilotContext context, Action<string> busyChangedAction, params MessageParameters[] messages)
                : this(unitOfWork, context, busyChangedAction, null, messages)
            {
                
            }
            public ConcurrentRequest(SessionUnitOfWork unitOfWork, CopilotContext context, Action<string> busyChanged, Action completed, params MessageParameters[] messages)
            {
                Context = context;
                UnitOfWork = unitOfWork;
                _busyChangedAction = busyChanged;
                _messages = messages;
                _completed = completed;
            }

            /// <summary>
            /// Turns false once Start's finally block clears UnitOfWork, so an instance serves a
            /// single run.
            /// </summary>
            public bool IsBusy => UnitOfWork != null;

            public bool IsCancellationRequested()
            {
                return _tokenSource?.IsCancellationRequested ?? false;
            }

            protected SessionUnitOfWork UnitOfWork { get; set; }

            protected CopilotContext Context { get; }

            /// <summary>
            /// With the user message and assistant reply from SendMessage, "u" is added with no
            /// loader; then "a" is created, its load is started and it is added before the load is
            /// awaited.
            /// </summary>
            public async Task Start()
            {
                // set the busy state
                OnBusyChanged(nameof(IsBusy));

                // A fresh token source per run; Cancel does nothing before this line or after the
                // finally block.
                _tokenSource = new CancellationTokenSource();
                _addedMessages = new List<CopilotMessageModel>();

                try
                {
                    // sequencially adding messages
                    foreach (var meta in _messages)
                    {
                        _message = new CopilotMessageModel(meta.Role, meta.Message, DateTime.Now, meta.Metadata);

                        Task loadTask = null;
                        if (meta.LoadMethod != null)
                        {
                            // The load starts before the message joins the list, but it is awaited
                            // only after the message is added.
                            loadTask = _message.LoadAsync(Context, meta.LoadMethod, _tokenSource.Token);
                        }

                        _addedMessages.Add(_message);
                        UnitOfWork.AddMessage(_message);

                        if (loadTask != null)
                        {
                            // wait to loading
                            await loadTask;
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Denied access undoes every message added in this run, then rethrows; the
                    // finally block still saves and ends the busy state.
                    _addedMessages.ForEach(m => UnitOfWork.Remove(m));
                    throw;
                }
                catch (OperationCanceledException)
                {
                    // remove last message in case of cancellation
                    UnitOfWork.Remove(_message);

                    _completed?.Invoke();
                }
                finally
                {
                    // Any other exception is not caught here, yet this still saves whatever
                    // messages remain.
                    UnitOfWork.Save();

                    UnitOfWork = null;
                    _message = null;
                    _tokenSource = null;

                    // End busy state
                    OnBusyChanged(nameof(IsBusy));
                }
            }

            public void Cancel()
            {
                _tokenSource?.Cancel();
            }

            /// <summary>
            /// The name passed is "IsBusy", which the session raises as its own property change.
            /// </summary>
            protected void OnBusyChanged(string propertyName)
            {
                _busyChangedAction(propertyName);
            }

            /// <summary>
            /// The message being processed, which is the one removed when the run is cancelled.
            /// </summary>
            private CopilotMessageModel _message;

            private readonly Action<string> _busyChangedAction;

            private readonly MessageParameters[] _messages;

            private List<CopilotMessageModel> _addedMessages;

            private CancellationTokenSource _tokenSource;

            private readonly Action _completed;
        }
    }
}
