using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Devart.Shell.Common.Document;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell.Studio
{
	/// <summary>
	/// Stands in for the studio host: the shell with a main window that the GUI edition of the program is built on. It starts as
	/// the command-line shell does (services, features, modules) and joins as the first of its own modules (services, commands,
	/// command handlers); it then runs a plain main window's message loop: OnStarted, OnFirstIdle at the loop's first idle,
	/// until the window closes. The main window draws the command bars as its menu and toolbars and is the ISynchronizeInvoke the modules
	/// post to; an exception a window's message raises is traced and the loop goes on. Files named on the command line are opened as documents; the host has no projects of its own.
	/// The files of the documents open when the studio quits are kept (Session.txt in the settings directory) and opened again when the last session is restored.
	/// </summary>
	public class StudioShell : CommandLineShell, IModuleBase, IModuleServices, IModuleCommands, ICommandTarget
	{
		private readonly CommandTargetHelper commandTarget = new CommandTargetHelper();

		public StudioShell (StudioInitParameters parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// The files named on the command line: the arguments that are not switches (an existing file's path is a file).
		/// </summary>
		public IList<string> FilesToOpen { get; private set; } = new List<string>();

		/// <summary>
		/// True while a project is being added to the workspace.
		/// </summary>
		public bool IsProjectOpening { get; protected set; }

		/// <summary>
		/// The studio's main window while the shell runs.
		/// </summary>
		public Form MainForm { get; private set; }

		protected ICommandHandlerRegistrator CommandTarget
		{
			get { return commandTarget; }
		}

		protected IShellIntegration ShellIntegration { get; private set; }

		protected override void Initialize ()
		{
			base.Initialize();
			RegisterCommandHandlers();
		}

		/// <summary>
		/// Registers the services of the host (the main window's): its messages, connection categories, desktop
		/// notifications and the analytics stand-in.
		/// </summary>
		protected override void RegisterCoreServices ()
		{
			ServiceManager.Container.RegisterSingletone<MessageService, IMessageService>();
			ServiceManager.Container.RegisterSingletone<CategoryProvider, ICategoryProvider>();
			ServiceManager.Container.RegisterSingletone<CategoryService, ICategoryService>();
			ServiceManager.Container.RegisterSingletone<NotificationService, INotificationService>();
			ServiceManager.Container.RegisterSingletone<NoAnalyticsService, IAnalyticsService>();
		}

		/// <summary>
		/// The host's handlers: Open and New File open a document; Save and Save As write the active document, Save All each modified one; Execute runs the active SQL document; Cut, Copy, Paste
		/// and Select All work on the focused control; the connection commands open the connection dialog.
		/// </summary>
		protected virtual void RegisterCommandHandlers ()
		{
			commandTarget.RegisterCommandHandlers("Save", "Standard", OnSave, OnSaveStatus);
			commandTarget.RegisterCommandHandlers("SaveAs", "Standard", OnSave, OnSaveStatus);
			commandTarget.RegisterCommandHandlers("SaveAll", "Standard", OnSaveAll, OnSaveStatus);
			commandTarget.RegisterCommandHandlers("Open", "Standard", OnOpen, null);
			commandTarget.RegisterCommandHandlers("NewFile", "Standard", OnNewFile, null);
			commandTarget.RegisterCommandHandlers("Execute", "Standard", OnExecute, OnExecuteStatus);
			foreach (string edit in new[] { "Cut", "Copy", "Paste", "SelectAll" })
				commandTarget.RegisterCommandHandlers(edit, "Standard", OnFocusedControlCommand, OnFocusedControlCommandStatus);
			commandTarget.RegisterCommandHandlers("NewConnectionNew", "SytaTor", OnNewConnection, null);
			commandTarget.RegisterCommandHandlers("ConnectionManager", "SytaTor", OnNewConnection, null);
			for (int i = 0; i < 30; i++)
				commandTarget.RegisterCommandHandlers("RecentFile" + i, "Standard", OnRecentFile, OnRecentFileStatus);
		}

		/// <summary>
		/// The recent file a RecentFile command stands for; null when the list is shorter.
		/// </summary>
		private static string RecentFile (ICommand command)
		{
			if (!ServiceManager.Container.IsRegistered<IRecentFilesService>())
				return null;
			IList<string> files = ServiceManager.GetService<IRecentFilesService>().Files;
			int index = RecentFileIndex(command);
			return index < files.Count ? files[index] : null;
		}

		/// <summary>
		/// The place in the list a RecentFile command stands for (RecentFile0: the first).
		/// </summary>
		private static int RecentFileIndex (ICommand command)
		{
			return int.Parse(command.Name.Substring("RecentFile".Length));
		}

		private void OnRecentFile (ICommand command, ref CommandStatus status, object parameter)
		{
			string file = RecentFile(command);
			if (file != null)
				OpenFile(file, null);
		}

		private static void OnRecentFileStatus (ICommand command, ref CommandStatus status, object parameter)
		{
			string file = RecentFile(command);
			command.Visible = file != null;
			command.Text = file == null ? string.Empty : (RecentFileIndex(command) + 1) + " " + file;
		}

		/// <summary>
		/// Opens the file the user chooses as a file named on the command line opens.
		/// </summary>
		private void OnOpen (ICommand command, ref CommandStatus status, object parameter)
		{
			IEnumerable<string> kinds = (ServiceManager.Documents as AbstractDocumentService)?.GetSupportedExtensions().Select(kind => kind.Item2 + "|" + kind.Item1) ?? Enumerable.Empty<string>();
			using (OpenFileDialog dialog = new OpenFileDialog { Filter = string.Join("|", new[] { "All Files (*.*)|*.*" }.Concat(kinds)) })
			{
				if (dialog.ShowDialog(ServiceManager.Windows?.DialogOwner) == DialogResult.OK)
					OpenFile(dialog.FileName, null);
			}
		}

		/// <summary>
		/// Makes a new document of the kind the user chooses among those of the document factories (Document1.ddoc...).
		/// </summary>
		private void OnNewFile (ICommand command, ref CommandStatus status, object parameter)
		{
			if (!(ServiceManager.Documents is DocumentService documents))
				return;
			using (Form dialog = new Form { Text = "New File", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, ClientSize = new System.Drawing.Size(360, 240) })
			{
				ListBox list = new ListBox { Name = "kinds", DisplayMember = "Item1", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(336, 180) };
				list.Items.AddRange(documents.NewDocumentKinds.ToArray<object>());
				list.SelectedIndex = list.Items.Count > 0 ? 0 : -1;
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(189, 204) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(270, 204) };
				list.DoubleClick += (sender, e) => ok.PerformClick();
				dialog.Controls.AddRange(new Control[] { list, ok, cancel });
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;
				if (dialog.ShowDialog(ServiceManager.Windows?.DialogOwner) != DialogResult.OK || !(list.SelectedItem is Tuple<string, Guid, string> kind))
					return;
				int number = 1;
				while (documents.FindDocument("Document" + number + "." + kind.Item3) != null)
					number++;
				OpenEditor("Document" + number + "." + kind.Item3, kind.Item2, new DocumentData());
			}
		}

		/// <summary>
		/// Save writes the active document to its file (one without a file asks for it, as Save As does).
		/// </summary>
		private static void OnSave (ICommand command, ref CommandStatus status, object parameter)
		{
			IDocument document = ServiceManager.Documents?.ActiveDocument;
			if (document != null)
				ServiceManager.Documents.SaveDocument(document, command.Name == "SaveAs" || document.IsNew || !Path.IsPathRooted(document.Moniker) ? SaveOptions.SaveAs : SaveOptions.Overrite, null);
		}

		/// <summary>
		/// Save All writes each modified document as Save does; a cancelled file dialog ends it.
		/// </summary>
		private static void OnSaveAll (ICommand command, ref CommandStatus status, object parameter)
		{
			foreach (IDocument document in ServiceManager.Documents.Where(document => document.Modified).ToList())
			{
				if (!ServiceManager.Documents.SaveDocument(document, document.IsNew || !Path.IsPathRooted(document.Moniker) ? SaveOptions.SaveAs : SaveOptions.Overrite, null))
					return;
			}
		}

		private static void OnSaveStatus (ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = ServiceManager.Documents?.ActiveDocument != null;
		}

		/// <summary>
		/// Runs the active SQL document; one without a connection is first given one of the program's connections and a
		/// database. The run goes to the output, the server's error to a message.
		/// </summary>
		private static void OnExecute (ICommand command, ref CommandStatus status, object parameter)
		{
			if (!(ServiceManager.Documents?.ActiveDocument is Devart.SytaTor.ISqlDocument document))
				return;
			if (document.ConnectionSupport == null && !ConnectionDialog.ChooseConnection(ServiceManager.Windows?.DialogOwner, (connection, database) => { document.ConnectionSupport = connection; document.DatabaseName = database; }))
				return;
			try
			{
				if (document.Execute())
					ServiceManager.Output.OutputString("General", document.Name + ": executed on " + document.ConnectionSupport.Name + (string.IsNullOrEmpty(document.DatabaseName) ? string.Empty : ", database " + document.DatabaseName) + ".", true);
			}
			catch (Exception exception) when (exception is System.Data.Common.DbException || exception is InvalidOperationException)
			{
				ServiceManager.Output.OutputString("General", document.Name + ": " + exception.Message, false);
				ServiceManager.Messages.ShowError(ServiceManager.Windows?.DialogOwner, exception.Message);
			}
		}

		private static void OnExecuteStatus (ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = ServiceManager.Documents?.ActiveDocument is Devart.SytaTor.ISqlDocument;
		}

		/// <summary>
		/// The control with the focus in the active tool or document window (the main window's menu takes the focus while
		/// it is open), else in the active form.
		/// </summary>
		private static Control FocusedControl ()
		{
			IWindow window = ServiceManager.Windows?.ActiveWindow;
			Control control = (window as IToolWindow)?.HostedControl?.FindForm() ?? window as Form ?? Form.ActiveForm;
			while (control is ContainerControl container && container.ActiveControl != null)
				control = container.ActiveControl;
			return control;
		}

		private static void OnFocusedControlCommand (ICommand command, ref CommandStatus status, object parameter)
		{
			Control control = FocusedControl();
			if (control is ICommandTarget target && !(control is Form))
				status = target.InvokeCommand(command, parameter);
			else if (control is TextBoxBase text)
				TextEditors.PlainTextEditor.Edit(text, command.Name);
		}

		private static void OnFocusedControlCommandStatus (ICommand command, ref CommandStatus status, object parameter)
		{
			Control control = FocusedControl();
			if (control is ICommandTarget target && !(control is Form))
				target.UpdateCommand(command, parameter);
			else
				command.Enabled = control is TextBoxBase text && TextEditors.PlainTextEditor.CanEdit(text, command.Name) == true;
		}

		private static void OnNewConnection (ICommand command, ref CommandStatus status, object parameter)
		{
			ConnectionDialog.CreateConnection(ServiceManager.Windows?.DialogOwner);
		}

		public virtual void Attach (IShellIntegration shellIntegration)
		{
			ShellIntegration = shellIntegration;
		}

		public virtual void Detach ()
		{
			ShellIntegration = null;
		}

		public virtual void RegisterServices (IServicesIntegration services)
		{
		}

		/// <summary>
		/// The host's menus under the main menu, and its standard and connection commands.
		/// </summary>
		public virtual void RegisterCommands (ICommandsIntegration commands)
		{
			ICommandBarService bars = ServiceManager.CommandBars;
			bars.AddCommandBar(CommandBarType.Menu, CommandBarService.MainMenu);
			bars.AddCommandBar(CommandBarType.Menu, "CRFileMenu", "&File", CommandBarService.MainMenu, 100);
			bars.AddCommandBar(CommandBarType.Menu, "CRFileNew", "&New", "CRFileMenu", 100);
			bars.AddCommandBar(CommandBarType.Menu, "CREditMenu", "&Edit", CommandBarService.MainMenu, 200);
			bars.AddCommandBar(CommandBarType.Menu, "CRViewMenu", "&View", CommandBarService.MainMenu, 300);
			bars.AddCommandBar(CommandBarType.Menu, "CRViewOtherWindowsMenu", "Other &Windows", "CRViewMenu", 3000);
			bars.AddCommandBar(CommandBarType.Menu, "CRToolsMenu", "&Tools", CommandBarService.MainMenu, 800);
			bars.AddCommandBar(CommandBarType.Menu, "CRHelpMenu", "&Help", CommandBarService.MainMenu, 1000);
			commands.Add("Open", "Standard", "File", "&Open...", "Open a file", -1);
			commands.Add("NewFile", "Standard", "File", "New &File...", "Make a new document", -1);
			commands.Add("Save", "Standard", "File", "&Save", "Save the active document", -1);
			commands.Add("SaveAs", "Standard", "File", "Save &As...", "Save the active document to another file", -1);
			commands.Add("SaveAll", "Standard", "File", "Save A&ll", "Save the modified documents", -1);
			commands.Add("Execute", "Standard", "SQL", "E&xecute", "Execute the script of the active SQL document", -1);
			commands.Add("Cut", "Standard", "Edit", "Cu&t", "Cut the selection", -1);
			commands.Add("Copy", "Standard", "Edit", "&Copy", "Copy the selection", -1);
			commands.Add("Paste", "Standard", "Edit", "&Paste", "Paste the clipboard's text", -1);
			commands.Add("SelectAll", "Standard", "Edit", "Select &All", "Select all", -1);
			commands.Add("NewConnectionNew", "SytaTor", "Database", "New &Connection...", "Create a connection", -1);
			commands.Add("ConnectionManager", "SytaTor", "Database", "Connection &Manager...", "Create a connection", -1);
		}

		public virtual CommandStatus InvokeCommand (ICommand command, object instance)
		{
			return commandTarget.InvokeCommand(command, instance);
		}

		public virtual CommandStatus UpdateCommand (ICommand command, object instance)
		{
			return commandTarget.UpdateCommand(command, instance);
		}

		/// <summary>
		/// Shows the main window until it closes: OnStarted first, OnFirstIdle when the message loop first goes idle.
		/// </summary>
		protected override int Run (string[] args)
		{
			FilesToOpen = args.Where(arg => File.Exists(arg) || !arg.StartsWith("/") && !arg.StartsWith("-")).ToList();
			SynchronizationContext context = SynchronizationContext.Current;
			using (MainForm = new MainWindow { Text = ProductInfo.GetString("ProductName"), Size = new System.Drawing.Size(1200, 900), StartPosition = FormStartPosition.CenterScreen })
			{
				ServiceManager.Container.RegisterInstance<System.ComponentModel.ISynchronizeInvoke>(MainForm);
				ServiceManager.Container.RegisterInstance<IMainForm>((IMainForm)MainForm);
				foreach (ToolStrip toolbar in ((CommandBarService)ServiceManager.CommandBars).CreateToolbars())
					MainForm.Controls.Add(toolbar);
				MainForm.MainMenuStrip = ((CommandBarService)ServiceManager.CommandBars).CreateMainMenu(((ShellIntegration)Integration).RegisteredCommands);
				MainForm.Controls.Add(MainForm.MainMenuStrip);
				MainForm.FormClosing += OnMainFormClosing;
				ConnectionDialog.Start();
				OnStarted();
				Application.Idle += OnIdle;
				Application.ThreadException += OnThreadException;
				try
				{
					Application.Run(MainForm);
				}
				finally
				{
					Application.Idle -= OnIdle;
					Application.ThreadException -= OnThreadException;
					SynchronizationContext.SetSynchronizationContext(context);
				}
			}
			MainForm = null;
			return 0;
		}

		/// <summary>
		/// Quitting closes the documents, each modified one asking to be saved first (the modified ones go first); Cancel keeps
		/// the studio open with the documents not yet closed. Once they are closed, the files of those the next start restores are kept.
		/// </summary>
		private void OnMainFormClosing (object sender, FormClosingEventArgs e)
		{
			List<string> session = ServiceManager.Documents.OrderBy(document => document == ServiceManager.Documents.ActiveDocument).Select(document => document.Moniker).Where(IsRestorable).ToList();
			ServiceManager.Documents.CloseDocuments(ServiceManager.Documents.OrderBy(document => !document.Modified).ToList(), SaveOptions.Ask);
			e.Cancel = ServiceManager.Documents.Any();
			if (e.Cancel || SessionFile == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(SessionFile));
			File.WriteAllLines(SessionFile, session);
		}

		/// <summary>
		/// An exception a window's message raised goes to the trace log, and the loop goes on.
		/// </summary>
		private void OnThreadException (object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			ServiceManager.TraceException(this, e.Exception);
		}

		private void OnIdle (object sender, EventArgs e)
		{
			Application.Idle -= OnIdle;
			SynchronizationContext.SetSynchronizationContext(new MainWindowContext(MainForm));
			OnFirstIdle();
		}

		/// <summary>
		/// The main window, which the modules' services see as IMainForm (a notification's click asks whether it is minimized).
		/// </summary>
		private sealed class MainWindow : Form, IMainForm
		{
		}

		/// <summary>
		/// Runs the work posted from the loop on the main window's thread (Mono's Windows Forms context posts to the control
		/// of the first thread that made one, which need not be the loop's).
		/// </summary>
		private sealed class MainWindowContext : SynchronizationContext
		{
			private readonly Form window;

			public MainWindowContext (Form window)
			{
				this.window = window;
			}

			public override void Post (SendOrPostCallback d, object state)
			{
				window.BeginInvoke(d, state);
			}

			public override void Send (SendOrPostCallback d, object state)
			{
				window.Invoke(d, state);
			}

			public override SynchronizationContext CreateCopy ()
			{
				return new MainWindowContext(window);
			}
		}

		protected virtual void OnStarted ()
		{
		}

		protected virtual void OnFirstIdle ()
		{
		}

		/// <summary>
		/// Restoring documents (All) opens the files of the documents open when the studio last quit, the active one last, as
		/// Tools > Options > Documents > Restore Documents lets them: of the file types ticked there.
		/// </summary>
		protected void RestoreLatestSession (RestoredScope scope)
		{
			if (scope == RestoredScope.All && SessionFile != null && File.Exists(SessionFile))
			{
				foreach (string file in File.ReadAllLines(SessionFile).Where(IsRestorable))
					OpenFile(file, null);
			}
		}

		private static string SessionFile
		{
			get
			{
				string directory = ServiceManager.Shell?.GetDirectory(ShellDirectoryType.Settings);
				return string.IsNullOrEmpty(directory) ? null : Path.Combine(directory, "Session.txt");
			}
		}

		private static bool IsRestorable (string file)
		{
			return ServiceManager.Options.GetValue<bool>("RestoreDocuments", "RestoreOpenDocuments") && Path.IsPathRooted(file) && File.Exists(file)
				&& ServiceManager.Options.GetValue<string>("RestoreDocuments", "RestorableFileTypes").Split('|').Contains(Path.GetExtension(file).TrimStart('.'), StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Opens the file as a document in a window of its own and lists it first among the recent files; false when no
		/// document factory takes it.
		/// </summary>
		public virtual bool OpenFile (string filePath, Encoding encoding)
		{
			if (!File.Exists(filePath) || OpenEditor(filePath, Guid.Empty, new DocumentData { Encoding = encoding }) == null)
				return false;
			if (ServiceManager.Container.IsRegistered<IRecentFilesService>())
				ServiceManager.GetService<IRecentFilesService>().Add(filePath);
			return true;
		}

		/// <summary>
		/// The window of the document the moniker names: the open document's, or a new one's made by the factory
		/// (Guid.Empty: the factory the file's kind picks); null when no factory takes it.
		/// </summary>
		public virtual IDocumentWindow OpenEditor (string moniker, Guid factoryId, IDocumentData documentData, bool activate = true)
		{
			IDocument document = ServiceManager.Documents.FindDocument(moniker);
			if (document == null)
			{
				try
				{
					document = ServiceManager.Documents.CreateDocument(moniker, documentData, factoryId);
				}
				catch (NotSupportedException)
				{
					return null;
				}
				if (document == null)
					return null;
			}
			else if ((document as Document)?.Window is IDocumentWindow window)
			{
				if (activate)
					window.Show();
				return window;
			}
			else if (activate)
			{
				ServiceManager.Documents.ActiveDocument = document;
			}
			return ServiceManager.Windows.CreateDocumentWindow(document);
		}

		/// <summary>
		/// The host has no projects of its own.
		/// </summary>
		public virtual bool OpenProject (string projectFilePath, bool force = false)
		{
			return false;
		}

		public virtual bool OpenProject (IProject project)
		{
			return false;
		}

		public virtual bool SaveProject (IProject project, SaveOptions saveOptions)
		{
			return true;
		}

		public virtual bool CloseProject (IProject project, SaveOptions saveOptions)
		{
			return true;
		}

		protected virtual IEnumerable<IProject> GetAllProjects ()
		{
			return Enumerable.Empty<IProject>();
		}

		/// <summary>
		/// The host has no store of projects of its own: nothing to save.
		/// </summary>
		protected bool SaveProjects (IEnumerable<IProject> projects, SaveOptions saveOptions, bool force, bool silent)
		{
			return true;
		}
	}
}
