/*
 * Most tests read the connection string through ConnectionString and return without asserting when
 * BACKEND_TEST_MYSQL is unset; the data type, collation and flag tests need no server. Tests that
 * create databases drop them in finally blocks, so a failed assert still removes them.
 * TestReaderProvider and ObjectsReader form a small reader set. The provider registers the root
 * database model before any reader runs, and each ObjectsReader formats its query for the database
 * and turns every row into a child model of that root.
 */
using System;
using System.Data;
using System.Linq;
using Devart.Data.MySql;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Repository.MySql;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The MySQL core against the server in BACKEND_TEST_MYSQL: connections, server information, and a
	/// small database read into models through the reader framework.
	/// </summary>
	public class MySqlCoreTests
	{
		/// <summary>
		/// Read by ReadsADatabasesObjectsIntoModels as is, and with "_dg" appended by the
		/// provider-readers test; each test drops any leftover copy before creating it.
		/// </summary>
		private const string Database = "backend_mysql_core";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// New SQL of the studio opens a SQL document in a window of its own, its editor (the "Code" view) the MySQL code editor.
		/// </summary>
		[Fact]
		public void NewSqlOpensASqlDocumentWithTheMySqlEditor()
		{
			StudioHost.Run("Ent", shell =>
			{
				// Handled as the result shows the NewSql command was found and carried out.
				Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null));
				ISqlDocument document = Assert.IsAssignableFrom<ISqlDocument>(ServiceManager.Documents.ActiveDocument);
				Assert.EndsWith(".sql", document.Name);
				Assert.True(document.Window.Visible);
				Assert.IsType<Devart.SytaTor.ScriptSupport.MySql.MySqlEditorSource>(document.GetTextEditor().EditorSource);
				// The editor from GetTextEditor is the very control behind the window's "Code"
				// view.
				Assert.Same(document.GetTextEditor(), document.Window.Views.Find("Code").Control);
			});
		}

		/// <summary>
		/// A SQL document on one database runs a script whose USE switches to another: the statements after the USE run in
		/// that one, and the document's next run starts again in its own database.
		/// </summary>
		[Fact]
		public void SqlDocumentsScriptRunsItsStatementsAfterAUseInTheDatabaseItNames()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				// One connection sets up and checks; the other belongs to the document. The USE in
				// the document's script then changes only the document's connection, not the one
				// the final query runs on.
				using (MySqlDataConnectionSupport connection = new MySqlDataConnectionSupport(ConnectionString))
				using (MySqlDataConnectionSupport documentConnection = new MySqlDataConnectionSupport(ConnectionString))
				{
					connection.Open();
					// CREATE OR REPLACE replaces a database of the same name left by an earlier
					// run.
					QueryHelper.ExecuteNonQuery(connection, "CREATE OR REPLACE DATABASE backend_use_a", null);
					QueryHelper.ExecuteNonQuery(connection, "CREATE OR REPLACE DATABASE backend_use_b", null);
					// The transaction reminder counts open transactions on the document's connection off the UI thread after a
					// run; the user has it off, so the second run does not meet that count on the connection.
					var notifications = ServiceManager.Options.GetOptionGroup("ExecutionNotificationsOptions");
					notifications.SetValue("EnableTransactionReminder", false);
					try
					{
						ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
						var document = (Devart.SytaTor.ScriptSupport.MySql.SqlDocument)ServiceManager.Documents.ActiveDocument;
						document.ConnectionSupport = documentConnection;
						document.DatabaseName = "backend_use_a";
						// Traced: t1 is created in backend_use_a, the USE switches the session,
						// and t2 goes to backend_use_b. The next run starts in backend_use_a
						// again, so t3 lands there, giving the expected list ordered by table
						// name.
						document.Text = "CREATE TABLE t1 (x INT);\nUSE backend_use_b;\nCREATE TABLE t2 (x INT);";
						Assert.True(document.Execute());
						document.Text = "CREATE TABLE t3 (x INT);";
						Assert.True(document.Execute());
						Assert.Equal("backend_use_a.t1,backend_use_b.t2,backend_use_a.t3", QueryHelper.ExecuteScalar(connection, "SELECT GROUP_CONCAT(table_schema, '.', table_name ORDER BY table_name) FROM information_schema.tables WHERE table_schema IN ('backend_use_a', 'backend_use_b')", null));
					}
					finally
					{
						// The option is set back to true whatever it was before the test.
						notifications.SetValue("EnableTransactionReminder", true);
						QueryHelper.ExecuteNonQuery(connection, "DROP DATABASE backend_use_a", null);
						QueryHelper.ExecuteNonQuery(connection, "DROP DATABASE backend_use_b", null);
					}
				}
			});
		}

		[Fact]
		public void ShellServesConnectionsFromAConnectionString()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IDataConnectionService service = ServiceManager.GetService<IDataConnectionService>();
			IDataConnection connection = service.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			// Opened in the background (a documentation project loading) while another document opens it (a schema comparison
			// read from its file), the connection opens once.
			System.Threading.Tasks.Task opening = connection.ConnectionSupport.OpenAsync();
			connection.ConnectionSupport.Open();
			// Waiting on the background open after the synchronous one makes any failure of the
			// background open fail the test.
			opening.Wait();
			try
			{
				IServerInformation info = connection.ConnectionSupport.ServerInformation;
				string version = (string)QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT VERSION()", null);
				Assert.Equal(version, info.ServerVersion);
				Assert.True(info.ServerVersionNumber >= 50000);
				// The expected server type is chosen by whether the VERSION() text contains
				// "MariaDB".
				MySqlServerType expected = version.Contains("MariaDB") ? MySqlServerType.MariaDB : MySqlServerType.MySql;
				Assert.Equal(expected, info.GetProperty("MySqlServerType"));
				// Sequence support is expected only for MariaDB with a ServerVersionNumber of at
				// least 100300.
				Assert.Equal(expected == MySqlServerType.MariaDB && info.ServerVersionNumber >= 100300, info.IsPropertySupported("Sequence"));
				Assert.True(info.IsPropertySupported("SupportsInformationSchema"));
				Assert.Same(connection, service.GetDefaultConnection(Devart.SytaTor.Constants.MySqlProviderId));
				// Asked for while a documentation project reads the server in the background, the list waits for its queries.
				System.Threading.Tasks.Task reading = System.Threading.Tasks.Task.Run(() =>
				{
					ServerModelReader reader = new ServerModelReader(new ServerReaders.ServerReaderProvider());
					reader.Read(connection.ConnectionSupport, reader.Read(connection.ConnectionSupport, "mysql").GetRootModel(DbObjectType.Database), "mysql");
				});
				// Polls the database list for as long as the background read runs, and every
				// answer must still include mysql.
				while (!reading.IsCompleted)
					Assert.Contains("mysql", connection.ConnectionSupport.GetDatabaseNames(true));
				reading.Wait();
				Assert.DoesNotContain("mysql", connection.ConnectionSupport.GetDatabaseNames(false));
			}
			finally
			{
				// Runs even when an assert fails, so the connection does not stay registered with
				// the service.
				service.RemoveConnection(connection);
			}
		}

		[Fact]
		public void BadPasswordEndsInTheProvidersError()
		{
			if (ConnectionString == null)
				return;
			// Only the password is replaced, so the server refuses the login with error 1045. The
			// test expects that code to count as fatal and no server information to be kept.
			MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(ConnectionString) { Password = "not-the-password" };
			MySqlDataConnectionSupport support = new MySqlDataConnectionSupport(builder.ConnectionString);
			MySqlException error = Assert.Throws<MySqlException>(() => support.Open());
			Assert.Equal(1045, error.Code);
			Assert.True(support.IsFatalError(error));
			Assert.Null(support.ServerInformation);
		}

		/// <summary>
		/// A connection whose session the server dropped (a server stopped and started again) fails once, then opens again.
		/// </summary>
		[Fact]
		public void AConnectionTheServerDroppedOpensAgain()
		{
			if (ConnectionString == null)
				return;
			using (MySqlDataConnectionSupport support = new MySqlDataConnectionSupport(ConnectionString))
			using (MySqlDataConnectionSupport other = new MySqlDataConnectionSupport(ConnectionString))
			{
				support.Open();
				// Ending support's session through the second connection makes the first use of
				// support fail; the next call opens it again and lists mysql.
				QueryHelper.ExecuteNonQuery(other, "KILL " + ((MySqlConnection)support.Connection).ConnectionId, null);
				Assert.ThrowsAny<Exception>(() => support.GetDatabaseNames(true));
				Assert.Contains("mysql", support.GetDatabaseNames(true));
			}
		}

		[Fact]
		public void ReadsADatabasesObjectsIntoModels()
		{
			if (ConnectionString == null)
				return;
			// The column readers parse types with the MySQL provider's Script mapper, which the shell registers.
			ShellHost.Start("Ent");
			using (MySqlDataConnectionSupport support = new MySqlDataConnectionSupport(ConnectionString))
			{
				// Runs in order: drop any leftover, create the database, then two tables, a view,
				// a procedure, a function, and a trigger on orders that the trigger reader later
				// links back to that table.
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + Database,
					"CREATE DATABASE " + Database,
					"CREATE TABLE " + Database + ".customers (id INT NOT NULL PRIMARY KEY, name VARCHAR(40) NULL)",
					"CREATE TABLE " + Database + ".orders (id INT NOT NULL, customer_id INT NOT NULL)",
					"CREATE VIEW " + Database + ".named AS SELECT id, name FROM " + Database + ".customers",
					"CREATE PROCEDURE " + Database + ".clear_orders() DELETE FROM " + Database + ".orders",
					"CREATE FUNCTION " + Database + ".twice(x INT) RETURNS INT DETERMINISTIC RETURN x * 2",
					"CREATE TRIGGER " + Database + ".orders_check BEFORE INSERT ON " + Database + ".orders FOR EACH ROW SET NEW.id = NEW.id"
				})
				{
					QueryHelper.ExecuteNonQuery(support, statement, null);
				}
				try
				{
					// Reads the database through TestReaderProvider's readers, building the model
					// tree under a root database model.
					ServerReaderContext context = new ServerModelReader(new TestReaderProvider()).Read(support, Database);

					IDbObjectModel database = context.GetRootModel(DbObjectType.Database);
					Assert.Equal(Database, database.Name);
					// Tables come back in name order, and only tables: the view is listed
					// separately.
					Assert.Equal(new[] { "customers", "orders" }, database.Members.GetMembersOfType(DbObjectType.Table).Select(m => m.Name));
					IDbObjectModel customers = database.Members.GetMember(DbObjectType.Table, "customers");
					ColumnModel[] columns = customers.Members.GetMembersOfType(DbObjectType.Column).Cast<ColumnModel>().ToArray();
					Assert.Equal(new[] { "id", "name" }, columns.Select(c => c.Name));
					Assert.False(columns[0].Nullable);
					Assert.True(columns[1].Nullable);
					// The column's type definition is kept in lower case with its length, as
					// "varchar(40)".
					Assert.Equal("varchar(40)", ((MySqlDataTypeModel)columns[1].DataType.Object).Definition);
					IDbObjectModel view = database.Members.GetMember(DbObjectType.View, "named");
					Assert.Equal(new[] { "id", "name" }, view.Members.Select(m => m.Name));
					Assert.NotNull(database.Members.GetMember(DbObjectType.Procedure, "clear_orders"));
					Assert.NotNull(database.Members.GetMember(DbObjectType.Function, "twice"));
					IDbObjectModel trigger = database.Members.GetMember(DbObjectType.Trigger, "orders_check");
					// The trigger's one reference comes from ObjectsReader's tableColumn: the
					// table named in event_object_table, whose parent is the database.
					Assert.Equal("orders", trigger.References.Single().Name);
					Assert.Equal(Database, trigger.References.Single().Parent.Name);
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(support, "DROP DATABASE " + Database, null);
				}
			}
		}

		[Fact]
		public void ReadsTablesViewsAndColumnsThroughTheProvidersReaders()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IDataConnectionSupport support = connection.ConnectionSupport;
			support.Open();
			try
			{
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + Database + "_dg",
					"CREATE DATABASE " + Database + "_dg",
					"CREATE TABLE " + Database + "_dg.items (id INT UNSIGNED NOT NULL, price DECIMAL(6,2), size ENUM('S','M''s') NOT NULL, name VARCHAR(40) COLLATE utf8mb4_bin)",
					"CREATE TABLE " + Database + "_dg.notes (body TEXT)",
					"CREATE VIEW " + Database + "_dg.cheap AS SELECT id, price FROM " + Database + "_dg.items WHERE price < 10"
				})
				{
					QueryHelper.ExecuteNonQuery(support, statement, null);
				}
				ServerReaderContext context = new ServerModelReader(new MySqlDataGenerationSupport.MySqlServerReaderProvider()).Read(support, Database + "_dg");

				IDbObjectModel database = context.GetRootModel(DbObjectType.Database);
				Assert.Equal(new[] { "items", "notes" }, database.Members.GetMembersOfType(DbObjectType.Table).Select(m => m.Name));
				ColumnModel[] columns = database.Members.GetMember(DbObjectType.Table, "items").Members.GetMembersOfType(DbObjectType.Column).Cast<ColumnModel>().ToArray();
				Assert.Equal(new[] { "id", "price", "size", "name" }, columns.Select(c => c.Name));
				Assert.False(columns[0].Nullable);
				Assert.True(columns[1].Nullable);
				MySqlDataTypeModel id = Assert.IsType<MySqlDataTypeModel>(columns[0].DataType.Object);
				Assert.Equal("int", id.Name);
				Assert.True(id.IsUnsigned);
				MySqlDataTypeModel price = (MySqlDataTypeModel)columns[1].DataType.Object;
				Assert.Equal(new int?[] { 6, 2 }, new[] { price.Precision, price.Scale });
				// The doubled quote in the ENUM literal reads back as a single one: M's.
				Assert.Equal(new[] { "S", "M's" }, ((MySqlDataTypeModel)columns[2].DataType.Object).Values);
				Assert.Equal(40, ((MySqlDataTypeModel)columns[3].DataType.Object).Length);
				IDbObjectModel view = database.Members.GetMember(DbObjectType.View, "cheap");
				Assert.Equal(new[] { "id", "price" }, view.Members.Select(m => m.Name));
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE IF EXISTS " + Database + "_dg", null);
				support.Close();
			}
		}

		/// <summary>
		/// Each row gives the type text, then the expected name, length, precision, scale and
		/// normalised definition. For int the length is checked as 10 from the display width,
		/// whatever the row says. Spaces inside the parentheses are dropped, and the character set
		/// and collation are left out of the definition.
		/// </summary>
		[Theory]
		[InlineData("int(10) unsigned zerofill", "int", null, null, null, "int(10) unsigned zerofill")]
		[InlineData("DECIMAL(6, 2)", "decimal", null, 6, 2, "decimal(6,2)")]
		[InlineData("datetime(3)", "datetime", null, 3, null, "datetime(3)")]
		[InlineData("national varchar(20) character set utf8 collate utf8_bin", "national varchar", 20, null, null, "national varchar(20)")]
		[InlineData("double precision", "double", null, null, null, "double")]
		public void DataTypeTextIsParsedIntoAModel(string text, string name, int? length, int? precision, int? scale, string definition)
		{
			MySqlDataTypeModel model = MySqlScriptObjectMapper.ParseDataType(text, null);
			Assert.Equal(name, model.Name);
			Assert.Equal(name == "int" ? 10 : length, model.Length);
			Assert.Equal(precision, model.Precision);
			Assert.Equal(scale, model.Scale);
			Assert.Equal(definition, model.Definition);
			// Malformed text gives null: an unclosed ENUM literal here, and text that begins with
			// a parenthesis below. These checks run with every row.
			Assert.Null(MySqlScriptObjectMapper.ParseDataType("enum('a", null));
			// Values are split on commas outside quotes and doubled quotes are undone: 'b''c'
			// gives b'c, and 'd,e' stays one value.
			Assert.Equal(new[] { "a", "b'c", "d,e" }, MySqlColumnType.Parse("enum('a','b''c','d,e')").Values);
			Assert.Null(MySqlScriptObjectMapper.ParseDataType("(1)", null));
		}

		[Fact]
		public void DescribingCollationFollowsTheServer()
		{
			// The #if(collation)# block is filled from the server information. It becomes
			// utf8mb3_general_ci for MariaDB 10.11.6 and utf8_general_ci for MySQL 5.7.44, and is
			// dropped with its trailing space when there is no information.
			string query = "WHERE t.table_schema #if(collation)#COLLATE #collation# #endif#= 'db'";
			Assert.Equal("WHERE t.table_schema COLLATE utf8mb3_general_ci = 'db'", DescribingQueriesTweaker.EnsureCorrectDescribingCollation(query, new MySqlServerInformation("10.11.6-MariaDB", MySqlServerType.MariaDB)));
			Assert.Equal("WHERE t.table_schema COLLATE utf8_general_ci = 'db'", DescribingQueriesTweaker.EnsureCorrectDescribingCollation(query, new MySqlServerInformation("5.7.44", MySqlServerType.MySql)));
			Assert.Equal("WHERE t.table_schema = 'db'", DescribingQueriesTweaker.EnsureCorrectDescribingCollation(query, null));
			// FromString parses "|"-separated names into the combined flag value, and different
			// combinations compare unequal.
			Assert.Equal(DbObjectType.Column | DbObjectType.Table, DbObjectType.FromString("Column|Table"));
			Assert.NotEqual(DbObjectType.Column | DbObjectType.Table, DbObjectType.Column | DbObjectType.View);
			// A mode entry "ansi" counts whatever its case, while an entry that only contains
			// ANSI_QUOTES inside a longer name does not.
			Assert.True(MySqlCommonUtils.IsAnsiQuotesEnabled("STRICT_TRANS_TABLES,ansi"));
			Assert.False(MySqlCommonUtils.IsAnsiQuotesEnabled("NO_ANSI_QUOTES_LIKE,STRICT_ALL_TABLES"));
		}

		/// <summary>
		/// Tables and views with their columns, routines and triggers of the described database.
		/// </summary>
		private class TestReaderProvider : IServerReaderProvider
		{
			public IDbObjectModel GetServerModel(ILocation location)
			{
				return new MySqlServerModel(location);
			}

			public void PrepareReaders(IDataConnectionSupport connectionSupport, IServerReaderContext context)
			{
				// Builds the database model named after context.DefaultDatabase, with root and
				// parent UID set to the server model's UID. It is registered as the root before
				// any reader runs, because ObjectsReader.Read looks it up for every row.
				MySqlDatabaseModel database = new MySqlDatabaseModel(new ObjectModelName(context.NameConverter) { Parts = { { "Database", context.DefaultDatabase } } }, context.Parent.Location, connectionSupport.ServerInformation);
				database.RootUID = database.ParentUID = context.Parent.UID;
				context.SetRootModel(database);
				context.AddModel(database);
			}

			public void FillReaders(IServerReaderContext context)
			{
				TablesServerDbObjectProvider tables = new TablesServerDbObjectProvider();
				MySqlDocumenterReaders.ViewsReader views = new MySqlDocumenterReaders.ViewsReader();
				// Each column reader is tied with AddDependency to the reader named for its
				// owners, tables or views.
				MySqlDataGenerationSupport.ColumnsReaderBase tableColumns = MySqlDataGenerationSupport.ColumnsReaderBase.CreateForType(context.ServerInfo, DbObjectType.Table);
				tableColumns.AddDependency(tables.Name);
				MySqlDataGenerationSupport.ColumnsReaderBase viewColumns = MySqlDataGenerationSupport.ColumnsReaderBase.CreateForType(context.ServerInfo, DbObjectType.View);
				viewColumns.AddDependency(views.Name);
				context.AddReader(tableColumns);
				context.AddReader(tables);
				context.AddReader(views);
				context.AddReader(viewColumns);
				// The routine_type column decides the model: PROCEDURE gives a procedure model,
				// anything else a function model. GetQuery fills {0} with the quoted database
				// name.
				context.AddReader(new ObjectsReader("Routines", "SELECT routine_name AS name, routine_type FROM information_schema.routines WHERE routine_schema #if(collation)#COLLATE #collation# #endif#= '{0}' ORDER BY routine_name", (c, r) => r.GetString(1) == "PROCEDURE"
					? (IDbObjectModel)new MySqlProcedureModel(new ObjectModelName(c.NameConverter, r.GetString(0)), c.Parent.Location)
					: new MySqlFunctionModel(new ObjectModelName(c.NameConverter, r.GetString(0)), c.Parent.Location)));
				// Passing "event_object_table" as tableColumn gives each trigger a reference to
				// its table.
				context.AddReader(new ObjectsReader("Triggers", "SELECT trigger_name AS name, event_object_table FROM information_schema.triggers WHERE trigger_schema #if(collation)#COLLATE #collation# #endif#= '{0}' ORDER BY trigger_name", (c, r) => new MySqlTriggerModel(new ObjectModelName(c.NameConverter, r.GetString(0)), c.Parent.Location), "event_object_table"));
			}
		}

		/// <summary>
		/// A reader driven by a query and a factory: every row becomes one model placed directly
		/// under the database root.
		/// </summary>
		private class ObjectsReader : ServerReaderBase
		{
			private readonly string query;
			private readonly Func<IServerReaderContext, IDataReader, IDbObjectModel> create;
			private readonly string tableColumn;

			public ObjectsReader(string name, string query, Func<IServerReaderContext, IDataReader, IDbObjectModel> create, string tableColumn = null)
				: base(name)
			{
				this.query = query;
				this.create = create;
				this.tableColumn = tableColumn;
			}

			public override string GetQuery(string database)
			{
				// The collation block is resolved first, then {0} gets the database name with
				// single quotes doubled. A name o'x becomes o''x and stays inside the string
				// literal.
				return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(query, ServerInfo), database.Replace("'", "''"));
			}

			public override void Read(IDataReader reader)
			{
				IDbObjectModel database = Context.GetRootModel(DbObjectType.Database);
				IDbObjectModel model = create(Context, reader);
				// Every model hangs from the database: its root and parent UID are the database's
				// UID, and its Parent is a reference to the database by name.
				model.RootUID = model.ParentUID = database.UID;
				model.Parent = GetReference(database.Name, DbObjectType.Database);
				if (tableColumn != null)
					ReadAndAddReference(model, DbObjectType.Table, DbObjectReferenceType.Normal, reader, tableColumn);
				AddModel(model);
			}
		}
	}
}
