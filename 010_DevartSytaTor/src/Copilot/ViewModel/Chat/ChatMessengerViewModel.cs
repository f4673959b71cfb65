/*
 * Connects the chat UI to the shared CopilotModel. Changes to the model's message collection are
 * mirrored into a MessagesDataModel of per-role message view models, and changes to its properties
 * update the loading, waiting and database-label state. Prompts arrive either as PromptPayload
 * messages or from the Fix, Optimize and Explain commands. Each prompt is formatted into
 * MessageText and then either sent or left in the box for editing. SendMessageAsync hands the text
 * to the model, and while a reply is pending the same command cancels it instead. Dispose releases
 * the markdown renderer, the window-service hook and the messenger registration.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using ViewModelBase = Devart.ComponentModel.MVVM.ViewModelBase;
using DevExpress.Mvvm.POCO;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using Devart.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Prompts;
using Devart.SytaTor.Copilot.Resources;
using Devart.SytaTor.Copilot.View;
using Devart.SytaTor.Copilot.View.Attach;
using Devart.SytaTor.Copilot.ViewModel.Message;
using Devart.SytaTor.Copilot.ViewModel.WebSearch;
using Devart.SytaTor.StringTemplate;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Windows.Forms.Data;

namespace Devart.SytaTor.Copilot.ViewModel.Chat;

public class ChatMessengerViewModel : ViewModelBase, IDisposable
{
	private readonly IIocContainer container;
	private readonly CopilotModel copilotModel;
	private readonly Lazy<Markdown> markdown;
	private readonly Lazy<WebSearchImages> webSearchImages;
	private readonly IDisposable doWhenWindowServiceCreated;
	private readonly Lazy<IStringTemplate> templateEngine;
	private readonly IUiResources ui;
	private readonly System.ComponentModel.ISynchronizeInvoke dispatcher;
	private string messageSelectedText;
	private bool isLoading;
	private bool isWaiting;
	private Status status;
	private MessageViewModel selectedMessage;
	private string messageText;
	private readonly bool focusMessageEdit;
	private bool sendCodeInEditorDisabled;
	private bool isWebSearchChecked;
	/// <summary>
	/// Replaced with a new instance on a collection Reset rather than cleared, so bindings must
	/// follow the Messages property.
	/// </summary>
	private MessagesDataModel messages = new MessagesDataModel();

	public ChatMessengerViewModel(IIocContainer container)
	{
		this.container = Argument.VerifyNotNull(container, "container");
		copilotModel = container.Resolve<CopilotModel>();
		copilotModel.PropertyChanged += OnContentModelPropertyChanged;
		copilotModel.MessagesChanged += OnMessagesChanged;
		// Lets the Stop command's enabled state be refreshed on the UI thread when LoadingStatus
		// changes are raised from another thread.
		dispatcher = ServiceManager.SyncInvoke;
		// The renderer is only built when the first message view model is created, which is why
		// Dispose checks IsValueCreated.
		markdown = new Lazy<Markdown>(() => new Markdown(container));
		webSearchImages = new Lazy<WebSearchImages>(() => new WebSearchImages());
		templateEngine = new Lazy<IStringTemplate>(() => container.Resolve<IStringTemplate>());
		ui = container.Resolve<IUiResources>();

		// Once the window service exists, the handler is attached and run once with null so
		// SendCodeInEditorDisabled starts correct; the second delegate detaches it.
		doWhenWindowServiceCreated = ServiceManager.DoWhenServiceCreated<IWindowService>(w => {
			w.WindowActivated += WindowService_WindowActivated;
			WindowService_WindowActivated(null);
		}, w => {
			w.WindowActivated -= WindowService_WindowActivated;
		});

		((IMessenger)Messenger.Default).Register<PromptPayload>(this, m => ExecutePromptAsync(m.Name, m.Parameters, default(PromptBehavior?), m.NewChat));
	}

	public void Dispose()
	{
		if (markdown.IsValueCreated) {
			markdown.Value.Dispose();
		}
		doWhenWindowServiceCreated?.Dispose();
		((IMessenger)Messenger.Default).Unregister<PromptPayload>(this);
	}

	/// <summary>
	/// Falls back to "User" when there is no user or the user has no name.
	/// </summary>
	public virtual string GreetingTextLine1 => string.Format(CopilotSR.GreetingTextLine1, copilotModel.User?.Name ?? "User");

	public virtual string GreetingTextLine2 => CopilotSR.GreetingTextLine2;

	public virtual bool IsTrial => copilotModel.User?.License?.IsTrial == true;

	public virtual string TrialTextStart => CopilotSR.TrialTextStart;

	public virtual string TrialTextEnd => CopilotSR.TrialTextEnd;

	public virtual string TrialDays {
		get {
			if (IsTrial && copilotModel.User?.License is {} license) {
				// Ceiling rounds partial days up: an expiry 2.25 days after today's midnight gives
				// 3, shown as "3 days"; any value of 1 or less, including 0 or negative, uses the
				// singular unit.
				double days = Math.Ceiling((license.ExpiryDate - DateTime.Today).TotalDays);
				string uom = days > 1 ? CopilotSR.TrialDays : CopilotSR.TrialDay;
				return $"{days} {uom}";
			}
			return String.Empty;
		}
	}

	public virtual string ExplainText => CopilotSR.ExplainCmdText;

	public virtual string OptimizeText => CopilotSR.OptimizeCmdText;

	public virtual string FixText => CopilotSR.FixCmdText;

	public virtual Status Status {
		get => status;
		set => status = value;
	}

	public virtual MessagesDataModel Messages {
		get => messages;
		set => messages = value;
	}

	public virtual MessageViewModel SelectedMessage {
		get => selectedMessage;
		set => selectedMessage = value;
	}

	public virtual string MessageSelectedText {
		get {
			return messageSelectedText;
		}
		set {
			if (messageSelectedText != value) {
				messageSelectedText = value;
				this.RaiseCanExecuteChanged(x => x.CopySelectedText());
			}
		}
	}

	public virtual string MessageText {
		get => messageText;
		set => messageText = value;
	}

	public virtual bool IsWaiting {
		get => isWaiting;
		set => SetPropertyValue(ref isWaiting, value);
	}

	public virtual bool IsLoading {
		get => isLoading;
		set => SetPropertyValue(ref isLoading, value);
	}

	public virtual bool SendCodeInEditorDisabled {
		get => sendCodeInEditorDisabled;
		set => sendCodeInEditorDisabled = value;
	}

	public virtual bool FocusMessageEdit => focusMessageEdit;

	public virtual bool IsWebSearchChecked {
		get => isWebSearchChecked;
		set => isWebSearchChecked = value;
	}

	/// <summary>
	/// False when there is no active session.
	/// </summary>
	public bool IsDatabaseAttached => copilotModel.ActiveSession?.Metadata.IsValid ?? false;

	public string WebSearchText => CopilotSR.WebSearchText;

	public string AttachDatabaseText {
		get {
			// An attached database shows its metadata name; otherwise the label invites the user
			// to attach one, worded with the UI's term for a database.
			if (!string.IsNullOrEmpty(copilotModel.ActiveSession?.Metadata.Name)) {
				return copilotModel.ActiveSession?.Metadata.Name;
			}
			return string.Format(CopilotSR.AttachDatabaseText, ui.Database);
		}
	}

	public string SendButtonToolTip => CopilotSR.SendButtonToolTip;

	public string StopButtonToolTip => CopilotSR.StopButtonToolTip;

	public ToolTipControlInfo AttachDatabaseTooltip {
		get {
			if (IsDatabaseAttached == false) {
				return new ToolTipControlInfo(null, string.Format(CopilotSR.AttachDatabaseTooltip, ui.Database));
			} else {
				return GetConnectionToolTip(copilotModel.ActiveSession.Metadata.Connection,
					copilotModel.ActiveSession?.Metadata.Database);
			}
		}
	}

	/// <summary>
	/// Strips a leading "database." from the connection name: with database "Sales", the name
	/// "Sales.Server1" becomes "Server1", while a name without that prefix is kept whole.
	/// </summary>
	public static (string Database, string Name, Image Icon) GetConnectionTooltipInfo(IDataConnectionSupport connectionSupport, string database)
	{
		string prefix = database + ".";
		var name = connectionSupport.Name.StartsWith(prefix) ? connectionSupport.Name.Substring(prefix.Length) : connectionSupport.Name;
		return (database, name, ServiceManager.Images.GetImage(1006, SkinColors.Regular));
	}

	private static ToolTipControlInfo GetConnectionToolTip(IDataConnectionSupport connection, string database)
	{
		var tuple = GetConnectionTooltipInfo(connection, database);
		// Renders as bold database, a dot, then the name; with no database only the name is shown.
		return new ToolTipControlInfo {
			Text = tuple.Database.IsNullOrEmpty()
				? tuple.Name
				: $"<b>{tuple.Database}</b>.{tuple.Name}",
			ImageOptions = { Image = tuple.Icon }
		};
	}

	/// <summary>
	/// Unknown prompt names are ignored. An explicit behavior overrides the prompt's own. The new
	/// session is started before MessageText is set because an ActiveSession change empties
	/// MessageText. Any behavior other than Send or Edit only fills the box.
	/// </summary>
	private async Task ExecutePromptAsync(string name, IEnumerable<KeyValuePair<string, object>> parameters, PromptBehavior? behavior, bool newSession)
	{
		var prompt = copilotModel.GetPrompt(name);
		if (prompt is not null)
		{
			if (newSession)
			{
				await copilotModel.StartNewSessionAsync();
			}

			var actualBehavior = !behavior.HasValue ? prompt.Behavior : behavior;

			MessageText = prompt.FormatTemplate(parameters);

			if(actualBehavior == PromptBehavior.Send)
			{
				await SendMessageAsync();
			}
			else if (actualBehavior == PromptBehavior.Edit)
			{
				// Tells the view to focus the message editor so the user can adjust the text
				// before sending.
				RaisePropertyChanged(nameof(FocusMessageEdit));
			}
		}
	}

	private MessageViewModel CreateMessageViewModel(CopilotMessageModel message)
	{
		// The role codes map to user, AI and system messages. A system message without "Metadata"
		// data is shown as an AI message, and any other role throws.
		if (message.Role == "u") {
			return new UserMessageViewModel(message, markdown.Value);
		}
		if (message.Role == "a") {
			return new AiMessageViewModel(message, markdown.Value, webSearchImages.Value);
		}
		if (message.Role == "s") {
			if (message.GetData("Metadata") == null) {
				return new AiMessageViewModel(message, markdown.Value, webSearchImages.Value);
			}
			return new MetadataMessageViewModel(message, markdown.Value);
		}

		throw new NotSupportedException("Unknown message role: " + message.Role);
	}

	/// <summary>
	/// Attach, detach and refresh all act on ActiveSession directly and require a session to exist.
	/// </summary>
	public void AttachDatabase(AttachDatabaseEventArgs args)
	{
		copilotModel.ActiveSession.ChagePrimaryDatabase(args.ConnectionSupport, args.DatabaseName);
	}

	public void DetachDatabase()
	{
		copilotModel.ActiveSession.ClearChange();
	}

	public void RefreshDatabase()
	{
		copilotModel.ActiveSession.UpdatePrimaryDatabase();
	}

	public void UpdateMessageText()
	{
		// Lets the view re-evaluate whether Send is enabled after the text changes.
		this.RaiseCanExecuteChanged(x => x.SendMessageAsync());
	}

	public async Task SendMessageAsync()
	{
		// While a reply is pending, the send command acts as stop: it cancels and sends nothing.
		if (IsWaiting == true)
		{
			copilotModel.ActiveSession?.Cancel();
			return;
		}
		if (!string.IsNullOrWhiteSpace(MessageText))
		{
			// The text is captured and the box cleared before the await, so the user can type
			// while the prompt runs. On failure the text is not restored and the error goes to
			// HandleException.
			string messageText = MessageText;
			Status = null;
			MessageText = string.Empty;

			try
			{
				await copilotModel.CreatePromptAsync(messageText, IsWebSearchChecked);
				// Web search applies to a single prompt and is reset only when sending succeeds.
				IsWebSearchChecked = false;
			}
			catch (Exception x)
			{
				ServiceManager.HandleException(this, x);
			}
		}
	}

	public bool CanStop()
	{
		// True only while the session is busy and cancellation has not yet been requested, so the
		// button disables after one click.
		return copilotModel.ActiveSession is { IsBusy: true, IsCancellationRequested: false };
	}

	public void Stop()
	{
		copilotModel.ActiveSession?.Cancel();

		// Re-evaluates CanStop right away, since the session now reports a pending cancellation.
		this.RaiseCanExecuteChanged(vm => vm.Stop());
	}

	public void WebSearchClick()
	{
		IsWebSearchChecked = !IsWebSearchChecked;
	}

	public void MessageBadResponse()
	{
		RateResponse(false);
	}

	public void MessageGoodResponse()
	{
		RateResponse(true);
	}

	internal void CopyToClipboard(string text, bool processSelection = true)
	{
		if (!string.IsNullOrEmpty(text))
		{
			// Text from a selection is passed through markdown normalization, while whole messages
			// are copied as stored. Null or empty text copies nothing.
			if (processSelection)
			{
				text = Markdown.Normalization(text);
			}
			ClipboardUtils.SetDataToClipboard(text);
		}
	}

	private void RateResponse(bool liked)
	{
		// Rating applies only to an AI message linked to the user message it answers; both ids are
		// sent.
		if (SelectedMessage is AiMessageViewModel aiMessage && aiMessage.UserMessage is { } userMessage)
		{
			copilotModel.ActiveSession.SetMessageQuality(userMessage.MessageId, aiMessage.MessageId, liked);
		}
	}

	private async Task QueryTokensAsync()
	{
		var messageBoxService = ServiceManager.Messages;
		// The confirmation is shown only when the model reports that the request went out.
		if (await copilotModel.QueryMoreTokensAsync()) {
			messageBoxService.ShowInformation(ServiceManager.MainWindow, CopilotSR.TokenQuerySentMessage);
		}
	}

	public void CopyMessage()
	{
		CopyToClipboard(SelectedMessage?.Text, false);
	}

	public bool CanCopySelectedText()
	{
		return true;
	}

	public void CopySelectedText()
	{
		// With no text selected inside the message, the whole selected message is copied instead.
		if (string.IsNullOrEmpty(MessageSelectedText))
		{
			CopyMessage();
		}
		else
		{
			CopyToClipboard(MessageSelectedText);
		}
	}

	internal void OpenInNewDocument(string code)
	{
		IOpenDocumentProvider dp = container.Resolve<IOpenDocumentProvider>();
		// With a valid attached database the SQL opens on that connection and database; otherwise
		// it opens in the context of the container's Id.
		if (copilotModel.ActiveSession.Metadata.IsValid) {
			dp.OpenSqlDocumentAsync(code, copilotModel.ActiveSession.Metadata.Connection.DataConnectionModel,
				copilotModel.ActiveSession.Metadata.Database);
		} else {
			dp.OpenSqlDocumentAsync(code, container.Id);
		}
	}

	internal void InsertIntoEditor(string code)
	{
		var window = ServiceManager.Windows.ActiveDocumentWindow;
		if (window?.Document is ICodeEditorHost host)
		{
			// An empty selection inserts at the caret; otherwise the selected text is replaced.
			// The window is then switched to its Code view and brought forward.
			if (host.Selection.IsEmpty)
			{
				host.ReplaceText(host.CaretPosition, host.CaretPosition, code);
			}
			else
			{
				host.ReplaceText(host.Selection.Start, host.Selection.End, code);
			}

			window.ShowView("Code", false);
			window.Show();
		}
	}

	public void HyperlinkClick(ColumnViewHyperlinkClickEventArgs args)
	{
		// Only the "query-tokens" link is handled here; other links stay unhandled for default
		// processing. The token request runs without being awaited.
		if (args.Href == "query-tokens") {
			QueryTokensAsync();
			args.Handled = true;
		}
	}

	public void FixSql()
	{
		// Edit forces the prompt into the box without sending, whatever behavior the prompt itself
		// declares; the same applies to Optimize and Explain.
		ExecutePromptAsync("Fix", null, PromptBehavior.Edit, false);
	}

	public void OptimizeSql()
	{
		ExecutePromptAsync("Optimize", null, PromptBehavior.Edit, false);
	}

	public void ExplainSql()
	{
		ExecutePromptAsync("Explain", null, PromptBehavior.Edit, false);
	}

	public void UpdateVisualStyle()
	{
		// Rebuilds each message's cached presentation, for example after a skin change.
		Messages.ForEach(m => m.Reset());
	}

	private void WindowService_WindowActivated(IWindow window)
	{
		var document = ServiceManager.Windows.ActiveDocumentWindow;
		// The window argument is ignored. Sending code is disabled unless the active document is a
		// code editor that can replace text.
		SendCodeInEditorDisabled = !((document?.Document as ICodeEditorHost)?.CanReplaceText ?? false);
	}

	private void OnMessagesChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		// Added items are appended in one batch between BeginUpdate and EndUpdate. Removed items
		// are matched by Id and skipped if absent. Replace and Move actions are not handled.
		if (e.Action == NotifyCollectionChangedAction.Reset)
		{
			Messages = new MessagesDataModel();
		}
		else if (e.Action == NotifyCollectionChangedAction.Add)
		{
			Messages.BeginUpdate();
			foreach (CopilotMessageModel item in e.NewItems)
			{
				Messages.Add(CreateMessageViewModel(item));
			}
			Messages.EndUpdate();
		}
		else if (e.Action == NotifyCollectionChangedAction.Remove)
		{
			Messages.BeginUpdate();
			foreach (CopilotMessageModel item in e.OldItems)
			{
				var message = Messages.FirstOrDefault(mvm => item.Id == mvm.MessageId);
				if (message is not null)
				{
					Messages.Remove(message);
				}
			}
			Messages.EndUpdate();
		}
	}

	private void OnContentModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == "LoadingStatus")
		{
			// The two flags are exclusive because each matches a different LoadingStatus value;
			// any other status clears both.
			IsLoading = copilotModel.LoadingStatus == CopilotModelLoadingStatus.ChatHistoryLoad;
			IsWaiting = copilotModel.LoadingStatus == CopilotModelLoadingStatus.ChatSessionOperation;

			dispatcher.InvokeIfRequired(() => this.RaiseCanExecuteChanged(vm => vm.Stop()), true);
		}
		else if (e.PropertyName == "ActiveSession")
		{
			// Switching sessions discards the draft and refreshes the database label; a Metadata
			// change only refreshes the label.
			MessageText = string.Empty;
			RaisePropertyChanged("AttachDatabaseText");
		}
		else if (e.PropertyName == "Metadata")
		{
			RaisePropertyChanged("AttachDatabaseText");
		}
	}
}
