using System;
using System.Windows.Input;

namespace Devart.ComponentModel.MVVM
{
  /// <summary>
  /// A command that can always run unless a derived command says otherwise.
  /// </summary>
  public abstract class CommandBase : ICommand
  {
    public event EventHandler CanExecuteChanged;

    public virtual bool CanExecute(object parameter)
    {
      return true;
    }

    public virtual void Execute(object parameter)
    {
    }

    public void RaiseCanExecuteChanged()
    {
      CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
