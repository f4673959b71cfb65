/*
 * Drives the source-control document and its engine, both through the running studio and piece by
 * piece. Tests that need a server read a connection string from BACKEND_TEST_MYSQL and return at
 * once when it is unset. They create a scratch database, link it to a working folder under a fresh
 * temp directory, and drop both in finally blocks. The nested helpers let actions run without a
 * server: PooledTask runs whatever the static Body holds, CompareAction runs one Compare step
 * through the context's task pool, Steps records what a task listener is told, Messages answers
 * every dialog with its first button, and Pump spins the message loop until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.SourceControl.Actions.Logic;
using Devart.SytaTor.VersionControl;
using SourceControlOperations;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The source-control document as its command opens it in the studio (behind the licence check, under Xvfb), for a database of the
	/// server in BACKEND_TEST_MYSQL linked to a working folder (its change list, commit, refresh, compare pane); its engine
	/// on the built one (the lists it refills, a commit's dependencies, a conflict's sides); and its change lists' rows:
	/// their order (by the comparison's object types, a table's static data beside the table), change types and linked
	/// check boxes, and the selection a command hands the lists.
	/// </summary>
	public class SourceControlDocumentTests
	{
		/// <summary>
		/// Every server-backed test drops and recreates this database first, so leftovers from an
		/// aborted run cannot change the rows.
		/// </summary>
		private const string Db = "backend_scdoc";

		/// <summary>
		/// A pooled task that runs what the test gives it.
		/// </summary>
		private sealed class PooledTask : SourceControlTask
		{
			/// <summary>
			/// This is static, so every PooledTask the pool creates runs the body set last. Its
			/// value carries over between runs and tests, so tests set it before each run; the
			/// default completes at once.
			/// </summary>
			public static Func<CancellationToken, System.Threading.Tasks.Task> Body = token => System.Threading.Tasks.Task.CompletedTask;

			public PooledTask(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
				: base(model, context)
			{
			}

			/// <summary>
			/// Whatever Body returns or throws becomes the step's outcome, so a throwing body makes
			/// the step fail.
			/// </summary>
			protected override System.Threading.Tasks.Task ExecuteCoreAsync(CancellationToken cancellationToken)
			{
				return Body(cancellationToken);
			}
		}

		private sealed class Steps : ISourceControlTaskListener
		{
			public readonly List<string> Seen = new List<string>();

			/// <summary>
			/// Records the operation and how many tasks it prepared, e.g. "Refresh 1" for
			/// CompareAction's single step.
			/// </summary>
			public void OnPrepareTasks(SourceControlOperation operation, IEnumerable<ISourceControlTask> tasks)
			{
				Seen.Add(operation + " " + tasks.Count());
			}

			public void OnTaskProgress(ISourceControlTask task)
			{
				// Records "type/operation state", plus the error message when there is one, e.g.
				// "Compare/None Error no server". The array is indexed by the state's integer
				// value, so the names must follow the enum's order.
				Seen.Add(task.TaskType + "/" + task.Operation + " " + new[] { "Waiting", "Active", "Done", "Error" }[(int)task.State] + (task.Error != null ? " " + task.Error.Message : string.Empty));
			}
		}

		/// <summary>
		/// A refresh-like action: one compare step, run by a pooled task.
		/// </summary>
		private sealed class CompareAction : SourceControlActions.SourceControlActionHandler
		{
			/// <summary>
			/// Created in PrepareTasks and reused in ExecuteActionAsync, so the step announced to
			/// listeners is the same one the pooled task reports on.
			/// </summary>
			private SourceControlActions.OperationStep step;

			public CompareAction(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
				: base(model, context)
			{
			}

			/// <summary>
			/// This operation is what the action's own step and the task count are reported under,
			/// as in "None/Refresh" and "Refresh 1".
			/// </summary>
			protected override SourceControlOperation GetActionType()
			{
				return SourceControlOperation.Refresh;
			}

			protected override void PrepareTasks(List<ISourceControlTask> tasks)
			{
				// A Compare step from the database to the source folder. Its operation is not set,
				// so it reports as "Compare/None".
				step = new SourceControlActions.OperationStep(SourceControlTaskType.Compare, SourceControlLocation.Database, SourceControlLocation.SourceFolder);
				tasks.Add(step);
			}

			/// <summary>
			/// Borrows a Compare task from the pool and always returns it in finally, even when the
			/// step throws or is cancelled. Otherwise the single slot used later would stay taken,
			/// and the next run's Acquire would throw.
			/// </summary>
			protected override async System.Threading.Tasks.Task ExecuteActionAsync(SourceControlActions.OperationParameters actionParams)
			{
				SourceControlActions.ActionHandlerPool pool = Context.ServerRepository;
				SourceControlTask task = pool.Acquire(SourceControlTaskType.Compare);
				try
				{
					await task.ExecuteAsync(actionParams.GetCancellationToken(), step);
				}
				finally
				{
					pool.Release(task);
				}
			}

			/// <summary>
			/// GetOutputWindowController returns the CommitContext the action was built with; its
			/// ServerRepository is the task pool.
			/// </summary>
			private Devart.SytaTor.SourceControl.Committing.CommitContext Context
			{
				get { return GetOutputWindowController(); }
			}
		}

		private sealed class DataNode : ComparisonObjectTreeNode
		{
			public DataNode(IDbObject source, IDbObject target, SourceControlComparisonState state)
				: base(source, target, state)
			{
			}

			/// <summary>
			/// Reporting Data makes a change item treat the node as a table's static-data row, with
			/// type StaticData and " (Data)" after the name.
			/// </summary>
			public override ComparisonObjectType GetComparisonObjectType()
			{
				return ComparisonObjectType.Data;
			}
		}

		/// <summary>
		/// Answers each message with its first button and keeps its text.
		/// </summary>
		private sealed class Messages : IMessageService
		{
			public readonly List<string> Shown = new List<string>();

			/// <summary>
			/// Returns 0, the first button's index, whatever buttons are offered, and leaves
			/// checkBoxValue as it was.
			/// </summary>
			public int ShowMessage(System.Windows.Forms.IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Shown.Add(text);
				return 0;
			}

			public void ShowError(System.Windows.Forms.IWin32Window owner, string text)
			{
				Shown.Add(text);
			}

			public string DefaultCaption => "Test";
		}

		/// <summary>
		/// Walks depth-first, each parent before its children, so a lookup by name or type reaches
		/// controls nested at any depth.
		/// </summary>
		private static IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control control)
		{
			foreach (System.Windows.Forms.Control child in control.Controls)
			{
				yield return child;
				foreach (System.Windows.Forms.Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		/// <summary>
		/// Runs pending UI messages every 20 ms so work posted to this thread can finish. After 60
		/// seconds it stops, and the final check fails with the state text describing what was
		/// still pending.
		/// </summary>
		private static void Pump(Func<bool> done, Func<string> state)
		{
			DateTime until = DateTime.Now.AddSeconds(60);
			while (!done() && DateTime.Now < until)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done(), "Timed out: " + state());
		}

		/// <summary>
		/// Closes a source-control document once the refresh it starts when it opens has ended (its controller, busy from
		/// its start, is no longer, and its buttons are enabled again; a quick refresh may end between two looks).
		/// </summary>
		internal static void CloseAfterRefresh(SourceControlActions.SourceControlDocument document)
		{
			System.Windows.Forms.Form window = (System.Windows.Forms.Form)document.Window;
			System.Windows.Forms.Control commit = Descendants(window).Single(c => c.Name == "btnCommit");
			SourceControlOperations.SourceControlDocumentController controller = Descendants(window).OfType<SourceControlOperations.DocumentView>().Single().Model;
			Pump(() => !controller.IsBusy && commit.Enabled, () => "refresh running");
			// The document is closed through the document service without saving, and then its
			// form is closed.
			ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
			window.Close();
		}

		[Fact]
		public void TheNewDocumentCommandOpensTheLinksDocumentWhichCommitsRefreshesAndGetsLatest()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			// With no configured server, the test passes without doing anything.
			if (connectionString == null)
				return;
			string root = Path.Combine(Path.GetTempPath(), "backend-scdoc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(root);
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
				// Two tables, with one row in customers. Linking customers for data below gives a
				// third commit row.
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db,
					"CREATE TABLE " + Db + ".orders (id INT NOT NULL PRIMARY KEY)", "CREATE TABLE " + Db + ".customers (id INT NOT NULL PRIMARY KEY)", "INSERT INTO " + Db + ".customers VALUES (7)" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				SourceControlActions.SourceControlDocument document = null;
				try
				{
					// LinkedData names the tables whose rows are versioned as well, so customers
					// gets a static-data row in the lists.
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")), LinkedData = { "customers" } };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
					service.AddLink(link);

					Devart.Shell.Core.Interfaces.Services.Command.ICommand open = ServiceManager.Commands.FindCommand("NewSourceControlDocument", "SourceControl");
					// Invoking the command with the link opens one document bound to that link and
					// shows its window.
					Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(open, link));
					document = Assert.Single(ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>());
					Assert.Same(link, document.GetModel().Link);
					System.Windows.Forms.Form window = (System.Windows.Forms.Form)document.Window;
					Assert.True(window.Visible);
					Assert.Equal("Source Control - " + Db, window.Text);

					// The document refreshes itself: its commit list shows the database's tables and the static table's rows, which a
					// commit adds.
					DevExpress.XtraGrid.GridControl commitGrid = Descendants(window).OfType<DevExpress.XtraGrid.GridControl>().Single(g => g.Name == "gridCommit");
					Func<List<CommitChangeItem>> commitRows = () => ((IEnumerable<CommitChangeItem>)commitGrid.DataSource).ToList();
					// The document refreshes as it opens. This waits for three rows and, on
					// timeout, reports the names it saw.
					Pump(() => commitRows().Count == 3, () => string.Join(", ", commitRows().Select(r => r.ObjectName)));
					// Rows follow type order, and a table's static data comes right after the
					// table.
					Assert.Equal(new[] { "Table customers Add", "StaticData customers (Data) Add", "Table orders Add" }, commitRows().Select(r => r.Type + " " + r.ObjectName + " " + r.ChangeType));
					// Skips the row's first cell and joins the formatted rest into one string.
					Assert.Equal("Add Static data customers (Data)", string.Join(" ", commitGrid.Rows[1].Cells.Cast<System.Windows.Forms.DataGridViewCell>().Skip(1).Select(c => c.FormattedValue)));
					// The list is taller than three rows, so every row is visible.
					Assert.True(commitGrid.Height > 3 * commitGrid.Rows[0].Height, "list " + commitGrid.Height + " px high");
					// The static data's row shows its rows in the compare pane: the database's, none in the working copy.
					DevExpress.XtraGrid.Views.Grid.GridView commitView = (DevExpress.XtraGrid.Views.Grid.GridView)commitGrid.MainView;
					// Focusing row 1 selects the static-data row, which loads its two sides into
					// the compare pane.
					commitView.FocusedRowHandle = 1;
					CompareHostControl pane = Descendants(window).OfType<CompareHostControl>().Single();
					// The database side shows the column header and then the one inserted value.
					// The working copy holds no data yet, so the target side is empty.
					Assert.Equal("id" + Environment.NewLine + "7", pane.SourceText);
					Assert.Equal(string.Empty, pane.TargetText);
					// The lists have the room above the compare pane, which keeps the height the part's layout gives it.
					DevExpress.XtraEditors.SplitContainerControl split = Descendants(window).OfType<DevExpress.XtraEditors.SplitContainerControl>().Single();
					// The pane's height is whatever lies below the splitter: the total height
					// minus the splitter distance and the splitter width.
					Assert.Equal(209, split.Height - split.SplitterDistance - split.SplitterWidth);
					Assert.True(split.SplitterDistance > 209, "lists " + split.SplitterDistance + " px high");
					Assert.Equal(Db, Descendants(window).OfType<Devart.SytaTor.SourceControl.Views.DocumentTopPanel>().Single().SourceLine2);

					// Commit from the document writes the checked row's script to the working folder.
					commitRows().Single(r => r.ObjectName == "orders").Checked = true;
					Descendants(window).OfType<DevExpress.XtraEditors.DropDownButton>().Single(b => b.Name == "btnCommit").PerformClick();
					// The path inside the linked folder where the committed table's script is
					// expected.
					string ordersScript = ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "orders");
					// The progress shows the commit's step until its OK; the document then refreshes by itself: the list holds what
					// was not ticked, and its buttons are enabled again.
					System.Windows.Forms.Button ok = Descendants(window).OfType<Devart.SytaTor.Controls.ProgressControl>().Single().Controls.Find("btnOk", true).OfType<System.Windows.Forms.Button>().Single();
					// The OK button appears once the commit has finished; on timeout, the message
					// tells whether the script was written.
					Pump(() => ok.Visible, () => "script " + File.Exists(ordersScript));
					Assert.StartsWith("CREATE TABLE `orders`", File.ReadAllText(ordersScript));
					// Pressing OK returns to the lists, after which the document refreshes on its
					// own.
					ok.PerformClick();
					System.Windows.Forms.Control commitButton = Descendants(window).Single(c => c.Name == "btnCommit");
					// Orders is now committed and unchanged, leaving customers and its data. Both
					// conditions are awaited because the button is enabled again only when the
					// refresh ends.
					Pump(() => commitRows().Count == 2 && commitButton.Enabled, () => string.Join(", ", commitRows().Select(r => r.ObjectName)));
					Assert.Equal(new[] { "customers", "customers (Data)" }, commitRows().Select(r => r.ObjectName));
					// The refresh rebuilds the rows, so no tick carries over.
					Assert.DoesNotContain(commitRows(), r => r.Checked);
					Devart.Shell.Core.Interfaces.Services.Command.ICommand refresh = ServiceManager.Commands.FindCommand("Refresh", "SourceControl");

					// A changed table shows in the commit list after the document's refresh.
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "ALTER TABLE " + Db + ".orders ADD COLUMN total INT", null);
					// Refresh is invoked on the document itself as a command target, not through
					// the global command service.
					Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ((Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget)document).InvokeCommand(refresh, null));
					Pump(() => commitRows().Count == 3, () => string.Join(", ", commitRows().Select(r => r.ObjectName)));
					// The table now differs from its committed script, so its row reads Modify
					// instead of Add.
					Assert.Equal("Modify", commitRows().Single(r => r.ObjectName == "orders").ChangeType);

					// The selected row's two sides show in the compare pane: the database's table has the new column, the
					// working copy's has not.
					commitView.FocusedRowHandle = -1;
					commitView.FocusedRowHandle = commitRows().FindIndex(r => r.ObjectName == "orders");
					// A table row puts the pane in schema-compare mode, with the database's DDL as
					// source and the script as target.
					Assert.Equal(VersionControlCompareMode.SchemaCompare, pane.Mode);
					Assert.Contains("`total`", pane.SourceText);
					Assert.DoesNotContain("`total`", pane.TargetText);
					Assert.StartsWith("CREATE TABLE `orders`", pane.TargetText);

					// A table new in the working copy is in the get-latest list; getting it makes it in the database (no table of
					// the database is rebuilt, so no warning of lost data).
					Messages messages = new Messages();
					// Registered so every message the get-latest shows is recorded and answered
					// with button 0; the test expects none.
					ServiceManager.Container.RegisterInstance<IMessageService>(messages);
					// A script placed directly in the working folder, with no matching table in
					// the database, shows up as a new object to get.
					File.WriteAllText(ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "invoices"), "CREATE TABLE `invoices` (\n  `id` int(11) NOT NULL,\n  PRIMARY KEY (`id`)\n);\n");
					Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ((Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget)document).InvokeCommand(refresh, null));
					DevExpress.XtraGrid.GridControl getLatestGrid = Descendants(window).OfType<DevExpress.XtraGrid.GridControl>().Single(g => g.Name == "gridGetLatest");
					Func<List<GetLatestChangeItem>> getLatestRows = () => ((IEnumerable<GetLatestChangeItem>)getLatestGrid.DataSource).ToList();
					Pump(() => getLatestRows().Count == 1, () => string.Join(", ", getLatestRows().Select(r => r.ObjectName)));
					Assert.Equal("Table invoices Add", getLatestRows().Select(r => r.Type + " " + r.ObjectName + " " + r.ChangeType).Single());
					getLatestRows().Single().Checked = true;
					Descendants(window).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Name == "btnGetLatest").PerformClick();
					// Waits for OK again. On timeout it lists the messages shown, which explain a
					// stall.
					Pump(() => ok.Visible, () => "messages " + string.Join(" / ", messages.Shown));
					Assert.Empty(messages.Shown);
					// The table now exists in the database's schema.
					Assert.Equal(1L, Convert.ToInt64(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + Db + "' AND TABLE_NAME = 'invoices'", null)));
					ok.PerformClick();

					// The main menu's Commit (no explorer selection: no instance) refreshes the active document's commit list.
					Pump(() => getLatestRows().Count == 0 && commitButton.Enabled, () => string.Join(", ", getLatestRows().Select(r => r.ObjectName)));
					// A table created outside the document shows up in the commit list only after
					// the CommitChanges command refreshes the active document.
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE " + Db + ".payments (id INT NOT NULL PRIMARY KEY)", null);
					Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("CommitChanges", "SourceControl"), null));
					Pump(() => commitRows().Any(r => r.ObjectName == "payments"), () => string.Join(", ", commitRows().Select(r => r.ObjectName)));

					// The command shows the open document rather than a second one; unlinking closes it.
					ServiceManager.Commands.InvokeCommand(open, link);
					Assert.Same(document, Assert.Single(ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>()));
					service.RemoveLink(link);
					Assert.Empty(ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>());
					window.Close();
					// Cleared so the finally does not close a document that is already gone.
					document = null;
				}
				finally
				{
					// Reached only when the test stopped before unlinking: the document is closed
					// without saving.
					if (document != null)
					{
						System.Windows.Forms.Form window = (System.Windows.Forms.Form)document.Window;
						ServiceManager.Documents.CloseDocuments(new[] { document }, SaveOptions.NoSave);
						window?.Close();
					}
					// Removes every link left for the provider. ToList copies them first, so
					// removing does not disturb the sequence being walked.
					foreach (IDatabaseToVersionControlLink left in ServiceManager.Container.Resolve<ISourceControlService>().GetLinks(Devart.SytaTor.Constants.MySqlProviderId).ToList())
						ServiceManager.Container.Resolve<ISourceControlService>().RemoveLink(left);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				}
			});
			// Deleted after the host run has ended, outside its callback.
			if (Directory.Exists(root))
				Directory.Delete(root, true);
		}

		[Fact]
		public void CommittingANewViewAloneAsksForTheNewTableItReads()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			string root = Path.Combine(Path.GetTempPath(), "backend-scdoc-" + Guid.NewGuid().ToString("N"));
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
				// The view reads orders, so committing the view needs the table.
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db, "CREATE TABLE " + Db + ".orders (id INT NOT NULL PRIMARY KEY)", "CREATE VIEW " + Db + ".order_ids AS SELECT id FROM " + Db + ".orders" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
				link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
				Directory.CreateDirectory(link.SourceFolderPath);
				ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
				service.AddLink(link);
				try
				{
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSourceControlDocument", "SourceControl"), link);
					System.Windows.Forms.Form window = (System.Windows.Forms.Form)Assert.Single(ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>()).Window;
					DevExpress.XtraGrid.GridControl commitGrid = Descendants(window).OfType<DevExpress.XtraGrid.GridControl>().Single(g => g.Name == "gridCommit");
					Func<List<CommitChangeItem>> commitRows = () => ((IEnumerable<CommitChangeItem>)commitGrid.DataSource).ToList();
					// Two rows, the table and the view; no table is linked for data.
					Pump(() => commitRows().Count == 2, () => string.Join(", ", commitRows().Select(r => r.ObjectName)));
					// The view alone is ticked; the dependency step's objects are its own, matched to the rows by type and name.
					commitRows().Single(r => r.ObjectName == "order_ids").Checked = true;
					List<string> asked = new List<string>();
					// A forms timer ticks on the UI thread while Pump runs the message loop, so it
					// can answer the modal dialog the commit opens. Setting DialogResult closes
					// that dialog with OK.
					System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
					answer.Tick += (sender, e) =>
					{
						// Forms are matched by type name. ToList copies the open forms first,
						// since closing one changes Application.OpenForms.
						foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name == "DependenciesConfirmationForm").ToList())
						{
							asked.Add(form.GetType().Name);
							form.DialogResult = System.Windows.Forms.DialogResult.OK;
						}
					};
					answer.Start();
					Descendants(window).OfType<DevExpress.XtraEditors.DropDownButton>().Single(b => b.Name == "btnCommit").PerformClick();
					string ordersScript = ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "orders");
					// The table's script appears only if the confirmed dependency was committed
					// along with the view.
					Pump(() => File.Exists(ordersScript), () => "asked " + asked.Count);
					answer.Stop();
					// The dialog was shown exactly once.
					Assert.Single(asked);
					Assert.True(File.Exists(ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "View", "order_ids")));
				}
				finally
				{
					service.RemoveLink(link);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				}
			});
			if (Directory.Exists(root))
				Directory.Delete(root, true);
		}

		[Fact]
		public void TakingASideOfAConflictMovesItToTheCommitOrTheGetLatestList()
		{
			StudioHost.Run("Ent", shell =>
			{
				DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = "shop", RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.GetTempPath()) };
				LinkWizardModel model = new LinkWizardModel { Link = link };
				IDbObject orders = new MySqlDbObject(null, "shop", "orders", "Table");
				IDbObject customers = new MySqlDbObject(null, "shop", "customers", "Table");
				// Both sides of mine are the same object, so its Source after the move can be
				// checked by identity.
				ComparisonObjectTreeNode mine = new ComparisonObjectTreeNode(orders, orders, SourceControlComparisonState.BothChanged);
				// A separate object for the working copy's side of customers, so the assertions
				// can tell which side ends up as Source.
				IDbObject customersScript = new MySqlDbObject(null, "shop", "customers", "Table");
				ComparisonObjectTreeNode theirs = new ComparisonObjectTreeNode(customers, customersScript, SourceControlComparisonState.BothChanged);
				// Not a conflict and not in any list; removing it must change nothing.
				ComparisonObjectTreeNode other = new ComparisonObjectTreeNode(customers, null, SourceControlComparisonState.InSource);
				// Both conflict nodes start in the list GetDeletedObjects returns, which must be
				// empty once each is resolved.
				model.GetDeletedObjects().Add(mine);
				model.GetDeletedObjects().Add(theirs);
				using (LinkOperationsManager manager = new LinkOperationsManager(ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId), model))
				{
					// The database's side goes to the commit list, the repository's to the get-latest list; a row that is no
					// conflict stays where it is.
					manager.AddObjects(new[] { mine });
					// RemoveObjects takes the repository's side, so theirs moves to the modified
					// list, and other is left alone.
					manager.RemoveObjects(new[] { theirs, other });
					Assert.Same(mine, Assert.Single(model.GetNewObjects()));
					Assert.Same(theirs, Assert.Single(model.GetModifiedObjects()));
					Assert.Empty(model.GetDeletedObjects());
					Assert.Same(orders, mine.Source);
					// A get-latest row's node reads from the working copy's side.
					Assert.Same(customersScript, theirs.Source);
					// The sides are swapped, so Target now holds the database's object.
					Assert.Same(customers, theirs.Target);
				}
			});
		}

		[Fact]
		public void CommitRowsListTheDatabasesUncommittedObjectsInTheComparisonsTypeOrder()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db,
					"CREATE TABLE " + Db + ".orders (id INT NOT NULL PRIMARY KEY)",
					"CREATE VIEW " + Db + ".all_orders AS SELECT id FROM " + Db + ".orders",
					"CREATE TABLE " + Db + ".customers (id INT NOT NULL PRIMARY KEY)" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				string root = Path.Combine(Path.GetTempPath(), "backend-scdoc-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(root);
				try
				{
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					SourceControlModel model = new SourceControlModel(link, Path.Combine(root, "DF"));
					// Waits for the engine's first comparison, which fills
					// ComparedDatabaseRevisions by comparing the database with the empty working
					// folder.
					StudioHost.Wait(new SourceControlEngine(model).InitializeAsync(CancellationToken.None));

					// Each compared revision becomes a commit row over a new node.
					List<IChangeItem> rows = model.ComparedDatabaseRevisions.Select(r => (IChangeItem)new CommitChangeItem(new ComparisonObjectTreeNode(r.ComparisonObject))).ToList();
					// Rows sort by the type's position in the given list and then by name: the two
					// tables before the view, and customers before orders.
					rows.Sort(new SourceControlActions.ObjectTypeOrderComparer(new List<string> { "Table", "View" }));
					Assert.Equal(new[] { "Table customers Add", "Table orders Add", "View all_orders Add" }, rows.Select(r => r.Type + " " + r.ObjectName + " " + r.ChangeType));
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					if (Directory.Exists(root))
						Directory.Delete(root, true);
				}
			});
		}

		[Fact]
		public void ATablesStaticDataRowSortsBesideTheTableAndFollowsItsCheckBox()
		{
			IDbObject customers = new MySqlDbObject(null, "shop", "customers", "Table");
			IDbObject orders = new MySqlDbObject(null, "shop", "orders", "Table");
			IDbObject view = new MySqlDbObject(null, "shop", "a_view", "View");
			// The table differs, so it reads Modify. Its data node is InTarget, so it reads
			// Remove, as the expected text below shows.
			CommitChangeItem table = new CommitChangeItem(new ComparisonObjectTreeNode(orders, orders, SourceControlComparisonState.Different));
			CommitChangeItem data = new CommitChangeItem(new DataNode(orders, orders, SourceControlComparisonState.InTarget));
			// The table row and its static-data row point at each other through Parent; the linked
			// check boxes below depend on this pairing.
			table.Parent = data;
			data.Parent = table;
			List<IChangeItem> rows = new List<IChangeItem>
			{
				new CommitChangeItem(new ComparisonObjectTreeNode(view, null, SourceControlComparisonState.InSource)),
				data,
				new CommitChangeItem(new ComparisonObjectTreeNode(null, customers, SourceControlComparisonState.InTarget)),
				table
			};
			// Table comes before View, and a static-data row sits right after its table.
			// Customers, an InTarget table, sorts first by name and reads Remove.
			rows.Sort(new SourceControlActions.ObjectTypeOrderComparer(new List<string> { "Table", "View" }));
			Assert.Equal(new[] { "Table customers Remove", "Table orders Modify", "StaticData orders (Data) Remove", "View a_view Add" },
				rows.Select(r => r.Type + " " + r.ObjectName + " " + r.ChangeType));

			// A data row's change type follows its state; a conflict row's is always the conflict text.
			Assert.Equal("Modify", new CommitChangeItem(new DataNode(orders, orders, SourceControlComparisonState.BothChanged)).ChangeType);
			Assert.Equal("Conflict", new ConflictChangeItem(new ComparisonObjectTreeNode(view, null, SourceControlComparisonState.InSource)).ChangeType);

			// The static data goes with its table and back.
			table.Checked = true;
			Assert.True(data.Checked);
			data.Checked = false;
			Assert.False(table.Checked);

			// Static data last: the rest by type name, the static data by name in the direction asked.
			IChangeItem other = new GetLatestChangeItem(new DataNode(customers, customers, SourceControlComparisonState.Different));
			rows.Add(other);
			// With true, the static-data rows come out by ascending name: customers (Data) before
			// orders (Data).
			rows.Sort(new SourceControlActions.StaticDataLastComparer(true));
			Assert.Equal(new[] { "customers", "orders", "a_view", "customers (Data)", "orders (Data)" }, rows.Select(r => r.ObjectName));
		}

		[Fact]
		public void ASelectionMatchesRowsByTypeAndNameAndIgnoresChangesWhileLocked()
		{
			IDbObject orders = new MySqlDbObject(null, "shop", "orders", "Table");
			IChangeItem ordersRow = new CommitChangeItem(new ComparisonObjectTreeNode(orders, null, SourceControlComparisonState.InSource));
			IChangeItem otherType = new CommitChangeItem(new ComparisonObjectTreeNode(new MySqlDbObject(null, "shop", "orders", "View"), null, SourceControlComparisonState.InSource));
			ObjectSelection selection = new ObjectSelection();
			// Adding a database object selects every row with the same type and name.
			selection.Add(orders);
			Assert.True(selection.Contains(ordersRow));
			// Same name but type View, so the row does not match.
			Assert.False(selection.Contains(otherType));

			// While the selection is locked, Clear and Add are ignored, and the earlier selection
			// stays in force.
			selection.IsLocked = true;
			selection.Clear();
			selection.Add(otherType);
			Assert.True(selection.Contains(ordersRow));
			Assert.False(selection.Contains(otherType));

			selection.IsLocked = false;
			// SelectAll makes every row match.
			selection.SelectAll = true;
			Assert.True(selection.Contains(otherType));
			// Clear after unlocking drops both SelectAll and the added objects, so nothing
			// matches.
			selection.Clear();
			Assert.False(selection.Contains(ordersRow));
		}

		[Fact]
		public void ThePoolHandsOutAsManyTasksOfATypeAsItsSlotsAndReusesReleasedOnes()
		{
			StudioHost.Run("Ent", shell =>
			{
				LinkWizardModel model = new LinkWizardModel();
				using (Devart.SytaTor.SourceControl.Committing.CommitContext context = new Devart.SytaTor.SourceControl.Committing.CommitContext(ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId), model))
				{
					SourceControlActions.ActionHandlerPool pool = context.ServerRepository;
					// Two slots for Compare tasks of type PooledTask.
					pool.Register(SourceControlTaskType.Compare, typeof(PooledTask), 2);
					// Registering the same task type again is rejected, and so is acquiring a type
					// that was never registered.
					Assert.Throws<ArgumentException>(() => pool.Register(SourceControlTaskType.Compare, typeof(PooledTask)));
					Assert.Throws<ArgumentException>(() => pool.Acquire(SourceControlTaskType.Checkin));

					SourceControlTask first = pool.Acquire(SourceControlTaskType.Compare);
					SourceControlTask second = pool.Acquire(SourceControlTaskType.Compare);
					Assert.NotSame(first, second);
					// Both slots are out, so a third Acquire throws instead of creating a task.
					Assert.Throws<InvalidOperationException>(() => pool.Acquire(SourceControlTaskType.Compare));
					pool.Release(first);
					// Releasing the same task twice is an error.
					Assert.Throws<InvalidOperationException>(() => pool.Release(first));
					// A released task is handed out again instead of a new one.
					Assert.Same(first, pool.Acquire(SourceControlTaskType.Compare));
				}
			});
		}

		[Fact]
		public void AnActionPublishesItsStepsAndReportsThemUntilItFailsAndEmptiesTheChangeLists()
		{
			StudioHost.Run("Ent", shell =>
			{
				LinkWizardModel model = new LinkWizardModel();
				IDbObject orders = new MySqlDbObject(null, "shop", "orders", "Table");
				Steps steps = new Steps();
				// Steps is set as the context's Facade, so the progress of both the action and its
				// pooled tasks is reported to it.
				using (Devart.SytaTor.SourceControl.Committing.CommitContext context = new Devart.SytaTor.SourceControl.Committing.CommitContext(ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId), model) { Facade = steps })
				{
					// One Compare slot, so each run must release its task or the next run's
					// Acquire would throw.
					context.ServerRepository.Register(SourceControlTaskType.Compare, typeof(PooledTask), 1);
					CompareAction action = new CompareAction(model, context);
					// The outer step, which reports as "None/Refresh".
					SourceControlActions.OperationStep refresh = new SourceControlActions.OperationStep(SourceControlOperation.Refresh, SourceControlLocation.None, SourceControlLocation.None);

					PooledTask.Body = token => System.Threading.Tasks.Task.CompletedTask;
					StudioHost.Wait(action.RunAsync(new SourceControlActions.RefreshParameters(), refresh));
					// The action reports its own step Active, then the prepared-task count, then
					// the Compare step's Active and Done, and finally its own Done.
					Assert.Equal(new[] { "None/Refresh Active", "Refresh 1", "Compare/None Active", "Compare/None Done", "None/Refresh Done" }, steps.Seen);

					// A failing step fails the action: the lists the document shows are emptied.
					steps.Seen.Clear();
					// A row in the new-objects list, which the failure must clear.
					model.GetNewObjects().Add(new ComparisonObjectTreeNode(orders, null, SourceControlComparisonState.InSource));
					PooledTask.Body = token => throw new InvalidOperationException("no server");
					// The body's exception reaches the caller through Wait. Both the Compare step
					// and the outer step report Error with its message.
					Assert.Throws<InvalidOperationException>(() => StudioHost.Wait(action.RunAsync(new SourceControlActions.RefreshParameters(), refresh)));
					Assert.Empty(model.GetNewObjects());
					Assert.Equal(new[] { "None/Refresh Active", "Refresh 1", "Compare/None Active", "Compare/None Error no server", "None/Refresh Error no server" }, steps.Seen);

					// A cancelled run starts no step: the task reports nothing.
					steps.Seen.Clear();
					SourceControlActions.RefreshParameters cancelled = new SourceControlActions.RefreshParameters();
					// The token is already cancelled. The action still reports Active and its task
					// count, then fails with the cancellation before the pooled task's step
					// starts.
					cancelled.SetCancellationToken(new CancellationToken(true));
					PooledTask.Body = token => System.Threading.Tasks.Task.CompletedTask;
					Assert.Throws<OperationCanceledException>(() => StudioHost.Wait(action.RunAsync(cancelled, refresh)));
					Assert.Equal(new[] { "None/Refresh Active", "Refresh 1", "None/Refresh Error The operation was canceled." }, steps.Seen);
				}
			});
		}

		[Fact]
		public void TheDocumentsEngineRefillsItsChangeListsFindsACommitsDependenciesAndCommitsTheCheckedRows()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db,
					"CREATE TABLE " + Db + ".orders (id INT NOT NULL PRIMARY KEY)", "CREATE TABLE " + Db + ".customers (id INT NOT NULL PRIMARY KEY)",
					"CREATE VIEW " + Db + ".order_ids AS SELECT id FROM " + Db + ".orders" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				string root = Path.Combine(Path.GetTempPath(), "backend-scdoc-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(root);
				try
				{
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
					ISourceControlOptions options = container.Resolve<ISourceControlOptions>();
					// The options point at the link's folder and at a database folder under the
					// temp root, with dependencies turned on for the lookup below.
					options.SourceFolderPath = link.SourceFolderPath;
					options.DatabaseFolderPath = Path.Combine(root, "DF");
					options.IncludeDependencies = true;
					LinkWizardModel model = new LinkWizardModel { Link = link, Options = options };
					Steps steps = new Steps();
					using (LinkOperationsManager manager = new LinkOperationsManager(container, model) { Listener = steps })
					{
						// The first refresh against an empty working folder lists every object as
						// new and nothing as modified or deleted.
						StudioHost.Wait(manager.RefreshAsync());
						// Names are sorted ordinally before the comparison, so only which objects
						// are listed is checked.
						Assert.Equal(new[] { "customers", "order_ids", "orders" }, model.GetNewObjects().Select(o => o.Source.Name).OrderBy(n => n, StringComparer.Ordinal));
						Assert.Empty(model.GetModifiedObjects());
						Assert.Empty(model.GetDeletedObjects());
						Assert.Contains("Compare/None Done", steps.Seen);

						// Committing the view alone asks for the table it reads, which is not committed either.
						ComparisonObjectTreeNode view = model.GetNewObjects().Single(o => o.Source.Name == "order_ids");
						// Committing the view alone asks for orders, which the view reads and
						// which is not yet committed. The map from GetNewObjectDependencies
						// records the same pair.
						ICollection<ISchemaComparisonObject> dependencies = StudioHost.Wait(manager.GetDependenciesAsync(new[] { view }, SourceControlOperation.Commit));
						Assert.Equal("orders", ((IDbObject)Assert.Single(dependencies).Source).Name);
						Assert.Equal("orders", model.GetNewObjectDependencies().Single(d => d.Key.Name == "order_ids").Value.Single().DependsOn.Name);
						// The tables' own dependencies (for their static data) are those of tables alone.
						Assert.Empty(manager.GetTableDependencies(model.GetNewObjectDependencies()));

						// Commit writes the checked rows' scripts alone; the other stays in the commit list.
						ComparisonObjectTreeNode orders = model.GetNewObjects().Single(o => o.Source.Name == "orders");
						// Only the view and orders are passed, so customers must stay in the
						// new-objects list.
						StudioHost.Wait(manager.CommitAsync(new[] { view, orders }, "orders"));
						Assert.True(File.Exists(ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "orders")));
						Assert.True(File.Exists(ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "View", "order_ids")));
						Assert.Equal("customers", Assert.Single(model.GetNewObjects()).Source.Name);

						// A change of the committed table shows in the commit list after a refresh.
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "ALTER TABLE " + Db + ".orders ADD COLUMN total INT", null);
						// After the ALTER, the refresh compares the table's DDL with its committed
						// script, so orders comes back with state Different, shown as Modify.
						StudioHost.Wait(manager.RefreshAsync());
						ComparisonObjectTreeNode changed = model.GetNewObjects().Single(o => o.Source.Name == "orders");
						Assert.Equal(SourceControlComparisonState.Different, changed.State);
						Assert.Equal("Modify", new CommitChangeItem(changed).ChangeType);
					}
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					if (Directory.Exists(root))
						Directory.Delete(root, true);
				}
			});
		}
	}
}
