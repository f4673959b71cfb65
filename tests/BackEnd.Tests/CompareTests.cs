/*
 * Integration and unit tests of the MySQL comparison engine and its synchronization. Server tests
 * read their connection string from BACKEND_TEST_MYSQL and return at once when it is unset.
 * Otherwise they start the shell through StartEngine, rebuild two fixed databases with Run,
 * compare them through Compare, and drop both databases again in a finally block. Command-line
 * tests call ShellHost.Start with verb arguments and check the exit code, the captured output and
 * the files written. The remaining tests build definitions, row sets or comparison objects in
 * memory and check the generator and SchemaSynchronization with no server at all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Compare.MySql;
using Devart.SytaTor.Compare.Report;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The comparison engine as the shell serves it for MySQL: schema and data comparison of two
	/// databases of the server in BACKEND_TEST_MYSQL, their synchronization scripts, and the rules
	/// under them (row matching, literal quoting, table alteration).
	/// </summary>
	public class CompareTests
	{
		/// <summary>
		/// Every server test recreates and finally drops these two databases. They are pasted
		/// unquoted into SQL text and appear bare in the expected scripts and summaries, so they
		/// must stay plain identifiers.
		/// </summary>
		private const string SourceDb = "backend_cmp_src";
		private const string TargetDb = "backend_cmp_tgt";

		/// <summary>
		/// Null when the variable is unset, which each server test takes as its cue to return
		/// without asserting anything.
		/// </summary>
		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Starts the shell host and opens one MySQL connection for the test's own statements. It
		/// returns the container of the comparison service registered for the MySQL provider, and
		/// comparisons and synchronizations are resolved from that container. Every call runs
		/// ShellHost.Start again and hands back a new connection.
		/// </summary>
		private static IIocContainer StartEngine(out IDataConnection connection)
		{
			ShellHost.Start("Ent");
			connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			return ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
		}

		/// <summary>
		/// Runs each statement in the order given, with nothing caught, so the first failing
		/// statement aborts the setup. The scripts rely on that order: databases before tables, and
		/// tables before the views, triggers and keys that name them.
		/// </summary>
		private static void Run(IDataConnection connection, params string[] statements)
		{
			foreach (string statement in statements)
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
		}

		/// <summary>
		/// Resolves a new comparison of type T and points its source and target at the two
		/// databases over one shared connection. It calls Start before returning, and callers read
		/// Result straight after.
		/// </summary>
		private static T Compare<T>(IIocContainer container, IDataConnection connection) where T : IStorageComparison
		{
			T comparison = container.Resolve<T>();
			comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, SourceDb);
			comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, TargetDb);
			comparison.Start();
			return comparison;
		}

		/// <summary>
		/// Single throws unless exactly one compared object carries the name, so names must be
		/// unique across object kinds within a test's databases.
		/// </summary>
		private static ComparisonState StateOf(IStorageComparison comparison, string name)
		{
			return comparison.Result.ComparisonObjects.Single(o => o.Name == name).State;
		}

		[Fact]
		public void SchemaSynchronizationLeavesNoDifference()
		{
			// No server is configured, so the test ends here and passes.
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			// One object per case. same is identical on both sides. changed has a new type, a
			// dropped and an added column, a quoted default and a new key. added has a foreign key
			// to same, and dropped exists only in the target. The view a_names reads the view
			// names, twice is a function with a compound body, and versioned is a system-versioned
			// table. There is a trigger on same, and a table named like the source database with a
			// view over it.
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".same (id INT NOT NULL PRIMARY KEY, name VARCHAR(20))",
				"CREATE TABLE " + TargetDb + ".same (id INT NOT NULL PRIMARY KEY, name VARCHAR(20))",
				"CREATE TABLE " + SourceDb + ".changed (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, amount BIGINT NOT NULL, note VARCHAR(30) DEFAULT 'it''s', KEY ix_amount (amount))",
				"CREATE TABLE " + TargetDb + ".changed (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, amount INT NOT NULL, old_flag TINYINT)",
				"INSERT INTO " + TargetDb + ".changed (amount, old_flag) VALUES (5, 1), (7, 0)",
				"CREATE TABLE " + SourceDb + ".added (id INT NOT NULL PRIMARY KEY, same_id INT, CONSTRAINT fk_same FOREIGN KEY (same_id) REFERENCES same (id))",
				"CREATE TABLE " + TargetDb + ".dropped (id INT NOT NULL PRIMARY KEY)",
				"CREATE VIEW " + SourceDb + ".names AS SELECT id, name FROM " + SourceDb + ".same",
				"CREATE VIEW " + SourceDb + ".a_names AS SELECT id FROM " + SourceDb + ".names",
				"CREATE FUNCTION " + SourceDb + ".twice(x INT) RETURNS INT DETERMINISTIC BEGIN DECLARE y INT; SET y = x * 2; RETURN y; END",
				"CREATE TABLE " + SourceDb + ".versioned (id INT NOT NULL PRIMARY KEY) WITH SYSTEM VERSIONING",
				"CREATE TRIGGER " + SourceDb + ".named BEFORE INSERT ON " + SourceDb + ".same FOR EACH ROW SET NEW.name = 'x'",
				"CREATE TABLE " + SourceDb + "." + SourceDb + " (id INT)",
				"CREATE VIEW " + SourceDb + ".on_own_name AS SELECT id FROM " + SourceDb + "." + SourceDb);
			try
			{
				ISchemaComparison comparison = Compare<ISchemaComparison>(container, connection);
				// same compares Equal, changed Different, the source-only objects Source, and
				// dropped, which exists only in the target, Target.
				Assert.Equal(ComparisonState.Equal, StateOf(comparison, "same"));
				Assert.Equal(ComparisonState.Different, StateOf(comparison, "changed"));
				Assert.Equal(ComparisonState.Source, StateOf(comparison, "added"));
				Assert.Equal(ComparisonState.Target, StateOf(comparison, "dropped"));
				Assert.Equal(ComparisonState.Source, StateOf(comparison, "names"));
				Assert.Equal(ComparisonState.Source, StateOf(comparison, "twice"));
				Assert.Equal(ComparisonState.Source, StateOf(comparison, "a_names"));
				Assert.Equal(ComparisonState.Source, StateOf(comparison, "versioned"));

				// The temp file name carries its own GUID. The first Synchronize, run before
				// SynchronizeType is changed, saves the script here and also returns it.
				string file = Path.Combine(Path.GetTempPath(), "backend_cmp_schema_" + Guid.NewGuid().ToString("N") + ".sql");
				ISchemaSynchronization synchronization = container.Resolve<ISchemaSynchronization>();
				synchronization.Initialize(comparison);
				synchronization.Options.SetValue("SynchronizationFileName", file);
				SynchronizationScript saved = synchronization.Synchronize();
				string text = File.ReadAllText(file);
				// The returned script and the saved file must match character for character.
				Assert.Equal(saved.Text, text);
				Assert.Contains("DROP TABLE IF EXISTS `dropped`;", text);
				// Every change to changed goes into one ALTER: drop old_flag, widen amount in
				// place after id, add note after amount with its doubled quote kept, then add the
				// new key.
				Assert.Contains("ALTER TABLE `changed` DROP COLUMN `old_flag`, MODIFY COLUMN `amount` bigint(20) NOT NULL AFTER `id`, ADD COLUMN `note` varchar(30) DEFAULT 'it''s' AFTER `amount`, ADD KEY `ix_amount` (`amount`)", text);
				// The script switches the client delimiter; twice is the one object here whose
				// body holds semicolons.
				Assert.Contains("DELIMITER $$", text);
				// Ordinal search: the CREATE TABLE of added must come before the view names in the
				// script.
				Assert.True(text.IndexOf("CREATE TABLE `added`", StringComparison.Ordinal) < text.IndexOf("VIEW `names`", StringComparison.Ordinal));

				// The path is given without an extension; the EndsWith check below shows the
				// renderer adds .html.
				ComparisonReportOptionGroup reportOptions = new ComparisonReportOptionGroup { FilePath = Path.Combine(Path.GetTempPath(), "backend_cmp_report_" + Guid.NewGuid().ToString("N")) };
				// The renderer also takes the concrete SchemaSynchronization, which is how the
				// script text (the DROP checked below) gets into the report.
				IReportRenderer renderer = new SchemaComparisonHtmlReportRenderer(reportOptions, comparison, (SchemaSynchronization)synchronization, container);
				renderer.Render();
				string report = File.ReadAllText(renderer.ReportPath);
				// Both files are read into memory and then deleted before the report asserts run,
				// so a failing assert leaves nothing in the temp folder.
				File.Delete(file);
				File.Delete(renderer.ReportPath);
				Assert.EndsWith(Path.GetFileName(reportOptions.FilePath) + ".html", renderer.ReportPath);
				// Each report row is type, name and state. A target-only object reads Only in
				// target, and the equal table same does not appear at all.
				Assert.Contains("<td>Table</td><td>changed</td><td>Different</td>", report);
				Assert.Contains("<td>Table</td><td>dropped</td><td>Only in target</td>", report);
				Assert.DoesNotContain("<td>same</td>", report);
				// The default's single quotes are HTML-encoded as &#39; in the report, so 'it''s'
				// becomes &#39;it&#39;&#39;s&#39;.
				Assert.Contains("DEFAULT &#39;it&#39;&#39;s&#39;", report);
				Assert.Contains("DROP TABLE IF EXISTS `dropped`;", report);

				// The same synchronization runs again, this time executing its statements on the
				// server instead of writing the file; IsDone confirms the run finished.
				synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
				synchronization.Synchronize();
				Assert.True(synchronization.IsDone);

				// A fresh comparison after the run must find every object Equal. twice(3) returns
				// 6 in the target, and changed keeps its two rows, so the ALTER did not rebuild
				// the table empty.
				ISchemaComparison again = Compare<ISchemaComparison>(container, connection);
				Assert.All(again.Result.ComparisonObjects, o => Assert.Equal(ComparisonState.Equal, o.State));
				Assert.Equal(6, QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT " + TargetDb + ".twice(3)", null));
				Assert.Equal(2L, Convert.ToInt64(QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT COUNT(*) FROM " + TargetDb + ".changed", null)));
			}
			finally
			{
				// Runs whatever the outcome, so the next test starts with neither database
				// present.
				Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		[Fact]
		public void DataSynchronizationInsertsUpdatesAndDeletesRows()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			// Both items tables share one column list, so their schemas match and only rows
			// differ. Decimal, text, binary, datetime and tinyint columns each exercise a
			// different literal format.
			string table = " (id INT NOT NULL PRIMARY KEY, name VARCHAR(40), price DECIMAL(10,2), note TEXT NULL, data VARBINARY(8), made DATETIME, flag TINYINT(1))";
			// Row 1 is identical on both sides. Row 2 differs in name (a quote and a backslash),
			// note (a newline), data (NULL against X'01') and flag. Row 3 is only in the source,
			// with an empty binary, a zero datetime and -1. Row 4 is only in the target. nokey has
			// no primary key.
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".items" + table, "CREATE TABLE " + TargetDb + ".items" + table,
				"CREATE TABLE " + SourceDb + ".nokey (a INT)", "CREATE TABLE " + TargetDb + ".nokey (a INT)",
				"INSERT INTO " + SourceDb + ".items VALUES (1, 'same', 1.50, NULL, X'00FF', '2024-01-02 03:04:05', 1), (2, 'O''Brien \\\\ back', 2.00, 'line\\nnext', NULL, NULL, 2), (3, 'only source', 3.25, 'x', X'', '0000-00-00 00:00:00', -1)",
				"INSERT INTO " + TargetDb + ".items VALUES (1, 'same', 1.50, NULL, X'00FF', '2024-01-02 03:04:05', 1), (2, 'old', 2.00, NULL, X'01', NULL, 1), (4, 'only target', 4.00, NULL, NULL, NULL, 0)");
			try
			{
				IDataComparison comparison = Compare<IDataComparison>(container, connection);
				DataComparisonObject items = (DataComparisonObject)comparison.Result.ComparisonObjects.Single(o => o.Name == "items");
				Assert.Equal(ComparisonState.Different, items.State);
				// items holds one record of each state: 1 equal, 2 different, 3 only in the
				// source, 4 only in the target.
				Assert.Equal(1, items.GetRecordsCount(ComparisonState.Equal));
				Assert.Equal(1, items.GetRecordsCount(ComparisonState.Different));
				Assert.Equal(1, items.GetRecordsCount(ComparisonState.Source));
				Assert.Equal(1, items.GetRecordsCount(ComparisonState.Target));
				// DifferentColumns holds indexes into Columns. Mapped to names they give row 2's
				// four changed columns; price and made are equal there, and id is the key.
				Assert.Equal(new[] { "name", "note", "data", "flag" }, items.Records.Single(r => r.State == ComparisonState.Different).DifferentColumns.Select(i => items.Columns[i]));
				// A table without a primary key gives rows nothing to be matched on, so it is
				// NotComparable.
				Assert.Equal(ComparisonState.NotComparable, StateOf(comparison, "nokey"));

				IDataSynchronization synchronization = container.Resolve<IDataSynchronization>();
				synchronization.Initialize(comparison);
				synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
				SynchronizationScript script = synchronization.Synchronize();
				// The target-only row 4 is deleted by its key alone.
				Assert.Contains("DELETE FROM `items` WHERE `id` = 4", script.Statements);
				// The UPDATE sets only the differing columns. The name's quote and backslash come
				// out as the MySQL escapes \' and \\, the newline as \n, and the binary that is
				// now NULL as NULL.
				Assert.Contains("UPDATE `items` SET `name` = 'O\\'Brien \\\\ back', `note` = 'line\\nnext', `data` = NULL, `flag` = 2 WHERE `id` = 2", script.Statements);
				// The source-only row 3 is inserted with every column in table order; the empty
				// binary is written as '' and the zero datetime kept as text.
				Assert.Contains("INSERT INTO `items` (`id`, `name`, `price`, `note`, `data`, `made`, `flag`) VALUES (3, 'only source', 3.25, 'x', '', '0000-00-00 00:00:00', -1)", script.Statements);

				// A new comparison shows the server run took effect: rows 1 to 3 all equal, with
				// row 4 gone.
				IDataComparison again = Compare<IDataComparison>(container, connection);
				DataComparisonObject synced = (DataComparisonObject)again.Result.ComparisonObjects.Single(o => o.Name == "items");
				Assert.Equal(ComparisonState.Equal, synced.State);
				Assert.Equal(3, synced.GetRecordsCount(ComparisonState.Equal));
			}
			finally
			{
				Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		[Fact]
		public void ComparisonDocumentSavesAndOpensAgain()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".a (id INT PRIMARY KEY)", "CREATE TABLE " + SourceDb + ".b (id INT PRIMARY KEY)");
			try
			{
				ISchemaComparison comparison = Compare<ISchemaComparison>(container, connection);
				// Excludes b and turns view comparison off; both must survive the round trip
				// through XML.
				comparison.Result.ComparisonObjects.Single(o => o.Name == "b").IncludeInScript = false;
				comparison.Options.SetValue("CompareViews", false);
				// The XML is written to memory, and the reader below parses the same string.
				StringWriter document = new StringWriter();
				using (XmlWriter writer = XmlWriter.Create(document))
					comparison.SaveToXml(writer);

				// A new comparison rebuilt only from the XML: its providers, schema names and
				// options all come from the document.
				ISchemaComparison opened = container.Resolve<ISchemaComparison>();
				using (XmlReader reader = XmlReader.Create(new StringReader(document.ToString())))
					opened.LoadFromXml(reader);
				Assert.Equal(SourceDb, opened.SourceProvider.SchemaName);
				Assert.Equal(TargetDb, opened.TargetProvider.SchemaName);
				Assert.Equal(false, opened.Options.GetValue("CompareViews"));
				// Start compares the server again. b stays excluded across the run, and a keeps
				// the default inclusion.
				opened.Start();
				Assert.True(opened.Result.ComparisonObjects.Single(o => o.Name == "a").IncludeInScript);
				Assert.False(opened.Result.ComparisonObjects.Single(o => o.Name == "b").IncludeInScript);
			}
			finally
			{
				Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		/// <summary>
		/// Appends a Database key to the server's connection string, so that /source or /target
		/// names one database. For example, Server=h;User Id=u becomes Server=h;User
		/// Id=u;Database=backend_cmp_src.
		/// </summary>
		private static string WithDatabase(string database)
		{
			return ConnectionString + ";Database=" + database;
		}

		[Fact]
		public void SchemaCompareVerbReportsAndSynchronizes()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".a (id INT PRIMARY KEY, v VARCHAR(10))", "CREATE TABLE " + TargetDb + ".a (id INT PRIMARY KEY)",
				"CREATE TABLE " + TargetDb + ".old (id INT PRIMARY KEY)");
			// Three temp paths, each with its own GUID: the HTML report, the SQL script and the
			// saved comparison document.
			string report = Path.Combine(Path.GetTempPath(), "backend_cmp_verb_" + Guid.NewGuid().ToString("N") + ".html");
			string script = Path.Combine(Path.GetTempPath(), "backend_cmp_verb_" + Guid.NewGuid().ToString("N") + ".sql");
			string document = Path.Combine(Path.GetTempPath(), "backend_cmp_verb_" + Guid.NewGuid().ToString("N") + ".scomp");
			try
			{
				// Each ShellHost.Start is a separate run whose exit code, output and error text
				// are captured in the returned Run.
				ShellHost.Run run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb), "/report:" + report, "/syncfile:" + script);
				// Differences give the DifferencesFound exit code rather than 0. Here a differs by
				// its column v, and old exists only in the target.
				Assert.Equal(CompareCommandLineProvider.DifferencesFound, run.ExitCode);
				// The summary counts two objects: a is different and old is target-only.
				Assert.Contains("2 objects compared, 0 equal, 1 different, 0 only in the source, 1 only in the target.", run.Output);
				Assert.Contains("Only in target  Table      old", run.Output);
				Assert.Contains("<td>Table</td><td>old</td><td>Only in target</td>", File.ReadAllText(report));
				// The added column carries no explicit default, and the script gives it DEFAULT
				// NULL and places it after id.
				Assert.Contains("ALTER TABLE `a` ADD COLUMN `v` varchar(10) DEFAULT NULL AFTER `id`;", File.ReadAllText(script));

				// StartEngine is called again, which replaces connection. The comparison made
				// through it is saved as the document that /compfile then opens.
				ISchemaComparison comparison = Compare<ISchemaComparison>(StartEngine(out connection), connection);
				using (XmlWriter writer = XmlWriter.Create(document))
					comparison.SaveToXml(writer);
				// The password is pulled out of the connection string with
				// DbConnectionStringBuilder and passed on its own. /sync applies the differences
				// to the server.
				run = ShellHost.Start("Ent", "/schemacompare", "/compfile:" + document, "/password:" + new System.Data.Common.DbConnectionStringBuilder { ConnectionString = ConnectionString }["Password"], "/sync");
				Assert.Equal(0, run.ExitCode);
				Assert.Contains("The target is synchronized", run.Output);
				// After the sync, old has been dropped and a altered, so a single equal table is
				// left and the exit code is 0.
				run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb));
				Assert.Equal(0, run.ExitCode);
				Assert.Contains("1 objects compared, 1 equal", run.Output);

				// Leaving out /target gives exit code 10, and the message names /target on either
				// the error or the output stream.
				run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb));
				Assert.Equal(10, run.ExitCode);
				Assert.Contains("/target", run.Error + run.Output);
			}
			finally
			{
				foreach (string written in new[] { report, script, document })
					File.Delete(written);
				// Cleanup uses a connection from StartEngineConnection rather than the variable
				// reassigned above.
				Run(StartEngineConnection(), "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		/// <summary>
		/// The script /syncfile writes begins with a USE of the target (IncludeUseDatabase is on by default), so the mysql
		/// client runs it with no database chosen.
		/// </summary>
		[Fact]
		public void SchemaCompareVerbScriptUsesTheTargetDatabase()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb, "CREATE TABLE " + TargetDb + ".old (id INT PRIMARY KEY)");
			string script = Path.Combine(Path.GetTempPath(), "backend_cmp_use_" + Guid.NewGuid().ToString("N") + ".sql");
			try
			{
				// The run result is not kept; only the first line of the written script is
				// checked.
				ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb), "/syncfile:" + script);
				Assert.StartsWith("USE `" + TargetDb + "`;", File.ReadAllText(script));
			}
			finally
			{
				File.Delete(script);
				Run(StartEngineConnection(), "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		[Fact]
		public void SavedScompCompfileRunComparesWithoutAPasswordGivenApart()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb, "CREATE TABLE " + TargetDb + ".old (id INT PRIMARY KEY)");
			string document = Path.Combine(Path.GetTempPath(), "backend_cmp_file_" + Guid.NewGuid().ToString("N") + ".scomp");
			try
			{
				// The document is saved from an in-process comparison. The verb then opens it with
				// no /password argument and must still reach both databases.
				using (XmlWriter writer = XmlWriter.Create(document))
					Compare<ISchemaComparison>(container, connection).SaveToXml(writer);
				ShellHost.Run run = ShellHost.Start("Ent", "/schemacompare", "/compfile:" + document);
				Assert.Equal(CompareCommandLineProvider.DifferencesFound, run.ExitCode);
				// Only old exists, and only in the target: one object compared, target-only.
				Assert.Contains("1 objects compared, 0 equal, 0 different, 0 only in the source, 1 only in the target.", run.Output);
			}
			finally
			{
				File.Delete(document);
				Run(StartEngineConnection(), "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		/// <summary>
		/// /sync makes the target's rows like the source's; the target's key 'c', one with the source's 'C' under the
		/// column's case-insensitive collation, is deleted before 'C' is inserted.
		/// </summary>
		[Fact]
		public void DataCompareVerbSynchronizesRows()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".t (id VARCHAR(10) PRIMARY KEY, v VARCHAR(10))", "CREATE TABLE " + TargetDb + ".t (id VARCHAR(10) PRIMARY KEY, v VARCHAR(10))",
				"INSERT INTO " + SourceDb + ".t VALUES ('C', 'a'), ('2', 'b')", "INSERT INTO " + TargetDb + ".t VALUES ('2', 'c'), ('c', 'd')");
			string report = Path.Combine(Path.GetTempPath(), "backend_cmp_data_" + Guid.NewGuid().ToString("N") + ".html");
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/datacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb), "/report:" + report, "/sync");
				Assert.Equal(0, run.ExitCode);
				// The counts treat C and c as separate keys: C is source-only, c is target-only,
				// and 2 differs in v. The sync therefore has to remove c before C can go into the
				// same unique index.
				Assert.Contains("(1 different, 1 only in the source, 1 only in the target)", run.Output);
				// The report shows the target-only key c in a cell of class d.
				Assert.Contains("<td class=\"d\">c</td>", File.ReadAllText(report));
				// With /sync the first run exits 0. The second run, without /sync, compares the
				// synced databases: one table, equal.
				run = ShellHost.Start("Ent", "/datacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb));
				Assert.Equal(0, run.ExitCode);
				Assert.Contains("1 objects compared, 1 equal", run.Output);
			}
			finally
			{
				File.Delete(report);
				Run(StartEngineConnection(), "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		/// <summary>
		/// A data report of a command line the editor saved with its flags on (it writes them only as :No) hides the
		/// unmodified columns and lists the warnings; :No turns them off.
		/// </summary>
		[Fact]
		public void DataCompareReportFlagsAreOnUnlessTurnedOff()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".t (id INT PRIMARY KEY, v VARCHAR(10), kept VARCHAR(10))", "CREATE TABLE " + TargetDb + ".t (id INT PRIMARY KEY, v VARCHAR(10), kept VARCHAR(10))",
				"CREATE TABLE " + SourceDb + ".nokey (a INT)", "CREATE TABLE " + TargetDb + ".nokey (a INT)",
				"INSERT INTO " + SourceDb + ".t VALUES (1, 'a', 'same')", "INSERT INTO " + TargetDb + ".t VALUES (1, 'b', 'same')");
			string report = Path.Combine(Path.GetTempPath(), "backend_cmp_flags_" + Guid.NewGuid().ToString("N") + ".html");
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/datacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb), "/report:" + report);
				// Without /sync the differing row gives exit code 100. With no flags given, the
				// report omits kept, whose values match, and includes a Warnings section.
				Assert.Equal(100, run.ExitCode);
				Assert.DoesNotContain("kept", File.ReadAllText(report));
				Assert.Contains("<h2>Warnings</h2>", File.ReadAllText(report));
				// The same report path is written again, now with both flags given as :No, and the
				// checks reverse.
				run = ShellHost.Start("Ent", "/datacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb), "/report:" + report, "/HideUnmodifiedColumns:No", "/IncludeSyncWarnings:No");
				Assert.Contains("kept", File.ReadAllText(report));
				Assert.DoesNotContain("<h2>Warnings</h2>", File.ReadAllText(report));
			}
			finally
			{
				File.Delete(report);
				Run(StartEngineConnection(), "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		[Fact]
		public void ScriptsFolderIsWrittenFromADatabaseAndBuildsOne()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			// The folder name is unique, and any leftover folder is removed before the run.
			string folder = Path.Combine(Path.GetTempPath(), "backend_cmp_folder_" + Guid.NewGuid().ToString("N"));
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			// The source gets a table, a view over it and a procedure whose body holds two
			// statements.
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".t (id INT PRIMARY KEY, v VARCHAR(10))",
				"CREATE VIEW " + SourceDb + ".tv AS SELECT v FROM " + SourceDb + ".t",
				"CREATE PROCEDURE " + SourceDb + ".p() BEGIN SELECT 1; SELECT 2; END");
			try
			{
				// A folder path as /target makes the sync write scripts: one file per object,
				// under a folder per kind, such as Tables/t.sql and Procedures/p.sql.
				ShellHost.Run run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb), "/target:" + folder, "/sync");
				Assert.Equal(0, run.ExitCode);
				Assert.True(File.Exists(Path.Combine(folder, "Tables", "t.sql")));
				// p's body has two statements, and its file begins with the delimiter switch.
				Assert.StartsWith("DELIMITER $$", File.ReadAllText(Path.Combine(folder, "Procedures", "p.sql")));
				run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb), "/target:" + folder);
				Assert.Equal(0, run.ExitCode);
				// The database and the written folder now compare equal on t, tv and p.
				Assert.Contains("3 objects compared, 3 equal", run.Output);

				// A hand-written file adds extra to the folder. It has a comment line, IF NOT
				// EXISTS, different formatting and a trailing INSERT that is not part of the
				// table's definition.
				File.WriteAllText(Path.Combine(folder, "Tables", "extra.sql"), "-- written by hand\nCREATE TABLE IF NOT EXISTS extra (\n  id int NOT NULL\n);\nINSERT INTO extra VALUES (1);\n");
				// The folder as source, synced into the empty target database, creates t, tv, p
				// and extra there.
				run = ShellHost.Start("Ent", "/schemacompare", "/source:" + folder, "/target:" + WithDatabase(TargetDb), "/sync");
				Assert.Equal(0, run.ExitCode);
				run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb), "/target:" + WithDatabase(TargetDb));
				// Four objects: three equal, and extra only in the target database, since the
				// source database never had it.
				Assert.Contains("4 objects compared, 3 equal, 0 different, 0 only in the source, 1 only in the target.", run.Output);

				// With the target database as source, the folder is rewritten, and extra.sql now
				// begins with the server's own CREATE TABLE text for extra.
				run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(TargetDb), "/target:" + folder, "/sync");
				Assert.Equal(0, run.ExitCode);
				Assert.StartsWith("CREATE TABLE `extra`", File.ReadAllText(Path.Combine(folder, "Tables", "extra.sql")));
				// Syncing from the source database, which lacks extra, strips the table's
				// definition from extra.sql but keeps the INSERT, which is then all the file
				// holds.
				run = ShellHost.Start("Ent", "/schemacompare", "/source:" + WithDatabase(SourceDb), "/target:" + folder, "/sync");
				Assert.Equal(0, run.ExitCode);
				Assert.Equal("INSERT INTO extra VALUES (1);", File.ReadAllText(Path.Combine(folder, "Tables", "extra.sql")).Trim());
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
				Run(StartEngineConnection(), "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		[Fact]
		public void ScriptsFolderVerbWritesObjectsAndRows()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			string folder = Path.Combine(Path.GetTempPath(), "backend_cmp_verbfolder_" + Guid.NewGuid().ToString("N"));
			// A stale script sits in Tables before the run, and the verb must remove it.
			Directory.CreateDirectory(Path.Combine(folder, "Tables"));
			File.WriteAllText(Path.Combine(folder, "Tables", "stale.sql"), "CREATE TABLE stale (id INT);");
			// Only the source database is made here; 'x''y' stores the value x'y.
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "CREATE DATABASE " + SourceDb,
				"CREATE TABLE " + SourceDb + ".t (id INT PRIMARY KEY, v VARCHAR(10))",
				"INSERT INTO " + SourceDb + ".t VALUES (1, 'x''y')");
			try
			{
				// /includedata writes table rows under Data, and /log names a file beside the
				// folder, not inside it.
				ShellHost.Run run = ShellHost.Start("Ent", "/scriptsfolder", "/connection:" + ConnectionString, "/database:" + SourceDb, "/path:" + folder, "/includedata", "/log:" + folder + ".log");
				Assert.Equal(0, run.ExitCode);
				// The run's messages are added to the /log file too.
				Assert.Contains("1 rows of t written.", File.ReadAllText(folder + ".log"));
				Assert.False(File.Exists(Path.Combine(folder, "Tables", "stale.sql")));
				Assert.StartsWith("CREATE TABLE `t`", File.ReadAllText(Path.Combine(folder, "Tables", "t.sql")));
				// Rows are written as an INSERT with a full column list, and the stored quote is
				// backslash-escaped: x'y becomes 'x\'y'.
				Assert.Equal("INSERT INTO `t` (`id`, `v`) VALUES (1, 'x\\'y');", File.ReadAllText(Path.Combine(folder, "Data", "t.sql")).Trim());

				// Without /path the verb fails with exit code 10.
				run = ShellHost.Start("Ent", "/scriptsfolder", "/connection:" + ConnectionString, "/database:" + SourceDb);
				Assert.Equal(10, run.ExitCode);
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
				File.Delete(folder + ".log");
				// Only the source database was created in this test, so only it is dropped.
				Run(StartEngineConnection(), "DROP DATABASE IF EXISTS " + SourceDb);
			}
		}

		/// <summary>
		/// Starts the engine and keeps just the connection; the finally blocks of the command-line
		/// tests use it to drop the databases.
		/// </summary>
		private static IDataConnection StartEngineConnection()
		{
			StartEngine(out IDataConnection connection);
			return connection;
		}

		[Fact]
		public void ObjectScriptAltersTheTargetIntoTheSource()
		{
			// The service is built directly, with no server; GetAlterScript only needs the DDL
			// text each DdlObject returns.
			IComparisonService service = new MySqlComparisonService();
			DdlObject target = new DdlObject("CREATE TABLE `t` (\n  `id` int(11) NOT NULL,\n  PRIMARY KEY (`id`)\n) ENGINE=InnoDB AUTO_INCREMENT=3");
			DdlObject source = new DdlObject("CREATE TABLE `t` (\n  `id` int(11) NOT NULL,\n  `v` text DEFAULT NULL,\n  PRIMARY KEY (`id`)\n) ENGINE=InnoDB AUTO_INCREMENT=7");
			// With no target, the script is the source's full DDL, unchanged.
			Assert.Equal(source.Ddl, service.GetAlterScript(source, null, null));
			// Against the target, the script is a single ALTER ending in a newline. The differing
			// AUTO_INCREMENT values (3 against 7) produce nothing.
			Assert.Equal("ALTER TABLE `t` ADD COLUMN `v` text DEFAULT NULL AFTER `id`;" + Environment.NewLine, service.GetAlterScript(source, target, null));
			// Two tables that differ only in AUTO_INCREMENT (3 against 9) give an empty alter
			// script.
			Assert.Equal(string.Empty, service.GetAlterScript(target, new DdlObject(target.Ddl.Replace("=3", "=9")), null));
		}

		/// <summary>
		/// A table of the "db" schema known by its DDL alone.
		/// </summary>
		private class DdlObject : IDbObject
		{
			public DdlObject(string ddl)
			{
				Ddl = ddl;
			}

			public string Ddl { get; }
			/// <summary>
			/// Every DdlObject is db.t whatever its DDL, which matches the `t` named inside the
			/// test's DDL strings.
			/// </summary>
			public string Name => "t";
			public string Owner => null;
			public string SchemaName => "db";
			public string ObjectType => "TABLE";
			public string FullName => "db.t";
			public IDbObject OwnerObject => null;
			/// <summary>
			/// There is no connection or location, and Describe does nothing, so the object is
			/// never filled from a server.
			/// </summary>
			public IDataConnectionSupport ConnectionSupport => null;
			public ILocation Location => null;
			public string GetObjectId() => FullName;
			public void Describe(bool force) { }
			public void Describe(bool force, object options) { }
			public string[] GetPath() => new[] { SchemaName, Name };
			public string GetDdlText(object options) => Ddl;
			/// <summary>
			/// The clone ignores the target it is given and copies only the DDL text.
			/// </summary>
			public IDbObject CloneTo(IDbObject target) => new DdlObject(Ddl);
		}

		/// <summary>
		/// The order of a schema synchronization script: target-only objects are dropped first (a view before the table),
		/// then source-only objects are created and changed ones altered, tables (in the comparison's order) before the views
		/// on them; with DropTargetOnlyObjects off nothing is dropped.
		/// </summary>
		[Fact]
		public void SchemaScriptDropsThenCreatesAndAltersInDependencyOrder()
		{
			// Local helpers. Each definition uses the same text for both of its texts. Tables get
			// an id key plus the given column lines, and views select id from the named table.
			SchemaObjectDefinition Define(string type, string name, string text) => new SchemaObjectDefinition(type, name, text, text);
			SchemaObjectDefinition Table(string name, string columns) => Define("Table", name, "CREATE TABLE `" + name + "` (\n  `id` int(11) NOT NULL,\n" + columns + "  PRIMARY KEY (`id`)\n) ENGINE=InnoDB");
			SchemaObjectDefinition View(string name, string table) => Define("View", name, "CREATE VIEW `" + name + "` AS select `id` from `" + table + "`");
			// The list order differs from the expected script order, with a view ahead of its
			// table and a view after the table it reads, so the order checked below comes from the
			// synchronization itself.
			List<IComparisonObject> objects = new List<IComparisonObject>
			{
				new SchemaComparisonObject(View("v_added", "added"), null),
				new SchemaComparisonObject(null, Table("dropped", string.Empty)),
				new SchemaComparisonObject(Table("changed", "  `amount` bigint(20) DEFAULT NULL,\n"), Table("changed", "  `amount` int(11) DEFAULT NULL,\n")),
				new SchemaComparisonObject(null, View("v_dropped", "dropped")),
				new SchemaComparisonObject(Table("added", string.Empty), null),
			};
			string file = Path.Combine(Path.GetTempPath(), "backend_cmp_order_" + Guid.NewGuid().ToString("N") + ".sql");
			SchemaSynchronization synchronization = new SchemaSynchronization(new MySqlDmlGenerator());
			// Initialized from a bare ComparisonResult, with no comparison or providers;
			// SynchronizationFileName makes Synchronize save the script to that file.
			synchronization.Initialize(new ComparisonResult(objects), new SchemaComparisonOptions { SynchronizationFileName = file }, null, null);
			try
			{
				SynchronizationScript script = synchronization.Synchronize();
				Assert.Equal(script.Text, File.ReadAllText(file));
				// Only statements starting with DROP, CREATE or ALTER are kept, so the order check
				// ignores anything else the script holds.
				List<string> body = script.Statements.Where(st => st.StartsWith("DROP") || st.StartsWith("CREATE") || st.StartsWith("ALTER")).ToList();
				Assert.Equal(new[]
				{
					"DROP VIEW IF EXISTS `v_dropped`",
					"DROP TABLE IF EXISTS `dropped`",
					"ALTER TABLE `changed` MODIFY COLUMN `amount` bigint(20) DEFAULT NULL AFTER `id`",
					"CREATE TABLE `added` (\n  `id` int(11) NOT NULL,\n  PRIMARY KEY (`id`)\n) ENGINE=InnoDB",
					"CREATE VIEW `v_added` AS select `id` from `added`",
				}, body);

				// The same synchronization, rerun with DropTargetOnlyObjects turned off, yields no
				// DROP at all.
				synchronization.Options.SetValue("DropTargetOnlyObjects", false);
				Assert.DoesNotContain(synchronization.Synchronize().Statements, st => st.StartsWith("DROP"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// A new view calling a new function is created after the function (the view's CREATE fails before it).
		/// </summary>
		[Fact]
		public void SchemaScriptCreatesTheFunctionAViewCallsFirst()
		{
			// The only link between the two objects is the call to f1 in the view's select list.
			string view = "CREATE VIEW `v_f` AS select `f1`(1) AS `d`", function = "CREATE FUNCTION `f1`(x INT) RETURNS int(11)\n    DETERMINISTIC\nRETURN x * 2";
			List<IComparisonObject> objects = new List<IComparisonObject>
			{
				new SchemaComparisonObject(new SchemaObjectDefinition("View", "v_f", view, view), null),
				new SchemaComparisonObject(new SchemaObjectDefinition("Function", "f1", function, function), null),
			};
			SchemaSynchronization synchronization = new SchemaSynchronization(new MySqlDmlGenerator());
			synchronization.Initialize(new ComparisonResult(objects), new SchemaComparisonOptions(), null, null);
			// GenerateScript builds the statements without saving or running them. The function's
			// CREATE must come first even though the list gives the view first.
			Assert.Equal(new[] { function, view }, synchronization.GenerateScript().Statements.Where(st => st.StartsWith("CREATE")));
		}

		/// <summary>
		/// A synchronization into a scripts folder writes no file of a kind its structure leaves out (Include off).
		/// </summary>
		[Fact]
		public void FolderSynchronizationWritesNoKindTheStructureLeavesOut()
		{
			string folder = Path.Combine(Path.GetTempPath(), "backend_cmp_include_" + Guid.NewGuid().ToString("N"));
			string table = "CREATE TABLE `t` (\n  `id` int(11) NOT NULL\n)", ev = "CREATE EVENT `e` ON SCHEDULE EVERY 1 DAY DO DELETE FROM `t`";
			// ExecuteAgainstServer with a scripts-folder target writes the objects into that
			// folder.
			SchemaComparisonOptions options = new SchemaComparisonOptions { SynchronizeType = SynchronizeType.ExecuteAgainstServer };
			ScriptFolderEntriesDataModel structure = ScriptFolderEntriesDataModel.CreateDefault();
			// Turns off the Event kind in the default folder structure.
			structure.Single(e => e.Type == "Event").Include = false;
			options.ScriptsFolderStructureOptions.SetValue("ScriptsFolderStructure", structure);
			List<IComparisonObject> objects = new List<IComparisonObject>
			{
				new SchemaComparisonObject(new SchemaObjectDefinition("Table", "t", table, table), null),
				new SchemaComparisonObject(new SchemaObjectDefinition("Event", "e", ev, ev), null),
			};
			SchemaSynchronization synchronization = new SchemaSynchronization(new MySqlDmlGenerator());
			// The same options object serves as both halves of the container. The source provider
			// is null, and the target is a scripts-folder provider at the temp folder.
			synchronization.Initialize(new ComparisonResult(objects), new ComparisonOptionsContainer(options, options), null, new MySqlScriptsFolderMetadataProvider(null, folder, null, null));
			try
			{
				synchronization.Synchronize();
				// The only .sql file anywhere under the folder is the table's; nothing is written
				// for the event e.
				Assert.Equal(new[] { Path.Combine(folder, "Tables", "t.sql") }, Directory.GetFiles(folder, "*.sql", SearchOption.AllDirectories));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// A trigger taken without the new table it stands on (named unquoted, as written) brings the table in as a dependency.
		/// </summary>
		[Fact]
		public void SynchronizationTakesTheNewTableATriggerNamesUnquoted()
		{
			// The trigger names t_new without backquotes, so finding it as a dependency depends on
			// matching plain identifiers as well.
			string table = "CREATE TABLE `t_new` (\n  `id` int(11) NOT NULL\n)", trigger = "CREATE TRIGGER trg_new BEFORE INSERT ON t_new FOR EACH ROW SET NEW.id = 1";
			List<IComparisonObject> objects = new List<IComparisonObject>
			{
				new SchemaComparisonObject(new SchemaObjectDefinition("Table", "t_new", table, table), null) { IncludeInScript = false },
				new SchemaComparisonObject(new SchemaObjectDefinition("Trigger", "trg_new", trigger, trigger), null),
			};
			SchemaSynchronization synchronization = new SchemaSynchronization(new MySqlDmlGenerator());
			synchronization.Initialize(new ComparisonResult(objects), new SchemaComparisonOptions(), null, null);
			// UpdateAdditionalDependencies computes the list, and GetAdditionalDependencies then
			// reads it.
			synchronization.UpdateAdditionalDependencies();
			Assert.Equal(new[] { "t_new" }, synchronization.GetAdditionalDependencies().Select(o => o.Name));
		}

		/// <summary>
		/// With AppendTimestamp, as the synchronization wizard's output page sets it, the script goes to the named file
		/// with the time before its extension, and Output names that file; without it, to the file as named.
		/// </summary>
		[Fact]
		public void SynchronizationFileTakesTheTimestampWhenAsked()
		{
			// The base name has no extension; .sql is added when the file name option is set.
			string name = Path.Combine(Path.GetTempPath(), "backend_cmp_stamp_" + Guid.NewGuid().ToString("N"));
			SchemaSynchronization synchronization = new SchemaSynchronization(new MySqlDmlGenerator());
			synchronization.Initialize(new ComparisonResult(new List<IComparisonObject>()), new SchemaComparisonOptions { SynchronizationFileName = name + ".sql" }, null, null);
			List<string> output = new List<string>();
			synchronization.Output += (sender, e) => output.Add(e.Message);
			try
			{
				synchronization.Options.SetValue("AppendTimestamp", true);
				synchronization.Synchronize();
				// The pattern matches both the stamped and the plain name; after the first run
				// there must be exactly one file.
				string stamped = Assert.Single(Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(name) + "*.sql"));
				// The stamped name is the base, an underscore, twelve digits and .sql.
				Assert.Matches("^" + System.Text.RegularExpressions.Regex.Escape(name) + "_[0-9]{12}\\.sql$", stamped);
				// The Output event reported the stamped path exactly once.
				Assert.Equal("Script saved to " + stamped, output.Single());

				synchronization.Options.SetValue("AppendTimestamp", false);
				synchronization.Synchronize();
				Assert.True(File.Exists(name + ".sql"));
				// Without the stamp, the file is the base name plus .sql, and the latest Output
				// message names it.
				Assert.Equal("Script saved to " + name + ".sql", output.Last());
			}
			finally
			{
				foreach (string file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(name) + "*.sql"))
					File.Delete(file);
			}
		}

		[Fact]
		public void RowsAreMatchedByKey()
		{
			// The two sides list their columns in different orders, and the target has an extra
			// column; both use k1, k2 as the key.
			TableRecords source = new TableRecords("t", new[] { "k1", "k2", "v" }, new[] { "k1", "k2" });
			TableRecords target = new TableRecords("t", new[] { "k2", "k1", "v", "extra" }, new[] { "k1", "k2" });
			source.Rows.Add(new object[] { 1, "a", 10 });
			source.Rows.Add(new object[] { 1, "b", new byte[] { 1, 2 } });
			source.Rows.Add(new object[] { 2, "a", DBNull.Value });
			// Target rows list k2 first and give k1 as a long. They must still match source rows
			// whose k1 is an int, so keys are matched by value across numeric types.
			target.Rows.Add(new object[] { "a", 1L, 10, "x" });
			target.Rows.Add(new object[] { "b", 1L, new byte[] { 1, 3 }, "x" });
			target.Rows.Add(new object[] { "c", 9L, null, "x" });
			DataComparisonObject table = new DataComparisonObject(source, target);
			// The compared columns are the source's, in source order; the target's extra column is
			// left out.
			Assert.Equal(new[] { "k1", "k2", "v" }, table.Columns);
			// The records are (1,a) equal, (1,b) different, (2,a) only in the source and (9,c)
			// only in the target, compared as int values of the states.
			Assert.Equal(new[] { ComparisonState.Equal, ComparisonState.Different, ComparisonState.Source, ComparisonState.Target }.Cast<int>(), table.Records.Select(r => (int)r.State));
			// Byte arrays are compared by content: {1,2} against {1,3} makes column 2, v, the only
			// different one.
			Assert.Equal(new[] { 2 }, table.Records[1].DifferentColumns);
			Assert.True(table.IncludeInScript);

			// With no key columns the table is NotComparable and cannot be included in a script.
			TableRecords keyless = new TableRecords("t", new[] { "v" }, new string[0]);
			DataComparisonObject notCompared = new DataComparisonObject(keyless, keyless);
			Assert.Equal(ComparisonState.NotComparable, notCompared.State);
			Assert.False(notCompared.CanIncludeInScript);
			// With only a target, the state is Target.
			Assert.Equal(ComparisonState.Target, new DataComparisonObject(null, target).State);
		}

		[Fact]
		public void LiteralsAreQuotedAsMySqlReadsThem()
		{
			MySqlDmlGenerator generator = new MySqlDmlGenerator();
			// The German culture writes 1.5 as 1,5, so the decimal check shows literals ignore the
			// current culture.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			Assert.Equal("NULL", generator.FormatLiteral(DBNull.Value));
			// Quote, backslash, newline, NUL and the 0x1A character are each backslash-escaped
			// inside single quotes.
			Assert.Equal("'a\\'b\\\\c\\n\\0\\Z'", generator.FormatLiteral("a'b\\c\n\0\u001a"));
			Assert.Equal("1.5", generator.FormatLiteral(1.5m));
			Assert.Equal("X'00FF'", generator.FormatLiteral(new byte[] { 0, 255 }));
			// 250 milliseconds become six fractional digits, .250000.
			Assert.Equal("'2024-01-02 03:04:05.250000'", generator.FormatLiteral(new DateTime(2024, 1, 2, 3, 4, 5, 250)));
			// A negative span of 1 day, 2 hours, 0 minutes and 1 second folds its days into hours:
			// -26:00:01.
			Assert.Equal("'-26:00:01'", generator.FormatLiteral(-new TimeSpan(1, 2, 0, 1)));
			Assert.Equal("1", generator.FormatLiteral(true));
			// A backquote inside an identifier is doubled.
			Assert.Equal("`we``ird`", generator.QuoteIdentifier("we`ird"));
			// A null key value gives IS NULL rather than = NULL, and conditions are joined with
			// AND in the given order.
			Assert.Equal("DELETE FROM `t` WHERE `a` IS NULL AND `b` = 'x'", generator.GetDeleteStatement("t", new[] { "a", "b" }, new object[] { null, "x" }));
		}

		[Fact]
		public void ChangedTableIsAlteredKeepingItsRows()
		{
			MySqlDmlGenerator generator = new MySqlDmlGenerator();
			// The target has b before a, a key ix_b on b and the foreign key fk. The source swaps
			// the two columns, widens ix_b to (b,a) and has no fk.
			SchemaObjectDefinition target = new SchemaObjectDefinition("Table", "t", "CREATE TABLE `t` (\n  `id` int(11) NOT NULL,\n  `b` int(11) DEFAULT NULL,\n  `a` int(11) DEFAULT NULL,\n  PRIMARY KEY (`id`),\n  KEY `ix_b` (`b`),\n  CONSTRAINT `fk` FOREIGN KEY (`b`) REFERENCES `p` (`id`)\n) ENGINE=InnoDB AUTO_INCREMENT=5 DEFAULT CHARSET=latin1", null);
			SchemaObjectDefinition source = new SchemaObjectDefinition("Table", "t", "CREATE TABLE `t` (\n  `id` int(11) NOT NULL,\n  `a` int(11) DEFAULT NULL,\n  `b` int(11) DEFAULT NULL,\n  PRIMARY KEY (`id`),\n  KEY `ix_b` (`b`,`a`)\n) ENGINE=InnoDB AUTO_INCREMENT=9 DEFAULT CHARSET=latin1", null);
			// The foreign key is dropped in its own statement first. One ALTER then drops ix_b,
			// moves a after id and adds the widened ix_b. AUTO_INCREMENT 5 against 9 adds nothing.
			Assert.Equal(new[]
			{
				"ALTER TABLE `t` DROP FOREIGN KEY `fk`",
				"ALTER TABLE `t` DROP INDEX `ix_b`, MODIFY COLUMN `a` int(11) DEFAULT NULL AFTER `id`, ADD KEY `ix_b` (`b`,`a`)",
			}, generator.GetAlterStatements(source, target));
			SchemaObjectDefinition view = new SchemaObjectDefinition("View", "v", "CREATE VIEW `v` AS select 1", null);
			// A view is replaced by a drop and a create, even when both texts are identical.
			Assert.Equal(new[] { "DROP VIEW IF EXISTS `v`", "CREATE VIEW `v` AS select 1" }, generator.GetAlterStatements(view, view));
		}

		/// <summary>
		/// A table given another character set has its columns of the old one modified with it, one no longer
		/// partitioned or versioned loses its partitions or versioning, and an option the source has not (a comment) is
		/// reset: none stays different after its synchronization.
		/// </summary>
		[Fact]
		public void ATableChangingItsOptionsIsAlteredWhole()
		{
			// The target has latin1, a comment, system versioning and two hash partitions; the
			// source has none of these.
			SchemaObjectDefinition target = new SchemaObjectDefinition("Table", "t", "CREATE TABLE `t` (\n  `s` text DEFAULT NULL\n) ENGINE=InnoDB DEFAULT CHARSET=latin1 COMMENT='a=b' WITH SYSTEM VERSIONING\n PARTITION BY HASH (`s`)\nPARTITIONS 2", null);
			SchemaObjectDefinition source = new SchemaObjectDefinition("Table", "t", "CREATE TABLE `t` (\n  `s` text DEFAULT NULL\n) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4", null);
			// A single ALTER re-modifies s, the only column, so it is FIRST. It clears the comment
			// with '', drops versioning, resets engine and character set, and removes partitioning
			// last.
			Assert.Equal(new[] { "ALTER TABLE `t` MODIFY COLUMN `s` text DEFAULT NULL FIRST, COMMENT='', DROP SYSTEM VERSIONING, ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 REMOVE PARTITIONING" }, new MySqlDmlGenerator().GetAlterStatements(source, target));
		}

		/// <summary>
		/// A column's name is not case sensitive: named in another case, it is renamed with its values, not dropped and added.
		/// </summary>
		[Fact]
		public void AColumnNamedInAnotherCaseIsRenamed()
		{
			SchemaObjectDefinition target = new SchemaObjectDefinition("Table", "t", "CREATE TABLE `t` (\n  `id` int(11) NOT NULL,\n  `name` varchar(10) DEFAULT NULL,\n  PRIMARY KEY (`id`),\n  KEY `ix` (`name`)\n) ENGINE=InnoDB", null);
			SchemaObjectDefinition source = new SchemaObjectDefinition("Table", "t", "CREATE TABLE `t` (\n  `id` int(11) NOT NULL,\n  `Name` varchar(10) DEFAULT NULL,\n  PRIMARY KEY (`id`),\n  KEY `ix` (`Name`)\n) ENGINE=InnoDB", null);
			// CHANGE COLUMN renames in place. The key ix gets no statement of its own, since it
			// follows its column through the rename.
			Assert.Equal(new[] { "ALTER TABLE `t` CHANGE COLUMN `name` `Name` varchar(10) DEFAULT NULL AFTER `id`" }, new MySqlDmlGenerator().GetAlterStatements(source, target));
		}

		[Fact]
		public void ComparisonRunsAsAnOperationThenFailsAsOne()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb, "CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".t (id INT NOT NULL PRIMARY KEY)");
			try
			{
				// The cast gives access to Start with an operation type and wait flag, and to the
				// Failed and Done events.
				DatabaseComparison comparison = (DatabaseComparison)container.Resolve<ISchemaComparison>();
				comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, SourceDb);
				comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, TargetDb);
				List<string> events = new List<string>();
				// The Done handler sets this, so the test can wait for a run started without
				// waiting.
				System.Threading.ManualResetEventSlim over = new System.Threading.ManualResetEventSlim();
				comparison.Failed += (sender, e) => events.Add("Failed " + e.Exception.GetType().Name);
				comparison.Done += (sender, e) =>
				{
					ComparisonOperation operation = (ComparisonOperation)sender;
					events.Add("Done " + operation.OperationType + " " + operation.HasCompleted + " " + operation.IsInJobThread);
					over.Set();
				};
				// With false, Start hands back the operation, and the test waits up to 30 seconds
				// for Done.
				ComparisonOperation started = comparison.Start(ComparisonOperationType.Describe, false);
				Assert.True(over.Wait(30000));
				// A successful run raises only Done, reporting Describe, HasCompleted true and
				// IsInJobThread false.
				Assert.Equal(new[] { "Done Describe True False" }, events);
				Assert.True(started.IsDone);
				Assert.False(comparison.IsRunning);
				// The Describe run already filled Result, and t is only in the source.
				Assert.Equal(ComparisonState.Source, StateOf(comparison, "t"));

				DatabaseSynchronization<SchemaComparisonObject> synchronization = (DatabaseSynchronization<SchemaComparisonObject>)container.Resolve<ISchemaSynchronization>();
				synchronization.Initialize(comparison);
				synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
				List<double> progress = new List<double>();
				synchronization.Progress += (sender, e) => progress.Add(e.Progress);
				// Invoke has finished by the time it returns: HasCompleted is true, the last
				// progress value is 100 and no errors were counted.
				synchronization.Invoke();
				Assert.True(synchronization.HasCompleted);
				Assert.Equal(100, progress.Last());
				Assert.Equal(0, synchronization.ErrorCount);

				events.Clear();
				over.Reset();
				// Port 1 with a two-second timeout gives a target connection that fails to open.
				IDataConnection refused = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, "Server=127.0.0.1;Port=1;User Id=root;Connection Timeout=2");
				comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, refused, TargetDb);
				// The failed run raises Failed first and then Done, with HasCompleted false.
				comparison.Start(ComparisonOperationType.Compare, false);
				Assert.True(over.Wait(30000));
				Assert.Equal(2, events.Count);
				Assert.StartsWith("Failed", events[0]);
				Assert.Equal("Done Compare False False", events[1]);
				// After the failed run, a plain Start throws.
				Assert.ThrowsAny<Exception>(() => comparison.Start());
			}
			finally
			{
				Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		[Fact]
		public void ComparisonDocumentSavesItsComparison()
		{
			if (ConnectionString == null)
				return;
			IIocContainer container = StartEngine(out IDataConnection connection);
			Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb, "CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".added (id INT NOT NULL PRIMARY KEY)", "CREATE TABLE " + TargetDb + ".dropped (id INT NOT NULL PRIMARY KEY)");
			string file = Path.Combine(Path.GetTempPath(), "backend_cmp_document_" + Guid.NewGuid().ToString("N") + ".scomp");
			File.Delete(file);
			try
			{
				DatabaseComparison comparison = (DatabaseComparison)Compare<ISchemaComparison>(container, connection);
				// The exclusion is held by name across a rerun: after Start the new dropped object
				// is still excluded, and its operation is Nothing.
				comparison.Result.ComparisonObjects.Single(o => o.Name == "dropped").IncludeInScript = false;
				comparison.Start();
				SchemaComparisonObject refreshed = (SchemaComparisonObject)comparison.Result.ComparisonObjects.Single(o => o.Name == "dropped");
				Assert.False(refreshed.IncludeInScript);
				Assert.Equal(SyncActions.Nothing, refreshed.Operation);
				// The factory makes a new, unsaved document under a default name.
				ComparisonDocument<SchemaComparisonObject> document = (ComparisonDocument<SchemaComparisonObject>)new Devart.SytaTor.Compare.UI.MySql.MySqlSchemaComparisonDocumentFactory().CreateDocument("Comparison1.scomp", new Devart.Shell.Common.Document.DocumentData());
				Assert.True(document.IsNew);
				document.Comparison = comparison;
				document.SetModified(true);
				// Save writes the comparison to the file, takes the file's path and name, and
				// clears both IsNew and Modified.
				document.Save(file, 0, false);
				Assert.Equal(file, document.FileName);
				Assert.Equal(Path.GetFileName(file), document.Name);
				Assert.False(document.IsNew);
				Assert.False(document.Modified);

				DatabaseComparison read = (DatabaseComparison)container.Resolve<ISchemaComparison>();
				using (XmlReader reader = XmlReader.Create(file))
					read.LoadFromXml(reader);
				Assert.Equal(SourceDb, read.SourceProvider.SchemaName);
				Assert.Equal(TargetDb, read.TargetProvider.SchemaName);
				// Excluded objects are saved as a type and name pair, here Table dropped.
				Assert.Equal(new[] { "Table dropped" }, read.ExcludedObjects);
			}
			finally
			{
				File.Delete(file);
				Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
			}
		}

		/// <summary>
		/// A comparison document with nothing it can save (no comparison): the save is cancelled, no file is written, and the
		/// document keeps its name and its unsaved changes.
		/// </summary>
		[Fact]
		public void ComparisonDocumentThatCannotBeSavedKeepsItsChanges()
		{
			if (ConnectionString == null)
				return;
			StartEngine(out IDataConnection connection);
			string file = Path.Combine(Path.GetTempPath(), "backend_cmp_unsaved_" + Guid.NewGuid().ToString("N") + ".scomp");
			try
			{
				// No Comparison is assigned to this document.
				ComparisonDocument<SchemaComparisonObject> document = (ComparisonDocument<SchemaComparisonObject>)new Devart.SytaTor.Compare.UI.MySql.MySqlSchemaComparisonDocumentFactory().CreateDocument("Comparison1.scomp", new Devart.Shell.Common.Document.DocumentData());
				document.SetModified(true);
				// Save throws OperationCanceledException and writes nothing.
				Assert.Throws<OperationCanceledException>(() => document.Save(file, 0, false));
				Assert.False(File.Exists(file));
				Assert.Equal("Comparison1.scomp", document.Name);
				Assert.True(document.IsNew);
				Assert.True(document.Modified);
			}
			finally
			{
				// Deleting a file that does not exist raises no error, so this cleanup also holds
				// when Save wrote nothing.
				File.Delete(file);
			}
		}
	}
}
