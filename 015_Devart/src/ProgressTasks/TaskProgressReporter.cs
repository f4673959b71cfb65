/*
 * Reports the progress of one background task by updating a TaskViewModel with a status, an image
 * and a description. Each public reporting call is forwarded through ServiceManager.SyncInvoke to
 * a private handler, using delegates created once in the constructor, so the view model is changed
 * only inside those handlers. The handlers move the task through its states: pending with a
 * loading image, success with the success image, or error showing the exception message. The
 * reporter also owns a cancellation source whose token is exposed to the task, and Dispose cancels
 * and releases it.
 */
using System;
using System.Windows.Forms;
using Devart.SytaTor.UI.ProgressControl;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Repository;
using Devart.Shell;
namespace ProgressTasks {
  class TaskProgressReporter : IProgress, IDisposable {
    private TaskViewModel taskViewModel;
    private Action<string> startProgressAction;
    private MethodInvoker finishProgressInvoker;
    private Action<string> setMessageAction;
    private Action<Exception> setErrorAction;
    private System.Drawing.Image successImage;
    private System.Drawing.Image errorImage;
    private System.Drawing.Image loadingImage;
    private System.Threading.CancellationTokenSource cancellationTokenSource;
    private System.Threading.CancellationToken cancellationToken;
    private int currentValue;
    private int maxValue;
    private int startValue;
    #region Constructor
    /// <summary>
    /// The images are fetched once here and reused for every later state change.
    /// </summary>
    public 
    TaskProgressReporter(string description) {
      this.successImage = ServiceManager.Images.GetImage(70);
      this.errorImage = ServiceManager.Images.GetImage(20);
      this.loadingImage = Devart.SytaTor.UI.
      UiUtils.LoadingCircle;
      this.taskViewModel = new TaskViewModel();
      this.taskViewModel.Description = description;
      this.startProgressAction = new Action<string>(OnStartProgress);
      this.finishProgressInvoker = new MethodInvoker(OnFinishProgress);
      this.setMessageAction = new Action<string>(OnSetMessage);
      this.setErrorAction = new Action<Exception>(OnSetError);
      this.cancellationTokenSource = new System.Threading.CancellationTokenSource();
      this.CancellationToken = cancellationTokenSource.Token;
    }
    #endregion
    #region Public methods
    public TaskViewModel 
    GetTaskViewModel()
 { return this.taskViewModel;}

    /// <summary>
    /// Assigning a token replaces the one taken from cancellationTokenSource, so Cancel then no
    /// longer affects the token this property returns.
    /// </summary>
    public 
    System.Threading.CancellationToken CancellationToken { get{ return
    cancellationToken;} set{ this.cancellationToken = value;}}
    public int 
    CurrentValue { get{ return this.currentValue;} set{ this.currentValue = value;}}
    public int 
    MaxValue { get{ return this.maxValue;} set{ this.maxValue = value;}}
    public int 
    StartValue { get{ return this.startValue;} set{ this.startValue = value;}}
    public void 
    Cancel()
 { cancellationTokenSource.Cancel();}
    
    /// <summary>
    /// Disposing cancels any work still watching the token before releasing the source. Nulling the
    /// field makes a second Dispose do nothing.
    /// </summary>
    public void 
    Dispose() {
      if(cancellationTokenSource != null) {
        Cancel();
        cancellationTokenSource.Dispose();
        cancellationTokenSource = null;
      }
    }
    public void 
    FinishProgress()
 { ServiceManager.SyncInvoke.Invoke((Delegate)finishProgressInvoker, null);}

    public void 
    SetMessage(string message)
 { ServiceManager.SyncInvoke.Invoke(setMessageAction, new object[] {message});}

    
    /// <summary>
    /// An exception is reported as an error state, not as an ordinary message, so it also changes
    /// the status and the image.
    /// </summary>
    public void 
    SetMessage(Exception ex)
 { ServiceManager.SyncInvoke.Invoke((Delegate)setErrorAction, new object[]
        {ex});}
    
    public void 
    StartProgress(string 
    description)
 { ServiceManager.SyncInvoke.Invoke(startProgressAction, new object[] {description});
 }
    #endregion Public methods
    #region Private methods

    private void 
    OnStartProgress(string message) {
      // Marks the task as pending and shows the loading image, with the given text as its current
      // progress description.
      this.taskViewModel.Status = TaskState.Pending;
      this.taskViewModel.Image = loadingImage;
      this.taskViewModel.ProgressDescription = message;
    }

    
    private void 
    OnFinishProgress() {
      // The progress text is cleared on success, leaving only the status and the success image.
      this.taskViewModel.ProgressDescription = string.Empty;
      this.taskViewModel.Status = TaskState.Success;
      this.taskViewModel.Image = successImage;
    }
    
    private void 
    OnSetMessage(string message)
 { this.taskViewModel.ProgressDescription = message;}

    
    private void 
    OnSetError(Exception ex) {
      this.taskViewModel.ProgressDescription = ex.Message;
      this.taskViewModel.Status = TaskState.Error;
      this.taskViewModel.Image = errorImage;
    }
    #endregion Private methods
  }
}
