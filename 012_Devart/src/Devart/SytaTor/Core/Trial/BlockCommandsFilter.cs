/*
 * A command filter that is off by default. While Enabled is false, both calls return Continue and
 * leave the command alone. Once enabled, invoking a command returns Handled without doing anything
 * here, and updating a command also disables it.
 */
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.Core.Trial
{
  public class BlockCommandsFilter : IBlockCommandsFilter
  {
    public BlockCommandsFilter()
    {
    }

    bool enabled = false;
    public bool Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }

    public CommandStatus InvokeCommand(ICommand command, object instance)
    {
      if (!Enabled)
        return CommandStatus.Continue;
      return CommandStatus.Handled;
    }

    public CommandStatus UpdateCommand(ICommand command, object instance)
    {
      if (!Enabled)
        return CommandStatus.Continue;
      command.Enabled = false;
      return CommandStatus.Handled;
    }
  }
}
