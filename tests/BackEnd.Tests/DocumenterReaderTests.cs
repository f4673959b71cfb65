/*
 * Exercises the MySQL documenter's reading side against a live server: the ServerReaderProvider
 * driven by ServerModelReader, the ObjectRepositoryController, a single foreign-key builder, and
 * the DescriberController for roles. Reading happens in two passes. The first pass reads the
 * server with its databases listed but empty, and the second fills one named database with its
 * objects. The documentation tree is built the same way: from the servers first, then the database
 * is built and copied into its node. Each test creates its own objects, returns early when the
 * connection string is unset, and cleans up in finally. Progress is an inert IProgress for calls
 * where only completion matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Repository;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The MySQL documenter's reader provider (016) against the server in BACKEND_TEST_MYSQL: the server with its
	/// databases first, then a database with its objects, as the describer loads them; then the builders and the HTML.
	/// </summary>
	public class DocumenterReaderTests
	{
		private const string Database = "backend_docread";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		[Fact]
		public void TheProviderReadsADatabaseWhoseHtmlNamesEachObjectWithItsColumns ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IDataConnectionSupport support = connection.ConnectionSupport;
			support.Open();
			// The schema covers a unique key, a composite primary key, a foreign key with ON
			// DELETE CASCADE, a range-partitioned table, a view, a procedure with IN and OUT
			// parameters, a function and a trigger. Each is checked below.
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".customers (customer_id INT NOT NULL PRIMARY KEY, email VARCHAR(100), UNIQUE KEY email_uq (email))",
				"CREATE TABLE " + Database + ".orders (order_id INT NOT NULL, line INT NOT NULL, customer_id INT, PRIMARY KEY (order_id, line), "
					+ "CONSTRAINT fk_orders_customers FOREIGN KEY (customer_id) REFERENCES customers (customer_id) ON DELETE CASCADE)",
				"CREATE TABLE " + Database + ".log (id INT NOT NULL) PARTITION BY RANGE (id) (PARTITION p0 VALUES LESS THAN (100), PARTITION p1 VALUES LESS THAN MAXVALUE)",
				"CREATE VIEW " + Database + ".active_customers AS SELECT customer_id, email FROM " + Database + ".customers",
				"CREATE PROCEDURE " + Database + ".add_order(IN in_customer INT, OUT out_order INT) SET out_order = in_customer",
				"CREATE FUNCTION " + Database + ".twice(x INT) RETURNS INT DETERMINISTIC RETURN x * 2",
				"CREATE TRIGGER " + Database + ".customers_bi BEFORE INSERT ON " + Database + ".customers FOR EACH ROW SET NEW.email = LOWER(NEW.email)" })
				QueryHelper.ExecuteNonQuery(support, statement, null);
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "documenter-" + Guid.NewGuid().ToString("N"));
			try
			{
				ServerReaders.ServerReaderProvider provider = new ServerReaders.ServerReaderProvider();
				// First pass: given only the database name, it returns a context whose Parent is
				// the server model. The database is among the server's members but has no members
				// of its own yet.
				ServerReaderContext serverContext = new ServerModelReader(provider).Read(support, Database, container);
				MySqlServerModel server = Assert.IsType<MySqlServerModel>(serverContext.Parent);
				// The test expects a server reporting a 10.x version and the product MariaDB.
				Assert.StartsWith("10.", server.Version);
				Assert.Equal("MariaDB", server.ProductName);
				MySqlDatabaseModel database = Assert.IsType<MySqlDatabaseModel>(server.Members.GetMember(DbObjectType.Database, Database));
				Assert.Same(database, serverContext.GetRootModel(DbObjectType.Database));
				Assert.Empty(database.Members);

				// Second pass: this overload fills the same database model in place, so the model
				// fetched above now holds the objects.
				new ServerModelReader(provider).Read(support, database, Database, container);
				// Tables come back in name order rather than creation order, so log sits before
				// orders.
				Assert.Equal(new[] { "customers", "log", "orders" }, database.Members.GetMembersOfType(DbObjectType.Table).Select(m => m.Name));
				IDbObjectModel orders = database.Members.GetMember(DbObjectType.Table, "orders");
				// Columns, by contrast, keep their order in the table, and both key columns are
				// flagged as primary.
				Assert.Equal(new[] { "order_id", "line", "customer_id" }, orders.Members.GetMembersOfType(DbObjectType.Column).Select(m => m.Name));
				Assert.Equal(new[] { "order_id", "line" }, orders.Members.GetMembersOfType(DbObjectType.Column).Cast<ColumnModel>().Where(c => c.IsPrimary).Select(c => c.Name));
				// The primary key index, named PRIMARY, appears both as an index member and as the
				// table's PrimaryKey, with its columns in key order.
				MySqlIndexModel primary = (MySqlIndexModel)orders.Members.GetMember(DbObjectType.Index, "PRIMARY");
				Assert.True(primary.IsUnique);
				Assert.Equal(new[] { "order_id", "line" }, primary.Columns.Select(c => c.Name));
				UniqueKeyModel primaryKey = (UniqueKeyModel)((TableModel)orders).PrimaryKey;
				Assert.True(primaryKey.IsPrimary);
				Assert.Equal(new[] { "order_id", "line" }, primaryKey.Columns.Select(c => c.Name));
				Assert.Contains(primary, ((TableModel)orders).Indexes);
				MySqlForeignKeyModel foreignKey = (MySqlForeignKeyModel)orders.Members.GetMember(DbObjectType.ForeignKey, "fk_orders_customers");
				Assert.Equal("CASCADE", foreignKey.DeleteRule);
				Assert.Equal("customers", foreignKey.TargetTable.Name);
				// GetOwnColumns gives the referencing column on orders, not the referenced one on
				// customers.
				Assert.Equal(new[] { "customer_id" }, foreignKey.GetOwnColumns().Select(c => c.Name));
				// Only checks that the unique index on customers received at least one column.
				Assert.False(((MySqlIndexModel)database.Members.GetMember(DbObjectType.Table, "customers").Members.GetMember(DbObjectType.Index, "email_uq")).Columns.Count == 0);
				MySqlTableModel log = (MySqlTableModel)database.Members.GetMember(DbObjectType.Table, "log");
				Assert.Equal("RANGE", log.PartitionClause.PartitionType);
				Assert.Equal(new[] { "p0", "p1" }, log.PartitionClause.Partitions.Select(p => p.Name));
				Assert.Equal(new[] { "customer_id", "email" }, database.Members.GetMember(DbObjectType.View, "active_customers").Members.Select(m => m.Name));
				IDbObjectModel procedure = database.Members.GetMember(DbObjectType.Procedure, "add_order");
				// Each parameter is formatted as its name and direction, for example "in_customer
				// IN".
				Assert.Equal(new[] { "in_customer IN", "out_order OUT" }, procedure.Members.Cast<ParameterModel>().Select(p => p.Name + " " + p.Direction));
				Assert.Equal(new[] { "x" }, database.Members.GetMember(DbObjectType.Function, "twice").Members.Select(m => m.Name));
				MySqlTriggerModel trigger = (MySqlTriggerModel)database.Members.GetMember(DbObjectType.Trigger, "customers_bi");
				Assert.Equal("BEFORE INSERT", trigger.ExecutionTime + " " + trigger.Event);
				// The trigger is linked into its table's Triggers list as well as being a database
				// member.
				Assert.Contains(trigger, ((MySqlTableModel)database.Members.GetMember(DbObjectType.Table, "customers")).Triggers);

				// As the describer does: the servers first, then the database with its objects, copied into its place.
				Devart.SytaTor.Documenter.MySql.DocModelDirector director = new Devart.SytaTor.Documenter.MySql.DocModelDirector(container, new TextCache());
				// The objects are taken out so the first build sees the database as the server
				// listing leaves it; they are put back before the database's own build.
				List<IDbObjectModel> described = database.Members.ToList();
				database.Members.Clear();
				DocModel root = director.Build(new[] { server });
				DocModel target = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").OfType<DocModel>().Single()
					.GetMemberValue<IEnumerable<IDocModel>>("Databases").OfType<DocModel>().Single(d => d.Name == Database);
				IDocModel owner = target.Owner;
				foreach (IDbObjectModel member in described)
					database.Members.Add(member);
				((DocModel)director.Build(database, owner, new BuilderContext(container, support))).CopyTo(target);
				// The owner is restored after CopyTo so the copied node stays under its server.
				target.GetProperty("Owner").Value = owner;
				DocumenterBuilderTests.IncludeAll(root);
				new Documenter.Generation.HtmlDocumentationGenerator(ServiceManager.Container, new Devart.SytaTor.Documenter.Model.GenerationOptions { FileFormat = FileFormat.Html, FileName = folder })
					.RunAsync(root, new ConsoleProgress.ConsoleProgressReporter("Generating", new ConsoleOutput(new System.IO.StringWriter(), new System.IO.StringWriter()))).GetAwaiter().GetResult();
				// All pages are joined, so each name may appear on any page.
				string html = string.Join("\n", System.IO.Directory.GetFiles(folder, "*.html", System.IO.SearchOption.AllDirectories).Select(System.IO.File.ReadAllText));
				foreach (string name in new[] { "customers", "customer_id", "email", "orders", "order_id", "email_uq", "fk_orders_customers", "active_customers", "add_order", "in_customer", "out_order", "customers_bi" })
					Assert.Contains(name, html);
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE IF EXISTS " + Database, null);
				if (System.IO.Directory.Exists(folder))
					System.IO.Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// The describer's repository with the provider as DocumenterReaderProvider: the server first (its databases listed,
		/// not read), then the database asked for with its objects, its step in progress done; a database the server lacks is
		/// an error naming it.
		/// </summary>
		[Fact]
		public void TheRepositoryLoadsTheServerThenDescribesTheDatabaseAskedFor ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			// Registers the provider under the name the repository resolves, so the controller
			// reads through it.
			container.Register<ServerReaders.ServerReaderProvider, IServerReaderProvider>("DocumenterReaderProvider");
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IDataConnectionSupport support = connection.ConnectionSupport;
			support.Open();
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".customers (customer_id INT NOT NULL PRIMARY KEY, email VARCHAR(100))" })
				QueryHelper.ExecuteNonQuery(support, statement, null);
			try
			{
				App.ObjectRepository.ObjectRepositoryController controller = new App.ObjectRepository.ObjectRepositoryController(container, support);
				// Loads only the server: the test database is listed but has no members yet.
				IDbObjectModel server = controller.LoadServerAsync(new Progress()).GetAwaiter().GetResult();
				Assert.Contains(Database, server.Members.GetMembersOfType(DbObjectType.Database).Select(d => d.Name));
				Assert.Empty(server.Members.GetMember(DbObjectType.Database, Database).Members);

				// The studio's steps of a database's metadata: its own, the first, reads done once it is described.
				TaskProgress.TaskProgressReporter steps = new TaskProgress.TaskProgressReporter(Database);
				// Describing by name and kind reads that database's objects and returns its model.
				IDbObjectModel database = controller.DescribeAsync(Database, DbObjectType.Database, steps).GetAwaiter().GetResult();
				Assert.Equal(Database, database.Name);
				// Only the first two steps are checked: the first is done and the second is still
				// waiting.
				Assert.Equal(new[] { Devart.SytaTor.Controls.TaskState.Done, Devart.SytaTor.Controls.TaskState.Waiting }, steps.GetTasks().Take(2).Select(task => task.Status).ToArray());
				IDbObjectModel customers = database.Members.GetMember(DbObjectType.Table, "customers");
				Assert.Equal(new[] { "customer_id", "email" }, customers.Members.GetMembersOfType(DbObjectType.Column).Select(c => c.Name));

				// A database the server lacks fails with a MessageException whose message names
				// it; GetResult rethrows it here.
				MessageException missing = Assert.Throws<MessageException>(() => controller.DescribeAsync("backend_no_such_db", DbObjectType.Database, new Progress()).GetAwaiter().GetResult());
				Assert.Contains("backend_no_such_db", missing.Message);
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE IF EXISTS " + Database, null);
			}
		}

		/// <summary>
		/// A foreign key's page lists its own columns (the referencing ones), not the columns it refers to.
		/// </summary>
		[Fact]
		public void AForeignKeysColumnsAreItsOwnColumns ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			IDataConnectionSupport support = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString).ConnectionSupport;
			support.Open();
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".customers (id INT NOT NULL PRIMARY KEY)",
				"CREATE TABLE " + Database + ".orders (id INT NOT NULL PRIMARY KEY, cust INT, CONSTRAINT fk_cust FOREIGN KEY (cust) REFERENCES customers (id))" })
				QueryHelper.ExecuteNonQuery(support, statement, null);
			try
			{
				ServerReaders.ServerReaderProvider provider = new ServerReaders.ServerReaderProvider();
				MySqlServerModel server = (MySqlServerModel)new ServerModelReader(provider).Read(support, Database, container).Parent;
				IDbObjectModel database = server.Members.GetMember(DbObjectType.Database, Database);
				new ServerModelReader(provider).Read(support, database, Database, container);
				IDbObjectModel foreignKey = database.Members.GetMember(DbObjectType.Table, "orders").Members.GetMember(DbObjectType.ForeignKey, "fk_cust");
				// The builder is used on its own, with no owner and no context.
				IDocModel page = new Devart.SytaTor.Documenter.DocModelBuilders.MySqlForeignKeyModelBuilder().Build(foreignKey, null, null);
				// Columns renders as the referencing column cust, not the referenced id.
				Assert.Equal("cust", page.GetPropertyValue<object>("Columns").ToString());
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE IF EXISTS " + Database, null);
			}
		}

		/// <summary>
		/// A server load that fails on the database (the server is down) is over: the next load reads the server again rather
		/// than failing as one already running.
		/// </summary>
		[Fact]
		public void AServerLoadThatFailedOnTheDatabaseCanBeRunAgain ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			container.Register<ServerReaders.ServerReaderProvider, IServerReaderProvider>("DocumenterReaderProvider");
			// This connection is never opened by the test. It points at a local address where the
			// load is expected to fail, with a short timeout so the failure comes quickly.
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, "Server=127.0.0.1;Port=1;User Id=root;Password=root;Connection Timeout=2");
			App.ObjectRepository.ObjectRepositoryController controller = new App.ObjectRepository.ObjectRepositoryController(container, connection.ConnectionSupport);
			// Record.Exception captures the failure instead of failing the test.
			Exception first = Record.Exception(() => controller.LoadServerAsync(new Progress()).GetAwaiter().GetResult());
			Assert.NotNull(first);

			Exception second = Record.Exception(() => controller.LoadServerAsync(new Progress()).GetAwaiter().GetResult());
			// The second load may fail for the same reason, but it must not fail as already
			// running. That shows the failed first load ended its running state.
			Assert.IsNotType<App.ObjectRepository.AlreadyRunningException>(second);
		}

		/// <summary>
		/// The properties only store values and the methods do nothing.
		/// </summary>
		private class Progress : IProgress
		{
			public System.Threading.CancellationToken CancellationToken { get; set; }

			public int CurrentValue { get; set; }

			public int MaxValue { get; set; }

			public int StartValue { get; set; }

			public void StartProgress (string message) { }

			public void SetMessage (string message) { }

			public void SetMessage (Exception exception) { }

			public void FinishProgress () { }
		}

		/// <summary>
		/// A role ticked in the designer's tree is described as a role (its page is "Role", the repository's kind DatabaseRole),
		/// not looked for among the databases.
		/// </summary>
		[Fact]
		public void ARoleTickedIsDescribedWithItsPage ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IOutput output = new ConsoleOutput(new System.IO.StringWriter(), new System.IO.StringWriter());
			App.Describer.DescriberController describer = new App.Describer.DescriberController(container, new TextCache());
			// CreateControllers must run before DescribeServersAsync, which describes the servers
			// of these connections into one root.
			describer.CreateControllers(new[] { connection });
			DocModel root = describer.DescribeServersAsync(new IncludedSections.IncludedSectionMap(), new IProgress[] { new ConsoleProgress.ConsoleProgressReporter("server", output) }).GetAwaiter().GetResult();
			// Takes the first role of the only server, so the server must have at least one role.
			IDocModel role = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").Single().GetMemberValue<IEnumerable<IDocModel>>("Roles").First();
			Assert.Equal("Role", role.ObjectType);

			describer.DescribeAsync(new[] { role }, new IncludedSections.IncludedSectionMap(), new ConsoleProgress.ConsoleProgressReporter("role", output)).GetAwaiter().GetResult();
			// After describing, the role node carries a Described property.
			Assert.NotNull(role.GetProperty("Described"));
		}

		/// <summary>
		/// A ticked role's page lists its global privilege by the privilege's name (as a user's page does), not as an empty link.
		/// </summary>
		[Fact]
		public void ARolesPageListsItsGlobalPrivilege ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			connection.ConnectionSupport.Open();
			// The role is created only if it is missing, so a rerun reuses it; the grant runs
			// every time.
			foreach (string statement in new[] { "CREATE ROLE IF NOT EXISTS " + Database + "_auditor", "GRANT PROCESS ON *.* TO " + Database + "_auditor" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			IOutput output = new ConsoleOutput(new System.IO.StringWriter(), new System.IO.StringWriter());
			App.Describer.DescriberController describer = new App.Describer.DescriberController(container, new TextCache());
			describer.CreateControllers(new[] { connection });
			DocModel root = describer.DescribeServersAsync(new IncludedSections.IncludedSectionMap(), new IProgress[] { new ConsoleProgress.ConsoleProgressReporter("server", output) }).GetAwaiter().GetResult();
			IDocModel role = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").Single().GetMemberValue<IEnumerable<IDocModel>>("Roles").Single(r => r.Name == Database + "_auditor");
			describer.DescribeAsync(new[] { role }, new IncludedSections.IncludedSectionMap(), new ConsoleProgress.ConsoleProgressReporter("role", output)).GetAwaiter().GetResult();
			DocumenterBuilderTests.IncludeAll(root);
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "documenter-" + Guid.NewGuid().ToString("N"));
			try
			{
				new Documenter.Generation.HtmlDocumentationGenerator(ServiceManager.Container, new Devart.SytaTor.Documenter.Model.GenerationOptions { FileFormat = FileFormat.Html, FileName = folder })
					.RunAsync(root, new ConsoleProgress.ConsoleProgressReporter("Generating", output)).GetAwaiter().GetResult();
				// Single expects exactly one page for the role across all subfolders.
				string html = System.IO.File.ReadAllText(System.IO.Directory.GetFiles(folder, Database + "_auditor.html", System.IO.SearchOption.AllDirectories).Single());
				// Cuts the page to the text from the DatabaseLevelPermissions element up to the
				// SqlScript element, so the PROCESS cell must lie in that section. If either
				// marker were missing, Substring would throw and fail the test.
				html = html.Substring(html.IndexOf("id=\"DatabaseLevelPermissions\""));
				Assert.Matches("<td>\\s*PROCESS\\s*</td>", html.Substring(0, html.IndexOf("id=\"SqlScript\"")));
			}
			finally
			{
				// The folder is deleted without an existence check.
				System.IO.Directory.Delete(folder, true);
			}
		}
	}
}
