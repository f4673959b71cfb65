using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.Shell
{
	/// <summary>
	/// The shell's tool windows: each exported [ToolWindow] control, created the first time its window is shown and hosted in
	/// a form of its own. Closing the form hides it; the control is kept.
	/// </summary>
	public class ToolWindowService : IWindowService
	{
		private readonly Dictionary<Guid, ToolWindow> windows = new Dictionary<Guid, ToolWindow>();

		public ToolWindowService (IEnumerable<Type> controlTypes)
		{
			foreach (Type type in controlTypes)
				windows[type.GetCustomAttribute<ToolWindowAttribute>().Guid] = new ToolWindow(this, type);
		}

		public event WindowEventHandler WindowActivated;

		public IWin32Window DialogOwner
		{
			get { return Form.ActiveForm; }
		}

		/// <summary>
		/// Null for an id no exported control has.
		/// </summary>
		public IToolWindow FindToolWindow (Guid id)
		{
			ToolWindow window;
			return windows.TryGetValue(id, out window) ? window : null;
		}

		private sealed class ToolWindow : IToolWindow
		{
			private readonly ToolWindowService service;
			private readonly Type controlType;
			private readonly ToolWindowAttribute info;
			private Form form;

			public ToolWindow (ToolWindowService service, Type controlType)
			{
				this.service = service;
				this.controlType = controlType;
				info = controlType.GetCustomAttribute<ToolWindowAttribute>();
			}

			public Control HostedControl { get; private set; }

			public string Caption
			{
				get { return info.Caption; }
			}

			public bool Visible
			{
				get { return form != null && form.Visible; }
			}

			public void Show ()
			{
				ShowNoActivate();
				Activate();
			}

			public void ShowNoActivate ()
			{
				if (form == null)
				{
					HostedControl = (Control)Activator.CreateInstance(controlType, true);
					HostedControl.Dock = DockStyle.Fill;
					form = new Form { Text = Caption, ShowInTaskbar = false, Size = new System.Drawing.Size(900, 600) };
					form.Controls.Add(HostedControl);
					form.FormClosing += Form_FormClosing;
				}
				if (!form.Visible)
					form.Show();
			}

			public void Activate ()
			{
				if (form == null)
					return;
				form.Activate();
				(HostedControl as ToolWindowControl)?.OnToolWindowActivated();
				service.WindowActivated?.Invoke(this);
			}

			public void Close ()
			{
				form?.Close();
			}

			private void Form_FormClosing (object sender, FormClosingEventArgs e)
			{
				ToolWindowControl control = HostedControl as ToolWindowControl;
				if (control != null && !control.CanClose())
				{
					e.Cancel = true;
					return;
				}
				e.Cancel = true;
				form.Hide();
				control?.NotifyClosed();
			}
		}
	}
}
