using System.Windows.Forms;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.UI;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The base of the controls tool windows host: the help keyword of the window and the handlers of the commands it runs
	/// while it has the focus.
	/// </summary>
	public class ToolWindowControl : UserControl, IToolWindowControl, ICommandTarget, ICommandHandlerRegistrator
	{
		private readonly CommandTargetHelper commandHandlers = new CommandTargetHelper();

		public string HelpKeyword { get; set; }

		public virtual void RegisterCommandHandlers (string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			commandHandlers.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
		}

		public virtual CommandStatus InvokeCommand (ICommand command, object instance)
		{
			return commandHandlers.InvokeCommand(command, instance);
		}

		public virtual CommandStatus UpdateCommand (ICommand command, object instance)
		{
			return commandHandlers.UpdateCommand(command, instance);
		}

		public virtual void OnToolWindowActivated ()
		{
		}

		protected virtual bool OnToolWindowClosing ()
		{
			return true;
		}

		protected virtual void OnToolWindowClosed ()
		{
		}

		internal bool CanClose ()
		{
			return OnToolWindowClosing();
		}

		internal void NotifyClosed ()
		{
			OnToolWindowClosed();
		}

		void ICommandHandlerRegistrator.RegisterCommandHandlers (string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			RegisterCommandHandlers(commandName, commandGroup, invoke, update);
		}

		/// <summary>
		/// The shortcut context of the window's commands; null for none.
		/// </summary>
		public virtual string ShortcutContext
		{
			get { return null; }
		}

		/// <summary>
		/// The visual style changed: a control drawing with the style's images takes them again.
		/// </summary>
		protected virtual void OnDefaultStyleChanged (IVisualStyleService styleService)
		{
		}

		private System.ComponentModel.Container components;

		/// <summary>
		/// The components (timers, tooltip controllers, editors) the control disposes with itself.
		/// </summary>
		protected System.ComponentModel.IContainer Components
		{
			get { return components ?? (components = new System.ComponentModel.Container()); }
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
				components?.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Whether the control is shown: visible in a form that is shown.
		/// </summary>
		protected bool IsOnScreen
		{
			get
			{
				Form form = FindForm();
				return Visible && form != null && form.Visible;
			}
		}
	}
}
