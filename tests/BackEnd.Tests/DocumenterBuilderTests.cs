/*
 * Builds MySQL object models by hand for a database the test also creates on the live server, then
 * runs the MySQL DocModelDirector over them and checks both the documentation tree and the
 * generated HTML. Database starts the shell, resolves the provider's container and opens one
 * connection on its first call, and stores them in instance fields so later calls in the same test
 * reuse them. Every call drops and recreates backend_doc. Member links a child to its owner in
 * both directions, and Reference wraps a model for use as a parent or a data type. Both tests
 * return without asserting anything when the connection string variable is unset. IncludeAll is
 * shared with the reader tests to mark a whole doc tree for output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The MySQL documenter's builders (016) over the models of a database, as the describer hands them a database with
	/// its connection; against the server in BACKEND_TEST_MYSQL.
	/// </summary>
	public class DocumenterBuilderTests
	{
		/// <summary>
		/// Null when the variable is unset; every test treats that as a reason to return early.
		/// </summary>
		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Carries the model's name and type along with the model itself, and serves both as a
		/// parent link and as a column's data type.
		/// </summary>
		private static IDbObjectReference Reference (IDbObjectModel model)
		{
			return new DbObjectReference { Name = model.Name, ObjectType = model.Type, Object = model };
		}

		/// <summary>
		/// Sets the parent before adding the member to the owner, so the link exists in both
		/// directions. It returns the member with its own type, so the result can be stored in a
		/// typed local or nested in another call.
		/// </summary>
		private static T Member<T> (IDbObjectModel owner, T member) where T : IDbObjectModel
		{
			member.Parent = Reference(owner);
			owner.AddMember(member);
			return member;
		}

		/// <summary>
		/// Set together on the first Database call and reused after that; the connection stays open
		/// for the rest of the test.
		/// </summary>
		private IIocContainer container;

		private IDataConnection connection;

		/// <summary>
		/// Replaced by a new server model on every Database call.
		/// </summary>
		private MySqlServerModel server;

		/// <summary>
		/// The server's model with the backend_doc database (a table, a view, a procedure, a trigger), made on the server
		/// too; loaded: the database's objects are its members.
		/// </summary>
		private MySqlDatabaseModel Database (bool loaded)
		{
			// Only the first call in a test starts the shell and opens the connection. A second
			// call, as in the HTML test, goes straight to recreating the database.
			if (container == null)
			{
				ShellHost.Start("Ent");
				container = ServiceManager.GetContainer(Constants.MySqlProviderId);
				connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Constants.MySqlProviderId, ConnectionString);
				connection.ConnectionSupport.Open();
			}
			// The database is dropped first so that a leftover one from an earlier run cannot make
			// CREATE DATABASE fail. The order matters because the view and trigger are created on
			// customers, and the procedure inserts into it.
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS backend_doc", "CREATE DATABASE backend_doc", "CREATE TABLE backend_doc.customers (customer_id INT NOT NULL PRIMARY KEY, email VARCHAR(100))",
				"CREATE VIEW backend_doc.active_customers AS SELECT customer_id FROM backend_doc.customers",
				"CREATE PROCEDURE backend_doc.add_customer(IN id INT) INSERT INTO customers (customer_id) VALUES (id)",
				"CREATE TRIGGER backend_doc.customers_bi BEFORE INSERT ON backend_doc.customers FOR EACH ROW SET NEW.email = LOWER(NEW.email)" })
				Devart.SytaTor.Common.MySql.QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			ISchemaObjectNameConverter names = container.Resolve<ISchemaObjectNameConverter>();
			ILocation location = new ServerLocation(connection.ConnectionSupport);

			// The server's names and version are set directly here rather than read from the
			// server.
			server = new MySqlServerModel(location) { Name = "localhost", ServerName = "localhost", ServerVersion = 100500 };
			MySqlDatabaseModel database = Member(server, new MySqlDatabaseModel(new ObjectModelName(names, "backend_doc"), location, connection.ConnectionSupport.ServerInformation));
			MySqlTableModel table = Member(database, new MySqlTableModel(new ObjectModelName(names, "customers"), location) { Engine = "InnoDB", Collation = "utf8mb4_general_ci" });
			// The key column gets an int type, and email below is nullable varchar with length
			// 100, matching the CREATE TABLE statement above.
			Member(table, new MySqlColumnModel(new ObjectModelName(names, "customer_id"), location) { IsPrimary = true, DataType = Reference(new MySqlDataTypeModel(new ObjectModelName(names, "int"), location)) });
			Member(table, new MySqlColumnModel(new ObjectModelName(names, "email"), location) { Nullable = true, DataType = Reference(new MySqlDataTypeModel(new ObjectModelName(names, "varchar"), location) { Length = 100 }) });

			MySqlViewModel view = Member(database, new MySqlViewModel(new ObjectModelName(names, "active_customers"), location));
			// The column is added as a member of the view and also to the view's Columns list,
			// because Member returns the column it attached.
			view.Columns.Add(Member(view, new MySqlColumnModel(new ObjectModelName(names, "customer_id"), location) { DataType = Reference(new MySqlDataTypeModel(new ObjectModelName(names, "int"), location)) }));
			Member(database, new MySqlProcedureModel(new ObjectModelName(names, "add_customer"), location));
			MySqlTriggerModel trigger = Member(database, new MySqlTriggerModel(new ObjectModelName(names, "customers_bi"), location) { ExecutionTime = "BEFORE", Event = "INSERT" });
			// The trigger is a member of the database and is also attached to the table's Triggers
			// list, matching its ON customers clause.
			table.Triggers.Add(trigger);
			// When not loaded, only the database's member list is cleared. The object models still
			// exist, but the database looks the way a server listing leaves it.
			if (!loaded)
				database.Members.Clear();
			return database;
		}

		[Fact]
		public void TheDatabaseBuilderListsEachTableWithItsColumns ()
		{
			if (ConnectionString == null)
				return;
			MySqlDatabaseModel database = Database(true);

			Devart.SytaTor.Documenter.MySql.DocModelDirector director = new Devart.SytaTor.Documenter.MySql.DocModelDirector(container, new TextCache());
			// Builds the database's document model directly, with no owner, through a context over
			// the open connection.
			IDocModel model = director.Build(database, null, new BuilderContext(container, connection.ConnectionSupport));

			Assert.Equal("backend_doc", model.Name);
			IDocModel customers = model.GetMemberValue<IEnumerable<IDocModel>>("Tables").Single();
			Assert.Equal("customers", customers.Name);
			Assert.Equal(new[] { "customer_id", "email" }, customers.GetMemberValue<IEnumerable<IDocModel>>("Columns").Select(c => c.Name));
			// Only checks that the table's script contains this header with the backquoted,
			// unqualified table name.
			Assert.Contains("CREATE TABLE `customers`", customers.GetMember("SqlScript").Value.ToString());
			Assert.Equal("active_customers", model.GetMemberValue<IEnumerable<IDocModel>>("Views").Single().Name);
			Assert.Equal("add_customer", model.GetMemberValue<IEnumerable<IDocModel>>("Procedures").Single().Name);
			Assert.Equal("customers_bi", model.GetMemberValue<IEnumerable<IDocModel>>("Triggers").Single().Name);
		}
	
		/// <summary>
		/// Includes the model and everything under it, as a project that documents all of it does.
		/// </summary>
		internal static void IncludeAll (DocModel model)
		{
			// Marks this node, then recurses into every member whose value is a single DocModel or
			// a collection of doc models. Collection items that are not DocModel are skipped.
			model.Included = true;
			foreach (IProperty member in model.Members)
			{
				if (member.Value is DocModel child)
					IncludeAll(child);
				else if (member.Value is IEnumerable<IDocModel> children)
					foreach (DocModel item in children.OfType<DocModel>())
						IncludeAll(item);
			}
		}

		[Fact]
		public void TheHtmlOfADescribedDatabaseNamesEachObjectWithItsColumns ()
		{
			if (ConnectionString == null)
				return;
			// Starts from the unloaded database, so the first build sees a server whose database
			// has no objects.
			MySqlDatabaseModel database = Database(false);
			Devart.SytaTor.Documenter.MySql.DocModelDirector director = new Devart.SytaTor.Documenter.MySql.DocModelDirector(container, new TextCache());

			// As the describer does: the servers first, then each database with its objects, copied into its place.
			DocModel root = director.Build(new[] { server });
			// Walks Servers and then Databases; Single throws unless each level holds exactly one
			// entry.
			DocModel target = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").OfType<DocModel>().Single()
				.GetMemberValue<IEnumerable<IDocModel>>("Databases").OfType<DocModel>().Single();
			target.Included = true;
			// The owner is kept so it can be put back after the copy, which keeps the target
			// attached to its server node.
			IDocModel owner = target.Owner;
			// Recreates the database and returns a fresh loaded model. The server field now holds
			// a new model, but root was already built from the earlier one.
			database = Database(true);
			((DocModel)director.Build(database, owner, new BuilderContext(container, connection.ConnectionSupport))).CopyTo(target);
			target.GetProperty("Owner").Value = owner;
			// Marks every node, including the copied database contents, before generation.
			IncludeAll(root);

			// A unique folder for each run, removed in finally even when an assertion fails.
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "documenter-" + Guid.NewGuid().ToString("N"));
			try
			{
				System.IO.StringWriter output = new System.IO.StringWriter();
				// Generation is awaited synchronously, and progress text goes to a string writer
				// instead of the console.
				new Documenter.Generation.HtmlDocumentationGenerator(ServiceManager.Container, new Devart.SytaTor.Documenter.Model.GenerationOptions { FileFormat = FileFormat.Html, FileName = folder })
					.RunAsync(root, new ConsoleProgress.ConsoleProgressReporter("Generating", new ConsoleOutput(output, output))).GetAwaiter().GetResult();
				// Joins all generated pages from every subfolder, so each name only has to appear
				// on some page.
				string html = string.Join("\n", System.IO.Directory.GetFiles(folder, "*.html", System.IO.SearchOption.AllDirectories).Select(System.IO.File.ReadAllText));
				foreach (string name in new[] { "backend_doc", "customers", "customer_id", "email", "active_customers", "add_customer", "customers_bi" })
					Assert.Contains(name, html);
			}
			finally
			{
				if (System.IO.Directory.Exists(folder))
					System.IO.Directory.Delete(folder, true);
			}
		}
	}
}
