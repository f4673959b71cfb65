using System.Linq;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// The window of a document: a form that shows one of the document's views at a time (the control the document makes
	/// for it); its caption is the document's name, with the unsaved changes indicator of Options > Tabs and Windows ("*") while the document is modified, brought up to date whenever the
	/// loop is idle (a text editor marks its document modified without telling). F3 in it runs Find Next.
	/// </summary>
	internal sealed class DocumentWindow : Form, IDocumentWindow, IDocumentViewCollection
	{
		private readonly ToolWindowService service;
		private bool closing;

		public DocumentWindow (IDocument document, ToolWindowService service)
		{
			this.service = service;
			Document = document;
			// As wide as a document in a studio's main window on a common screen: the schema comparison's header shows
			// its sides' names beside its 300 px object filter from about 1100 px.
			Size = new System.Drawing.Size(1100, 600);
			ToolWindowService.FitToMainWindow(this, true);
			if (document is Document owned)
				owned.Window = this;
			OnDocumentStateChanged();
			IDocumentView first = (document as Document)?.Views.FirstOrDefault(view => view.Name == (document as Document).InitialView)
				?? (document as Document)?.Views.FirstOrDefault();
			if (first != null)
				ShowView(first, false);
			Application.Idle += OnIdle;
		}

		private void OnIdle (object sender, System.EventArgs e)
		{
			if (IsDisposed)
				Application.Idle -= OnIdle;
			else
				OnDocumentStateChanged();
		}

		public IDocument Document { get; }

		public IDocumentViewCollection Views
		{
			get { return this; }
		}

		public IDocumentView ActiveView { get; private set; }

		/// <summary>
		/// The control the window shows for its active view.
		/// </summary>
		internal Control ViewControl { get; private set; }

		public string Caption
		{
			get { return Text; }
		}

		public IDocumentView Find (string name)
		{
			return (Document as Document)?.Views.FirstOrDefault(view => view.Name == name);
		}

		public void ShowView (IDocumentView view, bool activate)
		{
			Control control = (Document as Document)?.CreateViewControl(view) as Control;
			Controls.Clear();
			if (control != null)
			{
				control.Dock = DockStyle.Fill;
				Controls.Add(control);
			}
			ActiveView = view;
			ViewControl = control;
			if (activate)
				Activate();
		}

		/// <summary>
		/// Shows the document's view of that name; a name it has no view for leaves the window as it is.
		/// </summary>
		public void ShowView (string viewName, bool activate)
		{
			IDocumentView view = Find(viewName);
			if (view != null)
				ShowView(view, activate);
		}

		public void OnDocumentStateChanged ()
		{
			string caption = Document.Name + (Document.Modified ? ServiceManager.Options.GetValue<char>("TabsAndWindows", "DirtyIndicator").ToString() : string.Empty);
			if (Text != caption)
				Text = caption;
		}

		public void ShowNoActivate ()
		{
			if (!Visible)
				base.Show();
		}

		/// <summary>
		/// Shown, the window is the active one: the service is told here, as a form activated where no window manager
		/// activates it is never told so.
		/// </summary>
		void IWindow.Show ()
		{
			ShowNoActivate();
			Activate();
			if (service.ActiveWindow != this)
				service.OnWindowActivated(this);
		}

		/// <summary>
		/// The window closed by the user closes its document (a modified one asks first); one the document service closes
		/// goes with its document.
		/// </summary>
		protected override void OnFormClosing (FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (closing || e.Cancel || ServiceManager.Documents == null)
				return;
			closing = true;
			ServiceManager.Documents.CloseDocuments(new[] { Document }, SaveOptions.Ask);
			e.Cancel = ServiceManager.Documents.Contains(Document);
			closing = !e.Cancel;
		}

		protected override void OnFormClosed (FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			Application.Idle -= OnIdle;
			service.OnWindowClosed(this);
		}

		void IWindow.Close ()
		{
			if (!closing)
				Close();
		}

		/// <summary>
		/// The host's shortcut in a document: F3 runs Edit > Find Next.
		/// </summary>
		protected override bool ProcessCmdKey (ref Message msg, Keys keyData)
		{
			Core.Interfaces.Services.Command.ICommand findNext = keyData == Keys.F3 ? ServiceManager.Commands?.FindCommand("FindNext", "Standard") : null;
			if (findNext == null)
				return base.ProcessCmdKey(ref msg, keyData);
			ServiceManager.Commands.InvokeCommand(findNext, null);
			return true;
		}

		protected override void OnActivated (System.EventArgs e)
		{
			base.OnActivated(e);
			if (service.ActiveWindow != this)
				service.OnWindowActivated(this);
		}
	}
}
