using System;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The /document verb behind the licence check, against the server in BACKEND_TEST_MYSQL: a database with tables, a view,
	/// a procedure and a trigger is documented in each format.
	/// </summary>
	public class DocumentCommandTests : IDisposable
	{
		private const string Database = "backend_doccmd";

		private readonly string folder = Path.Combine(Path.GetTempPath(), "doccmd-" + Guid.NewGuid().ToString("N"));

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		public DocumentCommandTests ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			connection.ConnectionSupport.Open();
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".customers (customer_id INT NOT NULL PRIMARY KEY, email VARCHAR(100))",
				"CREATE TABLE " + Database + ".orders (order_id INT NOT NULL PRIMARY KEY, customer_id INT, total DECIMAL(10,2), "
					+ "CONSTRAINT fk_orders_customers FOREIGN KEY (customer_id) REFERENCES customers (customer_id))",
				"CREATE VIEW " + Database + ".active_customers AS SELECT customer_id, email FROM " + Database + ".customers",
				"CREATE PROCEDURE " + Database + ".add_customer(IN in_email VARCHAR(100)) INSERT INTO customers (email) VALUES (in_email)",
				"CREATE TRIGGER " + Database + ".customers_bi BEFORE INSERT ON " + Database + ".customers FOR EACH ROW SET NEW.email = LOWER(NEW.email)" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			connection.ConnectionSupport.Close();
		}

		public void Dispose ()
		{
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		private ShellHost.Run Document (string format, string output, string database = Database)
		{
			return ShellHost.Start("Ent", "/document", "/connection:" + ConnectionString, "/database:" + database, "/documentformat:" + format, "/outputfile:" + output);
		}

		private static void AssertNamesEachObject (string text)
		{
			foreach (string name in new[] { "customers", "customer_id", "email", "orders", "order_id", "total", "active_customers", "add_customer", "in_email", "customers_bi" })
				Assert.Contains(name, text);
		}

		[Fact]
		public void HtmlNamesEachObjectWithItsColumns ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("html", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(folder, "*.html", SearchOption.AllDirectories).Select(File.ReadAllText)));
		}
			[Fact]
		public void MarkdownNamesEachObjectWithItsColumns ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("markdown", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(folder, "*.md", SearchOption.AllDirectories).Select(File.ReadAllText)));
		}

		[Fact]
		public void PdfWritesOneDocument ()
		{
			if (ConnectionString == null)
				return;
			string file = Path.Combine(folder, "shop.pdf");
			Directory.CreateDirectory(folder);
			ShellHost.Run run = Document("pdf", file);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			Assert.Equal("%PDF", File.ReadAllText(Directory.GetFiles(folder, "*.pdf").Single()).Substring(0, 4));
		}

		[Fact]
		public void AnUnknownDatabaseEndsWithItsExitCode ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("html", folder, "backend_no_such_db");
			Assert.True(run.ExitCode == 108, run.ExitCode + run.Output + run.Error);
		}
	}
}
