using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Copilot.Client;
using Devart.SytaTor.Copilot.Data.Prompts;
using Devart.SytaTor.Copilot.History;
using Devart.Shell;
using Result = Devart.ComponentModel.Runtime.Result;
using Severity = Devart.ComponentModel.Runtime.Severity;

namespace Devart.SytaTor.Copilot.Data;

/// Provides a base model for managing Copilot chat sessions, authentication, and prompts within the application.
/// Handles session lifecycle, user authentication, message synchronization, and history management.
/// Inherit from this class to implement Copilot functionality for specific Assistant context.
public abstract class CopilotModel : INotifyPropertyChanged, IDisposable
{
  private readonly IIocContainer container;
  private readonly Lazy<PromptStorage> promptStorage;

  private readonly DbCopilotStandaloneCallback chatHistoryRepository;
  private CopilotEngine copilotClient;
  private CopilotSessionModel activeSession;
  private CopilotModelLoadingStatus loadingStatus;
  private UserModel user;
  private bool welcomePageDisplayed;

  /// Gets the type of Assistant associated with the current instance.
  protected abstract string Assistant { get; }

  /// <summary>
  /// Initializes a new instance of the <see cref="CopilotModel"/> class using the specified service container.
  /// </summary>
  /// <param name="container">The service container used to resolve dependencies.</param>
  /// <exception cref="ArgumentNullException">Thrown when the container is null.</exception>
  public CopilotModel(IIocContainer container)
  {
    this.container = Argument.VerifyNotNull(container, nameof(container));
    chatHistoryRepository = new DbCopilotStandaloneCallback(container);
    promptStorage = new Lazy<PromptStorage>(() => container.Resolve<PromptStorage>());
  }

  /// Gets the sessions stored in the chat history.
  internal IEnumerable<CopilotSessionModel> Sessions => chatHistoryRepository.Sessions;

  /// Gets or sets the currently active Copilot session.
  /// When set, subscribes to session property and message changes for synchronization.
  internal CopilotSessionModel ActiveSession
  {
    get => activeSession;
    private set
    {
      // Detach from the previous session before switching, so a replaced session no longer drives
      // LoadingStatus or forwards its messages through this model.
      if (activeSession != null)
      {
        activeSession.PropertyChanged -= OnActiveSessionPropertyChanged;
        activeSession.MessagesChanged -= OnActiveSessionMessagesChanged;
      }
      activeSession = value;
      if (activeSession != null)
      {
        activeSession.PropertyChanged += OnActiveSessionPropertyChanged;
        activeSession.MessagesChanged += OnActiveSessionMessagesChanged;
      }
      RaisePropertyChanged(nameof(ActiveSession));
    }
  }

  /// Gets or sets the current loading status of the model.
  /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event when changed.
  internal CopilotModelLoadingStatus LoadingStatus
  {
    get => loadingStatus;
    private set
    {
      // Only actual changes raise notifications, so repeated resets to None stay silent.
      if (loadingStatus != value)
      {
        loadingStatus = value;
        RaisePropertyChanged(nameof(LoadingStatus));
      }
    }
  }

  /// Gets or sets information about the current authenticated user.
  /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event when changed.
  internal UserModel User
  {
    get => user;
    private set
    {
      // Unlike LoadingStatus, a notification is raised even when the same value is assigned again.
      user = value;
      RaisePropertyChanged(nameof(User));
    }
  }

  /// Gets the prompt storage, resolved on first use.
  private PromptStorage Prompts => promptStorage.Value;

  /// <summary>
  /// Releases all resources used by the current instance of the <see cref="CopilotModel"/> class.
  /// </summary>
  public void Dispose() => chatHistoryRepository?.Dispose();

  /// Loads the Copilot history from history repository and starts a new session,
  /// reporting any problem with the history file in the result.
  internal async Task<Result> LoadAsync()
  {
    // Loading requires a signed-in user, so SignInAsync must complete successfully before this is
    // called.
    Argument.VerifyNotNull(User, nameof(User));

    // Unauthorized, Locked and Unknown abort without starting a session; Corrupted still continues
    // and opens a session, but reports a Critical result afterwards.
    var historyLoadStatus = chatHistoryRepository.OpenHistory();
    if (historyLoadStatus == ChatHistoryStatus.Unauthorized)
      return new Result(Severity.Error, CopilotSR.HistoryFileUnauthorizedAccess);
    if (historyLoadStatus == ChatHistoryStatus.Locked)
      return new Result(Severity.Error, CopilotSR.HistoryFileLocked);
    if (historyLoadStatus == ChatHistoryStatus.Unknown)
      return new Result(Severity.Error, CopilotSR.HistoryFileError);

    await StartNewSessionAsync();

    return historyLoadStatus == ChatHistoryStatus.Corrupted ? 
        new Result(Severity.Critical, CopilotSR.HistoryFileCorrupted):
        new Result(Severity.Success, string.Empty);
  }

