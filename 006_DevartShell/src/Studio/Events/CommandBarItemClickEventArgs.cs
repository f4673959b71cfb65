using System;

namespace Devart.Shell.Studio.Events
{
	/// <summary>
	/// The command bar and the control on it that was clicked.
	/// </summary>
	public class CommandBarItemClickEventArgs : EventArgs
	{
		public CommandBarItemClickEventArgs (CommandBarInfo commandBar, CommandBarControlInfo control)
		{
			CommandBar = commandBar;
			Control = control;
		}

		public CommandBarInfo CommandBar { get; }

		public CommandBarControlInfo Control { get; }
	}
}
