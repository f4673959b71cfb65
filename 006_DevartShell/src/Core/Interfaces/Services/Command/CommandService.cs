using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// The commands the modules registered with the shell and the targets that run them. A command is updated before it
	/// runs; a disabled one does not run and is NotHandled.
	/// </summary>
	public class CommandService : ICommandService
	{
		private sealed class Command : IListCommand
		{
			public System.Action<IListCommandLoadParams> LoadAction { get; set; }

			public object SelectedItem { get; set; }

			public string Name { get; set; }

			public string Group { get; set; }

			public bool Enabled { get; set; }

			public bool Checked { get; set; }

			public bool Visible { get; set; } = true;

			public string Text { get; set; }

			public string ToolTip { get; set; }

			public int ImageId { get; set; }
		}

		private readonly ShellIntegration integration;
		private readonly List<ICommandTarget> targets;

		public CommandService(ShellIntegration integration, IEnumerable<ICommandTarget> targets)
		{
			this.integration = integration;
			this.targets = targets.ToList();
		}

		public ICommand FindCommand(string name, string group)
		{
			CommandInfo info = integration.RegisteredCommands.FirstOrDefault(c => string.Equals(c.Name, name, System.StringComparison.OrdinalIgnoreCase) && string.Equals(c.Group, group, System.StringComparison.OrdinalIgnoreCase));
			if (info == null)
				return null;
			return new Command { Name = info.Name, Group = info.Group, Enabled = (info.Behaviour & CommandBehaviour.DefaultDisabled) == 0, Text = info.Text, ToolTip = info.ToolTip, ImageId = info.ImageId };
			return new Command { Name = info.Name, Group = info.Group, Text = info.Text, ToolTip = info.ToolTip, ImageId = info.ImageId, Enabled = (info.Behaviour & CommandBehaviour.DefaultDisabled) == 0 };
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			foreach (ICommandTarget target in Targets())
			{
				if (target.UpdateCommand(command, instance) != CommandStatus.NotSupported)
					return CommandStatus.Handled;
			}
			return CommandStatus.NotSupported;
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			UpdateCommand(command, instance);
			if (!command.Enabled)
				return CommandStatus.NotHandled;
			foreach (ICommandTarget target in Targets())
			{
				if (target.InvokeCommand(command, instance) != CommandStatus.NotSupported)
					return CommandStatus.Handled;
			}
			return CommandStatus.NotSupported;
		}

		/// <summary>
		/// The filters, then the active tool window's control, the active document's view control and the document, then the
		/// modules' targets.
		/// </summary>
		private IEnumerable<ICommandTarget> Targets()
		{
			List<ICommandTarget> active = new List<ICommandTarget>();
			IWindowService windows = ServiceManager.Windows;
			if ((windows?.ActiveWindow as IToolWindow)?.HostedControl is ICommandTarget window)
				active.Add(window);
			IDocument document = ServiceManager.Documents?.ActiveDocument;
			if (((document as Document)?.Window as DocumentWindow)?.ViewControl is ICommandTarget view)
				active.Add(view);
			if (document is ICommandTarget documentTarget)
				active.Add(documentTarget);
			return targets.Take(filterCount).Concat(active.Distinct()).Concat(targets.Skip(filterCount).Where(target => !active.Contains(target))).ToList();
		}

		/// <summary>
		/// Filters are asked before the targets, in the order they were added.
		/// </summary>
		public void AddCommandsFilter(ICommandTarget filter)
		{
			targets.Insert(filterCount++, filter);
		}

		private int filterCount;
	}
}
