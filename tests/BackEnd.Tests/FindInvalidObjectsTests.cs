using System;
using System.Data;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.FindInvalidObjects;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.Repository;
using Devart.SytaTor.ScriptSupport.MySql;
using Devart.SytaTor.Utils.ConsoleMode;
using InvalidObjectReaders;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The command-line base the server verbs share (ConnectableCommandLineProvider) and its text tables.
	/// </summary>
	public class FindInvalidObjectsTests
	{
		/// <summary>
		/// A verb on the base that opens its connection and reports what it read.
		/// </summary>
		private sealed class ServerVerb : ConnectableCommandLineProvider
		{
			public ServerVerb ()
				: base(Devart.SytaTor.Constants.MySqlProviderId, true)
			{
				RegShortOptionName("a", "alldatabases");
			}

			public bool AllDatabases;

			public override void ReadOption (string argument, ICommandLineOption option)
			{
				if (GetFullOptionName(option.Name) == "alldatabases")
					AllDatabases = true;
				else
					base.ReadOption(argument, option);
			}

			protected override int DoWorkInternal (ICommandLine commandLine)
			{
				CheckConnection();
				return 0;
			}
		}

		private static int Run (ServerVerb verb, out string error, params string[] args)
		{
			StringWriter output = new StringWriter(), errors = new StringWriter();
			verb.Output = new ConsoleOutput(output, errors);
			int code = verb.DoWork(CommandLine.Parse(new[] { "/verb" }.Concat(args).ToArray()));
			error = errors.ToString();
			return code;
		}

		[Fact]
		public void MissingConnectionIsAUsageError ()
		{
			Assert.Equal(10, Run(new ServerVerb(), out string error, "/a"));
			Assert.Contains("/connection", error);
		}

		[Fact]
		public void OptionUnderItsShortAndLongNameIsADuplication ()
		{
			Assert.Equal(11, Run(new ServerVerb(), out string error, "/connection:Server=127.0.0.1", "/a", "/alldatabases"));
		}

		[Theory]
		[InlineData("/erroraction:sometimes")]
		[InlineData("/abortonwarnings:maybe")]
		[InlineData("/nosuchoption")]
		public void BadSwitchIsAUsageError (string option)
		{
			Assert.Equal(10, Run(new ServerVerb(), out string error, "/connection:Server=127.0.0.1", option));
		}

		[Fact]
		public void ServerThatCannotBeReachedEndsWithConnectionFailure ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				ServerVerb verb = new ServerVerb();
				Assert.Equal(40, Run(verb, out string error, "/connection:Server=127.0.0.1;Port=1;User Id=root;Connection Timeout=2", "/password:secret"));
				Assert.Contains("Password=secret", verb.ConnectionSupport.ConnectionString);
			}
		}

		[Fact]
		public void TableWrapsItsWordWrapColumnsToTheWidth ()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Type");
			table.Columns.Add("Reason");
			table.Rows.Add("View", "The object 'gone' does not exist.");
			StringWriter text = new StringWriter();
			new ASCIITable(table) { Width = 30, Columns = new System.Collections.Generic.List<ASCIIColumn> { new ASCIIColumn("db1"), new ASCIIColumn(" ") { TextWrap = ASCIIColumnTextWrap.WordWrap } } }.Draw(text);
			string[] lines = text.ToString().TrimEnd().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
			Assert.All(lines, l => Assert.True(l.Length <= 30, l));
			Assert.Equal("| db1  |" + new string(' ', 21) + "|", lines[1]);
			Assert.StartsWith("| View | The object 'gone' ", lines[3]);
			Assert.StartsWith("|      | does not exist.", lines[4]);
			Assert.Equal(6, lines.Length);
		}
	
		private const string Database = "backend_findinvalid";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		private static void Execute (params string[] statements)
		{
			ExecuteIn(null, statements);
		}

		private static void ExecuteIn (string database, params string[] statements)
		{
			using (MySqlDataConnectionSupport support = new MySqlDataConnectionSupport(ConnectionString))
			{
				foreach (string statement in statements)
					QueryHelper.ExecuteNonQuery(support, statement, database);
			}
		}

		/// <summary>
		/// A valid view, a view whose table was dropped, and routines and a trigger (with a missing routine and a missing
		/// table) beside valid ones.
		/// </summary>
		private static void CreateDatabase ()
		{
			Execute("DROP DATABASE IF EXISTS " + Database,
				"CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".customers (id INT PRIMARY KEY, name VARCHAR(40))",
				"CREATE TABLE " + Database + ".gone (id INT)",
				"CREATE VIEW " + Database + ".named AS SELECT id, UPPER(name) AS name FROM " + Database + ".customers",
				"CREATE VIEW " + Database + ".catalog AS SELECT table_name FROM information_schema.tables WHERE table_schema = DATABASE()",
				"CREATE VIEW " + Database + ".broken AS SELECT id FROM " + Database + ".gone",
				"DROP TABLE " + Database + ".gone");
		}

		[Fact]
		public void ViewWhoseTableWasDroppedIsFoundThroughTheShell ()
		{
			if (ConnectionString == null)
				return;
			CreateDatabase();
			string report = Path.Combine(Path.GetTempPath(), "findinvalid-" + Guid.NewGuid().ToString("N") + ".csv");
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/findinvalidobjects", "/connection:" + ConnectionString, "/database:" + Database, "/report:" + report);
				Assert.True(run.ExitCode == 101, run.Error + run.Output);
				Assert.Contains("broken", run.Output);
				Assert.DoesNotContain("named", run.Output);
				Assert.DoesNotContain("catalog", run.Output);
				string[] lines = File.ReadAllLines(report);
				Assert.Equal("Type,ObjectName,InvalidReason", lines[0]);
				Assert.Equal(2, lines.Length);
				Assert.StartsWith("View,broken,", lines[1]);
				Assert.Contains("gone", lines[1]);
				// A report into a folder that does not exist ends with the error exit code and says why.
				run = ShellHost.Start("Ent", "/findinvalidobjects", "/connection:" + ConnectionString, "/database:" + Database, "/report:" + Path.Combine(report, "no", "r.csv"));
				Assert.True(run.ExitCode == 1 && run.Error.Contains(report), run.Error + run.Output);

				Execute("DROP VIEW " + Database + ".broken");
				run = ShellHost.Start("Ent", "/findinvalidobjects", "/connection:" + ConnectionString, "/database:" + Database);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
			}
			finally
			{
				File.Delete(report);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void RoutinesAndTriggersNamingWhatIsMissingAreFound ()
		{
			if (ConnectionString == null)
				return;
			CreateDatabase();
			try
			{
				ExecuteIn(Database, "CREATE TABLE " + Database + ".audit (id INT)",
					"CREATE FUNCTION " + Database + ".twice(x INT) RETURNS INT DETERMINISTIC RETURN x * 2",
					"CREATE FUNCTION " + Database + ".calls_missing(x INT) RETURNS INT DETERMINISTIC RETURN no_such_function(x) + twice(x)",
					"CREATE PROCEDURE " + Database + ".fill(IN amount INT) BEGIN DECLARE i INT DEFAULT 0; CREATE TEMPORARY TABLE scratch (n INT); " +
						"WITH recent AS (SELECT id FROM customers) SELECT COUNT(*) INTO i FROM recent; INSERT INTO scratch VALUES (amount); " +
						"INSERT INTO audit SELECT n FROM scratch; CALL no_such_procedure(); END",
					"CREATE PROCEDURE " + Database + ".search(IN word VARCHAR(20)) SELECT id, ST_DISTANCE_SPHERE(POINT(0, 0), POINT(1, 1)), COLUMN_ADD(COLUMN_CREATE('a', 1), 'b', 2) FROM customers WHERE MATCH(name) AGAINST(word IN BOOLEAN MODE)",
					"CREATE SEQUENCE " + Database + ".ids",
					"CREATE PROCEDURE " + Database + ".numbered() BEGIN CREATE SEQUENCE IF NOT EXISTS made_here; SELECT NEXTVAL(ids), NEXTVAL(made_here), NEXT VALUE FOR no_such_sequence; END",
					"CREATE TRIGGER " + Database + ".customers_log AFTER INSERT ON " + Database + ".customers FOR EACH ROW INSERT INTO missing_log VALUES (NEW.id)");
				ShellHost.Run run = ShellHost.Start("Ent", "/findinvalidobjects", "/connection:" + ConnectionString, "/database:" + Database);
				Assert.True(run.ExitCode == 101, run.Error + run.Output);
				Assert.Contains("no_such_function", run.Output);
				Assert.Contains("no_such_procedure", run.Output);
				Assert.Contains("missing_log", run.Output);
				Assert.Contains("no_such_sequence", run.Output);
				Assert.DoesNotContain("'ids'", run.Output);
				Assert.DoesNotContain("made_here", run.Output);
				Assert.DoesNotContain("twice ", run.Output);
				Assert.DoesNotContain("scratch", run.Output);
				Assert.DoesNotContain("recent", run.Output);
				Assert.DoesNotContain("audit", run.Output);
				Assert.DoesNotContain("AGAINST", run.Output);
				Assert.DoesNotContain("ST_DISTANCE_SPHERE", run.Output);
				Assert.DoesNotContain("COLUMN_ADD", run.Output);
			}
			finally
			{
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void UnknownDatabaseEndsTheRunUnderAbortOnWarnings ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = ShellHost.Start("Ent", "/findinvalidobjects", "/connection:" + ConnectionString, "/database:backend_no_such_db", "/abortonwarnings");
			Assert.True(run.ExitCode == 105, run.Error + run.Output);
			Assert.Contains("backend_no_such_db", run.Error + run.Output);
			run = ShellHost.Start("Ent", "/findinvalidobjects", "/connection:" + ConnectionString, "/database:backend_no_such_db");
			Assert.True(run.ExitCode == 0, run.Error + run.Output);
			Assert.Contains("backend_no_such_db", run.Output);
		}

		[Fact]
		public void ReportOtherThanCsvIsAUsageError ()
		{
			Assert.Equal(10, ShellHost.Start("Ent", "/findinvalidobjects", "/connection:Server=127.0.0.1", "/database:x", "/report:out.xml").ExitCode);
		}

		/// <summary>
		/// A model as the readers give it: its text read by the script mapper, with the references it holds.
		/// </summary>
		private static SourceObjectModel Parse (string text, bool ansiQuotes = false)
		{
			ScriptSourceConnection connection = new ScriptSourceConnection(text, new ScriptLocation(Devart.SytaTor.Constants.MySqlProviderId, "test", LocationType.Type))
			{
				ScriptState = new SqlScriptState(ansiQuotes, "db", string.Empty)
			};
			connection.DefaultOwners.Add(DbObjectType.Database, "db");
			IDbObjectModel database = new MySqlScriptObjectMapper().Load(null, new RepositoryOptions(connection)).Single();
			return (SourceObjectModel)database.Members.Single();
		}

		private static string[] Names (SourceObjectModel model, DbObjectType kind)
		{
			return model.References.Where(r => r.ObjectType == kind).Select(r => r.Parent == null ? r.Name : r.Parent.Name + "." + r.Name).ToArray();
		}

		[Fact]
		public void DefinitionsNameTheTablesAndRoutinesTheyUse ()
		{
			SourceObjectModel view = Parse("CREATE ALGORITHM=UNDEFINED DEFINER=`root`@`localhost` SQL SECURITY DEFINER VIEW `v` AS select `c`.`id` AS `id`, " +
				"trim(both ' ' from `c`.`name`) AS `n`, extract(year from `c`.`born`) AS `y` from (`db`.`customers` `c` join `other`.`orders` `o` on(`o`.`cid` = `c`.`id`)) " +
				"where `c`.`id` in (select `k`.`id` from `kept` `k`) and fmt(`c`.`id`) > 0");
			Assert.IsType<MySqlViewModel>(view);
			Assert.Equal(new[] { "db.customers", "other.orders", "kept" }, Names(view, DbObjectType.TableSource));
			Assert.Contains("fmt", Names(view, DbObjectType.Function));

			SourceObjectModel procedure = Parse("CREATE PROCEDURE p(IN a INT, OUT b VARCHAR(20)) BEGIN DECLARE d DATETIME(3) DEFAULT init(a); DECLARE c CURSOR FOR SELECT x FROM src; " +
				"UPDATE t1 JOIN t2 ON t1.id = t2.id SET t1.v = 1; INSERT INTO t3 (a) VALUES (a) ON DUPLICATE KEY UPDATE a = a; " +
				"REPLACE INTO t4 SELECT * FROM t5, t6 AS six; DELETE FROM t7; TRUNCATE TABLE t8; CALL other.q(a); END");
			Assert.Equal(new[] { "a", "b" }, procedure.Members.GetMembersOfType(DbObjectType.Parameter).Select(m => m.Name));
			Assert.Equal(new[] { "src", "t1", "t2", "t3", "t4", "t5", "t6", "t7", "t8" }, Names(procedure, DbObjectType.TableSource));
			Assert.Equal(new[] { "other.q" }, Names(procedure, DbObjectType.Procedure));
			Assert.Equal(new[] { "init" }, Names(procedure, DbObjectType.Function));

			SourceObjectModel trigger = Parse("CREATE TRIGGER tr BEFORE UPDATE ON \"orders\" FOR EACH ROW SET NEW.total = \"calc\"(NEW.id)", true);
			Assert.Equal(new[] { "orders" }, Names(trigger, DbObjectType.Table));
			Assert.Equal(new[] { "calc" }, Names(trigger, DbObjectType.Function));
		}

		/// <summary>
		/// The type a CAST or CONVERT names with its length (a type the lexer takes for a name) is no function the view or
		/// routine calls, nor is the type of a column ALTER TABLE adds.
		/// </summary>
		[Fact]
		public void CastToATypeWithALengthIsNoCall ()
		{
			SourceObjectModel view = Parse("CREATE VIEW `v` AS select cast(`t`.`d` as datetime(3)) AS `c`,cast(`t`.`v` as nchar(4)) AS `n`,fmt(`t`.`v`) AS `f` from `t`");
			Assert.Equal(new[] { "cast", "cast", "fmt" }, Names(view, DbObjectType.Function));
			// In a routine's text as written: CONVERT(x, type) and the columns ALTER TABLE adds or changes.
			SourceObjectModel procedure = Parse("CREATE PROCEDURE p() BEGIN SELECT CONVERT(d, DATETIME(3)), CONVERT(v, NCHAR(4)) FROM t; " +
				"ALTER TABLE t ADD COLUMN b BIT(8), MODIFY v TEXT(100), ADD e ENUM('a', 'b'); SET @f = fmt(1); END");
			Assert.Equal(new[] { "fmt" }, Names(procedure, DbObjectType.Function));
			// sql_mode=ORACLE: the variables declared before BEGIN.
			procedure = Parse("CREATE PROCEDURE \"p\"(a IN INT) AS s VARCHAR2(20); n NUMBER(10,2); r RAW(8); BEGIN s := fmt(a); END", true);
			Assert.Equal(new[] { "fmt" }, Names(procedure, DbObjectType.Function));
		}

		/// <summary>
		/// JSON_TABLE's COLUMNS clause defines columns (with their types); the view reads its table and calls nothing.
		/// </summary>
		[Fact]
		public void JsonTableColumnsAreNoCalls ()
		{
			SourceObjectModel view = Parse("CREATE VIEW `v` AS select `jt`.`a` AS `a` from (`t` join JSON_TABLE(`t`.`j`, '$[*]' COLUMNS (`a` int(11) PATH '$.a', " +
				"`d` datetime(3) PATH '$.d', NESTED PATH '$.n' COLUMNS (`o` FOR ORDINALITY))) `jt`)");
			Assert.Empty(Names(view, DbObjectType.Function));
			Assert.Equal(new[] { "t" }, Names(view, DbObjectType.TableSource));
		}

		/// <summary>
		/// INSERT and REPLACE without INTO write the table named next; its column list is no call. A table the routine creates
		/// (CREATE OR REPLACE TEMPORARY TABLE) is its own.
		/// </summary>
		[Fact]
		public void InsertWithoutIntoWritesTheTable ()
		{
			SourceObjectModel procedure = Parse("CREATE PROCEDURE p() BEGIN INSERT t1 (a) VALUES (1); REPLACE LOW_PRIORITY t2 VALUES (2); INSERT IGNORE INTO t3 (a) VALUES (3); " +
				"CREATE OR REPLACE TEMPORARY TABLE t4 (a INT); INSERT INTO t4 VALUES (4); END");
			Assert.Equal(new[] { "t1", "t2", "t3" }, Names(procedure, DbObjectType.TableSource));
			Assert.Empty(Names(procedure, DbObjectType.Function));
		}

		/// <summary>
		/// CREATE INDEX reads the table after ON, and a foreign key the one after REFERENCES (their parentheses hold the
		/// columns); an index added with its columns (ADD INDEX, UNIQUE, FULLTEXT, IF NOT EXISTS) and a cursor opened with
		/// arguments (MariaDB: OPEN c(1), FOR r IN c(2) DO) are no calls.
		/// </summary>
		[Fact]
		public void IndexedTablesAndCursorArgumentsAreNoCalls ()
		{
			SourceObjectModel procedure = Parse("CREATE PROCEDURE p() BEGIN DECLARE c CURSOR (n INT) FOR SELECT id FROM t1 WHERE id < n; CREATE UNIQUE INDEX ix ON t2 (a); " +
				"ALTER TABLE t2 ADD INDEX ix2 (b), ADD UNIQUE uq (a), ADD FULLTEXT ft (c), ADD INDEX IF NOT EXISTS ix3 (d), ADD CONSTRAINT fk FOREIGN KEY (b) REFERENCES t3(id); OPEN c(1); CLOSE c; FOR r IN c(2) DO SET @s = f(r.id); END FOR; END");
			Assert.Equal(new[] { "t1", "t2", "t3" }, Names(procedure, DbObjectType.TableSource));
			Assert.Equal(new[] { "f" }, Names(procedure, DbObjectType.Function));
		}

		[Fact]
		public void VersionedCommentsRunUpToTheServersVersion ()
		{
			MySqlLanguageService service = new MySqlLanguageService();
			string text = "SELECT 1 /*!50700 + 2 */ /*!110000 + 3 */ /*M!100100 + 4 */";
			Assert.True(service.IsSourceCompiled(text, true));
			Assert.False(service.IsSourceCompiled("SELECT '/*!50700 x */'", true));
			ISqlScriptState maria = new SqlScriptState(false, "db", string.Empty, new MySqlServerInformation("10.11.6-MariaDB", MySqlServerType.MariaDB));
			Assert.Equal("SELECT 1   + 2        + 4  ", service.GetCompiledSource(text, maria));
			ISqlScriptState mysql = new SqlScriptState(false, "db", string.Empty, new MySqlServerInformation("8.0.36", MySqlServerType.MySql));
			Assert.Equal("SELECT 1   + 2        ", service.GetCompiledSource(text, mysql));
		}

		/// <summary>
		/// The references of one model, as the server repository leaves them for the searchers.
		/// </summary>
		private static IDbObjectModel InDatabase (SourceObjectModel model)
		{
			MySqlDatabaseModel database = new MySqlDatabaseModel(new ObjectModelName(null, "db"), null, null);
			database.AddMember(model);
			return database;
		}

		private static IDbObjectReference Unresolved (string name, DbObjectType kind)
		{
			return new DbObjectReference { Name = name, ObjectType = kind, ReferenceType = DbObjectReferenceType.Unresolved, Location = new ScriptLocation(null, null, LocationType.Inner) };
		}

		private static InvalidObjectModel[] Search (Searcher searcher, IDbObjectModel database)
		{
			using (FindInvalidObjectProvider progress = new FindInvalidObjectProvider())
				return searcher.SearchObjects(progress, "db", database).ToArray();
		}

		[Fact]
		public void SearchersReportUnresolvedObjectsButNotColumnsLabelsParametersOrNewRows ()
		{
			ShellHost.Start("Ent");
			TextCache cache = new TextCache();
			MySqlViewModel view = new MySqlViewModel(new ObjectModelName(null, "v"), null) { DefinitionText = "select a from t" };
			view.AddReference(Unresolved("t", DbObjectType.TableSource));
			view.AddReference(Unresolved("a", DbObjectType.Column));
			view.AddReference(Unresolved("x", DbObjectType.Column | DbObjectType.Variable));
			view.AddReference(new DbObjectReference { Name = "found", ObjectType = DbObjectType.Table, ReferenceType = DbObjectReferenceType.Unresolved, Object = view });
			InvalidObjectModel found = Search(new ViewSearcher(ServiceManager.Container, cache), InDatabase(view)).Single();
			Assert.Equal("v", found.FullName);
			Assert.Equal(new[] { "t" }, found.Errors.Select(e => e.BrokenObjectName));

			MySqlProcedureModel procedure = new MySqlProcedureModel(new ObjectModelName(null, "p"), null) { DefinitionText = "BEGIN lbl: LOOP LEAVE lbl; END LOOP; END" };
			procedure.AddMember(new MySqlParameterModel(new ObjectModelName(null, "Amount"), null));
			procedure.AddReference(Unresolved("amount", DbObjectType.Variable));
			procedure.AddReference(Unresolved("lbl", DbObjectType.Procedure));
			Assert.Empty(Search(new ProcedureSearcher(ServiceManager.Container, cache), InDatabase(procedure)));
			procedure.AddReference(Unresolved("gone", DbObjectType.Function));
			Assert.Equal("gone", Search(new ProcedureSearcher(ServiceManager.Container, cache), InDatabase(procedure)).Single().Errors.Single().BrokenObjectName);

			MySqlTriggerModel trigger = new MySqlTriggerModel(new ObjectModelName(null, "tr"), null) { DefinitionText = "SET NEW.total = 1" };
			trigger.AddReference(Unresolved("total", DbObjectType.Table | DbObjectType.Variable));
			trigger.AddReference(Unresolved("total", DbObjectType.Table));
			Assert.Empty(Search(new TriggerSearcher(ServiceManager.Container, cache), InDatabase(trigger)));
		}

		[Fact]
		public void TriggerReadingTheOldRowIsNotReported ()
		{
			ShellHost.Start("Ent");
			MySqlTriggerModel trigger = new MySqlTriggerModel(new ObjectModelName(null, "tr"), null) { DefinitionText = "INSERT INTO audit SET total = OLD.total" };
			trigger.AddReference(Unresolved("total", DbObjectType.Table));
			Assert.Empty(Search(new TriggerSearcher(ServiceManager.Container, new TextCache()), InDatabase(trigger)));
		}
	

		/// <summary>
		/// The ALTER script drops the object and creates it again from its text between DELIMITER lines; each error is
		/// written above it and its position moved from the object's text onto the script (1-based line and column).
		/// </summary>
		[Fact]
		public void FixScriptsDropAndRecreateTheObjectWithItsErrorsPointingIntoTheScript ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			MySqlViewModel view = new MySqlViewModel(new ObjectModelName(null, "broken"), null) { DefinitionText = "CREATE VIEW broken AS\nSELECT id FROM gone" };
			InvalidObjectModel model = new InvalidObjectModel(new TextCache()) { FullName = "broken", Type = "View", DbObjectModel = view };
			model.FullNameParts["database"] = "db";
			InvalidObjectError error = new InvalidObjectError { Type = ErrorType.Critical, Message = "The object 'gone' does not exist.", BrokenObjectName = "gone", Position = new TextSpan(15, 1, 19, 1) };
			model.Errors.Add(error);
			using (MySqlDataConnectionSupport support = new MySqlDataConnectionSupport(ConnectionString))
			{
				support.Open();
				Devart.SytaTor.FindInvalidObjects.Actions.FixScriptGenerator.AlterScriptToClipboard(support, new[] { model });
				string[] lines = System.Windows.Forms.Clipboard.GetText().Replace("\r\n", "\n").Split('\n');
				Assert.Equal("USE `db`;", lines[0]);
				Assert.Equal("-- Alter View: broken", lines[3]);
				Assert.Equal("-- Critical Error: The object 'gone' does not exist.", lines[5]);
				Assert.Equal("DROP VIEW broken;", lines[7]);
				Assert.Equal("DELIMITER $$", lines[9]);
				Assert.Equal("CREATE VIEW broken AS", lines[11]);
				Assert.Equal(new[] { "$$", "", "DELIMITER ;" }, lines.Skip(13));
				Assert.Equal(new TextSpan(16, 13, 20, 13), error.ScriptPosition);
				Assert.Equal("gone", lines[error.ScriptPosition.Top - 1].Substring(error.ScriptPosition.Left - 1, 4));

				Devart.SytaTor.FindInvalidObjects.Actions.FixScriptGenerator.DropScriptToClipboard(support, new[] { model });
				lines = System.Windows.Forms.Clipboard.GetText().Replace("\r\n", "\n").Split('\n');
				Assert.Equal(new[] { "USE `db`;", "", "--", "-- Drop View: broken", "--", "-- Critical Error: The object 'gone' does not exist.", "", "DROP VIEW broken;" }, lines);
			}
		}

		/// <summary>
		/// In the studio, the FindInvalidObjects command (feature FindInvalidObjects) shows the tool window with its view, whose
		/// SQL viewer holds the shell's text editor.
		/// </summary>
		[Fact]
		public void CommandShowsTheWindowWithItsSqlViewer ()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("FindInvalidObjects", "FindInvalidObjects"), null);
				Pump(300);
				System.Windows.Forms.Control host = (System.Windows.Forms.Control)ServiceManager.Windows.FindToolWindow(ToolWindows.FindInvalidObjects).HostedControl;
				Assert.True(host.FindForm().Visible);
				Assert.IsType<InvalidObjectReaders.FindInvalidObjectsWindow>(host);
				Assert.Single(Descendants(host).OfType<Devart.Shell.TextEditors.PlainTextEditor>());
			});
		}

		/// <summary>
		/// In the studio, on the default MySQL connection (connections earlier tests left are put away first), the
		/// FindInvalidObjects command, given the database, shows the window with the database ticked; Analyze fills the result
		/// grid; body then runs on the window.
		/// </summary>
		private static void Analyze (Action<System.Windows.Forms.Control, Devart.SytaTor.FindInvalidObjects.View.FindInvalidObjectsView, DevExpress.XtraGrid.GridControl, IDataConnection> body)
		{
			StudioHost.Run("Ent", shell =>
			{
				IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
				foreach (IDataConnection left in connections.GetConnections().ToList())
					connections.RemoveConnection(left);
				IDataConnection connection = connections.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				try
				{
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("FindInvalidObjects", "FindInvalidObjects"), new[] { Database });
					System.Windows.Forms.Control host = (System.Windows.Forms.Control)ServiceManager.Windows.FindToolWindow(ToolWindows.FindInvalidObjects).HostedControl;
					Devart.SytaTor.FindInvalidObjects.View.FindInvalidObjectsView view = Descendants(host).OfType<Devart.SytaTor.FindInvalidObjects.View.FindInvalidObjectsView>().Single();
					DevExpress.XtraBars.BarItem analyze = Button(view, "btnAnalize");
					Assert.True(PumpUntil(() => analyze.Enabled), "The database was not ticked.");
					analyze.PerformClick();
					DevExpress.XtraGrid.GridControl grid = Descendants(host).OfType<DevExpress.XtraGrid.GridControl>().Single();
					Assert.True(PumpUntil(() => grid.Rows.Count > 0), "No invalid object was listed.");
					Pump(300);
					body(host, view, grid, connection);
				}
				finally
				{
					connections.RemoveConnection(connection);
				}
			});
		}

		private static DevExpress.XtraBars.BarItem Button (Devart.SytaTor.FindInvalidObjects.View.FindInvalidObjectsView view, string name)
		{
			return (DevExpress.XtraBars.BarItem)typeof(Devart.SytaTor.FindInvalidObjects.View.FindInvalidObjectsView).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
		}

		/// <summary>
		/// Analyze lists the view whose table was dropped, and only it, on the connection named in the window's box; run again
		/// with that row selected, the command drops the results and the next Analyze lists them anew; the command line the
		/// window saves runs the same search.
		/// </summary>
		[Fact]
		public void WindowAnalyzesTheChosenDatabaseAndListsTheBrokenView ()
		{
			if (ConnectionString == null)
				return;
			CreateDatabase();
			string commandLine = null;
			Analyze((host, view, grid, connection) =>
			{
				string[] rows = grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<System.Windows.Forms.DataGridViewCell>().Select(cell => Convert.ToString(cell.FormattedValue)))).ToArray();
				Assert.Single(rows);
				Assert.Contains("|View|" + Database + "|broken|", rows[0]);
				// The connection box names the connection; the command line saved names the program that runs it.
				Assert.Equal(connection.Name, Descendants(host).OfType<Devart.SytaTor.Controls.ConnectionComboBox>().Single().ComboBox.Text);
				object presenter = typeof(Devart.SytaTor.FindInvalidObjects.View.FindInvalidObjectsView).GetField("_presenter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
				Devart.SytaTor.FindInvalidObjects.Model.Parameters parameters = ((Devart.SytaTor.FindInvalidObjects.UI.DockContent.FindInvalidObjectDockContentViewModelPresenter)presenter).Parameters;
				commandLine = Devart.SytaTor.FindInvalidObjects.UI.DockContent.ExportPresenter.GetCommandLine(parameters);
				// With the view's row selected, the command run again reloads the databases (on a pool thread) and drops the
				// results; Analyze then lists those of the new run.
				System.Drawing.Rectangle name = grid.GetCellDisplayRectangle(grid.Columns.Count - 1, 0, false);
				Click(grid, new System.Drawing.Point(name.X + name.Width / 2, name.Y + name.Height / 2));
				Assert.True(grid.Rows[0].Selected, "The row was not selected.");
				bool offThread = false;
				grid.RowsRemoved += (sender, e) => offThread |= grid.InvokeRequired;
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("FindInvalidObjects", "FindInvalidObjects"), new[] { Database });
				Assert.True(PumpUntil(() => grid.Rows.Count == 0 && !parameters.Databases.IsLoading), "The results of the first run stayed.");
				Assert.False(offThread, "The results were dropped off the UI thread.");
				Pump(300);
				Button(view, "btnAnalize").PerformClick();
				Assert.True(PumpUntil(() => grid.Rows.Count == 1), "The second run listed nothing.");
			});
			string[] args = System.Text.RegularExpressions.Regex.Matches(commandLine, "(?:\"[^\"]*\"|\\S)+").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value.Replace("\"", string.Empty)).ToArray();
			Assert.Equal("BackEnd.exe", Path.GetFileName(args[0]));
			Assert.True(File.Exists(args[0]));
			ShellHost.Run saved = ShellHost.Start("Ent", args.Skip(1).ToArray());
			Assert.True(saved.ExitCode == 101, saved.Error + saved.Output);
		}

		/// <summary>
		/// Return on the databases popup's focused Refresh link (its StartKey), pressed by xdotool as a user does, refreshes once.
		/// </summary>
		[Fact]
		public void ReturnOnTheRefreshLinkRefreshesOnce ()
		{
			if (ConnectionString == null)
				return;
			CreateDatabase();
			Analyze((host, view, grid, connection) =>
			{
				FindInvalidObjectsViews.DatabasesView databases = Descendants(host).OfType<FindInvalidObjectsViews.DatabasesView>().Single();
				FindInvalidObjectsViews.BeakFlyoutPanel popup = (FindInvalidObjectsViews.BeakFlyoutPanel)typeof(FindInvalidObjectsViews.DatabasesView).GetField("flyoutPanel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(databases);
				Assert.True(PumpUntil(() => popup.IsPopupOpen), "The databases popup is not open.");
				DevExpress.XtraEditors.HyperLinkEdit refresh = Descendants(popup).OfType<DevExpress.XtraEditors.HyperLinkEdit>().Single(c => c.Name == "lbRefresh");
				int refreshed = 0;
				refresh.Click += (sender, e) => refreshed++;
				// A click in the popup's filter box gives its window the keyboard, as a user's click does.
				System.Windows.Forms.TextBox filter = Descendants(popup).OfType<System.Windows.Forms.TextBox>().Single();
				Click(filter, new System.Drawing.Point(filter.Width / 2, filter.Height / 2));
				refresh.LinkLabel.Focus();
				User("key Return");
				Assert.Equal(1, refreshed);
			});
		}

		private static void User (string arguments)
		{
			System.Diagnostics.Process.Start("xdotool", arguments).WaitForExit();
			Pump(300);
		}

		private static void Click (System.Windows.Forms.Control control, System.Drawing.Point at)
		{
			System.Drawing.Point point = control.PointToScreen(at);
			control.FindForm().BringToFront();
			User("mousemove " + point.X + " " + point.Y + " click 1");
		}

		/// <summary>
		/// As a user does it, by xdotool: the databases popup opened by its button filters its list by the text in its box
		/// and closes on Escape and on a second click of its button, and the studio goes on; the listed object is ticked by a
		/// click on its check box and by Space on the row. Script as ALTER then opens a SQL document on the window's connection
		/// with the object's ALTER script, and Script as DROP one with its DROP.
		/// </summary>
		[Fact]
		public void TickedObjectIsScriptedAsAlterAndDropInSqlDocuments ()
		{
			if (ConnectionString == null)
				return;
			CreateDatabase();
			Analyze((host, view, grid, connection) =>
			{
				DevExpress.XtraBars.BarItem alter = Button(view, "btnScriptAsAlter"), drop = Button(view, "btnScriptAsDrop");
				Assert.False(alter.Enabled);
				System.Windows.Forms.DataGridViewColumn check = grid.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().Single(c => c.DataPropertyName == "Checked");
				Assert.IsType<System.Windows.Forms.DataGridViewCheckBoxColumn>(check);
				FindInvalidObjectsViews.DatabasesView databases = Descendants(host).OfType<FindInvalidObjectsViews.DatabasesView>().Single();
				FindInvalidObjectsViews.BeakFlyoutPanel popup = (FindInvalidObjectsViews.BeakFlyoutPanel)typeof(FindInvalidObjectsViews.DatabasesView).GetField("flyoutPanel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(databases);
				System.Windows.Forms.Control button = Descendants(databases).Single(c => c.Name == "btShowBeakForm");
				System.Windows.Forms.TextBox filter = Descendants(popup).OfType<System.Windows.Forms.TextBox>().Single();
				// The popup shows as the list of databases comes; once closed, its button opens it again and a second click of the
				// button closes it. Escape goes in as the studio's message loop hands a key on (a test's pump passes keys to the
				// control's handlers only).
				for (int time = 0; time < 2; time++)
				{
					if (time > 0)
						Click(button, new System.Drawing.Point(button.Width - 8, button.Height / 2));
					Assert.True(PumpUntil(() => popup.IsPopupOpen), "The databases popup is not open.");
					// The list shows only the databases whose names hold the filter box's text (none for a text no name holds).
					DevExpress.XtraGrid.GridControl list = Descendants(popup).OfType<DevExpress.XtraGrid.GridControl>().Single();
					Func<string[]> shown = () => list.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Where(row => list.Visible && row.Visible).Select(row => Convert.ToString(row.Cells[row.Cells.Count - 1].Value)).ToArray();
					filter.Text = "no such database";
					Assert.Empty(shown());
					filter.Text = time == 0 ? "findinv" : string.Empty;
					Assert.Equal(time == 0 ? new[] { Database } : list.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(row => Convert.ToString(row.Cells[row.Cells.Count - 1].Value)), shown());
					System.Windows.Forms.Message escape = System.Windows.Forms.Message.Create(filter.Handle, 0x100, (IntPtr)System.Windows.Forms.Keys.Escape, IntPtr.Zero);
					if (time == 0)
						filter.PreProcessControlMessage(ref escape);
					else
						Click(button, new System.Drawing.Point(button.Width - 8, button.Height / 2));
					Pump(300);
					Assert.False(popup.IsPopupOpen);
				}

				System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(check.Index, 0, false);
				Click(grid, new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
				Assert.True(alter.Enabled && drop.Enabled, "The click did not tick the row.");
				User("key space");
				Assert.False(alter.Enabled, "Space did not clear the row.");
				User("key space");
				Assert.True(alter.Enabled, "Space did not tick the row.");

				alter.PerformClick();
				SqlDocument script = (SqlDocument)ServiceManager.Documents.ActiveDocument;
				Assert.Contains("\nDROP VIEW broken;\n\nDELIMITER $$\n", script.Text.Replace("\r\n", "\n"));
				Assert.Equal(connection.ConnectionSupport.ServerIdentity, script.ConnectionSupport.ServerIdentity);
				ServiceManager.Documents.CloseDocument(script, SaveOptions.DontSave);
				drop.PerformClick();
				script = (SqlDocument)ServiceManager.Documents.ActiveDocument;
				Assert.EndsWith("\nDROP VIEW broken;", script.Text.Replace("\r\n", "\n"));
				Assert.Equal(connection.ConnectionSupport.ServerIdentity, script.ConnectionSupport.ServerIdentity);
				ServiceManager.Documents.CloseDocument(script, SaveOptions.DontSave);
			});
		}

		/// <summary>
		/// The SQL viewer scrolls sideways to the name it marks where that name lies past its width (a view's definition is
		/// one long line).
		/// </summary>
		[Fact]
		public void SqlViewerScrollsToTheMarkedNameOnALongLine ()
		{
			if (ConnectionString == null)
				return;
			CreateDatabase();
			Analyze((host, view, grid, connection) =>
			{
				Devart.Shell.TextEditors.PlainTextEditor viewer = Descendants(host).OfType<Devart.Shell.TextEditors.PlainTextEditor>().Single();
				ITextMarker marker = ((System.Collections.IEnumerable)viewer.Markers).Cast<ITextMarker>().Single();
				int x = viewer.PosToClient(marker.Span.Start.X, marker.Span.Start.Y).X;
				Assert.True(x >= 0 && x < viewer.ClientSize.Width, "The marked name is at " + x + " in a viewer " + viewer.ClientSize.Width + " wide.");
			});
		}

		private static bool PumpUntil (Func<bool> condition)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > 15000)
					return false;
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return true;
		}

		private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Descendants (System.Windows.Forms.Control control)
		{
			foreach (System.Windows.Forms.Control child in control.Controls)
			{
				yield return child;
				foreach (System.Windows.Forms.Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		private static void Pump (int milliseconds)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}
	}
}
