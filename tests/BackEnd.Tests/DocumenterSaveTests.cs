/*
 * Checks that descriptions saved through the MySQL description-save controller become server
 * comments on a table, a procedure and two columns, and that other kinds of object are refused.
 * The server test returns at once when BACKEND_TEST_MYSQL is unset. Otherwise it creates a scratch
 * database and runs the describer in two passes, first the servers and then the chosen database,
 * to get real doc models. It saves four descriptions, reads them back from information_schema with
 * bound parameters, checks that the column definitions survived, and always drops the database in
 * finally. The view test needs no server and only checks that Save throws before any connection
 * opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Describer;
using ConsoleProgress;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Documenter;
using IncludedSections;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// A description edited in the documenter written back to the server in BACKEND_TEST_MYSQL: the documenter's models as
	/// the describer builds them, the save controller as the .ddoc designer resolves it from the MySQL container.
	/// </summary>
	public class DocumenterSaveTests
	{
		/// <summary>
		/// Every statement and information_schema query is scoped to this name, and the test drops
		/// any existing database of this name before and after it runs.
		/// </summary>
		private const string Database = "backend_docsave";

		/// <summary>
		/// Null when the variable is unset, which makes the server test return early and pass
		/// without touching a server.
		/// </summary>
		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Looks only at members whose value is a sequence of doc models (collections such as
		/// tables or columns), flattens them, and takes the first with both the object type and the
		/// name; First throws when nothing matches, which fails the test.
		/// </summary>
		private static IDocModel Child (IDocModel owner, string objectType, string name)
		{
			return owner.Members.Select(m => m.Value).OfType<IEnumerable<IDocModel>>().SelectMany(list => list).First(m => m.ObjectType == objectType && m.Name == name);
		}

		private static string Scalar (IDataConnectionSupport support, string query, params string[] values)
		{
			using (System.Data.IDbCommand command = support.CreateCommand())
			{
				command.CommandText = query;
				// For values ("backend_docsave", "customers") this adds @p0 = backend_docsave and
				// @p1 = customers, matching the placeholders in the query.
				for (int i = 0; i < values.Length; i++)
				{
					System.Data.IDbDataParameter parameter = command.CreateParameter();
					parameter.ParameterName = "@p" + i;
					parameter.Value = values[i];
					command.Parameters.Add(parameter);
				}
				// Convert.ToString turns null or DBNull into an empty string, so a missing row or
				// an absent comment compares as "".
				return Convert.ToString(command.ExecuteScalar());
			}
		}

		[Fact]
		public void DescriptionsOfATableAProcedureAndAColumnBecomeTheirComments ()
		{
			if (ConnectionString == null)
				return;
			// The host must be started before ServiceManager can hand out the MySQL container and
			// the connection service below.
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IDataConnectionSupport support = connection.ConnectionSupport;
			support.Open();
			// The database is dropped and recreated so leftovers from an earlier run cannot
			// interfere. email carries a default and an existing comment, and name carries NOT
			// NULL and a CHECK, so the later asserts can show that rewriting a comment keeps them.
			// The procedure body is a single statement, so no delimiter change is needed.
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".customers (customer_id INT NOT NULL PRIMARY KEY, email VARCHAR(100) DEFAULT 'none' COMMENT 'old', name VARCHAR(50) NOT NULL CHECK (name <> ''))",
				"CREATE PROCEDURE " + Database + ".add_customer(IN in_email VARCHAR(100)) INSERT INTO customers (email) VALUES (in_email)" })
				QueryHelper.ExecuteNonQuery(support, statement, null);
			// Everything after the database exists runs inside try, so a failing assert still
			// reaches the DROP in finally.
			try
			{
				// The describer as the designer runs it: the servers, then the database with its objects.
				IOutput output = new ConsoleOutput(new StringWriter(), new StringWriter());
				DescriberController describer = new DescriberController(container, new TextCache());
				describer.CreateControllers(new[] { connection });
				// The first pass describes only the servers. Its root's Servers member holds the
				// one server, whose collection members list the databases but not yet their
				// objects.
				DocModel root = describer.DescribeServersAsync(new IncludedSectionMap(), new Devart.SytaTor.Repository.IProgress[] { new ConsoleProgressReporter("server", output) }).GetAwaiter().GetResult();
				IDocModel database = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").Single().Members.Select(m => m.Value).OfType<IEnumerable<IDocModel>>()
					.SelectMany(list => list).Single(d => d.Name == Database);
				// The second pass fills the chosen database with its tables, procedures and
				// columns; without it Child finds nothing to save.
				describer.DescribeAsync(new[] { database }, new IncludedSectionMap(), new ConsoleProgressReporter("database", output)).GetAwaiter().GetResult();
				IDocModel table = Child(database, "Table", "customers");
				IDocModel procedure = Child(database, "Procedure", "add_customer");
				IDocModel column = Child(table, "Column", "email");

				// Resolving from the MySQL provider's container must yield the MySQL
				// SaveController, so the saves below go to a MySQL server.
				IDescriptionSaveController controller = container.Resolve<IDescriptionSaveController>();
				Assert.IsType<Devart.SytaTor.Documenter.MySql.SaveController>(controller);
				// The descriptions contain single quotes and a backslash; reading them back
				// unchanged shows the controller quotes them correctly in the statements it runs.
				controller.Save(connection, table, "People who 'buy'");
				controller.Save(connection, procedure, "Adds one");
				controller.Save(connection, column, "Where we write");
				// The C# literal is the text Full \ 'name', with one backslash.
				controller.Save(connection, Child(table, "Column", "name"), "Full \\ 'name'");

				Assert.Equal("People who 'buy'", Scalar(support, "SELECT table_comment FROM information_schema.tables WHERE table_schema = @p0 AND table_name = @p1", Database, "customers"));
				Assert.Equal("Adds one", Scalar(support, "SELECT routine_comment FROM information_schema.routines WHERE routine_schema = @p0 AND routine_name = @p1", Database, "add_customer"));
				Assert.Equal("Where we write", Scalar(support, "SELECT column_comment FROM information_schema.columns WHERE table_schema = @p0 AND table_name = @p1 AND column_name = @p2", Database, "customers", "email"));
				Assert.Equal("Full \\ 'name'", Scalar(support, "SELECT column_comment FROM information_schema.columns WHERE table_schema = @p0 AND table_name = @p1 AND column_name = @p2", Database, "customers", "name"));
				// The columns keep the rest of their definitions (a default, NOT NULL, a CHECK).
				Assert.Equal("'none'", Scalar(support, "SELECT column_default FROM information_schema.columns WHERE table_schema = @p0 AND table_name = @p1 AND column_name = @p2", Database, "customers", "email"));
				Assert.Equal("NO", Scalar(support, "SELECT is_nullable FROM information_schema.columns WHERE table_schema = @p0 AND table_name = @p1 AND column_name = @p2", Database, "customers", "name"));
				// The server reports the check with the column name in backquotes, so the expected
				// clause differs from the one written in CREATE TABLE.
				Assert.Equal("`name` <> ''", Scalar(support, "SELECT check_clause FROM information_schema.check_constraints WHERE constraint_schema = @p0 AND table_name = @p1", Database, "customers"));
				// The table read again has the comments in its columns.
				IDbObject customers = container.Resolve<Devart.SytaTor.DbObjects.IDbObjectTransformer>().ToDbObjectFromModel(table.GetPropertyValue<IDbObjectModel>("DbObjectModel"), support.ServerInformation);
				// The columns come in definition order (customer_id, email, name); customer_id was
				// never given a description, so its comment is "".
				Assert.Equal(new[] { "", "Where we write", "Full \\ 'name'" }, ((Devart.SytaTor.DbObjects.IDbTable)customers).Columns.Cast<Devart.SytaTor.DbObjects.DbColumn>().Select(c => c.Comment));
				// The model's comment follows the server's.
				Assert.Equal("Where we write", ((Devart.SytaTor.DbObjectModels.MySql.IDbModelComment)column.GetPropertyValue<IDbObjectModel>("DbObjectModel")).Comment);
			}
			finally
			{
				// The drop comes before Close because it needs the connection still open.
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE IF EXISTS " + Database, null);
				support.Close();
			}
		}

		/// <summary>
		/// Objects other than tables, routines, events and columns (a view, a trigger…) take no description: nothing is run.
		/// </summary>
		[Fact]
		public void AViewTakesNoDescription ()
		{
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			// Save must throw before it connects, so no server has to answer at this address.
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, "Server=127.0.0.1;Port=1;User Id=none");
			DocModel database = new DocModel("Database") { Name = "shop" };
			// The view is owned by a database, as the describer's models are, so only its object
			// type can cause the refusal.
			DocModel view = new DocModel("View") { Name = "active_customers", Owner = database };

			InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => container.Resolve<IDescriptionSaveController>().Save(connection, view, "text"));
			Assert.Equal("Not supported the View type of object.", error.Message);
			// Still closed: the object type is rejected before the controller opens the
			// connection.
			Assert.False(connection.ConnectionSupport.IsOpen);
		}
	}
}