  /// Authenticates the user using the provided license information.
  /// Emits <see cref="CopilotModelLoadingStatus.SignIn"/> model status during authentication.
  internal async Task<Result> SignInAsync(LicenseModel license, bool userConsent)
  {
    try
    {
      LoadingStatus = CopilotModelLoadingStatus.SignIn;

      // An expired license is rejected locally, without contacting the server; trial and paid
      // licenses get different error codes.
      if (license.IsExpired)
        return new SignInResult(new LogInException(license.IsTrial ? LogInErrorCode.ExpiredTrial : LogInErrorCode.ExpiredLicense));

      var result = await CopilotService.LoginAsync(container, license.LicenseNumber, userConsent);
      // The license is refreshed from the returned token before the user model is built, so User
      // always sees the updated license.
      license.UpdateFromToken(result.Token);
      User = new UserModel(result, license);
      return SignInResult.Success;
    }
    catch (LogInException ex)
    {
      return new SignInResult(ex);
    }
    finally
    {
      // Reset in finally so that a thrown exception other than LogInException does not leave the
      // status stuck at SignIn.
      LoadingStatus = CopilotModelLoadingStatus.None;
    }
  }

  /// <summary>
  /// Signs the user out of the current session and performs cleanup operations.
  /// The method will attempt to log out the current user's session on server.
  /// Emits <see cref="CopilotModelLoadingStatus.SignOut"/> model status during unauthentication.
  /// </summary>
  internal async Task<Result> SignOutAsync()
  {
    try
    {
      LoadingStatus = CopilotModelLoadingStatus.SignOut;
      try
      {
        if (User != null)
        {
          await CopilotService.LogoutAsync(container, User.License.LicenseNumber);
          // History is flushed only after a successful server logout; when LogOutAsync throws a
          // LogInException, the flush is skipped.
          chatHistoryRepository.CloseHistory();
        }
        return SignInResult.Success;
      }
      catch (LogInException ex)
      {
        return new SignInResult(ex);
      }
      finally
      {
        // These resets sit in finally so that a failed server logout still leaves the model signed
        // out locally, with the welcome page due again on the next sign-in.
        welcomePageDisplayed = false;
        ActiveSession?.Clear();
        User = null;
      }
    }
    finally
    {
      LoadingStatus = CopilotModelLoadingStatus.None;
    }
  }

  /// <summary>
  /// Asynchronously initializes a new chat session by selecting a session with the default name
  /// or creating a new one if none exists.
  /// </summary>
  internal async Task StartNewSessionAsync()
  {
    // Clearing the current session first means its content does not carry over when the default
    // session turns out to be the same instance.
    ActiveSession?.Clear();
    var defaultSession = Sessions
      .FirstOrDefault(s => s.HasDefaultName);

    // At most one session with the default name is reused; a new one is created only when none
    // exists.
    await SetActiveSessionAsync(defaultSession ?? chatHistoryRepository.CreateSessionModell(null));
  }

  /// Sets the specified session as active and loads its messages.
  /// <param name="session">The session to set as active.</param>
  /// The <see cref="LoadingStatus"/> is set to indicate the current operation status during the process.
  internal async Task SetActiveSessionAsync(CopilotSessionModel session)
  {
    try
    {
      // ActiveSession is assigned before its messages load, so subscribers get the session change
      // while ChatHistoryLoad is shown; LoadingStatus returns to None even if loading throws.
      LoadingStatus = CopilotModelLoadingStatus.ChatHistoryLoad;
      ActiveSession = session;
      await ActiveSession.Load();
    }
    finally
    {
      LoadingStatus = CopilotModelLoadingStatus.None;
    }
  }

