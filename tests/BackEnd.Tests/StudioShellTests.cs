using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Shell;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The studio as its start builds it (021's shell on the studio-host stand-in), behind the licence check.
	/// </summary>
	[Collection("Windows Forms")]
	public class StudioShellTests
	{
		private sealed class Project : IProject
		{
			public string ProjectPath { get; set; }

			public bool IsNew { get; set; }
		}

		/// <summary>
		/// A project workspace that opens the files named .proj as projects.
		/// </summary>
		private sealed class Workspace : IProjectWorkspace, IProjectCollection
		{
			public readonly List<IProject> Open = new List<IProject>();

			public IProjectCollection Projects
			{
				get { return this; }
			}

			public IProject this[string moniker]
			{
				get { return Open.FirstOrDefault(p => p.ProjectPath == moniker); }
			}

			public IProject CreateProject (Guid projectType, string path, bool open)
			{
				return path.EndsWith(".proj") ? new Project { ProjectPath = path } : null;
			}

			public bool OpenProject (string projectFilePath)
			{
				IProject project = CreateProject(Guid.Empty, projectFilePath, true);
				return project != null && AddProject(project);
			}

			public bool IsProjectOpened (IProject project)
			{
				return Open.Contains(project);
			}

			public bool AddProject (IProject project)
			{
				Open.Add(project);
				return true;
			}

			public bool RemoveProject (IProject project)
			{
				if (project == null)
					Open.Clear();
				return project == null || Open.Remove(project);
			}

			public IEnumerator<IProject> GetEnumerator ()
			{
				return Open.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
			{
				return GetEnumerator();
			}
		}

		[Fact]
		public void WithoutLicenceTheStudioStartEndsAtTheCheck ()
		{
			Assert.Throws<System.ComponentModel.LicenseException>(() => StudioHost.Run(null, shell => { }));
		}

		/// <summary>
		/// The item of the main window's menu as the menu shows it when it opens.
		/// </summary>
		private static ToolStripMenuItem MenuItem (SytaTorShell shell, string menu, string text)
		{
			ToolStripMenuItem opened = shell.MainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == menu);
			opened.ShowDropDown();
			ToolStripMenuItem found = opened.DropDownItems.OfType<ToolStripMenuItem>().Single(item => item.Text == text);
			opened.HideDropDown();
			return found;
		}

		/// <summary>
		/// Started as the program starts it, the studio's main window draws the Database menu the studio registers; its New
		/// Schema Comparison item opens the comparison wizard on its source and target page.
		/// </summary>
		[Fact]
		public void SchemaComparisonWizardOpensFromTheMainWindowsDatabaseMenu ()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new Messages());
				ToolStripMenuItem comparison = MenuItem(shell, Devart.SytaTor.StudioSR.DatabaseBar_DisplayName, ServiceManager.Commands.FindCommand("SchemaComparisonMenu", "DatabaseCompare").Text);
				string page = null;
				using (Timer user = new Timer { Interval = 50 })
				{
					user.Tick += (sender, e) =>
					{
						Devart.Shell.Wizards.WizardForm shown = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
						if (shown?.Page == null)
							return;
						user.Stop();
						page = shown.Page.GetType().Name;
						shown.Controls.Find("btnCancel", true).OfType<Button>().Single().PerformClick();
					};
					user.Start();
					comparison.PerformClick();
				}
				Assert.Equal("MySqlSchemaComparisonSourceTargetPage", page);
			});
		}

		/// <summary>
		/// Database > New Connection: a login the server refuses is told and not made; one it accepts is made through the
		/// connection service, and the next start makes it again: two of one login to two databases, each with its own.
		/// </summary>
		[Fact]
		public void ANewConnectionFromTheDatabaseMenuIsMadeAndKeptForTheNextStart ()
		{
			string server = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (server == null)
				return;
			System.Data.Common.DbConnectionStringBuilder login = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = server };
			string identity = string.Format("{0}@{1}:{2}", login["User Id"], login["Server"], login["Port"]);
			string kept = null, before = null;
			string[] databases = { "mysql", "information_schema" };
			int made = 0;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					kept = Path.Combine(shell.GetDirectory(ShellDirectoryType.Settings), "Connections.xml");
					before = File.Exists(kept) ? File.ReadAllText(kept) : null;
					Messages messages = new Messages();
					ServiceManager.Container.RegisterInstance<IMessageService>(messages);
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Controls.ContainsKey("host"));
							if (dialog == null)
								return;
							dialog.Controls["host"].Text = (string)login["Server"];
							dialog.Controls["port"].Text = (string)login["Port"];
							dialog.Controls["user"].Text = (string)login["User Id"];
							dialog.Controls["password"].Text = messages.Shown.Count == 0 ? "wrong" : (string)login["Password"];
							dialog.Controls["database"].Text = databases[made];
							if (messages.Shown.Count > 0)
								made++;
							((Button)dialog.Controls["ok"]).PerformClick();
						};
						user.Start();
						MenuItem(shell, Devart.SytaTor.StudioSR.DatabaseBar_DisplayName, ServiceManager.Commands.FindCommand("NewConnectionNew", "SytaTor").Text).PerformClick();
						MenuItem(shell, Devart.SytaTor.StudioSR.DatabaseBar_DisplayName, ServiceManager.Commands.FindCommand("NewConnectionNew", "SytaTor").Text).PerformClick();
					}
					Assert.Contains("Access denied", messages.Shown.Single());
					Assert.Equal(databases, ServiceManager.GetService<Devart.SytaTor.IDataConnectionService>().GetConnections().Where(connection => connection.ConnectionSupport.ServerIdentity == identity && connection.ConnectionSupport.IsOpen).Select(connection => connection.Database));
				});
				StudioHost.Run("Ent", shell => Assert.Equal(databases, ServiceManager.GetService<Devart.SytaTor.IDataConnectionService>().GetConnections().Where(connection => connection.ConnectionSupport.ServerIdentity == identity).Select(connection => connection.Database).Intersect(databases)));
			}
			finally
			{
				if (before != null)
					File.WriteAllText(kept, before);
				else if (kept != null)
					File.Delete(kept);
			}
		}

		/// <summary>
		/// Database > New Connection with the settings of a connection there is, to a server that does not answer: the error is
		/// told and the connection there was stays.
		/// </summary>
		[Fact]
		public void ANewConnectionThatFailsLeavesTheConnectionWithTheSameSettings ()
		{
			StudioHost.Run("Ent", shell =>
			{
				Devart.SytaTor.IDataConnectionService service = ServiceManager.GetService<Devart.SytaTor.IDataConnectionService>();
				Devart.SytaTor.IDataConnection existing = service.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, new Devart.Data.MySql.MySqlConnectionStringBuilder { Host = "127.0.0.1", Port = 1, UserId = "u", Password = "p", Database = "" }.ConnectionString);
				Messages messages = new Messages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				using (Timer user = new Timer { Interval = 50 })
				{
					user.Tick += (sender, e) =>
					{
						Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Controls.ContainsKey("host"));
						if (dialog == null)
							return;
						if (messages.Shown.Count > 0)
						{
							dialog.Close();
							return;
						}
						dialog.Controls["host"].Text = "127.0.0.1";
						dialog.Controls["port"].Text = "1";
						dialog.Controls["user"].Text = "u";
						dialog.Controls["password"].Text = "p";
						((Button)dialog.Controls["ok"]).PerformClick();
					};
					user.Start();
					MenuItem(shell, Devart.SytaTor.StudioSR.DatabaseBar_DisplayName, ServiceManager.Commands.FindCommand("NewConnectionNew", "SytaTor").Text).PerformClick();
				}
				Assert.Single(messages.Shown);
				Assert.Contains(existing, service.GetConnections());
				service.RemoveConnection(existing);
			});
		}

		[Fact]
		public void ProjectFilesOpenInTheWorkspaceAndAreNotOpenedAgainAsDocuments ()
		{
			string project = Path.Combine(Path.GetTempPath(), "studio4-" + Guid.NewGuid().ToString("N") + ".proj");
			File.WriteAllText(project, "<project/>");
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					Workspace workspace = new Workspace();
					Messages messages = new Messages();
					ServiceManager.Container.RegisterInstance<IProjectService>(workspace);
					ServiceManager.Container.RegisterInstance<IMessageService>(messages);

					// A project file opens in the workspace, not as a document; a second open leaves it there once.
					Assert.True(shell.OpenFile(project, null));
					Assert.True(shell.OpenProject(project));
					Assert.Single(workspace.Open);
					Assert.Null(ServiceManager.Documents.FindDocument(project));

					// Opened as a project, the file is not opened in an editor: the user is told.
					Assert.Null(shell.OpenEditor(project, Guid.Empty, new DocumentData()));
					Assert.Equal(string.Format(ShellSR.FileOpenedAsProject, project), messages.Shown.Single());

					// Only one project is open at a time: another one closes the first; a file that is no project is refused.
					IProject other = new Project { ProjectPath = "other.proj" };
					Assert.True(shell.OpenProject(other));
					Assert.Equal(new[] { other }, workspace.Open);
					Assert.False(shell.OpenProject("notes.txt"));
					Assert.Equal(string.Format(ShellSR.FileCouldNotBeOpenedAsProject, "notes.txt"), messages.Shown.Last());
					Assert.Empty(workspace.Open);
				});
			}
			finally
			{
				File.Delete(project);
			}
		}

		[Fact]
		public void StudioOpensTheFilesNamedSavesThemFromItsMenuAndItsCommandsRunForALicensedSession ()
		{
			string file = Path.Combine(Path.GetTempPath(), "studio4-" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(file, "<root><item/></root>");
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					// The file named on the command line is open in a window of its own.
					IDocument document = ServiceManager.Documents.FindDocument(file);
					Assert.NotNull(document);
					Assert.Equal("<root><item/></root>", ((ErrorList.TextDocument)document).Text);
					// File > Save writes the active document.
					((ErrorList.TextDocument)document).Text = "<root/>";
					MenuItem(shell, "&File", "&Save").PerformClick();
					Assert.Equal("<root/>", File.ReadAllText(file));

					// The start is written to the General pane of the studio's output, nothing to another pane.
					ErrorList.OutputService output = Assert.IsType<ErrorList.OutputService>(ServiceManager.Output);
					Assert.StartsWith("Application started at ", output.GetPaneText("General"));
					Assert.Equal(string.Empty, output.GetPaneText("Find Results"));
					// A line written to be activated shows the Output window, which shows the lines written before it too.
					IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.Output);
					Assert.False(window.Visible);
					output.OutputString("Find Results", "found", true);
					Application.DoEvents();
					Assert.True(window.Visible);
					string shown = window.HostedControl.Controls.OfType<TextBox>().Single().Text;
					Assert.StartsWith("Application started at ", shown);
					Assert.EndsWith("found" + Environment.NewLine, shown);
					window.Close();
					Assert.IsType<Devart.Shell.Studio.ShortcutManager>(ServiceManager.Shortcuts);

					// The trial commands are there; the start reported the licensed session, so the trial filter lets commands run.
					Assert.NotNull(ServiceManager.Commands.FindCommand("ActivateProduct", "Standard"));
					VisualStyle style = ServiceManager.VisualStyle.Style;
					VisualStyle other = style == VisualStyle.Dark ? VisualStyle.Light : VisualStyle.Dark;
					try
					{
						ICommand command = ServiceManager.Commands.FindCommand(other.ToString(), "Standard");
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));
						Assert.Equal(other, ServiceManager.VisualStyle.Style);

						// A session reported as no longer licensed blocks them again.
						ServiceManager.Events.GetEvent<LicenseInfoEvent>().Publish(new LicenseInfoEventArgs(false));
						command = ServiceManager.Commands.FindCommand(style.ToString(), "Standard");
						Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(command, null));
						Assert.Equal(other, ServiceManager.VisualStyle.Style);
					}
					finally
					{
						ServiceManager.Options.SetValue("Shell", "VisualStyle", style);
					}
					// Its window goes with the document (the main window's closing left it open).
					ServiceManager.Documents.CloseDocuments(new[] { document }, SaveOptions.NoSave);
				}, file);
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// The documents open when the studio quits are open again at its next start (Restore the latest session), of the
		/// file types Restore Documents ticks (SQL files by default).
		/// </summary>
		[Fact]
		public void TheDocumentsOpenAtQuittingAreRestoredAtTheNextStart ()
		{
			string script = Path.Combine(Path.GetTempPath(), "studio-restore-" + Guid.NewGuid().ToString("N") + ".sql");
			string notes = Path.ChangeExtension(script, ".txt");
			File.WriteAllText(script, "SELECT 1;");
			File.WriteAllText(notes, "line");
			try
			{
				StudioHost.Run("Ent", shell => shell.MainForm.Close(), script, notes);
				StudioHost.Run("Ent", shell => Assert.Equal(new[] { script }, ServiceManager.Documents.Select(document => document.Moniker)));
			}
			finally
			{
				File.Delete(script);
				File.Delete(notes);
			}
		}

		/// <summary>
		/// File > Save As writes the active SQL document under the name the user types in the file dialog; typed without an
		/// extension, the name takes the SQL files' one.
		/// </summary>
		[Fact]
		public void FileSaveAsWritesTheSqlDocumentUnderTheNameTyped ()
		{
			string name = Path.Combine(Path.GetTempPath(), "studio-saveas-" + Guid.NewGuid().ToString("N"));
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
					ErrorList.TextDocument document = (ErrorList.TextDocument)ServiceManager.Documents.ActiveDocument;
					document.Text = "SELECT 1;";
					using (Timer user = new Timer { Interval = 200 })
					{
						// The user types the name into the dialog and presses Save.
						user.Tick += (sender, e) =>
						{
							Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Text == "Save As" && form.Visible);
							if (dialog == null)
								return;
							user.Stop();
							List<Control> controls = Descendants(dialog).ToList();
							controls.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = name;
							controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
						};
						user.Start();
						MenuItem(shell, "&File", "Save &As...").PerformClick();
					}
					Assert.Equal("SELECT 1;", File.ReadAllText(name + ".sql"));
					Assert.Equal(Path.GetFileName(name) + ".sql", document.Name);
					ServiceManager.Documents.CloseDocuments(new[] { (IDocument)document }, SaveOptions.NoSave);
				});
			}
			finally
			{
				File.Delete(name + ".sql");
			}
		}

		/// <summary>
		/// Edit > Cut takes the selection out of the SQL document into the clipboard, and Edit > Paste puts it at the caret.
		/// </summary>
		[Fact]
		public void EditCutAndPasteMoveTheSqlDocumentsSelection ()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				ErrorList.TextDocument document = (ErrorList.TextDocument)ServiceManager.Documents.ActiveDocument;
				document.Text = "SELECT 1;\nSELECT 2;";
				TextBoxBase editor = (TextBoxBase)document.GetTextEditor();
				editor.Select(0, 10);
				MenuItem(shell, "&Edit", "Cu&t").PerformClick();
				Assert.Equal("SELECT 2;", document.Text);
				editor.Select(9, 0);
				MenuItem(shell, "&Edit", "&Paste").PerformClick();
				Assert.Equal("SELECT 2;SELECT 1;\n", document.Text);
				ServiceManager.Documents.CloseDocuments(new[] { (IDocument)document }, SaveOptions.NoSave);
			});
		}

		/// <summary>
		/// Ctrl+Z in the SQL document takes back the last changes typed, one at a time, down to the text it was given (Mono's
		/// own undo lost the text typed before a new line), and Ctrl+Y makes them again.
		/// </summary>
		[Fact]
		public void CtrlZTakesBackTheSqlDocumentsChangesAndCtrlYMakesThemAgain ()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				ErrorList.TextDocument document = (ErrorList.TextDocument)ServiceManager.Documents.ActiveDocument;
				document.Text = "SELECT 1;\nSELECT 2;";
				TextBoxBase editor = (TextBoxBase)document.GetTextEditor();
				editor.TopLevelControl.BringToFront();
				System.Drawing.Point end = editor.PointToScreen(new System.Drawing.Point(editor.ClientSize.Width - 20, editor.ClientSize.Height - 20));
				Action<string> user = arguments =>
				{
					System.Diagnostics.Process.Start("xdotool", arguments).WaitForExit();
					for (int i = 0; i < 25; i++)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(20);
					}
				};
				List<string> seen = new List<string>();
				user("mousemove --sync " + end.X + " " + end.Y + " click 1");
				foreach (string keys in new[] { "type --delay 50 ab", "key Return", "type --delay 50 cd", "key ctrl+z", "key ctrl+z ctrl+z", "key ctrl+z ctrl+z ctrl+z", "key ctrl+y" })
				{
					user(keys);
					seen.Add(document.Text);
				}
				Assert.Equal(new[] { "SELECT 1;\nSELECT 2;ab", "SELECT 1;\nSELECT 2;ab\n", "SELECT 1;\nSELECT 2;ab\ncd", "SELECT 1;\nSELECT 2;ab\nc", "SELECT 1;\nSELECT 2;ab", "SELECT 1;\nSELECT 2;", "SELECT 1;\nSELECT 2;a" }, seen);
				ServiceManager.Documents.CloseDocuments(new[] { (IDocument)document }, SaveOptions.NoSave);
			});
		}

		/// <summary>
		/// In the Find and Replace window, Edit > Cut and Paste work on the "Find what" box that has the focus; the SQL
		/// document behind keeps its selected text.
		/// </summary>
		[Fact]
		public void EditCutAndPasteInTheFindWindowWorkOnItsBoxNotOnTheDocument ()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				ErrorList.TextDocument document = (ErrorList.TextDocument)ServiceManager.Documents.ActiveDocument;
				document.Text = "SELECT 1;";
				((TextBoxBase)document.GetTextEditor()).Select(0, 6);
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Find", "Standard"), null);
				ErrorList.FindReplaceControl find = (ErrorList.FindReplaceControl)ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindReplace).HostedControl;
				find.FindWhat.Text = "orange";
				find.FindWhat.Select(3, 3);
				ToolStripMenuItem cut = MenuItem(shell, "&Edit", "Cu&t");
				Assert.True(cut.Enabled);
				cut.PerformClick();
				Assert.Equal("ora", find.FindWhat.Text);
				MenuItem(shell, "&Edit", "&Paste").PerformClick();
				Assert.Equal("orange", find.FindWhat.Text);
				Assert.Equal("SELECT 1;", document.Text);
				ServiceManager.Documents.CloseDocuments(new[] { (IDocument)document }, SaveOptions.NoSave);
			});
		}

		private static IEnumerable<Control> Descendants (Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(child => Descendants(child).Prepend(child));
		}
	}
}
