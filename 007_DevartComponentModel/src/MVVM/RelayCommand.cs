using System;

namespace Devart.ComponentModel.MVVM
{
  /// <summary>
  /// A command that runs an action, when the check given (if any) allows it.
  /// </summary>
  public class RelayCommand : CommandBase
  {
    private readonly Action execute;
    private readonly Func<bool> canExecute;

    public RelayCommand(Action execute, Func<bool> canExecute = null)
    {
      this.execute = execute;
      this.canExecute = canExecute;
    }

    public override bool CanExecute(object parameter)
    {
      return canExecute == null || canExecute();
    }

    public override void Execute(object parameter)
    {
      execute();
    }
  }
}
