/*
 * Integration tests that drive the MySQL schema comparison, synchronization and export code
 * through the shell's ServiceManager, some against a live server and some on controls alone. Each
 * test that needs a server returns early when BACKEND_TEST_MYSQL is unset. These tests build
 * throwaway databases, scripts folders and temp files, and remove them in finally blocks. Tests
 * that open a modal wizard or dialog start a 50 ms WinForms Timer first. Its Tick runs inside the
 * modal loop, acts as the user, and stores what it saw in locals that are asserted after the modal
 * call returns. The Find and Pick helpers locate controls by name and simulate clicks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.Controls;
using Devart.Shell.Wizards;
using Devart.ComponentModel.Runtime;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Snapshot;
using Devart.Shell.Core.Interfaces.Services.Command;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The comparison sides the wizards offer besides a live database, read by the MySQL comparison engine as the shell
	/// serves it (server in BACKEND_TEST_MYSQL).
	/// </summary>
	public class CompareWizardTests
	{
		/// <summary>
		/// The database name these tests share, together with the names derived from it by adding
		/// 2, _src, _tgt, _outsrc or _outtgt. Two runs against one server at the same time would
		/// collide on these names.
		/// </summary>
		private const string Db = "backend_cmpwiz_snap";

		/// <summary>
		/// Null when the variable is unset. Every test that needs a server checks this first and
		/// returns, so it passes without checking anything.
		/// </summary>
		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// A snapshot saved from a live database is compared against that same database, first
		/// unchanged and then after one table is altered.
		/// </summary>
		[Fact]
		public void SnapshotOfADatabaseComparesEqualToItUntilTheDatabaseChanges()
		{
			// No server is configured, so the test ends here and counts as passed.
			if (ConnectionString == null)
				return;
			// Starts the shell so that ServiceManager can resolve services. Every ServiceManager
			// call below depends on this having run first.
			ShellHost.Start("Ent");
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			// Comparisons, metadata providers and synchronizations are resolved from the MySQL
			// comparison service's own container, not from ServiceManager.Container.
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
			// The GUID in "N" format is 32 hex digits with no hyphens, so each run gets its own
			// snapshot file name.
			string path = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_" + Guid.NewGuid().ToString("N") + ".snap");
			// The database is dropped first so that a leftover from an interrupted run cannot make
			// CREATE fail. The view w depends on t, so the comparison holds two objects.
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db, "CREATE TABLE " + Db + ".t (id INT PRIMARY KEY, v VARCHAR(10))", "CREATE VIEW " + Db + ".w AS SELECT id FROM " + Db + ".t" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			// From here on, the finally block drops the database and deletes the snapshot even
			// when an assertion fails.
			try
			{
				IDatabaseMetadataProvider database = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
				// The provider is opened before GetObjects is called, so the snapshot is written
				// from the objects it has read.
				database.Open();
				// SnapshotInfo records the database and server names and the current time next to
				// the objects. The test reads DatabaseName back from the loaded snapshot below.
				SnapshotMetadataProvider.Save(path, new SnapshotInfo { DatabaseName = Db, ServerName = connection.ConnectionSupport.Name, Date = DateTime.Now }, database.GetObjects());

				ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
				// The snapshot is the source and the live database is the target, so any
				// difference can only come from changes made after the save.
				comparison.SourceProvider = new SnapshotMetadataProvider(container, path);
				comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
				// Result is read right after Start, so the comparison is expected to be complete
				// when Start returns.
				comparison.Start();
				Assert.Equal(Db, ((SnapshotMetadataProvider)comparison.SourceProvider).SnapshotInfo.DatabaseName);
				// The names are sorted before comparing, so the check does not depend on the order
				// of the result.
				Assert.Equal(new[] { "t", "w" }, comparison.Result.ComparisonObjects.Select(o => o.Name).OrderBy(n => n));
				Assert.All(comparison.Result.ComparisonObjects, o => Assert.Equal(ComparisonState.Equal, o.State));

				// Only the live side changes. The snapshot file still describes t without column
				// n.
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "ALTER TABLE " + Db + ".t ADD COLUMN n INT", null);
				// A second Start on the same comparison reruns it against the changed database.
				// Only t is asserted to differ.
				comparison.Start();
				Assert.NotEqual(ComparisonState.Equal, comparison.Result.ComparisonObjects.Single(o => o.Name == "t").State);
			}
			finally
			{
				// Cleanup runs whatever happened in the try. DROP IF EXISTS tolerates a database
				// that was never created.
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				File.Delete(path);
			}
		}

		/// <summary>
		/// Both a file with other content and a missing file are rejected with the snapshot
		/// exception, not with a file or XML error.
		/// </summary>
		[Fact]
		public void AFileThatIsNoSnapshotIsRefused()
		{
			// A unique name, so the bad file never overwrites a real snapshot.
			string path = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_bad_" + Guid.NewGuid().ToString("N") + ".snap");
			// Well-formed XML that is not a snapshot, so the rejection has to come from a content
			// check and not from a parse failure.
			File.WriteAllText(path, "<Project />");
			try
			{
				// No container is passed. Open must reject the file before it needs one.
				Assert.Throws<InvalidSnapshotException>(() => new SnapshotMetadataProvider(null, path).Open());
				// The path with ".missing" added does not exist, and it is expected to raise the
				// same exception type, not FileNotFoundException.
				Assert.Throws<InvalidSnapshotException>(() => new SnapshotMetadataProvider(null, path + ".missing").Open());
			}
			finally
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Answers Yes to every question and keeps the questions asked.
		/// </summary>
		private sealed class YesMessages : IMessageService
		{
			/// <summary>
			/// Every text shown through either method, in the order shown. Tests assert on this
			/// list as the record of the warnings and questions the UI raised.
			/// </summary>
			public readonly System.Collections.Generic.List<string> Asked = new System.Collections.Generic.List<string>();

			/// <summary>
			/// Returning 0 picks the first of the buttons passed in. checkBoxValue is left as it
			/// came.
			/// </summary>
			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Asked.Add(text);
				// Nothing is shown, so no modal box blocks the Timer-driven flow of the tests.
				return 0;
			}

			public void ShowError(IWin32Window owner, string text)
			{
				// Errors go into the same list as questions, so one list shows everything the user
				// would have seen.
				Asked.Add(text);
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		/// <summary>
		/// The schema comparison command as the shell joins it (002's ExportModule in MySqlModuleExporter, SchemaComparer on):
		/// it opens the MySQL schema comparison wizard on its source/target page with the two databases the command names,
		/// Next leads to the options page, Cancel closes the wizard.
		/// </summary>
		[Fact]
		public void SchemaComparisonCommandOpensItsWizardWithBothSides()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				// Registering this instance replaces the message service, so questions such as the
				// abort prompt are answered without a modal box and their texts are kept.
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				// Both databases are created if missing so that the command can name them. The
				// finally block drops both.
				foreach (string statement in new[] { "CREATE DATABASE IF NOT EXISTS " + Db, "CREATE DATABASE IF NOT EXISTS " + Db + "2" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					// These locals are filled inside the Tick handler and asserted only after
					// InvokeCommand returns.
					string caption = null;
					object source = null, target = null;
					bool empty = false;
					System.Collections.Generic.List<string> pages = new System.Collections.Generic.List<string>();
					// A WinForms Timer ticks on the UI thread, so its handler also runs while the
					// wizard's modal loop is pumping messages.
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							// The last open WizardForm is the one shown most recently.
							WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
							// The Timer ticks every 50 ms while a page stays open. Skipping page
							// types already in the list makes the handler act once per page.
							if (shown == null || shown.Page == null || pages.Contains(shown.Page.GetType().Name))
								return;
							pages.Add(shown.Page.GetType().Name);
							if (shown.Page is Devart.SytaTor.Compare.Wizards.MySqlSchemaComparisonSourceTargetPage page)
							{
								caption = shown.Text;
								// The schema names the command's parameters put on each side, read
								// before the target is cleared and restored.
								source = page.SourceTargetControl.SourceDestination.GetProperty(DestinationProperty.SchemaName);
								target = page.SourceTargetControl.TargetDestination.GetProperty(DestinationProperty.SchemaName);
								// With no target the page keeps Next and Compare off.
								object connection = page.SourceTargetControl.TargetDestination.GetProperty(DestinationProperty.ConnectionSupport);
								// The target's connection and schema are cleared together. The
								// connection is held in a local so that both can be put back
								// afterwards.
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.ConnectionSupport, null);
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.SchemaName, null);
								// empty is true only when Next and Finish are both disabled.
								empty = !Find<Button>(shown, "btnNext").Enabled && !Find<Button>(shown, "btnFinish").Enabled;
								// The connection is restored before the schema so the target side
								// is complete again before Next is clicked.
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.ConnectionSupport, connection);
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.SchemaName, target);
								// Next leads to the options page, which the next tick records.
								Find<Button>(shown, "btnNext").PerformClick();
							}
							else
							{
								// The Timer is stopped before Cancel, so no further tick acts
								// while the abort question is answered and the wizard closes.
								user.Stop();
								// YesMessages answers Yes to the abort question, so Cancel closes
								// the wizard and InvokeCommand returns.
								Find<Button>(shown, "btnCancel").PerformClick();
							}
						};
						// The Timer has to be running before InvokeCommand, because that call
						// shows the wizard modally and returns only when the wizard closes.
						user.Start();
						// Both sides use one connection and name different databases, as the
						// source/target page requires.
						ComparisonCommandParameters parameters = new ComparisonCommandParameters { SourceConnection = connection, SourceSchema = Db, TargetConnection = connection, TargetSchema = Db + "2" };
						ICommand command = ServiceManager.Commands.FindCommand("SchemaComparison", "MySqlDatabaseCompare");
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, parameters));
					}
					// The exact list of pages: the source/target page, then the options page, and
					// no other page before Cancel.
					Assert.Equal(new[] { "MySqlSchemaComparisonSourceTargetPage", "MySqlSchemaComparisonOptionsPage" }, pages);
					Assert.Contains("Schema Comparison", caption);
					Assert.Equal(Db, source);
					Assert.Equal(Db + "2", target);
					// If the check fails, the message shows every text the UI asked or reported.
					Assert.True(empty, string.Join(" / ", messages.Asked));
					// No wizard form is left open, which shows that Cancel really closed it.
					Assert.Empty(Application.OpenForms.OfType<WizardForm>());
					// Leaving after the sides were checked asks first.
					Assert.Contains(Devart.SytaTor.DbStringsRes.AbortWizard, messages.Asked);
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db + "2", null);
				}
			});
		}

		/// <summary>
		/// The schema comparison wizard with a scripts folder typed on the target side: Compare is offered, and the document
		/// it opens lists the database's differences from the folder's scripts.
		/// </summary>
		[Fact]
		public void SchemaComparisonWizardComparesADatabaseWithATypedScriptsFolder()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				// A fresh folder per run. Its Tables subfolder holds the scripts the folder side
				// reads.
				string folder = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_folder_" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(Path.Combine(folder, "Tables"));
				// changed.sql has only id. The database's changed table also has v, and added has
				// no script, so two differences are expected.
				File.WriteAllText(Path.Combine(folder, "Tables", "changed.sql"), "CREATE TABLE `changed` (\n  `id` int(11) NOT NULL,\n  PRIMARY KEY (`id`)\n) ENGINE=InnoDB;\n");
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db, "CREATE TABLE " + Db + ".changed (id INT PRIMARY KEY, v INT)", "CREATE TABLE " + Db + ".added (id INT PRIMARY KEY)" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					// Set in the Tick handler, and asserted once the command returns.
					bool offered = false;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
							// This returns while no wizard is open or while another page shows.
							// The ?. covers the case where no wizard is open.
							if (!(shown?.Page is Devart.SytaTor.Compare.Wizards.MySqlSchemaComparisonSourceTargetPage page))
								return;
							// The Timer is stopped before acting, so this block runs only once.
							user.Stop();
							page.SourceTargetControl.TargetStorageType = StorageTypes.ScriptsFolder;
							page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.ScriptsFolder, folder);
							// DoEvents lets the page process the new storage type and folder
							// before the Finish button's state is read.
							Application.DoEvents();
							offered = Find<Button>(shown, "btnFinish").Enabled;
							// Finish starts the comparison when it is offered. Otherwise Cancel
							// closes the wizard so the command returns and the assertion below
							// reports the failure.
							Find<Button>(shown, offered ? "btnFinish" : "btnCancel").PerformClick();
						};
						user.Start();
						// There is no TargetSchema here, because the target is set to the scripts
						// folder on the page.
						ComparisonCommandParameters parameters = new ComparisonCommandParameters { SourceConnection = connection, SourceSchema = Db, TargetConnection = connection };
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("SchemaComparison", "MySqlDatabaseCompare"), parameters));
					}
					Assert.True(offered, string.Join(" / ", messages.Asked));
					// Single fails unless exactly one schema comparison document is open.
					ComparisonDocument<SchemaComparisonObject> document = ServiceManager.Documents.OfType<ComparisonDocument<SchemaComparisonObject>>().Single();
					// The document's comparison may not exist yet or may still be running.
					// Messages are pumped every 20 ms for up to 30 seconds until a finished result
					// is there.
					DateTime until = DateTime.Now.AddSeconds(30);
					while ((document.Comparison?.Result == null || document.Comparison.IsRunning) && DateTime.Now < until)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(20);
					}
					// Tuples are compared by value. added exists only in the source (state
					// Source), and changed differs from its script (state Different).
					Assert.Equal(new[] { ("added", ComparisonState.Source), ("changed", ComparisonState.Different) }, document.Comparison.Result.ComparisonObjects.Select(o => (o.Name, o.State)).OrderBy(o => o.Name));
					// The document is closed without saving so it does not stay open.
					ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					Directory.Delete(folder, true);
				}
			});
		}

		/// <summary>
		/// The schema synchronization wizard the comparison document opens (the MySQL one the shell registers), on a
		/// comparison of two databases (a table added, one changed, one dropped): its output page saves the script to the
		/// file typed, Next leads through the options and the additional scripts (a statement to run after) to the summary
		/// (no dependencies, no issues), Finish keeps the choices; the synchronization then writes that file, the
		/// statement after its changes, and the script run on the target leaves no difference.
		/// </summary>
		[Fact]
		public void SchemaSynchronizationWizardSavesAScriptThatLeavesNoDifference()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				// Two databases, so the synchronization target is a real database that can be
				// compared again afterwards.
				string source = Db + "_src", target = Db + "_tgt";
				// The name has no extension. The wizard stores it with ".sql" added, as the
				// asserts on SynchronizationFileName and the file read show.
				string file = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_sync_" + Guid.NewGuid().ToString("N"));
				// The source has added and changed (amount BIGINT). The target has changed (amount
				// INT) with one row, plus dropped. That makes three differences: create, alter and
				// drop.
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target,
					"CREATE TABLE " + source + ".added (id INT PRIMARY KEY)",
					"CREATE TABLE " + source + ".changed (id INT PRIMARY KEY, amount BIGINT NOT NULL)",
					"CREATE TABLE " + target + ".changed (id INT PRIMARY KEY, amount INT NOT NULL)",
					"INSERT INTO " + target + ".changed VALUES (1, 5)",
					"CREATE TABLE " + target + ".dropped (id INT PRIMARY KEY)",
				})
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					// The comparison is run directly, and then the synchronization and its wizard
					// are built on it.
					ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					comparison.Start();
					SchemaSynchronization synchronization = (SchemaSynchronization)container.Resolve<ISchemaSynchronization>();
					// Initialize binds the synchronization to this comparison's result before the
					// wizard is given it.
					synchronization.Initialize(comparison);

					Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard wizard = container.Resolve<Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard>();
					// Resolving the base wizard type from the container yields the MySQL wizard.
					Assert.IsType<Devart.SytaTor.Compare.Wizards.MySqlSchemaSynchronizationWizard>(wizard);
					wizard.SetDatabaseSynchronization(synchronization);
					System.Collections.Generic.List<string> pages = new System.Collections.Generic.List<string>();
					// An exception in the Tick handler is kept here and asserted after Execute
					// returns, with the wizard closed so that Execute does return.
					Exception failure = null;
					string summary = null;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							try
							{
								WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
								// A tick that sees the same page as the last one recorded does
								// nothing, so each page is handled once while it stays open.
								if (shown == null || shown.Page == null || pages.LastOrDefault() == shown.Page.GetType().Name)
									return;
								pages.Add(shown.Page.GetType().Name);
								if (shown.Page is Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization.DatabaseSynchronizationOutputPage<SchemaComparisonObject>)
								{
									// The output page is set to save the script to a file, and the
									// file box is given the extension-less path.
									Find<DevExpress.XtraEditors.CheckEdit>(shown.Page, "rbSaveToFile").Checked = true;
									Find<DevExpress.XtraEditors.ButtonEdit>(shown.Page, "edOutFile").Text = file;
								}
								if (shown.Page is Devart.SytaTor.Compare.Wizards.SchemaSynchronizationAddtionalScriptsPage)
								{
									// The after-scripts group is turned on and set to use an
									// embedded script. The statement goes into the control at
									// column 0, row 1 of the group's layout panel.
									Find<Devart.Shell.Controls.CheckGroupControl>(shown.Page, "gbAfter").Checked = true;
									Find<DevExpress.XtraEditors.CheckEdit>(shown.Page, "cbIsUseEmbeddedScriptAfter").Checked = true;
									Find<TableLayoutPanel>(shown.Page, "tplAfter").GetControlFromPosition(0, 1).Text = "INSERT INTO `changed` VALUES (2, 7)";
								}
								// Next is clicked while it is enabled and visible. When it is not,
								// the wizard is on its last page.
								Button next = Find<Button>(shown, "btnNext");
								if (next.Enabled && next.Visible)
									next.PerformClick();
								else
								{
									user.Stop();
									// The summary label is read before Finish closes the page.
									summary = Find<DevExpress.XtraEditors.LabelControl>(shown.Page, "lbSyncObjectsInfo").DisplayText;
									Find<Button>(shown, "btnFinish").PerformClick();
								}
							}
							catch (Exception exception)
							{
								failure = exception;
								user.Stop();
								// Closing the topmost wizard, if any, makes Execute return so the
								// failure can be reported.
								Application.OpenForms.OfType<WizardForm>().LastOrDefault()?.Close();
							}
						};
						user.Start();
						// Execute shows the wizard modally and returns when it closes.
						wizard.Execute();
					}
					Assert.True(failure == null, failure?.ToString());
					// On failure, the message lists the pages that were reached.
					Assert.False(wizard.Aborted, string.Join(", ", pages));
					// "`1" is how the CLR names a generic type with one type parameter, so this is
					// the generic options page.
					Assert.Equal(new[] { "SchemaSynchronizationOutputPage", "MySqlSchemaSynchronizationOptionsPage`1", "SchemaSynchronizationAddtionalScriptsPage", "SchemaSynchronizationSummaryPage" }, pages);
					// The summary counts the objects the script synchronizes among those compared.
					Assert.Equal("3 of 3 objects included in synchronization", summary);
					// The wizard's choices end up in the synchronization's options. Finish keeps
					// them.
					Assert.Equal(SynchronizeType.SaveToFile, synchronization.Options.GetValue("SynchronizeType"));
					// The path typed on the output page with ".sql" added.
					Assert.Equal(file + ".sql", synchronization.Options.GetValue("SynchronizationFileName"));

					// With SaveToFile, Synchronize writes the file and also returns the script,
					// and the two texts must match.
					SynchronizationScript script = synchronization.Synchronize();
					string text = File.ReadAllText(file + ".sql");
					Assert.Equal(script.Text, text);
					// The script drops dropped before it creates added.
					Assert.True(text.IndexOf("DROP TABLE IF EXISTS `dropped`", StringComparison.Ordinal) < text.IndexOf("CREATE TABLE `added`", StringComparison.Ordinal));
					// changed is altered in place, not recreated. This is why the target's
					// existing row survives, as the row count at the end shows.
					Assert.Contains("ALTER TABLE `changed` MODIFY COLUMN `amount` bigint(20) NOT NULL", text);
					// The after statement comes after the schema changes in the script.
					Assert.True(text.IndexOf("MODIFY COLUMN", StringComparison.Ordinal) < text.IndexOf("INSERT INTO `changed` VALUES (2, 7)", StringComparison.Ordinal));

					// The same synchronization is run again, this time executing against the
					// target server.
					synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
					synchronization.Synchronize();
					// Comparing again after execution must show no difference for any of the
					// objects.
					comparison.Start();
					Assert.All(comparison.Result.ComparisonObjects, o => Assert.Equal(ComparisonState.Equal, o.State));
					// The target held row (1, 5). The after script inserts (2, 7), so the count is
					// 2. A count of 1 would mean the after statement did not run, and 0 would mean
					// the table was recreated.
					Assert.Equal(2L, Convert.ToInt64(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT COUNT(*) FROM " + target + ".changed", null)));
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + target, null);
					File.Delete(file + ".sql");
				}
			});
		}

		/// <summary>
		/// The synchronization wizard's output page checks the file only of the output to a file: Synchronize with the
		/// file's name emptied warns and keeps the page; with the script opened in the editor it asks nothing about the
		/// file box's file, even one that exists, and the wizard finishes.
		/// </summary>
		[Fact]
		public void SynchronizationOutputPageChecksTheFileOfTheFileOutputOnly()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string source = Db + "_outsrc", target = Db + "_outtgt";
				// A file that already exists. Its content "-- kept" shows at the end whether
				// anything overwrote it.
				string existing = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_out_" + Guid.NewGuid().ToString("N"));
				File.WriteAllText(existing + ".sql", "-- kept");
				// Only the source has a table, so there is something to synchronize.
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target, "CREATE TABLE " + source + ".added (id INT PRIMARY KEY)" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					comparison.Start();
					SchemaSynchronization synchronization = (SchemaSynchronization)container.Resolve<ISchemaSynchronization>();
					synchronization.Initialize(comparison);
					Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard wizard = container.Resolve<Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard>();
					wizard.SetDatabaseSynchronization(synchronization);
					// A copy of the texts shown after the first Finish.
					System.Collections.Generic.List<string> refused = null;
					Exception failure = null;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
							// This waits for the output page. Every other tick does nothing.
							if (shown == null || !(shown.Page is Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization.DatabaseSynchronizationOutputPage<SchemaComparisonObject>))
								return;
							// The Timer is stopped before acting, so the two Finish attempts
							// happen in this one tick.
							user.Stop();
							try
							{
								Find<DevExpress.XtraEditors.CheckEdit>(shown.Page, "rbSaveToFile").Checked = true;
								// The output goes to a file with an empty name. Finish must warn
								// and keep the page.
								Find<DevExpress.XtraEditors.ButtonEdit>(shown.Page, "edOutFile").Text = string.Empty;
								Find<Button>(shown, "btnFinish").PerformClick();
								// ToList takes a copy, because Asked is cleared just below.
								refused = messages.Asked.ToList();
								// A failed Assert here throws. The catch records it and closes the
								// wizard.
								Assert.Same(shown, Application.OpenForms.OfType<WizardForm>().LastOrDefault());
								messages.Asked.Clear();
								// With the script opened in the editor, the existing file typed in
								// the box must raise no question, and Finish completes.
								Find<DevExpress.XtraEditors.CheckEdit>(shown.Page, "rbOpenScriptInEditor").Checked = true;
								Find<DevExpress.XtraEditors.ButtonEdit>(shown.Page, "edOutFile").Text = existing;
								Find<Button>(shown, "btnFinish").PerformClick();
							}
							catch (Exception exception)
							{
								failure = exception;
								// Closing the form makes Execute return so the failure can be
								// reported.
								shown.Close();
							}
						};
						user.Start();
						wizard.Execute();
					}
					Assert.True(failure == null, failure?.ToString());
					// The empty name raises exactly one message, the empty-file-name error.
					Assert.Equal(new[] { ErrorsRes.FileNameIsEmpty }, refused);
					// The second Finish showed nothing, not even an overwrite question about the
					// existing file.
					Assert.Empty(messages.Asked);
					Assert.False(wizard.Aborted);
					Assert.Equal(SynchronizeType.OpenScriptInEditor, synchronization.Options.GetValue("SynchronizeType"));
					// The file typed in the box is left as it was.
					Assert.Equal("-- kept", File.ReadAllText(existing + ".sql"));
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + target, null);
					File.Delete(existing + ".sql");
				}
			});
		}

		/// <summary>
		/// The schema synchronization wizard on a comparison of a database with its scripts folder (a column added to a
		/// table since): with the removal of the files' read-only attribute turned off, Synchronize to the folder warns
		/// and keeps the wizard; turned on (as it starts), the wizard finishes, the synchronization rewrites the table's
		/// script and the database then compares equal to the folder.
		/// </summary>
		[Fact]
		public void SchemaSynchronizationUpdatesTheTargetScriptsFolder()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				// A fresh folder per run with a Tables subfolder.
				string folder = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_update_" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(Path.Combine(folder, "Tables"));
				// t.sql lacks column v, which the database's t has, so t compares as Different.
				File.WriteAllText(Path.Combine(folder, "Tables", "t.sql"), "CREATE TABLE `t` (\n  `id` int(11) NOT NULL,\n  PRIMARY KEY (`id`)\n) ENGINE=InnoDB;\n");
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db, "CREATE TABLE " + Db + ".t (id INT PRIMARY KEY, v INT)" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
					// The scripts folder provider is resolved from the comparison container and
					// given its path before it becomes the target.
					IScriptFolderMetadataProvider scripts = container.Resolve<IScriptFolderMetadataProvider>();
					scripts.FolderPath = folder;
					comparison.TargetProvider = scripts;
					comparison.Start();
					// Single fails unless t is the only compared object.
					Assert.Equal(ComparisonState.Different, comparison.Result.ComparisonObjects.Single().State);
					SchemaSynchronization synchronization = (SchemaSynchronization)container.Resolve<ISchemaSynchronization>();
					synchronization.Initialize(comparison);
					Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard wizard = container.Resolve<Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard>();
					wizard.SetDatabaseSynchronization(synchronization);
					// Turned off before Execute, so the first Finish meets the read-only warning.
					synchronization.Options.SetValue("AffectedFileReadOnly", false);
					// warned, stayed and failure are set in the Tick handler and asserted after
					// Execute returns.
					System.Collections.Generic.List<string> warned = null;
					bool stayed = false;
					Exception failure = null;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
							if (shown == null || !(shown.Page is Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization.DatabaseSynchronizationOutputPage<SchemaComparisonObject>))
								return;
							user.Stop();
							try
							{
								// For a scripts folder target, this choice is recorded as
								// SynchronizeType.Update, as asserted below.
								Find<DevExpress.XtraEditors.CheckEdit>(shown.Page, "rbExecuteToDatabase").Checked = true;
								Find<Button>(shown, "btnFinish").PerformClick();
								// A copy of the warning texts, and whether the same wizard form is
								// still on top.
								warned = messages.Asked.ToList();
								stayed = Application.OpenForms.OfType<WizardForm>().LastOrDefault() == shown;
								// The option is set on the synchronization's options, which the
								// second Finish reads.
								synchronization.Options.SetValue("AffectedFileReadOnly", true);
								Find<Button>(shown, "btnFinish").PerformClick();
							}
							catch (Exception exception)
							{
								failure = exception;
								shown.Close();
							}
						};
						user.Start();
						wizard.Execute();
					}
					Assert.True(failure == null, failure?.ToString());
					// The warning is the option's caption and its warning text joined by
					// Environment.NewLine.
					Assert.Equal(new[] { CompareSR.DataSynchronizationOptions_AffectedFileReadOnly + Environment.NewLine + CompareSR.DataSynchronizationOptions_AffectedFileReadOnlyWarning }, warned);
					Assert.True(stayed);
					Assert.False(wizard.Aborted);
					// Finishing keeps the choice. Nothing is written until Synchronize is called
					// below.
					Assert.Equal(SynchronizeType.Update, synchronization.Options.GetValue("SynchronizeType"));

					// Synchronize rewrites the table's script in the folder.
					synchronization.Synchronize();
					// The rewritten t.sql now contains column v.
					Assert.Contains("`v` int", File.ReadAllText(Path.Combine(folder, "Tables", "t.sql")));
					// The comparison is run again against the updated folder.
					comparison.Start();
					Assert.Equal(ComparisonState.Equal, comparison.Result.ComparisonObjects.Single().State);
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					// The folder is removed recursively with its scripts.
					Directory.Delete(folder, true);
				}
			});
		}

		/// <summary>
		/// The export dialog the scripts folder side's "..." opens (registered for IDataSourceExportForm), on a database:
		/// OK with no destination keeps it open with its message; OK with a new folder (created on Yes) writes one script
		/// an object (and with Include table data the rows), closes it with the folder, and the database compares equal to
		/// that folder.
		/// </summary>
		[Fact]
		public void ExportDialogWritesAScriptsFolderEqualToTheDatabase()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string folder = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_export_" + Guid.NewGuid().ToString("N"));
				// A table, a view on it, and one row, so the export can write schema scripts for
				// both objects and data for t.
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db, "CREATE TABLE " + Db + ".t (id INT PRIMARY KEY, v VARCHAR(10))", "CREATE VIEW " + Db + ".w AS SELECT id FROM " + Db + ".t", "INSERT INTO " + Db + ".t VALUES (1, 'one')" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					// Set in the Tick handler, and asserted after ShowDialog returns.
					string emptyError = null;
					bool stayedOpen = false;
					DialogResult result;
					// The dialog is resolved through its interface, as the scripts folder side
					// resolves it. Both using blocks dispose the dialog and the Timer.
					using (IDataSourceExportForm form = container.Resolve<IDataSourceExportForm>())
					using (Timer user = new Timer { Interval = 50 })
					{
						// Assert.IsType returns the concrete form, which exposes PathEdit,
						// OkButton and Error.
						DataSourceExportForm shown = Assert.IsType<DataSourceExportForm>(form);
						// Set before ShowDialog: the source is this database and the output is
						// scripts.
						form.InitFromDb(connection, Db, StorageTypes.Scripts);
						user.Tick += (sender, e) =>
						{
							// Ticks do nothing until the dialog is shown with OK enabled.
							if (!shown.Visible || !shown.OkButton.Enabled)
								return;
							// First pass: OK with an empty path. The error and visibility are
							// recorded and then the real folder is typed. The next tick takes the
							// else branch.
							if (emptyError == null)
							{
								shown.PathEdit.Text = string.Empty;
								shown.OkButton.PerformClick();
								emptyError = shown.Error;
								stayedOpen = shown.Visible;
								shown.PathEdit.Text = folder;
							}
							else
							{
								user.Stop();
								// Include table data, which makes the export write the rows under
								// Data.
								Find<DevExpress.XtraEditors.CheckEdit>(shown, "chkIncludeData").Checked = true;
								// The folder does not exist yet. YesMessages answers Yes to
								// creating it.
								shown.OkButton.PerformClick();
							}
						};
						user.Start();
						// ShowDialog is modal and returns after the second OK closes the dialog.
						result = form.ShowDialog();
						// Read before the using block disposes the form.
						Assert.Equal(folder, form.DestinationPath);
					}
					Assert.Equal(ErrorsRes.EmptyDirectory, emptyError);
					Assert.True(stayedOpen);
					Assert.Equal(DialogResult.OK, result);
					// One script per object, in a subfolder for each kind: Tables, Views, and Data
					// for the rows.
					Assert.True(File.Exists(Path.Combine(folder, "Tables", "t.sql")));
					Assert.True(File.Exists(Path.Combine(folder, "Views", "w.sql")));
					Assert.Contains("'one'", File.ReadAllText(Path.Combine(folder, "Data", "t.sql")));

					// The exported folder is then compared against the database it came from.
					ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
					IScriptFolderMetadataProvider scripts = container.Resolve<IScriptFolderMetadataProvider>();
					scripts.FolderPath = folder;
					comparison.TargetProvider = scripts;
					comparison.Start();
					Assert.Equal(new[] { "t", "w" }, comparison.Result.ComparisonObjects.Select(o => o.Name).OrderBy(n => n));
					Assert.All(comparison.Result.ComparisonObjects, o => Assert.Equal(ComparisonState.Equal, o.State));
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					// The folder may not exist when the test failed before the export.
					if (Directory.Exists(folder))
						Directory.Delete(folder, true);
				}
			});
		}

		/// <summary>
		/// Tools > Options offers the Scripts Folder Structure page; a subfolder name changed there and OK'd is read back by
		/// the next start, and the export dialog (Folder Structure not opened) writes that kind's scripts under it.
		/// </summary>
		[Fact]
		public void ScriptsFolderStructureOfTheOptionsPageLaysOutTheExport()
		{
			if (ConnectionString == null)
				return;
			// Set inside the first run, so the outer finally can delete the option file.
			string settings = null;
			// The export folder, created by the second run. It is removed in the outer finally.
			string folder = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_structure_" + Guid.NewGuid().ToString("N"));
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					// The option file is deleted so the page starts from the defaults. The check
					// below expects Tables in row 0.
					settings = OptionStore.GetFileName("ScriptsFolderSynchronization");
					File.Delete(settings);
					// The options service registers the Scripts Folder Structure page.
					Assert.Contains(typeof(ScriptsFolderStructureOptionsPage), ((OptionService)ServiceManager.Options).OptionPages);
					StudioOptionsTests.EditPage("ScriptsFolderStructureOptions", page =>
					{
						// The page's grid is found by name and its main view is used to read and
						// write cells by row and column name.
						DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)((DevExpress.XtraGrid.GridControl)Assert.IsType<ScriptsFolderStructureOptionsPage>(page).Controls.Find("gcFolderStructure", true).Single()).MainView;
						Assert.Equal("Tables", view.GetRowCellValue(0, "SubfolderName"));
						// Row 0 is renamed. The next assertion shows that this is the Table entry.
						view.SetRowCellValue(0, "SubfolderName", "TableScripts");
					});
				});
				// A second start of the studio must read the saved value from the option file.
				StudioHost.Run("Ent", shell =>
				{
					// Row 0's new name is read back as the Table entry's subfolder.
					Assert.Equal("TableScripts", ServiceManager.Options.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderSynchronization", "ScriptsFolderStructure").Single(e => e.Type == "Table").SubfolderName);
					// A comparison's options (the synchronization wizard's Folder Structure, its writing into a scripts folder) start from it too.
					Assert.Equal("TableScripts", new SchemaComparisonOptions().ScriptsFolderStructureOptions.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderStructure").Single(e => e.Type == "Table").SubfolderName);
					// From here on, the export runs with the saved structure and without opening
					// the Folder Structure page.
					ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
					IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
					IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
					foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db, "CREATE TABLE " + Db + ".t (id INT PRIMARY KEY)", "CREATE VIEW " + Db + ".w AS SELECT id FROM " + Db + ".t" })
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
					try
					{
						using (IDataSourceExportForm form = container.Resolve<IDataSourceExportForm>())
						using (Timer user = new Timer { Interval = 50 })
						{
							DataSourceExportForm shown = (DataSourceExportForm)form;
							form.InitFromDb(connection, Db, StorageTypes.Scripts);
							user.Tick += (sender, e) =>
							{
								// This waits until the dialog is shown with OK enabled, then acts
								// once.
								if (!shown.Visible || !shown.OkButton.Enabled)
									return;
								user.Stop();
								shown.PathEdit.Text = folder;
								// The folder does not exist. YesMessages answers Yes to creating
								// it.
								shown.OkButton.PerformClick();
							};
							user.Start();
							Assert.Equal(DialogResult.OK, form.ShowDialog());
						}
						// The table script goes under the renamed subfolder, no Tables folder is
						// made, and the view keeps its default Views subfolder.
						Assert.True(File.Exists(Path.Combine(folder, "TableScripts", "t.sql")));
						Assert.False(Directory.Exists(Path.Combine(folder, "Tables")));
						Assert.True(File.Exists(Path.Combine(folder, "Views", "w.sql")));
					}
					finally
					{
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					}
				});
			}
			finally
			{
				// settings is null if the first run failed before it was set.
				if (settings != null)
					File.Delete(settings);
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// The Source Control side of the comparison wizards (the MySQL one the comparison container serves): its repository
		/// box lists the studio's repositories, one chosen is the side's repository, and a working folder is refused with
		/// the side's message.
		/// </summary>
		[Fact]
		public void SourceControlSideListsTheStudiosRepositories()
		{
			StudioHost.Run("Ent", shell =>
			{
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				// A working-folder repository at the temp path, added to the studio's version
				// control service so that the box has an entry to list.
				Devart.SytaTor.VersionControl.RepositoryInfo repository = new Devart.SytaTor.VersionControl.RepositoryInfo(Devart.SytaTor.VersionControl.VersionControlType.WorkingFolder) { Name = "backend_cmpwiz_repository", LocalFolder = Path.GetTempPath() };
				ServiceManager.Container.Resolve<Devart.SytaTor.VersionControl.IVersionControlService>().Repositories.Add(repository);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				// Resolving the base control type from the comparison container yields the MySQL
				// one, as the next assertion checks.
				using (SourceControlDestinationControl side = container.Resolve<SourceControlDestinationControl>())
				{
					Assert.IsType<MySqlSourceControlDestinationControl>(side);
					Devart.Windows.Forms.XtraEditors.ImageComboBoxWithActiveItem box = Find<Devart.Windows.Forms.XtraEditors.ImageComboBoxWithActiveItem>(side, "cbRepository");
					// The repository box lists the added repository by its Name.
					Assert.Contains(box.Properties.Items.Cast<DevExpress.XtraEditors.Controls.ImageComboBoxItem>(), item => item.Description == repository.Name);
					// The side takes the repository and hands the same instance back.
					side.SetProperty(DestinationProperty.ProviderRepositoryInfo, repository);
					Assert.Same(repository, side.GetProperty(DestinationProperty.ProviderRepositoryInfo));
					// A working folder is not accepted as a comparison side. The side is invalid
					// and reports its message through the message service.
					Assert.False(side.IsValid);
					Assert.Contains(CompareSR.CompareWorkingFolderNotAllowed, messages.Asked);
				}
			});
		}

		/// <summary>
		/// N, the New button's key that its tool tip names, pressed in the Source Control side's repository box opens the
		/// repository dialog as the button does.
		/// </summary>
		[Fact]
		public void NInTheRepositoryBoxOpensTheNewRepositoryDialog()
		{
			StudioHost.Run("Ent", shell =>
			{
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				// The side is placed in a form that is shown, so its controls have handles and can
				// open a dialog.
				using (Form form = new Form())
				using (SourceControlDestinationControl side = container.Resolve<SourceControlDestinationControl>())
				{
					form.Controls.Add(side);
					form.Show();
					// The WinForms ComboBox inside the image combo box, which receives the key.
					ComboBox box = Find<Devart.Windows.Forms.XtraEditors.ImageComboBoxWithActiveItem>(side, "cbRepository").ComboBox;
					bool opened = false;
					using (Timer user = new Timer { Interval = 50 })
					{
						// Each tick closes every open repository editor and sets opened. If the
						// dialog is modal, the Invoke below returns only after a tick has closed
						// it.
						user.Tick += (sender, e) => Application.OpenForms.OfType<Devart.SytaTor.VersionControl.RepositoryEditorForm>().ToList().ForEach(dialog => { opened = true; dialog.Close(); });
						user.Start();
						// OnKeyDown is protected, so it is called through reflection. This
						// delivers N to the box without focus or real keyboard input.
						typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.N) });
						// Messages are pumped every 20 ms for up to 3 seconds, so a dialog opened
						// later can still be seen and closed.
						for (DateTime until = DateTime.Now.AddSeconds(3); !opened && DateTime.Now < until; System.Threading.Thread.Sleep(20))
							Application.DoEvents();
					}
					Assert.True(opened, "N opened no repository dialog.");
				}
			});
		}

		/// <summary>
		/// Copy to Target with Source Control on the source side: the target becomes a Source Control side with the
		/// source's server version.
		/// </summary>
		[Fact]
		public void CopyingASourceControlSideCopiesItsServerVersion()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				// Any known MariaDB version serves. The assertion only needs the target to hold
				// the same value after the copy.
				MySqlServerVersion mariaDb = MySqlServerVersion.KnownVersions.First(v => v.ServerType == MySqlServerType.MariaDB);
				using (Form form = new Form { Width = 600, Height = 500 })
				using (SourceTargetControl control = new SourceTargetControl(StorageTypes.Database | StorageTypes.SourceControl, container))
				{
					form.Controls.Add(control);
					form.Show();
					// The source is switched to source control first, so the server version is set
					// on the source control side.
					control.SourceStorageType = StorageTypes.SourceControl;
					control.SourceDestination.SetProperty(DestinationProperty.ServerVersion, mariaDb);
					// Copy to Target must change the target's storage type as well as copy the
					// source's properties.
					Find<DevExpress.XtraEditors.SimpleButton>(control, "btCopySourceToTarget").PerformClick();
					Assert.Equal(StorageTypes.SourceControl, control.TargetStorageType);
					Assert.Equal(mariaDb, control.TargetDestination.GetProperty(DestinationProperty.ServerVersion));
				}
			});
		}

		/// <summary>
		/// A source/target control made without its panels (as a designer makes it) is disposed without an error.
		/// </summary>
		[Fact]
		public void ASourceTargetControlMadeWithoutItsPanelsIsDisposed()
		{
			// The parameterless constructor, used without the storage flags or a container, must
			// dispose without an exception.
			new SourceTargetControl().Dispose();
		}

		/// <summary>
		/// Searches the whole control tree under parent for the given name. Single throws unless
		/// exactly one control matches, and the cast throws if that control is of another type.
		/// </summary>
		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// The source/target choice of the comparison wizards with two databases of the MySQL connection: it lists the
		/// connection's databases, is valid once both sides name one, swaps and copies them, and tells when the
		/// comparison's side must be made again.
		/// </summary>
		[Fact]
		public void SourceTargetChoiceListsDatabasesSwapsAndCopiesThem()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
			foreach (string statement in new[] { "CREATE DATABASE IF NOT EXISTS " + Db, "CREATE DATABASE IF NOT EXISTS " + Db + "2" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			try
			{
				using (Form form = new Form { Width = 600, Height = 500 })
				using (SourceTargetControl control = new SourceTargetControl(StorageTypes.Database, container))
				{
					form.Controls.Add(control);
					form.Show();
					// DoEvents lets the shown control finish its work before the assertions run.
					Application.DoEvents();
					Assert.Equal(StorageTypes.Database, control.SourceStorageType);
					// With neither side set, the control is not valid.
					Assert.False(control.Validity.Severity.IsOK());

					// Both sides use the same connection, with a different database on each.
					control.SourceDestination.SetProperty(DestinationProperty.ConnectionSupport, connection.ConnectionSupport);
					control.SourceDestination.SetProperty(DestinationProperty.SchemaName, Db);
					control.TargetDestination.SetProperty(DestinationProperty.ConnectionSupport, connection.ConnectionSupport);
					control.TargetDestination.SetProperty(DestinationProperty.SchemaName, Db + "2");
					Application.DoEvents();
					// The source's database list includes the target's database, which shows that
					// it lists the connection's databases and not just its own.
					Assert.Contains(Db + "2", Find<DevExpress.XtraEditors.ComboBoxEdit>((Control)control.SourceDestination, "cbDatabase").Properties.Items.Cast<object>());
					Assert.True(control.Validity.Severity.IsOK());

					// A provider for Db matches the source, so only the target, which names Db +
					// "2", needs a new provider.
					IDatabaseMetadataProvider provider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
					Assert.False(control.SourceDestination.NeedChangeProvider(provider));
					Assert.True(control.TargetDestination.NeedChangeProvider(provider));

					// Swap exchanges the two sides' databases.
					Find<DevExpress.XtraEditors.SimpleButton>(control, "btSwapDestinations").PerformClick();
					Assert.Equal(Db + "2", control.SourceDestination.GetProperty(DestinationProperty.SchemaName));
					Assert.Equal(Db, control.TargetDestination.GetProperty(DestinationProperty.SchemaName));

					// Copy to Target gives the target the source's database, Db + "2".
					Find<DevExpress.XtraEditors.SimpleButton>(control, "btCopySourceToTarget").PerformClick();
					Assert.Equal(Db + "2", control.TargetDestination.GetProperty(DestinationProperty.SchemaName));
					// On one connection the two sides can't name one database: the side copied from loses it.
					Assert.Null(control.SourceDestination.GetProperty(DestinationProperty.SchemaName));
				}
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db + "2", null);
			}
		}

		/// <summary>
		/// On one connection, the source's database picked on the target too is cleared from the source (one database
		/// can't be both sides); picked again from the source's list, it is the source's database and the box shows it.
		/// </summary>
		[Fact]
		public void ADatabaseClearedFromTheSourcePickedAgainFromItsListIsShown()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
			QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE DATABASE IF NOT EXISTS " + Db, null);
			try
			{
				using (Form form = new Form { Width = 600, Height = 500 })
				using (SourceTargetControl control = new SourceTargetControl(StorageTypes.Database, container))
				{
					form.Controls.Add(control);
					form.Show();
					control.SourceDestination.SetProperty(DestinationProperty.ConnectionSupport, connection.ConnectionSupport);
					control.TargetDestination.SetProperty(DestinationProperty.ConnectionSupport, connection.ConnectionSupport);
					// The source's database box, used for both picks below.
					ComboBox source = Find<DevExpress.XtraEditors.ComboBoxEdit>((Control)control.SourceDestination, "cbDatabase").ComboBox;
					Pick(source, Db);
					// Picking on the target the database the source holds clears it from the
					// source.
					Pick(Find<DevExpress.XtraEditors.ComboBoxEdit>((Control)control.TargetDestination, "cbDatabase").ComboBox, Db);
					Assert.Null(control.SourceDestination.GetProperty(DestinationProperty.SchemaName));

					// Picking the same database again from the source's list must set it and show
					// it.
					Pick(source, Db);
					Assert.Equal(Db, control.SourceDestination.GetProperty(DestinationProperty.SchemaName));
					Assert.Equal(Db, source.Text);
				}
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
			}
		}

		/// <summary>
		/// Clicks an item of the box's list, dropped down with every item in view, as the user does.
		/// </summary>
		private static void Pick(ComboBox box, string item)
		{
			// Showing every item means no item needs scrolling, so the click position below falls
			// inside the list.
			box.MaxDropDownItems = box.Items.Count;
			box.DroppedDown = true;
			// The list shown by the dropped-down box is read from a non-public field named
			// listbox_ctrl.
			Control list = (Control)typeof(ComboBox).GetField("listbox_ctrl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
			// The click lands 2 pixels inside the item's row. For index 3 and ItemHeight 13, y is
			// 3 * 13 + 2 = 41. An item that is not found gives index -1, which puts y above the
			// list.
			typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, box.FindStringExact(item) * box.ItemHeight + 2, 0) });
		}

		/// <summary>
		/// Saves its settings (Option2) only while it may finish, as the comparison wizards do.
		/// </summary>
		private sealed class SaveWithFinishWizard : Devart.Shell.Wizards.Wizard
		{
			/// <summary>
			/// Whenever Finish changes state, Option2 follows it. Other button changes do not touch
			/// Option2.
			/// </summary>
			protected override void ButtonsChanged(WizardButtons buttons, bool enabled)
			{
				if ((buttons & WizardButtons.Finish) != 0)
					SetButtonsState(WizardButtons.Option2, enabled);
			}
		}

		/// <summary>
		/// Turning off the Finish group turns off Finish and the options. Turning Finish back on
		/// brings back only Option2, through the subclass's override.
		/// </summary>
		[Fact]
		public void AButtonTurnedOffStaysOffAndTurnsTheButtonsThatFollowIt()
		{
			SaveWithFinishWizard wizard = new SaveWithFinishWizard();
			// A new wizard starts able to finish.
			Assert.True(wizard.CanFinish);

			((IWizard)wizard).SetButtonsState(WizardButtons.FinishGroup, false);
			// FinishGroup covers Finish, Option1 and Option2, and leaves Next enabled.
			Assert.False(wizard.CanFinish);
			Assert.False(wizard.IsButtonEnabled(WizardButtons.Option1));
			Assert.False(wizard.IsButtonEnabled(WizardButtons.Option2));
			Assert.True(wizard.IsButtonEnabled(WizardButtons.Next));

			// Finish on again: the override turns Option2 on with it, and Option1 stays off.
			wizard.SetButtonsState(WizardButtons.Finish, true);
			Assert.True(wizard.CanFinish);
			Assert.True(wizard.IsButtonEnabled(WizardButtons.Option2));
			Assert.False(wizard.IsButtonEnabled(WizardButtons.Option1));
		}

		/// <summary>
		/// The options editor of the comparison and synchronization options pages: an edited flag or choice is written to
		/// the group and told, the filter shows the options that name it, Restore Defaults puts the defaults back.
		/// </summary>
		[Fact]
		public void OptionsEditorWritesFiltersAndRestoresTheOptions()
		{
			// A fresh options group with its default values, edited through the grid.
			SchemaComparisonOptions options = new SchemaComparisonOptions();
			using (Form form = new Form { Width = 500, Height = 500 })
			using (Devart.Shell.Controls.OptionsEditControl editor = new Devart.Shell.Controls.OptionsEditControl { Dock = DockStyle.Fill, ShowDefaultButtons = true })
			{
				form.Controls.Add(editor);
				form.Show();
				// Loads the group's options as rows, with the option name in column 0 and the
				// value in column 1.
				editor.LoadOptionsGroup(options, null, null);
				string changed = null;
				// Holds the ID of the last option changed through the editor.
				editor.ValueChanged += (sender, e) => changed = e.ID;
				DataGridViewRow views = editor.Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "CompareViews");
				// CompareViews starts on, as it does by default.
				Assert.Equal(true, views.Cells[1].Value);

				// Setting the cell writes the value into the options group and raises
				// ValueChanged.
				views.Cells[1].Value = false;
				Assert.Equal("CompareViews", changed);
				Assert.False(options.CompareViews);
				// A choice shows its value's own name, not another name the enum gives the same value; a chosen name is written as its value.
				DataGridViewRow output = editor.Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "SynchronizeType");
				// The SynchronizeType row starts at SaveToFile.
				Assert.Equal("SaveToFile", output.Cells[1].FormattedValue);
				// The name typed into the cell is stored in the options as the enum value.
				output.Cells[1].Value = "OpenScriptInEditor";
				Assert.Equal(SynchronizeType.OpenScriptInEditor, options.SynchronizeType);
				// The choice's list opens on its value, with the choices to click.
				editor.Grid.CurrentCell = output.Cells[1];
				editor.Grid.BeginEdit(true);
				ComboBox list = (ComboBox)editor.Grid.EditingControl;
				Assert.Equal("OpenScriptInEditor", list.Text);
				Assert.Contains("ExecuteAgainstServer", list.Items.Cast<object>());
				// CancelEdit leaves the value as it was before editing began.
				editor.Grid.CancelEdit();

				((DevExpress.XtraEditors.TextEdit)editor.FilterControl).EditValue = "Views";
				// With "Views" in the filter, only CompareViews remains visible.
				Assert.Equal(new[] { "CompareViews" }, editor.Grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => (string)r.Cells[0].Value));

				// Restore Defaults resets the options group and the grid cell shown for it.
				Find<Button>(editor, "btRestore").PerformClick();
				Assert.True(options.CompareViews);
				Assert.Equal(true, views.Cells[1].Value);
			}
		}

		/// <summary>
		/// What the schema comparison wizard keeps of its settings: the MySQL comparison maps its source schema to its
		/// target schema; a memento of the same settings is equal, one taken before an option changed is not; CopyTo hands
		/// the sides and a copy of the options to the comparison a document keeps.
		/// </summary>
		[Fact]
		public void SchemaComparisonSettingsAreMappedRememberedAndHandedOn()
		{
			// The using block disposes the shell when the test ends.
			using (ShellHost.Start("Ent").Shell)
			{
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				MySqlSchemaComparison comparison = Assert.IsType<MySqlSchemaComparison>(container.Resolve<ISchemaComparison>());
				// The providers are made without a connection. Only their schema names are used
				// for the mapping.
				comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, (IDataConnectionSupport)null, "shop");
				comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, (IDataConnectionSupport)null, "shop_copy");
				// Setting Options builds the mapping from the source schema to the target schema.
				comparison.Options = new SchemaComparisonOptions();
				// SchemasMap is keyed by source schema and holds a single mapping to shop_copy.
				Assert.Equal("shop_copy", comparison.SchemaMapping.MappingData.SchemasMap["shop"].Single().TargetSchema);

				// Clones of the options and the mapping are taken, so later changes to the
				// comparison cannot alter a memento taken earlier.
				Devart.SytaTor.Compare.Wizards.SchemaComparisonWizardMemento Take() => new Devart.SytaTor.Compare.Wizards.SchemaComparisonWizardMemento(container)
				{
					SourceProvider = comparison.SourceProvider,
					TargetProvider = comparison.TargetProvider,
					Options = (IOptionGroup)comparison.Options.Clone(),
					SchemaMapping = (ISchemaMappingData)comparison.SchemaMapping.MappingData.Clone()
				};
				var before = Take();
				// Two mementos taken of the same settings are equal.
				Assert.Equal(before, Take());
				comparison.Options.SetValue("CompareViews", false);
				// The earlier memento still holds CompareViews on, so it no longer equals a
				// memento taken now.
				Assert.NotEqual(before, Take());

				// A second comparison from the container, which receives this one's settings.
				SchemaComparison copy = (SchemaComparison)container.Resolve<ISchemaComparison>();
				comparison.CopyTo(copy);
				// The providers are handed over as the same instances, and the options as a copy
				// with the changed value.
				Assert.Same(comparison.TargetProvider, copy.TargetProvider);
				Assert.Equal(false, copy.Options.GetValue("CompareViews"));
				Assert.NotSame(comparison.Options, copy.Options);
			}
		}
	}
}
