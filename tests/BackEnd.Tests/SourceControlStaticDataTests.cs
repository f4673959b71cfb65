/*
 * Drives a MySQL database through the source-control engine with one table linked as static data,
 * and also checks the data-script reader and the row-level three-way rule without a server. Each
 * server test makes a throwaway database and a unique temp folder, links them through Link, and
 * calls InitializeAsync before any RefreshAsync, CommitAsync, GetLatestAsync or UndoAsync on the
 * same SourceControlEngine. The engine's SourceControlModel holds the two change lists the asserts
 * read: ComparedDatabaseRevisions for the database side and Revisions for the working-copy side. A
 * server test returns at once, passing, when BACKEND_TEST_MYSQL is unset, and drops its database
 * and folder in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MySql;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.SourceControl.Actions.Logic;
using Devart.SytaTor.VersionControl;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Static data in source control behind the licence check: a table of the linked database marked as static data in
	/// the link's static-data list has its rows committed as a data script, its row changes listed and committed, and a
	/// changed data script applied by get latest; and the rules under it (the data script's reading, the three-way rule
	/// for rows).
	/// </summary>
	public class SourceControlStaticDataTests
	{
		/// <summary>
		/// Null when the variable is unset; every server test checks this first and returns without
		/// failing, so the suite still runs on a machine with no MySQL server.
		/// </summary>
		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Runs the statements in the order given, each with no parameters; a failing statement
		/// throws and the ones after it are not run.
		/// </summary>
		private static void Run(IDataConnection connection, params string[] statements)
		{
			foreach (string statement in statements)
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
		}

		/// <summary>
		/// Flattens the table's rows into one text ordered by code, each row as code=name with a
		/// null name spelled NULL, joined by commas: rows ('de','Germany') and ('xx',NULL) give
		/// "de=Germany,xx=NULL". The table must have code and name columns.
		/// </summary>
		private static string Rows(IDataConnection connection, string table)
		{
			return Convert.ToString(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT GROUP_CONCAT(CONCAT(code, '=', IFNULL(name, 'NULL')) ORDER BY code) FROM " + table, null));
		}

		/// <summary>
		/// A link of the database to a new working folder, with the table checked in the link's static-data list.
		/// </summary>
		private static SourceControlModel Link(IDataConnection connection, string db, string root, string staticTable)
		{
			// The root must exist first: the link's working folder (repo) and the model's base
			// folder (DF) are both placed inside it, so deleting the root in finally removes
			// everything a test made.
			Directory.CreateDirectory(root);
			DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
			link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
			// The static-data list is resolved from the MySQL provider's container, filled from
			// the database's tables by LoadData, then the named table is ticked and Apply writes
			// the choice into link.LinkedData. The order matters: FindTable searches the loaded
			// list and returns an index into Tables, and a name it cannot find gives -1, so
			// indexing fails.
			LinkStaticDataViewModel list = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<LinkStaticDataViewModel>();
			list.InitializeFrom(link, new Devart.SytaTor.DbObjects.MySql.MySqlDatabase(connection.ConnectionSupport, db));
			StudioHost.Wait(list.LoadData());
			list.Tables[list.FindTable(null, staticTable)].Linked = true;
			list.Apply();
			// The model's base folder DF sits beside repo under the same root; the engine compares
			// the database and the working copy against what it keeps there.
			return new SourceControlModel(link, Path.Combine(root, "DF"));
		}

		[Fact]
		public void StaticDataTableIsCommittedListedWhenItsRowsChangeAndGotFromTheWorkingCopy()
		{
			if (ConnectionString == null)
				return;
			// Everything below runs inside the StudioHost.Run callback, where ServiceManager's
			// services and containers can be resolved.
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_data";
				// The 'fr' name holds an apostrophe, a backslash and double quotes, so it tests
				// the script's escaping; its stored value is O'Brien\s "France". The orders table
				// is never linked, and its row must not reach any data script.
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db,
					"CREATE TABLE " + db + ".codes (code CHAR(2) NOT NULL PRIMARY KEY, name VARCHAR(40))",
					"INSERT INTO " + db + ".codes VALUES ('de', 'Germany'), ('fr', 'O''Brien\\\\s \"France\"'), ('xx', NULL)",
					"CREATE TABLE " + db + ".orders (id INT NOT NULL PRIMARY KEY)", "INSERT INTO " + db + ".orders VALUES (1)");
				// A GUID in the folder name keeps separate runs from sharing a working copy.
				string root = Path.Combine(Path.GetTempPath(), "backend-scdata-" + Guid.NewGuid().ToString("N"));
				try
				{
					SourceControlModel model = Link(connection, db, root, "codes");
					// Link's Apply left exactly the ticked table in LinkedData.
					Assert.Equal(new[] { "codes" }, model.Link.LinkedData);
					SourceControlEngine engine = new SourceControlEngine(model);
					// InitializeAsync must come before any other engine call: it fills the two
					// lists of the model that the asserts below read.
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					// The static table's rows are a change of their own; the other table's rows are not kept.
					SourceControlRevisionItem rows = Assert.Single(model.ComparedDatabaseRevisions, r => r.ObjectType == ComparisonObjectType.Data);
					Assert.Equal("codes", rows.Name);
					// Nothing is committed yet, so the rows count as a database-side change only.
					Assert.Equal(SourceControlComparisonState.LocalChangedRemoteUnlinked, rows.ChangeState);

					// A null item list commits every pending change; the returned CommitAction
					// lists the working-copy items it wrote.
					CommitAction commit = StudioHost.Wait(engine.CommitAsync(null, "first", CancellationToken.None));
					// Each static table's data script goes under Data in the working folder and is
					// named after the table.
					string script = Path.Combine(model.Link.SourceFolderPath, "Data", "codes.sql");
					// One INSERT per row, ordered by key, with the columns in table order, each
					// line ending in Environment.NewLine and a null written as bare NULL. The 'fr'
					// line shows the apostrophe written as \' and the backslash doubled.
					Assert.Equal("INSERT INTO `codes` (`code`, `name`) VALUES ('de', 'Germany');" + Environment.NewLine
						+ "INSERT INTO `codes` (`code`, `name`) VALUES ('fr', 'O\\'Brien\\\\s \"France\"');" + Environment.NewLine
						+ "INSERT INTO `codes` (`code`, `name`) VALUES ('xx', NULL);" + Environment.NewLine, File.ReadAllText(script));
					Assert.False(File.Exists(Path.Combine(model.Link.SourceFolderPath, "Data", "orders.sql")));
					Assert.Contains(commit.RevisionItems, i => i.ChangeType == ChangeType.Add && i.Path == script);
					// After a full commit both change lists are empty, so the base now matches
					// both sides.
					Assert.Empty(model.ComparedDatabaseRevisions);
					Assert.Empty(model.Revisions);

					// A row changed in the database is listed, and the module's commit command writes it.
					Run(connection, "UPDATE " + db + ".codes SET name = 'Deutschland' WHERE code = 'de'", "DELETE FROM " + db + ".codes WHERE code = 'xx'");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					DataRevisionItem changed = Assert.IsType<DataRevisionItem>(Assert.Single(model.ComparedDatabaseRevisions));
					Assert.Equal(SourceControlComparisonState.Changed, changed.State);
					Assert.Equal(SourceControlComparisonState.LocalChangedRemoteUnlinked, changed.ChangeState);
					// ComparedData counts rows by state: the updated 'de' row is Different and the
					// deleted 'xx' row, present only in the committed copy, counts as Target, one
					// each.
					Assert.Equal(1, changed.ComparedData.GetRecordsCount(ComparisonState.Different));
					Assert.Equal(1, changed.ComparedData.GetRecordsCount(ComparisonState.Target));
					// Goes through the module's CommitChanges command rather than CommitAsync;
					// Invoke waits until the engine is no longer busy before these asserts run.
					Invoke("CommitChanges", engine);
					Assert.Contains("('de', 'Deutschland')", File.ReadAllText(script));
					Assert.DoesNotContain("'xx'", File.ReadAllText(script));
					Assert.Empty(model.ComparedDatabaseRevisions);

					// The data script changes in the working copy: get latest makes the table's rows like it.
					File.WriteAllText(script, "-- edited by hand\nINSERT INTO `codes` (`name`, `code`) VALUES ('Deutschland', 'de'), ('España', 'es');\r\n"
						+ "INSERT INTO codes (code, name) VALUES (\"fr\", 'France');\n");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					// The edit shows only as a working-copy change; the database side stays empty
					// because the database rows still match the base.
					SourceControlRevisionItem theirs = Assert.Single(model.Revisions);
					Assert.IsType<DataRevisionItem>(theirs);
					Assert.Equal(SourceControlComparisonState.RemoteChangedLocalUnlinked, theirs.ChangeState);
					Assert.Empty(model.ComparedDatabaseRevisions);
					// Get latest makes the rows match the script: 'es' is inserted and 'fr' is
					// overwritten, giving de=Deutschland,es=España,fr=France.
					StudioHost.Wait(engine.GetLatestAsync(null, CancellationToken.None));
					Assert.Equal("de=Deutschland,es=España,fr=France", Rows(connection, db + ".codes"));
					Assert.Empty(model.Revisions);
					Assert.Empty(model.ComparedDatabaseRevisions);
					// The base copy under DatabaseFolderPath now holds the same script text as the
					// working copy, which is why both lists are empty again.
					Assert.Equal(File.ReadAllText(script), File.ReadAllText(Path.Combine(model.DatabaseFolderPath, "Data", "codes.sql")));

					// Linked again (no base yet), the rows alike on both sides make the base: a row changed in the database is its change.
					model = new SourceControlModel(model.Link, Path.Combine(root, "DF2"));
					engine = new SourceControlEngine(model);
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					// Rows alike in the database and in the script become the base, so nothing is
					// listed right after InitializeAsync.
					Assert.Empty(model.ComparedDatabaseRevisions);
					Run(connection, "UPDATE " + db + ".codes SET name = 'Francia' WHERE code = 'fr'");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					// Against that base, a database-only update of 'fr' is a local change, not a
					// conflict.
					Assert.Equal(SourceControlComparisonState.LocalChangedRemoteUnlinked, Assert.IsType<DataRevisionItem>(Assert.Single(model.ComparedDatabaseRevisions)).ChangeState);
				}
				finally
				{
					// Runs even when an assert fails: the database is dropped and the whole root,
					// working copy and base folders included, is deleted.
					Run(connection, "DROP DATABASE IF EXISTS " + db);
					if (Directory.Exists(root))
						Directory.Delete(root, true);
				}
			});
		}

		[Fact]
		public void RowsChangedOnBothSidesWaitAndUndoPutsTheCommittedRowsBack()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_data_undo";
				// Two rows, a=one and b=two, are committed once; then each side changes a
				// different row.
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db,
					"CREATE TABLE " + db + ".codes (code CHAR(2) NOT NULL PRIMARY KEY, name VARCHAR(40))", "INSERT INTO " + db + ".codes VALUES ('a', 'one'), ('b', 'two')");
				string root = Path.Combine(Path.GetTempPath(), "backend-scdata-" + Guid.NewGuid().ToString("N"));
				try
				{
					SourceControlModel model = Link(connection, db, root, "codes");
					SourceControlEngine engine = new SourceControlEngine(model);
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					StudioHost.Wait(engine.CommitAsync(null, "first", CancellationToken.None));
					string script = Path.Combine(model.Link.SourceFolderPath, "Data", "codes.sql");

					// The working copy renames b by replacing text in the committed script, while
					// the database renames a, so both sides differ from the base.
					File.WriteAllText(script, File.ReadAllText(script).Replace("'two'", "'theirs'"));
					Run(connection, "UPDATE " + db + ".codes SET name = 'mine' WHERE code = 'a'");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					SourceControlRevisionItem conflict = Assert.Single(model.ComparedDatabaseRevisions);
					// Both sides moved away from the base, so the single item is BothChanged and
					// the very same object sits in both lists.
					Assert.Equal(SourceControlComparisonState.BothChanged, conflict.ChangeState);
					Assert.Same(conflict, Assert.Single(model.Revisions));
					// Neither side's rows move until the user takes one.
					Assert.Throws<InvalidOperationException>(() => StudioHost.Wait(engine.CommitAsync(null, "none", CancellationToken.None)));
					// A get latest of everything skips the conflicted table, so the database still
					// holds a=mine,b=two.
					StudioHost.Wait(engine.GetLatestAsync(null, CancellationToken.None));
					Assert.Equal("a=mine,b=two", Rows(connection, db + ".codes"));

					// Undo puts back the rows as last committed.
					StudioHost.Wait(engine.UndoAsync(new[] { conflict }, CancellationToken.None));
					// Undo restored the committed rows a=one,b=two. The working copy's edit to b
					// is still there, so the item is now a working-copy change only.
					Assert.Equal("a=one,b=two", Rows(connection, db + ".codes"));
					Assert.Equal(SourceControlComparisonState.RemoteChangedLocalUnlinked, Assert.Single(model.Revisions).ChangeState);
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + db);
					if (Directory.Exists(root))
						Directory.Delete(root, true);
				}
			});
		}

		[Fact]
		public void StaticTableNewInTheWorkingCopyArrivesWithItsRowsAndJoinsTheLinksStaticData()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_data_new";
				// Only codes exists in the database; kinds arrives from the working copy alone.
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE TABLE " + db + ".codes (code CHAR(2) NOT NULL PRIMARY KEY, name VARCHAR(40))");
				string root = Path.Combine(Path.GetTempPath(), "backend-scdata-" + Guid.NewGuid().ToString("N"));
				try
				{
					SourceControlModel model = Link(connection, db, root, "codes");
					SourceControlEngine engine = new SourceControlEngine(model);
					StudioHost.Wait(engine.InitializeAsync(CancellationToken.None));
					StudioHost.Wait(engine.CommitAsync(null, "first", CancellationToken.None));

					// Another user committed a new table with its rows.
					string folder = model.Link.SourceFolderPath;
					// GetObjectFilePath gives the place of the schema script for a Table named
					// kinds; its data script is written by hand under Data beside it.
					File.WriteAllText(ScriptFolderUtils.GetObjectFilePath(folder, "Table", "kinds"),
						"CREATE TABLE `kinds` (\n  `id` int(11) NOT NULL,\n  `label` varchar(20) DEFAULT NULL,\n  PRIMARY KEY (`id`)\n) ENGINE=InnoDB DEFAULT CHARSET=latin1 COLLATE=latin1_swedish_ci;\n");
					File.WriteAllText(Path.Combine(folder, "Data", "kinds.sql"), "INSERT INTO `kinds` (`id`, `label`) VALUES (1, 'one'), (2, NULL);\n");
					StudioHost.Wait(engine.RefreshAsync(CancellationToken.None));
					// The new table shows up as two items named kinds, one for its schema and one
					// for its rows, and every listed item is a working-copy change.
					Assert.Equal(2, model.Revisions.Count(r => r.Name == "kinds"));
					Assert.All(model.Revisions, r => Assert.Equal(SourceControlComparisonState.RemoteChangedLocalUnlinked, r.ChangeState));

					// Get latest creates kinds, inserts its two rows with the null label kept as
					// NULL, and the table joins LinkedData next to codes.
					StudioHost.Wait(engine.GetLatestAsync(null, CancellationToken.None));
					Assert.Equal("1=one,2=NULL", Convert.ToString(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT GROUP_CONCAT(CONCAT(id, '=', IFNULL(label, 'NULL')) ORDER BY id) FROM " + db + ".kinds", null)));
					// Sorted with an ordinal comparer, so the assert does not depend on the order
					// of LinkedData.
					Assert.Equal(new[] { "codes", "kinds" }, model.Link.LinkedData.OrderBy(n => n, StringComparer.Ordinal));
					Assert.Empty(model.Revisions);
					Assert.Empty(model.ComparedDatabaseRevisions);
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + db);
					if (Directory.Exists(root))
						Directory.Delete(root, true);
				}
			});
		}

		[Fact]
		public void LinkUnlinkStaticDataCommandShowsTheDatabasesTablesAndKeepsTheCheckedOne()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				const string db = "backend_sc_data_list";
				Run(connection, "DROP DATABASE IF EXISTS " + db, "CREATE DATABASE " + db, "CREATE TABLE " + db + ".codes (code CHAR(2) NOT NULL PRIMARY KEY)",
					"CREATE TABLE " + db + ".loose (v INT)");
				try
				{
					// The link is not yet in the source-control service; it is added only just
					// before the menu is clicked.
					DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(Path.GetTempPath(), "backend-scdata-list")) };
					link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
					List<string> shown = null;
					List<bool> enabled = null;
					string caption = null;
					// A WinForms timer on the UI thread plays the user: every 50 ms it looks for
					// the modal LinkStaticDataForm, and once that form shows its bound grid, it
					// reads it and applies.
					System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
					user.Tick += (sender, e) =>
					{
						System.Windows.Forms.Form form = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "LinkStaticDataForm");
						Devart.Shell.Controls.CustomGridControl grid = form == null ? null : SourceControlTests.Descendants(form).OfType<Devart.Shell.Controls.CustomGridControl>().Single();
						// Keeps polling until the grid's data source is the list of table items
						// and the form is visible.
						if (!(grid?.DataSource is IList<StaticDataTableItem> tables) || !form.Visible)
							return;
						// Stopped before acting, so a later tick cannot act on the same form
						// twice.
						user.Stop();
						caption = form.Text;
						shown = tables.Select(t => t.Name).ToList();
						enabled = tables.Select(t => t.LinkedEnabled).ToList();
						// The user ticks the table, then applies.
						Devart.Shell.Controls.CheckColumnGridView view = (Devart.Shell.Controls.CheckColumnGridView)grid.MainView;
						// Ticks the Linked cell of the codes row through the grid view, as a click
						// would.
						view.SetCellCheckState(view.Columns["Linked"], view.GetRowHandle(shown.IndexOf("codes")), System.Windows.Forms.CheckState.Checked);
						SourceControlTests.Descendants(form).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Name == "btApply").PerformClick();
					};
					user.Start();
					ICommand command = ServiceManager.Commands.FindCommand("LinkUnlinkStaticData", "SourceControl");
					// With no argument the command has nothing to act on and reports NotHandled.
					Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(command, null));
					// With the link's source-control document active, the Database menu's item works on its link.
					ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
					service.AddLink(link);
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSourceControlDocument", "SourceControl"), link);
					// The click opens the modal form; the asserts below rely on it returning only
					// after the timer has read the form and pressed Apply.
					SourceControlTests.MenuItem(shell, Devart.SytaTor.StudioSR.DatabaseBar_DisplayName, SourceControlSR.DbDatabase_SourceControlMenuCmdText, SourceControlSR.DbDatabase_LinkUnlinkStaticDataCmdText).PerformClick();
					user.Dispose();
					service.RemoveLink(link);
					Assert.Equal("Link/Unlink Static Data - " + db, caption);
					Assert.Equal(new[] { "codes", "loose" }, shown);
					// loose has no primary key, so its Linked box is disabled, and only codes ends
					// up kept.
					Assert.Equal(new[] { true, false }, enabled);
					Assert.Equal(new[] { "codes" }, link.LinkedData);
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + db);
				}
			});
		}

		/// <summary>
		/// Runs a module command on the engine, then pumps window messages until the engine is idle
		/// or 30 seconds pass, and fails if it is still busy.
		/// </summary>
		private static void Invoke(string name, SourceControlEngine engine)
		{
			ICommand command = ServiceManager.Commands.FindCommand(name, "SourceControl");
			Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, engine));
			SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return !engine.IsBusy; }, 30000);
			Assert.False(engine.IsBusy);
		}

		/// <summary>
		/// Writes the records to a new temp file through the MySQL DML generator and returns the
		/// path; the caller deletes the file.
		/// </summary>
		private static string Write(TableRecords records)
		{
			string path = Path.GetTempFileName();
			StaticDataScript.Write(path, records, new MySqlDmlGenerator());
			return path;
		}

		[Fact]
		public void DataScriptReadsBackTheValuesItWasWrittenFromInTheTermsOfItsLiterals()
		{
			MySqlDmlGenerator generator = new MySqlDmlGenerator();
			// Seven columns cover an integer, a string with quotes, a backslash, CR LF and a NUL,
			// a decimal, a date-time, bytes, a bool and a double; id is the key.
			TableRecords written = new TableRecords("t", new[] { "id", "text", "amount", "at", "raw", "flag", "ratio" }, new[] { "id" });
			written.Rows.Add(new object[] { 1, "it's a \\ \"test\"\r\n\0", 12.50m, new DateTime(2024, 2, 29, 13, 5, 0), new byte[] { 0, 255 }, true, 0.25 });
			written.Rows.Add(new object[] { 2L, "", -3m, null, new byte[0], false, -1.5e-10 });
			string path = Write(written);
			try
			{
				TableRecords read = StaticDataScript.Read(path, "t", new[] { "id" });
				TableRecords database = StaticDataScript.Normalize(written, generator);
				Assert.Equal(written.Columns, read.Columns);
				// Values come back in the terms of their literals: the int as long, true as 1L,
				// the date-time as its quoted text, 0.25 as a decimal and the bytes as bytes.
				Assert.Equal(new object[] { 1L, "it's a \\ \"test\"\r\n\0", 12.50m, "2024-02-29 13:05:00", new byte[] { 0, 255 }, 1L, 0.25m }, read.Rows[0]);
				// In the second row, -3m comes back as -3L, the empty byte array as an empty
				// string, false as 0L, and -1.5e-10 as a double.
				Assert.Equal(new object[] { 2L, "", -3L, null, "", 0L, -1.5e-10 }, read.Rows[1]);
				// Normalize maps the written values into those same terms, so the database's rows
				// and the read rows are equal and their comparison object reports Equal.
				Assert.Equal(database.Rows, read.Rows);
				Assert.Equal(ComparisonState.Equal, new DataComparisonObject(database, read).State);
				// Written again from what it read, the script is the same text.
				string again = Write(read);
				// Writing back what was read gives exactly the same text.
				Assert.Equal(File.ReadAllText(path), File.ReadAllText(again));
				File.Delete(again);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void DataScriptTakesHandWrittenInsertsAndRefusesRowsThatDoNotFitTheColumns()
		{
			string path = Path.GetTempFileName();
			try
			{
				// The script mixes things the reader skips (a block comment, a SET statement, a
				// hash comment holding a semicolon, a DELETE) with inserts that use a
				// schema-qualified name, VALUE, TRUE, a semicolon inside quotes, a doubled double
				// quote, the form without INTO, and a hex literal.
				File.WriteAllText(path, "/* header */ SET FOREIGN_KEY_CHECKS = 0;\n# a comment; with a semicolon\nINSERT INTO db.`t` (`b`, a) VALUE (TRUE, 'x;y'), (NULL, \"q\"\"uote\");\n"
					+ "DELETE FROM t WHERE a = 'z';\ninsert t (a, b) values (X'0A', -7);");
				TableRecords read = StaticDataScript.Read(path, "t", new[] { "a" });
				// The columns follow the first insert, b then a; the last insert names a, b, and
				// its values are reordered to match, so -7 lands in b and X'0A' lands in a as the
				// single byte 10.
				Assert.Equal(new[] { "b", "a" }, read.Columns);
				Assert.Equal(new object[] { 1L, "x;y" }, read.Rows[0]);
				Assert.Equal(new object[] { null, "q\"uote" }, read.Rows[1]);
				Assert.Equal(new object[] { -7L, new byte[] { 10 } }, read.Rows[2]);

				// Each of these three scripts throws FormatException: fewer values than columns, a
				// second insert naming another column set, and an unclosed quote.
				File.WriteAllText(path, "INSERT INTO t (a, b) VALUES (1);");
				Assert.Throws<FormatException>(() => StaticDataScript.Read(path, "t", new[] { "a" }));
				File.WriteAllText(path, "INSERT INTO t (a, b) VALUES (1, 2);\nINSERT INTO t (a, c) VALUES (1, 2);");
				Assert.Throws<FormatException>(() => StaticDataScript.Read(path, "t", new[] { "a" }));
				File.WriteAllText(path, "INSERT INTO t (a) VALUES ('open);");
				Assert.Throws<FormatException>(() => StaticDataScript.Read(path, "t", new[] { "a" }));
				// A script holding only a comment reads as no rows, not as an error.
				File.WriteAllText(path, "-- no rows yet\n");
				Assert.Empty(StaticDataScript.Read(path, "t", new[] { "a" }).Rows);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void TableScriptNamesTheKeyTheRowsAreMatchedBy()
		{
			// Key columns come from the PRIMARY KEY clause, without their quotes and without a
			// prefix length such as (4); the UNIQUE KEY is not taken. A table with no primary key,
			// or a null script, gives an empty list.
			Assert.Equal(new[] { "a", "b c" }, StaticDataScript.GetKeyColumns("CREATE TABLE `t` (\n  `a` int NOT NULL,\n  `b c` varchar(9) NOT NULL,\n  PRIMARY KEY (`a`,`b c`(4)),\n  UNIQUE KEY `u` (`b c`)\n)"));
			Assert.Empty(StaticDataScript.GetKeyColumns("CREATE TABLE `t` (\n  `a` int\n)"));
			Assert.Empty(StaticDataScript.GetKeyColumns(null));
		}

		private static TableRecords Table(params string[] names)
		{
			// A two-column table keyed on id, holding the given names in order with the ids 0, 1,
			// 2 and so on as long.
			TableRecords table = new TableRecords("t", new[] { "id", "name" }, new[] { "id" });
			for (int i = 0; i < names.Length; i++)
				table.Rows.Add(new object[] { (long)i, names[i] });
			return table;
		}

		[Theory]
		[InlineData("a,b", "a,c", "a,b", SourceControlComparisonState.RemoteChangedLocalUnlinked)]
		[InlineData("a,c", "a,b", "a,b", SourceControlComparisonState.LocalChangedRemoteUnlinked)]
		[InlineData("a,c", "a,d", "a,b", SourceControlComparisonState.BothChanged)]
		[InlineData("a", null, null, SourceControlComparisonState.LocalChangedRemoteUnlinked)]
		[InlineData(null, "a", null, SourceControlComparisonState.RemoteChangedLocalUnlinked)]
		[InlineData("a", "a,b", "a", SourceControlComparisonState.RemoteChangedLocalUnlinked)]
		[InlineData("", null, "", SourceControlComparisonState.RemoteChangedLocalUnlinked)]
		public void ThreeWayRuleForRowsNamesTheSideWhoseRowsChanged(string database, string workingCopy, string baseRows, SourceControlComparisonState expected)
		{
			// Each argument is a comma list of names, with null meaning no table at all and ""
			// meaning a table with no rows. So ("a", "a,b", "a") means the working copy added a
			// row while the database still matches the base, and the result is a working-copy
			// change.
			Func<string, TableRecords> rows = text => text == null ? null : Table(text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			Assert.Equal(expected, RevisionClassifier.Classify(rows(database), rows(workingCopy), rows(baseRows)));
		}

		[Fact]
		public void TablesOfAnotherShapeHoldOtherRows()
		{
			TableRecords other = new TableRecords("t", new[] { "id", "title" }, new[] { "id" });
			other.Rows.Add(new object[] { 0L, "a" });
			Assert.True(CompareExtentions.IsEqual(Table("a"), Table()));
			// A hand-written data script may name the columns in another order.
			Assert.True(CompareExtentions.IsEqual(Table("a"), new TableRecords("t", new[] { "NAME", "id" }, new[] { "id" })));
			// The same key but a title column instead of name makes the tables unequal, so with
			// base Table("a") and working copy Table("b") both sides differ from the base and the
			// result is BothChanged.
			Assert.False(CompareExtentions.IsEqual(Table("a"), other));
			Assert.Equal(SourceControlComparisonState.BothChanged, RevisionClassifier.Classify(other, Table("b"), Table("a")));
		}
	}
}