  /// <summary>
  /// Creates a new prompt to the selected Assistant in the active chat session.
  /// If the service denies access, signs in again and repeats the prompt, or signs out when that fails.
  /// </summary>
  /// <param name="message">The prompt message to send to the assistant.</param>
  /// <param name="webSearch">Indicates whether to include web search results in the prompt
  /// and request visible resources identification.</param>
  /// <exception cref="ArgumentException">Thrown if current user is not authorized.</exception>
  internal async Task CreatePromptAsync(string message, bool webSearch)
  {
    if (User == null)
      throw new ArgumentException(@"Authentication is required.");
    // The client is created once on first use and reused across sign-ins.
    copilotClient ??= CreateCopilotInstance();

    try
    {
      await ActiveSession.SendMessage(copilotClient, message, User, webSearch);
    }
    catch (UnauthorizedAccessException)
    {
      // A failed re-sign-in signs out, which also clears the active session and the user; a
      // successful one retries the prompt exactly once, so a second UnauthorizedAccessException
      // from the retry propagates to the caller.
      if (!(await SignInAsync(User.License, false)).Severity.IsOK())
        await SignOutAsync();
      else
        await ActiveSession.SendMessage(copilotClient, message, User, webSearch);
    }
  }

  /// Shows the welcome page to the signed-in user once per sign-in.
  /// Returns false if it has already been shown.
  internal async Task<bool> DisplayWelcomePageAsync()
  {
    // The flag is set before the await, so concurrent callers never show the page twice; it is
    // cleared only by SignOutAsync.
    if (welcomePageDisplayed)
      return false;
    welcomePageDisplayed = true;
    // The client is created here if no prompt has created it yet.
    copilotClient ??= CreateCopilotInstance();
    await copilotClient.DisplayWelcomePageAsync(User);
    return true;
  }

  /// Removes the session with the specified identifier from the history repository.
  /// <param name="id">The session to delete.</param>
  internal void DeleteSession(Guid id)
  {
    chatHistoryRepository.DeleteSessionModell(id);
  }

  /// Retrieves the prompt with the specified name from the prompt storage.
  /// <param name="name">The name of the prompt to retrieve.</param>
  internal Prompt GetPrompt(string name) => Prompts.GetPrompt(name);

  /// Clears the active session, removing all references to it.
  internal void ClearActiveSession() => ActiveSession = null;

  /// Activates the most recently modified session or starts a new one if no sessions exist.
  private Task StartNewSessionFromCurrentAsync()
  {
    // Picks the session with the latest ModifiedDate; an empty history yields null and falls back
    // to the default session.
    var session = chatHistoryRepository.Sessions.FindMax(s => s.ModifiedDate);
    return session == null ? StartNewSessionAsync() : SetActiveSessionAsync(session);
  }

  /// Creates an instance of the Copilot client for the current Assistant.
  private CopilotEngine CreateCopilotInstance() => new (container, Assistant, ServiceManager.Shell.ProductInfo);

  /// Handles property change notifications for the active session and updates the loading status accordingly.
  private void OnActiveSessionPropertyChanged(object sender, PropertyChangedEventArgs e)
  {
    // IsBusy is translated into LoadingStatus rather than forwarded, so subscribers see an
    // AssistantPrompting status instead of the session's own property name.
    if (e.PropertyName == nameof(CopilotSessionModel.IsBusy))
      LoadingStatus = ActiveSession.IsBusy ? CopilotModelLoadingStatus.AssistantPrompting : CopilotModelLoadingStatus.None;
    else
      RaisePropertyChanged(e.PropertyName);
  }

  /// Forwards session message collection change notifications to subscribers.
  private void OnActiveSessionMessagesChanged(object sender, NotifyCollectionChangedEventArgs e)
    => MessagesChanged?.Invoke(this, e);

  /// Raises the <see cref="PropertyChanged"/> event.
  private void RaisePropertyChanged(string property)
  {
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
  }

  /// <inheritdoc cref="INotifyPropertyChanged.PropertyChanged"/>
  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>Occurs when the collection changes</summary>
  public event NotifyCollectionChangedEventHandler MessagesChanged;

  /// Asks the service for more tokens for the signed-in user's licence; false when nobody is signed in.
  internal async Task<bool> QueryMoreTokensAsync()
  {
    if (User == null)
      return false;
    await (copilotClient ?? CreateCopilotInstance()).QueryMoreTokensAsync(User);
    return true;
  }
}
