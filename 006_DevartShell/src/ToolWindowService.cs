using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Window;

namespace Devart.Shell
{
	/// <summary>
	/// The shell's tool windows: each exported [ToolWindow] control, created the first time its window is shown and hosted in
	/// a form of its own. Closing the form hides it; the control is kept until the service is disposed. The windows belong to
	/// the thread the service was made on: a call from another thread is posted to that thread's synchronization context,
	/// and dropped where it has none (no message loop runs there) or once the service is disposed.
	/// </summary>
	public class ToolWindowService : IWindowService, IDisposable
	{
		private readonly Dictionary<Guid, ToolWindow> windows = new Dictionary<Guid, ToolWindow>();
		private readonly Thread thread = Thread.CurrentThread;
		private SynchronizationContext context = SynchronizationContext.Current;
		private bool disposed;

		public ToolWindowService (IEnumerable<Type> controlTypes)
		{
			foreach (Type type in controlTypes)
				windows[type.GetCustomAttribute<ToolWindowAttribute>().Guid] = new ToolWindow(this, type);
		}

		/// <summary>
		/// Also the windows the export modules' tool-window infos describe.
		/// </summary>
		public ToolWindowService (IEnumerable<Type> controlTypes, IEnumerable<IToolWindowInfo> infos)
			: this(controlTypes)
		{
			foreach (IToolWindowInfo info in infos)
				windows[info.Id] = new ToolWindow(this, info);
		}

		public event WindowEventHandler WindowActivated;

		public IWindow ActiveWindow { get; private set; }

		/// <summary>
		/// The ids of the tool windows the service provides.
		/// </summary>
		internal IEnumerable<Guid> WindowIds
		{
			get { return new List<Guid>(windows.Keys); }
		}

		private readonly List<IDocumentWindow> documentWindows = new List<IDocumentWindow>();

		public IDocumentWindow CreateDocumentWindow (IDocument document)
		{
			DocumentWindow window = new DocumentWindow(document, this);
			documentWindows.Add(window);
			((IWindow)window).Show();
			return window;
		}

		/// <summary>
		/// A document's window activated makes its document the active one.
		/// </summary>
		internal void OnWindowActivated (IWindow window)
		{
			ActiveWindow = window;
			IDocumentService documents = ServiceManager.Documents;
			if (window is IDocumentWindow documentWindow)
			{
				ActiveDocumentWindow = documentWindow;
				if (documents != null && documents.ActiveDocument != documentWindow.Document)
					documents.ActiveDocument = documentWindow.Document;
			}
			WindowActivated?.Invoke(window);
		}

		/// <summary>
		/// A document's window closed is neither listed nor active any more.
		/// </summary>
		internal void OnWindowClosed (IDocumentWindow window)
		{
			documentWindows.Remove(window);
			if (ActiveWindow == window)
				ActiveWindow = null;
			if (ActiveDocumentWindow == window)
				ActiveDocumentWindow = null;
		}

		/// <summary>
		/// In the studio, places the window over its main window's document area (below its menu and toolbars): a document's
		/// window fills it, a tool window keeps its own size within it; the window follows the main window's moves and size.
		/// </summary>
		internal static void FitToMainWindow (Form form, bool fill)
		{
			if (ServiceManager.Container?.IsRegistered<Studio.IMainForm>() != true || !(ServiceManager.GetService<Studio.IMainForm>() is Form main))
				return;
			System.Drawing.Size own = form.Size;
			EventHandler fit = (sender, e) =>
			{
				System.Drawing.Rectangle area = main.ClientRectangle;
				foreach (Control bar in main.Controls)
				{
					if (bar.Dock == DockStyle.Top)
						area = System.Drawing.Rectangle.FromLTRB(area.Left, Math.Max(area.Top, bar.Bottom), area.Right, area.Bottom);
				}
				area = main.RectangleToScreen(area);
				form.Bounds = fill ? area : new System.Drawing.Rectangle(area.Location, new System.Drawing.Size(Math.Min(own.Width, area.Width), Math.Min(own.Height, area.Height)));
			};
			form.StartPosition = FormStartPosition.Manual;
			fit(null, null);
			main.Move += fit;
			main.Resize += fit;
			form.Disposed += (sender, e) =>
			{
				main.Move -= fit;
				main.Resize -= fit;
			};
		}

