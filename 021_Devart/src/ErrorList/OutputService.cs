using System;
using System.Collections.Generic;
using System.Text;
using Devart.Shell;
using Devart.SytaTor.Shell.Output;

namespace ErrorList
{
	/// <summary>
	/// The studio's output: each pane (by name) keeps the lines written to it, and each line is raised as Output for the
	/// Output window, after the time while the Shell option ShowEventTime is on; a write that asks to be activated shows
	/// that window. Groups are written as their opening and closing lines.
	/// </summary>
	internal class OutputService : IOutputService
	{
		private readonly Dictionary<string, StringBuilder> panes = new Dictionary<string, StringBuilder>();
		private readonly StringBuilder text = new StringBuilder();

		public event OutputEventHandler Output;

		/// <summary>
		/// The lines written to every pane, in order.
		/// </summary>
		public string Text
		{
			get { return text.ToString(); }
		}

		/// <summary>
		/// The lines written to the pane; empty for a pane nothing was written to.
		/// </summary>
		public string GetPaneText (string paneName)
		{
			return panes.TryGetValue(paneName ?? string.Empty, out StringBuilder pane) ? pane.ToString() : string.Empty;
		}

		public void OutputString (string paneName, string text, bool activate)
		{
			paneName = paneName ?? string.Empty;
			if (ServiceManager.Options.GetValue<bool>("Shell", "ShowEventTime"))
				text = DateTime.Now.ToLongTimeString() + " " + text;
			if (!panes.TryGetValue(paneName, out StringBuilder pane))
				panes[paneName] = pane = new StringBuilder();
			pane.AppendLine(text);
			this.text.AppendLine(text);
			Output?.Invoke(this, new OutputEventArgs(text));
			if (activate)
				ServiceManager.Windows?.FindToolWindow(ToolWindows.Output)?.Show();
		}

		public void OutputErrorString (string paneName, string text, IError error)
		{
			OutputString(paneName, text, false);
		}

		public void BeginGroup (string paneName, string text, bool activate)
		{
			OutputString(paneName, text, activate);
		}

		public void EndGroup (string paneName, string text, bool activate)
		{
			OutputString(paneName, text, activate);
		}

		/// <summary>
		/// The Output window always shows the last line written.
		/// </summary>
		public void SetScroll (string paneName, bool scroll)
		{
		}
	}
}
