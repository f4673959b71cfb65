using System.ComponentModel;
using System.Threading;
using Devart.ComponentModel.Extensions;


namespace Devart.ComponentModel.MVVM
{
  /// <summary>
  /// Base class for view models that raises property change notifications on the UI thread.
  /// </summary>
  public class ViewModelBase : BindableBase
  {
    /// <summary>
    /// Captured at construction, so the view model must be created on the UI thread for notices to
    /// reach it.
    /// </summary>
    private readonly SynchronizationContext uiSyncContext = SynchronizationContext.Current;

    /// <summary>
    /// Raises PropertyChanged event for multiple properties.
    /// </summary>
    /// <param name="first">First property name to be raised as changed.</param>
    /// <param name="second">Second property name to be raised as changed.</param>
    /// <param name="other">Other property names to be raised as changed.</param>
    protected void OnPropertyChanged(string first, string second, params string[] other)
    {
      // Raised in argument order: first, second, then the remaining names.
      OnPropertyChanged(first);
      OnPropertyChanged(second);
      foreach (var prop in other)
        OnPropertyChanged(prop);
    }

    /// <summary>
    /// Raises PropertyChanged event.
    /// </summary>
    /// <param name="name">Property name to be raised as changed.</param>
    protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
    {
      OnPropertyChanged(name);
    }

    /// <summary>
    /// Raises PropertyChanged event.
    /// </summary>
    /// <param name="args">Raised event arguments.</param>
    protected override void RaisePropertyChanged(PropertyChangedEventArgs args)
    {
      // Posts only when called off the captured context; on the UI thread the event is raised
      // directly.
      if (ShouldRaisePropertyChanged)
        uiSyncContext.PostIfNotCurrent(_ => base.RaisePropertyChanged(args), null);
    }
  }
}