		public IWin32Window DialogOwner
		{
			get { return Form.ActiveForm; }
		}

		/// <summary>
		/// The document window activated last: a tool window activated since (the assistant's chat, the preview) leaves it
		/// in front; null once it closed.
		/// </summary>
		public IDocumentWindow ActiveDocumentWindow { get; private set; }

		/// <summary>
		/// The tool windows, then the document windows made here.
		/// </summary>
		public IEnumerator<IWindow> GetEnumerator ()
		{
			foreach (ToolWindow window in windows.Values)
				yield return window;
			foreach (IDocumentWindow window in documentWindows)
				yield return window;
		}

		/// <summary>
		/// Null for an id no exported control has.
		/// </summary>
		public IToolWindow FindToolWindow (Guid id)
		{
			ToolWindow window;
			return windows.TryGetValue(id, out window) ? window : null;
		}

		/// <summary>
		/// False, with the action posted to the service's thread, when called from another thread (a context that runs it
		/// elsewhere drops it).
		/// </summary>
		private bool OnThread (Action action)
		{
			if (Thread.CurrentThread == thread)
			{
				context = context ?? SynchronizationContext.Current;
				return true;
			}
			context?.Post(state =>
			{
				if (Thread.CurrentThread == thread && !disposed)
					action();
			}, null);
			return false;
		}

		public void Dispose ()
		{
			disposed = true;
			foreach (ToolWindow window in windows.Values)
				window.Dispose();
		}

		private sealed class ToolWindow : IToolWindow
		{
			private readonly ToolWindowService service;
			private readonly Func<Control> createControl;
			private Form form;
			private int width = 1100;

			public ToolWindow (ToolWindowService service, Type controlType)
			{
				this.service = service;
				createControl = () => (Control)Activator.CreateInstance(controlType, true);
				Caption = controlType.GetCustomAttribute<ToolWindowAttribute>().Caption;
			}

			public ToolWindow (ToolWindowService service, IToolWindowInfo info)
			{
				this.service = service;
				createControl = () => (Control)info.CreateToolWindowControl();
				Caption = info.Caption;
				width = (info as UI.ToolWindowInfo)?.Width ?? width;
			}

			public Control HostedControl { get; private set; }

			public event EventHandler Closed;

			public string Caption
			{
				get { return caption; }
				set
				{
					caption = value;
					if (form != null)
						form.Text = value;
				}
			}

			private string caption;

			public bool Visible
			{
				get { return form != null && form.Visible; }
			}

			public void Show ()
			{
				if (!service.OnThread(Show))
					return;
				ShowNoActivate();
				Activate();
			}

			public void ShowNoActivate ()
			{
				if (!service.OnThread(ShowNoActivate))
					return;
				if (form == null)
				{
					HostedControl = createControl();
					HostedControl.Dock = DockStyle.Fill;
					// As wide as its info asks, else as a docked tool window of a studio on a common screen: the Search
					// window's panels need ~1030 px.
					form = new Form { Text = Caption, ShowInTaskbar = false, Size = new System.Drawing.Size(width, 600) };
					FitToMainWindow(form, false);
					form.Controls.Add(HostedControl);
					form.FormClosing += Form_FormClosing;
					form.Activated += (sender, e) =>
					{
						if (service.ActiveWindow != this)
							service.OnWindowActivated(this);
					};
				}
				if (!form.Visible)
					form.Show();
			}

			public void Activate ()
			{
				if (!service.OnThread(Activate) || form == null)
					return;
				form.Activate();
				(HostedControl as ToolWindowControl)?.OnToolWindowActivated();
				service.OnWindowActivated(this);
			}

			public void Close ()
			{
				if (service.OnThread(Close))
					form?.Close();
			}

			public void Dispose ()
			{
				if (form == null)
					return;
				form.FormClosing -= Form_FormClosing;
				form.Dispose();
				form = null;
				HostedControl = null;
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
				if (service.ActiveWindow == this)
					service.ActiveWindow = null;
				control?.NotifyClosed();
				Closed?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
