/*
 * Runs the shell's database source control against a real MySQL server, and checks the pieces
 * beneath it in isolation. The server tests make a database and link it to a working folder. They
 * then drive either a SourceControlEngine directly or the shell's commands, menus and modal forms,
 * with WinForms timers on the UI thread playing the user. Links are saved in a links file that
 * outlives a StudioHost.Run call, so tests that add links remove them in finally through
 * RemoveLinks. The tests that need no server cover the three-way rule on schema texts, the scripts
 * folder layout, the working-folder client and the refusal of server clients.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.SourceControl.Actions.Logic;
using Devart.SytaTor.VersionControl;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Database source control as the shell serves it behind the licence check: a database of the
	/// server in BACKEND_TEST_MYSQL linked to a working folder (commit, changes, get latest), and
	/// the rules under it (three-way classification, the scripts folder layout, the working folder
	/// client, the refusing server clients).
	/// </summary>
	public class SourceControlTests
	{
		/// <summary>
		/// Shared database name: the tests that use it create it, or recreate it, and drop it again
		/// in finally.
		/// </summary>
		private const string Db = "backend_sc";

		/// <summary>
		/// Null when the variable is unset, and every server test then returns without failing; the
		/// tests that need no server ignore it.
		/// </summary>
		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// A new temp folder with a GUID in its name, created before it is returned; the callers
		/// delete it recursively.
		/// </summary>
		private static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "backend-sc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		private static void Run(IDataConnection connection, params string[] statements)
		{
			foreach (string statement in statements)
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
		}

		/// <summary>
		/// The item with that name, or null if there is none; SingleOrDefault throws if two items
		/// share the name, so an assert never silently picks one of them.
		/// </summary>
		private static SourceControlRevisionItem Row(System.Collections.Generic.IEnumerable<SourceControlRevisionItem> rows, string name)
		{
			return rows.SingleOrDefault(r => r.Name == name);
		}

		[Fact]
		public void UnlinkDialogShowsTheLinkedDatabaseAndRepositoryAndTheUnlinkCommandAsksWithIt()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				// This link is never added to the service: the dialog only reads its database, its
				// connection and its repository.
				DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = "sales", RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(Path.GetTempPath(), "sales-repo")) };
				link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
				// Opened first so that ServerIdentity can be read; the dialog's source server must
				// equal it.
				connection.ConnectionSupport.Open();
				string serverIdentity = connection.ConnectionSupport.ServerIdentity;
				using (UnlinkDialogForm dialog = new UnlinkDialogForm(link))
				{
					SourceTargetPanelLarge panel = null;
					// Shown fires once the modal dialog is up. The handler grabs the panel and
					// presses the button whose result is No, so ShowDialog returns No and the
					// panel can be checked afterwards.
					dialog.Shown += (sender, e) =>
					{
						panel = Descendants(dialog).OfType<SourceTargetPanelLarge>().Single();
						Descendants(dialog).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.DialogResult == System.Windows.Forms.DialogResult.No).PerformClick();
					};
					Assert.Equal(System.Windows.Forms.DialogResult.No, dialog.ShowDialog());
					// The source side shows the server and database; the target side shows the
					// fixed Working Folder label and the repository path.
					Assert.Equal(serverIdentity, panel.SourceServer);
					Assert.Equal("sales", panel.SourceDatabase);
					Assert.Equal("Working Folder", panel.TargetServer);
					Assert.Equal(link.RepositoryInfo.RepositoryPath, panel.TargetDatabase);
					Assert.Equal("Unlink Database From Source Control", dialog.Text);
				}

				// The module's UnlinkDatabase command asks with the same dialog; No leaves the link.
				ICommand unlink = ServiceManager.Commands.FindCommand("UnlinkDatabase", "SourceControl");
				// With no link argument the command has nothing to unlink and reports NotHandled.
				Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(unlink, null));
				string asked = null;
				// This timer answers the dialog the command opens: it waits for the form, records
				// the database the form asks about, and sets DialogResult to No, which closes the
				// modal form.
				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
				answer.Tick += (sender, e) =>
				{
					UnlinkDialogForm shown = System.Windows.Forms.Application.OpenForms.OfType<UnlinkDialogForm>().FirstOrDefault();
					if (shown == null)
						return;
					answer.Stop();
					asked = Descendants(shown).OfType<SourceTargetPanelLarge>().Single().SourceDatabase;
					shown.DialogResult = System.Windows.Forms.DialogResult.No;
				};
				answer.Start();
				// The command counts as handled even though the answer was No.
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(unlink, link));
				answer.Dispose();
				Assert.Equal("sales", asked);
			});
		}

		[Fact]
		public void EditLinkTellsTheLinksListenersAndTheOpenDocumentOfTheNewFolder()
		{
			if (ConnectionString == null)
				return;
			// Made outside StudioHost.Run, so that the finally block can delete it after a second
			// host run has removed the link and dropped the database.
			string root = NewFolder();
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
					// Creates Db if it does not already exist; the link only needs it to exist.
					Run(connection, "CREATE DATABASE IF NOT EXISTS " + Db);
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "old")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
					service.AddLink(link);
					// Opens the link's document, whose header panel must later show the new
					// folder.
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSourceControlDocument", "SourceControl"), link);
					SourceControlActions.SourceControlDocument document = Assert.Single(ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>());
					Devart.SytaTor.SourceControl.Views.DocumentTopPanel header = Descendants((System.Windows.Forms.Form)document.Window).OfType<Devart.SytaTor.SourceControl.Views.DocumentTopPanel>().Single();
					System.Collections.Specialized.NotifyCollectionChangedEventArgs told = null;
					// Keeps the last LinksChanged event so the asserts can inspect its action and
					// items.
					service.LinksChanged += (sender, e) => told = e;

					// The repository editor's OK keeps the new folder.
					string folder = Path.Combine(root, "new");
					System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
					// The timer waits for the repository editor that EditLink opens, types the new
					// path into it and presses OK.
					user.Tick += (sender, e) =>
					{
						System.Windows.Forms.Form editor = System.Windows.Forms.Application.OpenForms.OfType<System.Windows.Forms.Form>().FirstOrDefault(f => f is IRepositoryEditorForm);
						if (editor == null)
							return;
						user.Stop();
						Descendants(editor).Single(c => c.Name == "edPath").Text = folder;
						Descendants(editor).OfType<System.Windows.Forms.Button>().Single(b => b.Name == "btOk").PerformClick();
					};
					user.Start();
					// EditLink returns after the modal editor has closed, so by then the link's
					// LocalFolder is the new folder.
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("EditLink", "SourceControl"), link));
					user.Dispose();
					Assert.Equal(folder, link.RepositoryInfo.LocalFolder);

					// The listeners hear of the link replaced by itself, and the open document shows its new folder.
					Assert.Equal(System.Collections.Specialized.NotifyCollectionChangedAction.Replace, told.Action);
					// The same link object is both the new item and the old item of the Replace
					// event.
					Assert.Same(link, Assert.Single(told.NewItems.Cast<object>()));
					Assert.Same(link, Assert.Single(told.OldItems.Cast<object>()));
					// The header updates asynchronously, so the test pumps messages until
					// TargetLine2 equals the folder, for up to 10 seconds, and prints the last
					// value if it fails.
					Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return header.TargetLine2 == folder; }, 10000), header.TargetLine2);
					// The document is closed after its refresh, and the link is removed from the
					// links file before the host run ends.
					SourceControlDocumentTests.CloseAfterRefresh(document);
					RemoveLinks();
				});
			}
			finally
			{
				// A second host run cleans up even when the first one threw partway through; the
				// root goes last.
				StudioHost.Run("Ent", shell =>
				{
					RemoveLinks();
					Run(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), "DROP DATABASE IF EXISTS " + Db);
				});
				Directory.Delete(root, true);
			}
		}

		/// <summary>
		/// Unlinks what a test linked (the links file outlives the run), so a later link wizard
		/// finds no link to replace.
		/// </summary>
		private static void RemoveLinks()
		{
			// ToList copies the links first, because RemoveLink changes the collection that
			// GetLinks reads from.
			ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
			foreach (IDatabaseToVersionControlLink link in service.GetLinks(Devart.SytaTor.Constants.MySqlProviderId).ToList())
				service.RemoveLink(link);
		}

		/// <summary>
		/// The main window's menu item, as a user opens its menus (each fills as it opens) down the path of texts given.
		/// </summary>
		internal static System.Windows.Forms.ToolStripMenuItem MenuItem(Devart.SytaTor.Shell.SytaTorShell shell, params string[] path)
		{
			// Walks the main menu one level at a time: each text must match exactly one item, and
			// ShowDropDown runs before DropDownItems is read because a menu fills as it opens. An
			// empty path returns null.
			System.Windows.Forms.ToolStripItemCollection items = shell.MainForm.MainMenuStrip.Items;
			System.Windows.Forms.ToolStripMenuItem item = null;
			foreach (string text in path)
			{
				item = items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == text);
				item.ShowDropDown();
				items = item.DropDownItems;
			}
			return item;
		}

		[Fact]
		public void LinkWizardFromTheMenuLinksTheChosenDatabaseToANewWorkingFolder()
		{
			if (ConnectionString == null)
				return;
			string root = NewFolder();
			string folder = Path.Combine(root, "repo");
			IDatabaseToVersionControlLink link = null;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
					Run(connection, "CREATE DATABASE IF NOT EXISTS " + Db);
					// step carries the link page's progress across timer ticks: 0 before the
					// connection is picked, 1 while waiting for the new repository, and 2 once
					// Finish was pressed on the link page.
					int step = 0;
					string caption = null, summary = null;
					System.Collections.Generic.List<string> databases = null, repositories = null;
					System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
					user.Tick += (sender, e) =>
					{
						Devart.Shell.Wizards.WizardForm shown = System.Windows.Forms.Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
						if (shown == null)
							return;
						// The repository editor is checked first because it opens modally over the
						// wizard while the wizard still shows the link page.
						System.Windows.Forms.Form editor = System.Windows.Forms.Application.OpenForms.OfType<System.Windows.Forms.Form>().FirstOrDefault(f => f is IRepositoryEditorForm);
						if (editor != null)
						{
							// The new repository: a working folder named "scripts".
							Descendants(editor).Single(c => c.Name == "edName").Text = "scripts";
							Descendants(editor).Single(c => c.Name == "edPath").Text = folder;
							Descendants(editor).OfType<System.Windows.Forms.Button>().Single(b => b.Name == "btOk").PerformClick();
						}
						else if (shown.Page is SourceControlActions.LinkPage page && step < 2)
						{
							// The repository selector is looked up on every tick of the link page,
							// since step 1 needs its EditValue.
							Devart.Windows.Forms.XtraEditors.ImageComboBoxWithActiveItem repository = Descendants(page).OfType<Devart.Windows.Forms.XtraEditors.ImageComboBoxWithActiveItem>().Single(c => c.Name == "versionControlSelectorControl");
							if (step == 0)
							{
								step = 1;
								caption = shown.Text;
								// The user picks the connection; the database box, disabled until then, lists its databases.
								ConnectionComboBox connections = Descendants(page).OfType<ConnectionComboBox>().Single();
								DatabaseComboBox database = Descendants(page).OfType<DatabaseComboBox>().Single();
								Assert.False(database.Enabled);
								// Picking the connection enables the database box and fills it
								// with that server's databases.
								connections.ComboBox.SelectedIndex = connections.ComboBox.Items.IndexOf(connection.ConnectionSupport);
								Assert.True(database.Enabled);
								databases = database.Properties.Items.Select(i => (string)i.Value).ToList();
								database.ComboBox.SelectedIndex = databases.IndexOf(Db);
								// Chooses the dedicated-database workflow, which is later checked
								// as DedicatedDatabase on the saved link.
								Descendants(page).OfType<DevExpress.XtraEditors.CheckEdit>().Single(c => c.Name == "rbDedicated").Checked = true;
								// The repository box's Create new repository button asks for one (after this tick: its dialog is modal).
								System.Windows.Forms.Button create = Descendants(repository).OfType<System.Windows.Forms.Button>().Single(b => b.AccessibleName == SourceControlSR.CreateNewRepository);
								// BeginInvoke queues the click, so this tick ends before the modal
								// editor starts blocking; a later tick then finds the editor and
								// fills it.
								shown.BeginInvoke((Action)create.PerformClick);
							}
							else if (repository.EditValue != null)
							{
								step = 2;
								repositories = repository.Properties.Items.Select(i => i.Description).ToList();
								Descendants(shown).OfType<System.Windows.Forms.Button>().Single(b => b.Name == "btnFinish").PerformClick();
							}
						}
						else if (shown.Page is Devart.Shell.Wizards.FinishPage finish)
						{
							// The finish page says what was linked; its Finish closes the wizard.
							user.Stop();
							summary = finish.Summary;
							Descendants(shown).OfType<System.Windows.Forms.Button>().Single(b => b.Name == "btnFinish").PerformClick();
						}
					};
					user.Start();
					// The click returns only after the wizard has closed, so the values the timer
					// captured are final by the asserts.
					MenuItem(shell, Devart.SytaTor.StudioSR.DatabaseBar_DisplayName, SourceControlSR.DbDatabase_SourceControlMenuCmdText, SourceControlSR.DbDatabase_LinkDatabaseCmdText).PerformClick();
					Assert.Contains("Link Database to Source Control", caption);
					Assert.Contains(Db, databases);
					// The server's own mysql database is not offered.
					Assert.DoesNotContain("mysql", databases);
					Assert.Equal(new[] { "scripts" }, repositories);
					Assert.Equal("The database '" + Db + "' is linked to the repository 'scripts'.", summary);
					// No wizard form is still open once the finish page's Finish has been pressed.
					Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>());
					// The wizard opened the new link's document; it closes once its first refresh is done.
					SourceControlActions.SourceControlDocument document = Assert.Single(ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>());
					Assert.Equal(Db, document.GetModel().Link.Database);
					SourceControlDocumentTests.CloseAfterRefresh(document);
					user.Dispose();

					// The source-control service keeps the link.
					link = Assert.Single(ServiceManager.Container.Resolve<ISourceControlService>().GetLinks(Devart.SytaTor.Constants.MySqlProviderId));
					Assert.Equal(Db, link.Database);
					// The link carries the workflow, the repository name and the folder chosen in
					// the wizard, and the folder exists on disk.
					Assert.Equal(DatabaseDevelopmentModelType.DedicatedDatabase, link.WorkflowType);
					Assert.Equal("scripts", link.RepositoryInfo.Name);
					Assert.Equal(folder, link.RepositoryInfo.LocalFolder);
					Assert.True(Directory.Exists(folder));
					Assert.Equal("scripts", Assert.Single(ServiceManager.Container.Resolve<IVersionControlService>().Repositories).Name);
					// The link's saved connection model logs in the same way as the test's
					// connection.
					Assert.True(connection.ConnectionSupport.LoginEquivalentTo(link.ConnectionModel, null));
				});

				// The next start reads the link back from the links file; with no explorer, the menu's command asks for the
				// connection and database, and opens the linked database's document.
				StudioHost.Run("Ent", shell =>
				{
					ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
					// In a new host run, the link and its repository are read back from disk; Id,
					// folder, name and workflow must all be the same.
					IDatabaseToVersionControlLink read = Assert.Single(service.GetLinks(Devart.SytaTor.Constants.MySqlProviderId));
					Assert.Equal(link.Id, read.Id);
					Assert.Equal(Db, read.Database);
					Assert.Equal(folder, read.RepositoryInfo.LocalFolder);
					Assert.Equal("scripts", read.RepositoryInfo.Name);
					Assert.Equal(DatabaseDevelopmentModelType.DedicatedDatabase, read.WorkflowType);
					IRepositoryInfo listed = Assert.Single(ServiceManager.Container.Resolve<IVersionControlService>().Repositories);
					Assert.Equal(folder, listed.LocalFolder);
					Assert.Equal("scripts", listed.Name);
					IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
					System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
					user.Tick += (sender, e) =>
					{
						// The connection chooser is found by its caption; the timer picks the
						// test's connection, types Db and presses OK.
						System.Windows.Forms.Form choose = System.Windows.Forms.Application.OpenForms.OfType<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text == "Choose Connection");
						if (choose == null)
							return;
						user.Stop();
						System.Windows.Forms.ComboBox connections = (System.Windows.Forms.ComboBox)Descendants(choose).Single(c => c.Name == "connection");
						connections.SelectedItem = connection;
						Descendants(choose).Single(c => c.Name == "database").Text = Db;
						Descendants(choose).OfType<System.Windows.Forms.Button>().Single(b => b.Text == "OK").PerformClick();
					};
					user.Start();
					// The click returns after the chooser has closed and the document for the
					// linked database is open.
					MenuItem(shell, Devart.SytaTor.StudioSR.DatabaseBar_DisplayName, SourceControlSR.DbDatabase_SourceControlMenuCmdText, SourceControlSR.NewSourceControlDocumentCmdText).PerformClick();
					user.Dispose();
					SourceControlActions.SourceControlDocument document = Assert.Single(ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>());
					Assert.Equal(link.Id, document.GetModel().Link.Id);
					SourceControlDocumentTests.CloseAfterRefresh(document);
					// After RemoveLink the service lists no links for the MySQL provider.
					service.RemoveLink(read);
					Assert.Empty(service.GetLinks(Devart.SytaTor.Constants.MySqlProviderId));
					// Unlinking keeps the working folder: it is the user's own.
					Assert.False(SpinWait.SpinUntil(() => !Directory.Exists(folder), 1000));
				});
			}
			finally
			{
				// The cleanup runs in its own host run so it works even if either run above threw.
				StudioHost.Run("Ent", shell =>
				{
					RemoveLinks();
					Run(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), "DROP DATABASE IF EXISTS " + Db);
				});
				Directory.Delete(root, true);
			}
		}

		/// <summary>
		/// Yields every control below the given one, depth-first, each parent before its children,
		/// leaving out the root; the tests use it to find controls in forms by type or name.
		/// </summary>
		internal static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control control)
		{
			foreach (System.Windows.Forms.Control child in control.Controls)
			{
				yield return child;
				foreach (System.Windows.Forms.Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		[Fact]
		public void LinkedDatabaseCommitsShowsChangesAndGetsLatest()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				// One table with an auto-increment key and two rows, plus a view over it; the rows
				// let the test check that later schema changes keep data, and the key lets it
				// check that the AUTO_INCREMENT counter stays out of the script.
				Run(connection, "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db,
					"CREATE TABLE " + Db + ".customers (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, name VARCHAR(40))",
					"INSERT INTO " + Db + ".customers (name) VALUES ('a'), ('b')",
					"CREATE VIEW " + Db + ".customer_names AS SELECT name FROM " + Db + ".customers");
				string root = NewFolder();
				try
				{
					string workingFolder = Path.Combine(root, "repo");
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(workingFolder) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					// The link as the link wizard leaves it in the source-control service; its options
					// (the base folder DF under the LinkFolderRoot option) as the document takes them.
					SourceControlActions.SourceControlService service = (SourceControlActions.SourceControlService)ServiceManager.Container.Resolve<ISourceControlService>();
					service.AddLink(link);
					// The options put the base folder, DF, two levels below the settings'
					// SourceControl folder, and asking again gives the same path.
					ISourceControlOptions options = service.GetLinkOptions(link);
					Assert.Equal(workingFolder, options.SourceFolderPath);
					Assert.Equal("DF", Path.GetFileName(options.DatabaseFolderPath));
					Assert.Equal(Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.Settings), "SourceControl"), Path.GetDirectoryName(Path.GetDirectoryName(options.DatabaseFolderPath)));
					Assert.Equal(options.DatabaseFolderPath, service.GetLinkOptions(link).DatabaseFolderPath);
					SourceControlModel model = new SourceControlModel(link, options.DatabaseFolderPath);
					SourceControlEngine engine = new SourceControlEngine(model);

					// InitializeAsync creates the working folder, and lists the table and the view
					// as database-side changes.
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					Assert.True(Directory.Exists(workingFolder));
					Assert.Equal(new[] { "customer_names", "customers" }, model.ComparedDatabaseRevisions.Select(r => r.Name).OrderBy(n => n, StringComparer.Ordinal));
					Assert.All(model.ComparedDatabaseRevisions, r => Assert.Equal(SourceControlComparisonState.LocalChangedRemoteUnlinked, r.ChangeState));

					CommitAction commit = StudioHost.Wait(engine.CommitAsync(null, "first", CancellationToken.None));
					string tableScript = ScriptFolderUtils.GetObjectFilePath(workingFolder, "Table", "customers");
					Assert.StartsWith("CREATE TABLE `customers`", File.ReadAllText(tableScript));
					// The table's AUTO_INCREMENT counter is not written into the committed script.
					Assert.DoesNotContain("AUTO_INCREMENT=", File.ReadAllText(tableScript));
					Assert.True(File.Exists(ScriptFolderUtils.GetObjectFilePath(workingFolder, "View", "customer_names")));
					// Two Add items, one for the table script and one for the view script.
					Assert.Equal(2, commit.RevisionItems.Count(i => i.ChangeType == ChangeType.Add));
					Assert.Empty(model.ComparedDatabaseRevisions);
					Assert.Empty(model.Revisions);

					// The module's commands run the engine of the document they are given.
					Run(connection, "ALTER TABLE " + Db + ".customers ADD COLUMN email VARCHAR(60)");
					// The Refresh command sees the new email column as one Different item, and the
					// CommitChanges command then writes it into the table script.
					Invoke("Refresh", engine);
					SourceControlRevisionItem changed = Assert.Single(model.ComparedDatabaseRevisions);
					Assert.Equal("customers", changed.Name);
					Assert.Equal(SourceControlComparisonState.Different, changed.State);
					Invoke("CommitChanges", engine);
					Assert.Contains("`email` varchar(60)", File.ReadAllText(tableScript));
					Assert.Empty(model.ComparedDatabaseRevisions);

					// The working copy moves on (a new table's script, the view's script changed) while a
					// table made in the database alone stays uncommitted.
					File.WriteAllText(ScriptFolderUtils.GetObjectFilePath(workingFolder, "Table", "orders"),
						"CREATE TABLE `orders` (\n  `id` int(11) NOT NULL,\n  `customer_id` int(11) DEFAULT NULL,\n  PRIMARY KEY (`id`)\n) ENGINE=InnoDB DEFAULT CHARSET=latin1 COLLATE=latin1_swedish_ci;\n");
					string viewScript = ScriptFolderUtils.GetObjectFilePath(workingFolder, "View", "customer_names");
					// The view's select list gains the email column; this replacement only takes
					// effect if the committed view text holds exactly the original select
					// fragment.
					File.WriteAllText(viewScript, File.ReadAllText(viewScript).Replace("select `customers`.`name` AS `name`", "select `customers`.`name` AS `name`,`customers`.`email` AS `email`"));
					// local_only exists only in the database and must survive get latest.
					Run(connection, "CREATE TABLE " + Db + ".local_only (id INT NOT NULL PRIMARY KEY)");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					Assert.Equal(SourceControlComparisonState.RemoteChangedLocalUnlinked, Row(model.Revisions, "orders").ChangeState);
					Assert.Equal(SourceControlComparisonState.RemoteChangedLocalUnlinked, Row(model.Revisions, "customer_names").ChangeState);
					Assert.Equal(SourceControlComparisonState.LocalChangedRemoteUnlinked, Row(model.ComparedDatabaseRevisions, "local_only").ChangeState);

					GetLatestAction getLatest = StudioHost.Wait(engine.GetLatestAsync(null, CancellationToken.None));
					// Get latest applies only the working copy's side, orders and the view; the
					// view now has email, and both orders and local_only exist.
					Assert.Equal(new[] { "customer_names", "orders" }, getLatest.AppliedObjects.Select(o => o.Name).OrderBy(n => n, StringComparer.Ordinal));
					Assert.Equal(1L, Convert.ToInt64(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT COUNT(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + Db + "' AND TABLE_NAME = 'customer_names' AND COLUMN_NAME = 'email'", null)));
					Assert.Equal(2L, Convert.ToInt64(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + Db + "' AND TABLE_NAME IN ('orders', 'local_only')", null)));
					Assert.Empty(model.Revisions);
					// local_only is still listed as an uncommitted database change, and customers
					// still holds its two rows.
					Assert.Equal("local_only", Assert.Single(model.ComparedDatabaseRevisions).Name);
					Assert.Equal(2L, Convert.ToInt64(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT COUNT(*) FROM " + Db + ".customers", null)));

					// Unlinking deletes the link's own folder (with its base folder) and options, and leaves the working
					// folder with its scripts and the user's own files.
					File.WriteAllText(Path.Combine(workingFolder, "README.txt"), "mine");
					// The file list is taken before unlinking so that it can be compared exactly
					// afterwards.
					string[] files = Directory.GetFiles(workingFolder, "*", SearchOption.AllDirectories);
					service.RemoveLink(link);
					// Removal finishes in the background, so the test waits up to 10 seconds for
					// the base folder's parent and for the link's options file, named after its
					// Id, to disappear.
					Assert.True(SpinWait.SpinUntil(() => !Directory.Exists(Path.GetDirectoryName(options.DatabaseFolderPath)) && !File.Exists(Path.Combine(SourceControlActions.SourceControlService.GetSourceControlDirectory(), link.Id + ".xml")), 10000));
					// The working folder keeps every script and the user's README.
					Assert.Equal(files, Directory.GetFiles(workingFolder, "*", SearchOption.AllDirectories));
					// A folder made for a link under the settings' Repositories folder (a repository that names none) goes.
					DatabaseToVersionControlLink made = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = new RepositoryInfo(VersionControlType.DBVC) { LocalFolder = VersionControlUtils.GetNewRepositoryLocalFolder() } };
					made.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					Directory.CreateDirectory(made.SourceFolderPath);
					service.AddLink(made);
					service.RemoveLink(made);
					Assert.True(SpinWait.SpinUntil(() => !Directory.Exists(made.SourceFolderPath), 10000));
				}
				finally
				{
					// Links are removed before the database is dropped and the root is deleted.
					RemoveLinks();
					Run(connection, "DROP DATABASE IF EXISTS " + Db);
					Directory.Delete(root, true);
				}
			});
		}

		[Fact]
		public void ConflictWaitsForTheUsersSideAndUndoRestoresTheCommittedTable()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_conflict";
				// One items table with only id, committed first.
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE TABLE " + db + ".items (id INT NOT NULL PRIMARY KEY)");
				string root = NewFolder();
				try
				{
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					SourceControlModel model = new SourceControlModel(link, Path.Combine(root, "DF"));
					SourceControlEngine engine = new SourceControlEngine(model);
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					StudioHost.Wait(engine.CommitAsync(null, "first", CancellationToken.None));

					string script = ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "items");
					// The working copy adds theirs and the database adds mine, so the table
					// differs from the base on both sides.
					File.WriteAllText(script, File.ReadAllText(script).Replace("`id` int(11) NOT NULL,", "`id` int(11) NOT NULL,\n  `theirs` int(11) DEFAULT NULL,"));
					Run(connection, "ALTER TABLE " + db + ".items ADD COLUMN mine INT");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					Assert.Equal(SourceControlComparisonState.BothChanged, Assert.Single(model.ComparedDatabaseRevisions).ChangeState);
					// The conflicted item is the same object in both lists.
					Assert.Same(model.ComparedDatabaseRevisions[0], Assert.Single(model.Revisions));
					// A commit of everything refuses while a conflict exists, and a get latest of
					// everything applies nothing.
					Assert.Throws<InvalidOperationException>(() => StudioHost.Wait(engine.CommitAsync(null, "none", CancellationToken.None)));
					Assert.Empty(StudioHost.Wait(engine.GetLatestAsync(null, CancellationToken.None)).AppliedObjects);

					// Taking theirs applies the working copy's table, and the database's own column goes.
					StudioHost.Wait(engine.GetLatestAsync(model.Revisions.ToList(), CancellationToken.None));
					Assert.Equal("id,theirs", Columns(connection, db));

					// A further column added in the database alone is a local change, and Undo
					// reverts it to the committed id,theirs, leaving both lists empty.
					Run(connection, "ALTER TABLE " + db + ".items ADD COLUMN scratch INT");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					SourceControlRevisionItem local = Assert.Single(model.ComparedDatabaseRevisions);
					Assert.Equal(SourceControlComparisonState.LocalChangedRemoteUnlinked, local.ChangeState);
					StudioHost.Wait(engine.UndoAsync(new[] { local }, CancellationToken.None));
					Assert.Equal("id,theirs", Columns(connection, db));
					Assert.Empty(model.ComparedDatabaseRevisions);
					Assert.Empty(model.Revisions);
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + db);
					Directory.Delete(root, true);
				}
			});
		}

		[Fact]
		public void RelinkToAFolderHoldingTheScriptsTakesTheObjectsAlikeAsTheBase()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_relink";
				// Three tables, all committed once; afterwards c changes in the database while no
				// engine is running.
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE TABLE " + db + ".a (id INT NOT NULL PRIMARY KEY)",
					"CREATE TABLE " + db + ".b (id INT NOT NULL PRIMARY KEY)", "CREATE TABLE " + db + ".c (id INT NOT NULL PRIMARY KEY)");
				string root = NewFolder();
				try
				{
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					SourceControlEngine engine = new SourceControlEngine(new SourceControlModel(link, Path.Combine(root, "DF")));
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					StudioHost.Wait(engine.CommitAsync(null, "first", CancellationToken.None));
					// c changes after the commit, so on linking again its database table differs
					// from its script.
					Run(connection, "ALTER TABLE " + db + ".c ADD COLUMN unlinked INT");

					// Linked again, the link has no base yet: what is alike on both sides makes it.
					SourceControlModel model = new SourceControlModel(link, Path.Combine(root, "DF2"));
					engine = new SourceControlEngine(model);
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					// Only c is listed: a and b are alike on both sides and become the base, while
					// c, with no base to tell which side moved, is BothChanged.
					Assert.Equal(SourceControlComparisonState.BothChanged, Assert.Single(model.ComparedDatabaseRevisions).ChangeState);
					Run(connection, "ALTER TABLE " + db + ".a ADD COLUMN email INT");
					string b = ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "b");
					File.WriteAllText(b, File.ReadAllText(b).Replace("`id` int(11) NOT NULL,", "`id` int(11) NOT NULL,\n  `theirs` int(11) DEFAULT NULL,"));
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					// With the base made, a's new column is a database change, b's edited script a
					// working-copy change, and c stays BothChanged.
					Assert.Equal(SourceControlComparisonState.LocalChangedRemoteUnlinked, Row(model.ComparedDatabaseRevisions, "a").ChangeState);
					Assert.Equal(SourceControlComparisonState.RemoteChangedLocalUnlinked, Row(model.Revisions, "b").ChangeState);
					Assert.Equal(SourceControlComparisonState.BothChanged, Row(model.Revisions, "c").ChangeState);
					StudioHost.Wait(engine.CommitAsync(null, "email", CancellationToken.None));
					// a's new column reaches its script.
					Assert.Contains("`email`", File.ReadAllText(ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "a")));
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + db);
					Directory.Delete(root, true);
				}
			});
		}

		[Fact]
		public void CommitWritesOnlyTheChosenRowsAndDeletesTheScriptsOfDroppedObjects()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_rows";
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE TABLE " + db + ".a (id INT NOT NULL PRIMARY KEY)", "CREATE TABLE " + db + ".b (id INT NOT NULL PRIMARY KEY)");
				string root = NewFolder();
				try
				{
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					SourceControlModel model = new SourceControlModel(link, Path.Combine(root, "DF"));
					SourceControlEngine engine = new SourceControlEngine(model);
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					StudioHost.Wait(engine.CommitAsync(null, "first", CancellationToken.None));
					// The scripts of both tables, written by the first commit.
					string a = ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "a"), b = ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "b");

					// Only the chosen row is written: b's new column stays a change of the database.
					Run(connection, "DROP TABLE " + db + ".a", "ALTER TABLE " + db + ".b ADD COLUMN x INT");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					Assert.Equal(new[] { "a", "b" }, model.ComparedDatabaseRevisions.Select(r => r.Name).OrderBy(n => n, StringComparer.Ordinal));
					// Only a's item is passed, so the commit deletes a's script as a single Delete
					// item and leaves b's script without x; b stays listed.
					CommitAction commit = StudioHost.Wait(engine.CommitAsync(model.ComparedDatabaseRevisions.Where(r => r.Name == "a").ToList(), "drop a", CancellationToken.None));
					Assert.False(File.Exists(a));
					Assert.Equal(ChangeType.Delete, Assert.Single(commit.RevisionItems).ChangeType);
					Assert.DoesNotContain("`x`", File.ReadAllText(b));
					Assert.Equal("b", Assert.Single(model.ComparedDatabaseRevisions).Name);

					// Dropping the last table empties its folder, which goes with the script.
					Run(connection, "DROP TABLE " + db + ".b");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					commit = StudioHost.Wait(engine.CommitAsync(null, "drop b", CancellationToken.None));
					// With b dropped too the Tables folder is emptied; the commit deletes it as a
					// Folder item but keeps the working folder itself.
					Assert.False(Directory.Exists(Path.GetDirectoryName(b)));
					Assert.Contains(commit.RevisionItems, i => i.ChangeType == ChangeType.Delete && i.ItemType == RevisionItemType.Folder);
					Assert.True(Directory.Exists(link.SourceFolderPath));
					Assert.Empty(model.ComparedDatabaseRevisions);
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + db);
					Directory.Delete(root, true);
				}
			});
		}

		/// <summary>
		/// An error provider that records the category and message of each error and hands back no
		/// IError; navigation does nothing.
		/// </summary>
		private sealed class RecordingErrors : IErrorProvider
		{
			public readonly System.Collections.Generic.List<Tuple<ErrorCategory, string>> Errors = new System.Collections.Generic.List<Tuple<ErrorCategory, string>>();

			public IError AddError(ErrorCategory category, string message, string description, object data)
			{
				Errors.Add(Tuple.Create(category, message));
				return null;
			}

			public bool CanNavigate(IError error) => false;
			public void NavigateToError(IError error) { }
			public void OnRemoveError(IError error) { }
		}

		[Fact]
		public void MySqlRepositoryReadsTheLinkedDatabasesObjectsWithItsSecurity()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_repo";
				// A view, a procedure, and a user granted SELECT on the view; the user is dropped
				// first, so that a rerun starts clean.
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE VIEW " + db + ".v AS SELECT 1 AS one",
					"CREATE PROCEDURE " + db + ".p() SELECT 1", "DROP USER IF EXISTS 'backend_sc_reader'@'localhost'", "CREATE USER 'backend_sc_reader'@'localhost'",
					"GRANT SELECT ON " + db + ".v TO 'backend_sc_reader'@'localhost'");
				try
				{
					// As the source-control scan builds it: the server read through the source-control reader provider.
					IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
					IDataConnectionSupport connectivity = connection.ConnectionSupport;
					connectivity.Open();
					// The error target is resolved with its container and given the recording
					// provider; no error may be recorded while reading.
					SourceControlErrorTarget errors = container.Resolve<SourceControlErrorTarget>(container);
					RecordingErrors recorded = new RecordingErrors();
					errors.ErrorProvider = recorded;
					Devart.SytaTor.Repository.IDbObjectSourceConnection source = container.Resolve<Devart.SytaTor.Repository.IDbObjectSourceConnection>("Server", connectivity, db);
					Devart.SytaTor.Repository.IObjectRepository repository = container.Resolve<Devart.SytaTor.Repository.IObjectRepository>(new Devart.SytaTor.Repository.RepositoryOptions(source) { ErrorHandler = errors });
					Devart.SytaTor.Repository.IServerObjectMapper mapper = container.Resolve<Devart.SytaTor.Repository.IServerObjectMapper>(source);
					// The source-control reader provider replaces the mapper's own provider before
					// the mapper is added to the repository.
					mapper.ReaderProvider = container.Resolve<Devart.SytaTor.Repository.IServerReaderProvider>("SourceControlServerReaderProvider");
					repository.AddMapper(mapper);
					IDatabase database = new Devart.SytaTor.DbObjects.MySql.MySqlDatabase(connectivity, db);
					// Disposed at the end of the block; Fill reads the database's objects.
					using (ISourceControlRepository objects = container.Resolve<ISourceControlRepository>(repository, connectivity, connectivity.ServerInformation, database))
					{
						objects.Fill();
						// Only the procedure and the view are listed as objects; the user appears
						// under the database's security instead.
						Assert.Equal(new[] { "Procedure:p", "View:v" }, objects.DbObjects.Select(o => o.ObjectType + ":" + o.Name).OrderBy(n => n, StringComparer.Ordinal));
						Assert.False(errors.HasErrors);
						// The objects share the database read with them, which holds the principal its grants name.
						Devart.SytaTor.DbObjects.MySql.MySqlDatabase read = Assert.IsType<Devart.SytaTor.DbObjects.MySql.MySqlDatabase>(((Devart.SytaTor.DbObjects.DbObject)objects.DbObjects.First()).Database);
						Assert.All(objects.DbObjects, o => Assert.Same(read, ((Devart.SytaTor.DbObjects.DbObject)o).Database));
						Assert.Equal(db, read.Name);
						// The single principal is the user the view's grant names.
						IDbObject principal = Assert.Single(read.Security.Principals);
						Assert.Equal("User", principal.ObjectType);
						Assert.Equal("backend_sc_reader", principal.Name);
					}
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + db, "DROP USER IF EXISTS 'backend_sc_reader'@'localhost'");
				}
			});
		}

		[Fact]
		public void MySqlErrorTargetTakesTheUserReadersAccessDeniedAsInformation()
		{
			StudioHost.Run("Ent", shell =>
			{
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
				SourceControlErrorTarget target = container.Resolve<SourceControlErrorTarget>(container);
				// The MySQL container hands back a subclass, not the base
				// SourceControlErrorTarget.
				Assert.NotEqual(typeof(SourceControlErrorTarget), target.GetType());
				RecordingErrors recorded = new RecordingErrors();
				target.ErrorProvider = recorded;
				Devart.Data.MySql.MySqlException denied = new Devart.Data.MySql.MySqlException("SELECT command denied", 1142);

				// Without rights on the privilege tables the objects are still read: the user reader's denial is information.
				Assert.True(target.ProcessException(new Devart.SytaTor.Repository.ReadServerModelsException("no users", denied) { ReaderName = "User" }, ErrorCategory.Error));
				Assert.Equal(new[] { Tuple.Create(ErrorCategory.Information, "no users") }, recorded.Errors);
				// Another reader's denial, or another error of the user reader, is reported as it came, for the caller to stop.
				Assert.False(target.ProcessException(new Devart.SytaTor.Repository.ReadServerModelsException("no tables", denied) { ReaderName = "Table" }, ErrorCategory.Error));
				Assert.False(target.ProcessException(new Devart.SytaTor.Repository.ReadServerModelsException("gone", new Devart.Data.MySql.MySqlException("gone", 2013)) { ReaderName = "User" }, ErrorCategory.Warning));
				Assert.Equal(new[] { Tuple.Create(ErrorCategory.Information, "no users"), Tuple.Create(ErrorCategory.Error, "no tables"), Tuple.Create(ErrorCategory.Warning, "gone") }, recorded.Errors);
				// None of the reader exceptions above has set HasErrors.
				Assert.False(target.HasErrors);
				// Other errors count as errors by their category.
				target.ProcessException(new InvalidOperationException("broken"), ErrorCategory.Warning);
				Assert.False(target.HasErrors);
				target.ProcessException(new InvalidOperationException("broken"), ErrorCategory.Error);
				Assert.True(target.HasErrors);
			});
		}

		[Fact]
		public void ErrorTargetWithoutAProviderCountsAServerReadErrorAndStops()
		{
			StudioHost.Run("Ent", shell =>
			{
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
				SourceControlErrorTarget target = container.Resolve<SourceControlErrorTarget>(container);
				Devart.Data.MySql.MySqlException denied = new Devart.Data.MySql.MySqlException("SELECT command denied", 1142);

				// With no error list to write to, the user reader's denial is still information, and another read error stops the caller.
				Assert.True(target.ProcessException(new Devart.SytaTor.Repository.ReadServerModelsException("no users", denied) { ReaderName = "User" }, ErrorCategory.Error));
				Assert.False(target.HasErrors);
				// The Table reader's denial also returns true here, but it sets HasErrors.
				Assert.True(target.ProcessException(new Devart.SytaTor.Repository.ReadServerModelsException("no tables", denied) { ReaderName = "Table" }, ErrorCategory.Error));
				Assert.True(target.HasErrors);
			});
		}

		[Fact]
		public void StaticDataListOffersTheTablesWithAPrimaryKeyAndKeepsTheCheckedOnes()
		{
			if (ConnectionString == null)
				return;
			const string db = "backend_sc_static";
			System.Collections.Generic.List<string> kept = null;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
					Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE TABLE " + db + ".keyed (id INT NOT NULL PRIMARY KEY)",
						"CREATE TABLE " + db + ".codes (code CHAR(2) NOT NULL PRIMARY KEY)", "CREATE TABLE " + db + ".loose (v INT)");
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(Path.GetTempPath(), "backend-sc-static")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					ISchemaObjectNameConverter names = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<ISchemaObjectNameConverter>();
					// The name is passed through the converter's Validate so that LinkedData holds
					// it in the same form Apply later writes.
					link.LinkedData = new System.Collections.Generic.List<string> { names.Validate("codes", connection.ConnectionSupport.ServerInformation) };
					ServiceManager.Container.Resolve<ISourceControlService>().AddLink(link);

					LinkStaticDataViewModel model = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<LinkStaticDataViewModel>();
					model.InitializeFrom(link, new Devart.SytaTor.DbObjects.MySql.MySqlDatabase(connection.ConnectionSupport, db));
					System.Collections.Generic.IList<StaticDataTableItem> tables = StudioHost.Wait(model.LoadData());
					// Tables come listed by name; only loose, which lacks a primary key, has
					// Linked disabled, and codes starts ticked because LinkedData already held it.
					Assert.Equal(new[] { "codes", "keyed", "loose" }, tables.Select(t => t.Name));
					Assert.Equal(new[] { true, true, false }, tables.Select(t => t.LinkedEnabled));
					Assert.Equal(new[] { true, false, false }, tables.Select(t => t.Linked));
					// FindTable finds LOOSE at index 2 regardless of case, and gives -1 for a
					// missing table.
					Assert.Equal(2, model.FindTable(null, "LOOSE"));
					Assert.Equal(-1, model.FindTable(null, "missing"));

					// A table without a primary key is not kept even when checked; the links file keeps the rest.
					tables[1].Linked = true;
					tables[2].Linked = true;
					model.Apply();
					// Apply keeps codes and keyed; loose is left out although it was ticked.
					Assert.Equal(new[] { names.Validate("codes", connection.ConnectionSupport.ServerInformation), names.Validate("keyed", connection.ConnectionSupport.ServerInformation) }, link.LinkedData);
					// Copied out so that the next host run can compare against it.
					kept = link.LinkedData.ToList();
				});
				// A new host run reads the links file, and it must give the same LinkedData.
				StudioHost.Run("Ent", shell => Assert.Equal(kept, Assert.Single(ServiceManager.Container.Resolve<ISourceControlService>().GetLinks(Devart.SytaTor.Constants.MySqlProviderId)).LinkedData));
			}
			finally
			{
				StudioHost.Run("Ent", shell =>
				{
					RemoveLinks();
					Run(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), "DROP DATABASE IF EXISTS " + db);
				});
			}
		}

		[Fact]
		public void StaticDataFormsSearchBoxShowsTheTablesWhoseNameHoldsIt()
		{
			if (ConnectionString == null)
				return;
			string[] shown = null;
			ShowStaticDataForm("backend_sc_search", (form, view) =>
			{
				// Typing into the search box filters the grid: alpha matches alpha_codes and
				// ALPHA_keys regardless of case, but not beta.
				Descendants(form).OfType<DevExpress.XtraEditors.SearchControl>().Single().Text = "alpha";
				shown = Enumerable.Range(0, view.RowCount).Select(h => ((StaticDataTableItem)view.GetRow(h)).Name).ToArray();
			});
			Assert.Equal(new[] { "alpha_codes", "ALPHA_keys" }, shown);
		}

		[Fact]
		public void StaticDataFormShowsNoOwnerColumnForMySql()
		{
			if (ConnectionString == null)
				return;
			string[] headers = null;
			// Only the visible columns' headers are taken.
			ShowStaticDataForm("backend_sc_owner", (form, view) => headers = view.GridControl.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText).ToArray());
			Assert.Equal(new[] { "Table", "Key", "Linked" }, headers);
		}

		/// <summary>
		/// Opens the Link/Unlink Static Data command's form on a linked database of three keyed tables and, once it lists them, acts
		/// on it and cancels it.
		/// </summary>
		private static void ShowStaticDataForm(string db, Action<LinkStaticDataForm, DevExpress.XtraGrid.Views.Grid.GridView> act)
		{
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
					// Three keyed tables, two of them with alpha in the name in different case, so
					// the search test has one table to leave out.
					Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE TABLE " + db + ".alpha_codes (id INT NOT NULL PRIMARY KEY)",
						"CREATE TABLE " + db + ".beta (id INT NOT NULL PRIMARY KEY)", "CREATE TABLE " + db + ".ALPHA_keys (id INT NOT NULL PRIMARY KEY)");
					// Each call gets its own new working folder from NewFolder.
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(NewFolder()) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					ServiceManager.Container.Resolve<ISourceControlService>().AddLink(link);

					System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
					answer.Tick += (sender, e) =>
					{
						LinkStaticDataForm form = System.Windows.Forms.Application.OpenForms.OfType<LinkStaticDataForm>().FirstOrDefault();
						DevExpress.XtraGrid.Views.Grid.GridView view = form == null ? null : Descendants(form).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView as DevExpress.XtraGrid.Views.Grid.GridView;
						// Waits until the grid shows all three tables before acting on it.
						if (view == null || view.RowCount < 3)
							return;
						answer.Stop();
						act(form, view);
						// Setting DialogResult closes the modal form, which lets InvokeCommand
						// return.
						form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					};
					answer.Start();
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("LinkUnlinkStaticData", "SourceControl"), link));
					answer.Dispose();
				});
			}
			finally
			{
				StudioHost.Run("Ent", shell =>
				{
					RemoveLinks();
					Run(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), "DROP DATABASE IF EXISTS " + db);
				});
			}
		}

		/// <summary>
		/// A message service that counts the questions it is asked and answers each with the preset
		/// button index; errors are ignored.
		/// </summary>
		private sealed class Answers : IMessageService
		{
			public int Answer;
			public int Asked;

			public int ShowMessage(System.Windows.Forms.IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Asked++;
				return Answer;
			}

			public void ShowError(System.Windows.Forms.IWin32Window owner, string text) { }

			public string DefaultCaption => "Test";
		}

		[Fact]
		public void RemovingALinkedConnectionAsksWhetherItsLinksGoToo()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				Answers answers = new Answers();
				// Registered in the container so that the connection service's question reaches
				// it.
				ServiceManager.Container.RegisterInstance<IMessageService>(answers);
				IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
				IDataConnection connection = connections.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
				try
				{
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = "sales", RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(Path.GetTempPath(), "backend-sc-kept")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					service.AddLink(link);

					// Cancel keeps the connection and the link; Leave removes the connection alone.
					answers.Answer = 2;
					connections.RemoveConnection(connection);
					Assert.Contains(connection, connections.GetConnections());
					answers.Answer = 1;
					connections.RemoveConnection(connection);
					Assert.DoesNotContain(connection, connections.GetConnections());
					Assert.Same(link, Assert.Single(service.GetLinks(Devart.SytaTor.Constants.MySqlProviderId)));
					Assert.Equal(2, answers.Asked);

					// Delete removes the connection's links with it.
					connection = connections.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					answers.Answer = 0;
					connections.RemoveConnection(connection);
					Assert.Empty(service.GetLinks(Devart.SytaTor.Constants.MySqlProviderId));
					Assert.Equal(3, answers.Asked);
				}
				finally
				{
					RemoveLinks();
				}
			});
		}

		/// <summary>
		/// The items table's column names in db, sorted and joined by commas, for example
		/// "id,theirs".
		/// </summary>
		private static string Columns(IDataConnection connection, string db)
		{
			return Convert.ToString(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT GROUP_CONCAT(COLUMN_NAME ORDER BY COLUMN_NAME) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + db + "' AND TABLE_NAME = 'items'", null));
		}

		/// <summary>
		/// Before running it, this checks that the command refuses a null argument; then it waits
		/// until the engine is idle, for up to 30 seconds.
		/// </summary>
		private static void Invoke(string name, SourceControlEngine engine)
		{
			ICommand command = ServiceManager.Commands.FindCommand(name, "SourceControl");
			Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(command, null));
			Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, engine));
			SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return !engine.IsBusy; }, 30000);
			Assert.False(engine.IsBusy);
		}

		private static SchemaObjectDefinition Def(string text)
		{
			// Null text stands for a missing object; otherwise it is a Table named t whose text
			// and definition are the same string.
			return text == null ? null : new SchemaObjectDefinition("Table", "t", text, text);
		}

		[Theory]
		[InlineData("v1", "v2", "v1", SourceControlComparisonState.RemoteChangedLocalUnlinked)]
		[InlineData("v1", "v2", "v2", SourceControlComparisonState.LocalChangedRemoteUnlinked)]
		[InlineData("v1", "v2", "v0", SourceControlComparisonState.BothChanged)]
		[InlineData("v1", null, null, SourceControlComparisonState.LocalChangedRemoteUnlinked)]
		[InlineData(null, "v1", null, SourceControlComparisonState.RemoteChangedLocalUnlinked)]
		[InlineData(null, "v1", "v1", SourceControlComparisonState.LocalChangedRemoteUnlinked)]
		[InlineData("v1", null, "v1", SourceControlComparisonState.RemoteChangedLocalUnlinked)]
		[InlineData("v1", "v2", null, SourceControlComparisonState.BothChanged)]
		public void ThreeWayClassificationNamesTheSideThatChanged(string database, string workingCopy, string baseText, SourceControlComparisonState expected)
		{
			// The arguments are database, working copy and base. With v1 and v2 over base v1, only
			// the working copy moved, giving RemoteChangedLocalUnlinked. An object missing on one
			// side whose base equals the other side was deleted on that side, and with no base
			// different texts are BothChanged.
			Assert.Equal(expected, RevisionClassifier.Classify(Def(database), Def(workingCopy), Def(baseText)));
		}

		[Fact]
		public void ScriptsFolderLayoutRoundTripsNamesAndIgnoresAutoIncrement()
		{
			string root = NewFolder();
			try
			{
				// A name holding /, : and % maps to one file under Tables and back to the same
				// type and name; a file outside a known type folder maps to null.
				string path = ScriptFolderUtils.GetObjectFilePath(root, "Table", "a/b:c%");
				Assert.Equal(Path.Combine(root, "Tables"), Path.GetDirectoryName(path));
				Assert.Equal(Tuple.Create("Table", "a/b:c%"), ScriptFolderUtils.GetObjectByFilePath(root, path));
				Assert.Null(ScriptFolderUtils.GetObjectByFilePath(root, Path.Combine(root, "Other", "x.sql")));
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				// The script has CRLF endings, a space before the closing semicolon, and an
				// AUTO_INCREMENT option.
				File.WriteAllText(path, "CREATE TABLE `a/b:c%` (\r\n  `id` int\r\n) AUTO_INCREMENT=7 ;\r\n");
				SchemaObjectDefinition read = Assert.Single(new WorkingFolderMetadataProvider(root, "db", null).GetObjects());
				Assert.Equal("a/b:c%", read.Name);
				// Text keeps the option but gets LF endings and loses the trailing " ;";
				// Definition also drops AUTO_INCREMENT=7.
				Assert.Equal("CREATE TABLE `a/b:c%` (\n  `id` int\n) AUTO_INCREMENT=7", read.Text);
				Assert.Equal("CREATE TABLE `a/b:c%` (\n  `id` int\n)", read.Definition);
				// A folder that does not exist gives no objects instead of throwing.
				Assert.Empty(new WorkingFolderMetadataProvider(Path.Combine(root, "missing"), "db", null).GetObjects());
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}

		[Fact]
		public void CleanupDeletesEmptiedFoldersButNotTheRoot()
		{
			string root = NewFolder();
			try
			{
				string views = Directory.CreateDirectory(Path.Combine(root, "Views")).FullName;
				string tables = Directory.CreateDirectory(Path.Combine(root, "Tables")).FullName;
				File.WriteAllText(Path.Combine(tables, "t.sql"), "x");
				// Of the candidates, only Views is empty, so only it is deleted and returned;
				// Tables holds a file, and the root is kept even though it is listed.
				Assert.Equal(new[] { views }, ScriptFolderUtils.CleanupScriptFolder(root, new[] { views, tables, root }));
				Assert.True(Directory.Exists(tables));
				Assert.True(Directory.Exists(root));
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}

		[Fact]
		public void WorkingFolderCheckInRemovesDeletedItemsAndRefusesMissingFiles()
		{
			string root = NewFolder();
			try
			{
				// The working-folder client connects to an existing folder; the last assert shows
				// that a missing folder fails at ConnectAsync.
				IVersionControlClient client = VersionControlFactory.CreateClient(RepositoryInfo.CreateWorkingFolder(root));
				client.ConnectAsync(CancellationToken.None).GetAwaiter().GetResult();
				string kept = Path.Combine(root, "kept.sql"), deleted = Path.Combine(root, "deleted.sql");
				File.WriteAllText(kept, "x");
				File.WriteAllText(deleted, "y");
				// Checking in an Add leaves its file in place; a Delete removes its file from
				// disk.
				client.CheckInAsync(CancellationToken.None, new[]
				{
					VersionControlUtils.CreateRevisionItem(RevisionItemType.File, ChangeType.Add, null, kept, null),
					VersionControlUtils.CreateRevisionItem(RevisionItemType.File, ChangeType.Delete, null, deleted, null),
				}, "c").GetAwaiter().GetResult();
				Assert.True(File.Exists(kept));
				Assert.False(File.Exists(deleted));
				// An Update for a file that does not exist fails with VersionControlException, and
				// Revert is not supported.
				Assert.Throws<VersionControlException>(() => client.CheckInAsync(CancellationToken.None, new[] { VersionControlUtils.CreateRevisionItem(RevisionItemType.File, ChangeType.Update, null, "missing.sql", null) }, "c").GetAwaiter().GetResult());
				Assert.Throws<NotSupportedException>(() => client.RevertAsync(CancellationToken.None).GetAwaiter().GetResult());
				Assert.Throws<VersionControlException>(() => VersionControlFactory.CreateClient(RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "no", "such"))).ConnectAsync(CancellationToken.None).GetAwaiter().GetResult());
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}

		[Theory]
		[InlineData(VersionControlType.TFS)]
		[InlineData(VersionControlType.Vault)]
		[InlineData(VersionControlType.DBVC)]
		public void ServerVersionControlsRefuseThroughTheClientManager(VersionControlType type)
		{
			IVersionControlClientManager manager = new VersionControlClientManager();
			// Each of these server types is refused with VersionControlException when a client is
			// leased through the manager.
			RepositoryInfo info = new RepositoryInfo(type) { Server = "http://server", RepositoryPath = "$/db", LocalFolder = Path.GetTempPath() };
			Assert.Throws<VersionControlException>(() => manager.LeaseClientAsync(info, false, CancellationToken.None).GetAwaiter().GetResult());
			// The failed lease gave the repository's lock back.
			Assert.Throws<VersionControlException>(() => manager.LeaseClientAsync(info, false, CancellationToken.None).GetAwaiter().GetResult());
		}

		[Fact]
		public void RepositoryPathsTranslateToTheWorkingCopy()
		{
			string local = Path.Combine(Path.GetTempPath(), "wc");
			IVersionControlPath path = VersionControlFactory.CreatePath(new RepositoryInfo(VersionControlType.TFS) { RepositoryPath = "$/proj/db" }, local);
			// Server paths under $/proj/db map to the local folder with the same relative parts,
			// and back again; a path that is already local maps to itself.
			Assert.Equal(Path.Combine(local, "Tables", "t.sql"), path.TranslatePath("$/proj/db/Tables/t.sql", RepositoryPathType.Local));
			Assert.Equal("$/proj/db/Tables/t.sql", path.TranslatePath(Path.Combine(local, "Tables", "t.sql"), RepositoryPathType.Server));
			Assert.Equal(Path.Combine(local, "x.sql"), path.TranslatePath(Path.Combine(local, "x.sql"), RepositoryPathType.Local));
		}
	}
}
