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
					+ "CONSTRAINT fk_orders_customers FOREIGN KEY (customer_id) REFERENCES customers (customer_id), CONSTRAINT chk_total CHECK (total >= 0))",
				"CREATE VIEW " + Database + ".active_customers AS SELECT customer_id, email FROM " + Database + ".customers WITH CHECK OPTION",
				"CREATE PROCEDURE " + Database + ".add_customer(IN in_email VARCHAR(100)) INSERT INTO customers (email) VALUES (in_email)",
				"CREATE TRIGGER " + Database + ".customers_bi BEFORE INSERT ON " + Database + ".customers FOR EACH ROW SET NEW.email = LOWER(NEW.email)",
				"CREATE TABLE " + Database + ".tickets (ticket_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, state VARCHAR(10) NOT NULL DEFAULT 'open' "
					+ "COMMENT 'Where it stands', state_length INT AS (LENGTH(state)) VIRTUAL COMMENT 'LENGTH(state) < 11', note VARCHAR(10) DEFAULT '<none>') AUTO_INCREMENT = 7 COMMENT 'Opened & <closed> ones'",
				"CREATE TABLE " + Database + ".archive (id INT NOT NULL PRIMARY KEY COMMENT 'Kept | moved\\nby year') PARTITION BY RANGE (id) (PARTITION p0 VALUES LESS THAN (100) COMMENT 'Below a hundred', PARTITION p1 VALUES LESS THAN MAXVALUE)",
				"CREATE EVENT " + Database + ".purge_tickets ON SCHEDULE EVERY 1 DAY COMMENT 'Nightly' DO DELETE FROM " + Database + ".tickets",
				"CREATE ROLE IF NOT EXISTS " + Database + "_clerk" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			connection.ConnectionSupport.Close();
		}

		public void Dispose ()
		{
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		private ShellHost.Run Document (string format, string output, string database = Database, params string[] options)
		{
			return ShellHost.Start("Ent", new[] { "/document", "/connection:" + ConnectionString, "/database:" + database, "/documentformat:" + format, "/outputfile:" + output, "/breadcrumbs:Y" }.Concat(options).ToArray());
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
			// The dependencies the definitions name: the view, the procedure and the trigger depend on the table.
			Assert.Equal("customers", Panel("active_customers.html", "DependsOn"));
			// A routine's and a trigger's definer.
			foreach (string page in new[] { "add_customer.html", "customers_bi.html" })
				Assert.Matches("<td>Definer</td><td>root@[^<]+</td>", System.Text.RegularExpressions.Regex.Replace(Page(page), "<(?!/?td>)[^>]*>", ""));
			Assert.Equal("active_customers add_customer customers_bi orders", Panel("customers.html", "UsedBy"));
			// The database's page lists its object types.
			Assert.Equal("Tables Views Procedures Triggers Events", Panel(Database + ".html", "Objects"));
			// A foreign key is a dependency; a column's row holds its cells under the headers (name, data type, length, precision, scale).
			Assert.Equal("customers", Panel("orders.html", "DependsOn"));
			string orders = Page("orders.html");
			Assert.Contains("<td>total</td><td>decimal</td><td></td><td>10</td><td>2</td>", orders);
		}

		/// <summary>
		/// A table's Properties hold the server's AUTO_INCREMENT of it; its columns' rows their flags (Nulls, Auto Increment,
		/// Default, Virtual, Invisible, Description): an auto-increment key, a default with a comment, a generated column.
		/// The table's and a column's comments and a default read whole, the characters HTML marks up with written as text.
		/// </summary>
		[Fact]
		public void ATablesPageHoldsItsAutoIncrementAndItsColumnsFlags ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("html", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			string tickets = Page("tickets.html");
			Assert.Contains("<td>Auto Increment</td><td>7</td>", tickets);
			Assert.Contains("<span>Opened &amp; &lt;closed&gt; ones</span>", tickets);
			Assert.Contains("<td><span>LENGTH(state) &lt; 11</span></td>", tickets);
			Assert.Contains("<td>&#39;&lt;none&gt;&#39;</td>", tickets);
			tickets = System.Text.RegularExpressions.Regex.Replace(tickets, "<(?!/?td>)[^>]*>", "");
			Assert.Contains("<td>ticket_id</td><td>int</td><td>11</td><td></td><td></td><td>False</td><td>False</td><td>False</td><td>True</td><td>True</td><td></td><td>False</td><td>False</td><td></td>", tickets);
			Assert.Contains("<td>True</td><td>False</td><td>&#39;open&#39;</td><td>False</td><td>False</td><td>Where it stands</td>", tickets);
			Assert.Contains("<td>state_length</td><td>int</td><td>11</td><td></td><td></td><td>False</td><td>False</td><td>False</td><td>False</td><td>False</td><td></td><td>True</td>", tickets);
		}

		/// <summary>
		/// A view's page holds its columns with their types, and its Properties what the server gives of it: the check option,
		/// the security type and the definer.
		/// </summary>
		[Fact]
		public void AViewsPageHoldsItsColumnsAndItsCheckOption ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("html", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			string view = Page("active_customers.html");
			view = System.Text.RegularExpressions.Regex.Replace(view, "<(?!/?td>)[^>]*>", "");
			Assert.Contains("<td>With Check Option</td><td>CASCADED</td>", view);
			Assert.Contains("<td>Security</td><td>DEFINER</td>", view);
			Assert.Matches("<td>Definer</td><td>root@[^<]+</td>", view);
			Assert.Contains("<td>customer_id</td><td>int</td><td>11</td>", view);
			Assert.Contains("<td>email</td><td>varchar</td><td>100</td>", view);
		}

		/// <summary>
		/// A partitioned table's page lists each of its partitions by name, with the values it holds.
		/// </summary>
		[Fact]
		public void APartitionedTablesPageListsEachPartitionWithItsValues ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("html", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			string archive = System.Text.RegularExpressions.Regex.Replace(Page("archive.html"), "<(?!/?td>)[^>]*>", "");
			Assert.Contains("<td>p0</td><td>RANGE</td><td>`id`</td>", archive);
			Assert.Contains("<td>p0</td><td></td><td>InnoDB</td><td></td><td>100</td>", archive);
			Assert.Contains("<td>p1</td><td></td><td>InnoDB</td><td></td><td>MAXVALUE</td>", archive);
		}

		/// <summary>
		/// A partition's comment is its description in the Partitions List.
		/// </summary>
		[Fact]
		public void APartitionsCommentIsItsDescription ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("markdown", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			Assert.Contains("|p0||InnoDB||100|Below a hundred|", File.ReadAllText(Directory.GetFiles(folder, "archive.md", SearchOption.AllDirectories).Single()));
		}

		/// <summary>
		/// A table's page lists its check constraints with the expression each checks.
		/// </summary>
		[Fact]
		public void ATablesPageListsItsCheckConstraints ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("markdown", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			Assert.Contains("|chk_total|`total` >= 0|", File.ReadAllText(Directory.GetFiles(folder, "orders.md", SearchOption.AllDirectories).Single()));
		}

		/// <summary>
		/// The server's page lists its roles (a MariaDB role here).
		/// </summary>
		[Fact]
		public void TheServerPageListsTheServersRoles ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("html", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			string server = Directory.GetDirectories(Path.Combine(folder, "Servers")).Single();
			string html = File.ReadAllText(Path.Combine(server, Path.GetFileName(server) + ".html"));
			string roles = html.Substring(html.IndexOf("id=\"Roles\""));
			Assert.Contains(">" + Database + "_clerk<", roles.Substring(0, roles.IndexOf("</ul>")));
		}

		/// <summary>
		/// An object's page, with no white space between its tags.
		/// </summary>
		private string Page (string page)
		{
			return System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Directory.GetFiles(folder, page, SearchOption.AllDirectories).Single()), ">\\s+<", "><");
		}

		/// <summary>
		/// The names listed in a section of an object's page.
		/// </summary>
		private string Panel (string page, string section)
		{
			string html = File.ReadAllText(Directory.GetFiles(folder, page, SearchOption.AllDirectories).Single());
			string body = html.Substring(html.IndexOf("id=\"" + section + "\""));
			body = body.Substring(body.IndexOf("panel-body"));
			body = body.Substring(0, body.IndexOf("</div>"));
			return string.Join(" ", System.Text.RegularExpressions.Regex.Matches(body, "<span>([^<>]+)</span></a>").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value.Trim()));
		}
			[Fact]
		public void MarkdownNamesEachObjectWithItsColumns ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("markdown", folder);
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(folder, "*.md", SearchOption.AllDirectories).Select(File.ReadAllText)));			Assert.Contains("|total|decimal||10|2|", File.ReadAllText(Directory.GetFiles(folder, "orders.md", SearchOption.AllDirectories).Single()));
			// A link to another folder's page and a key's link to its section (the section's anchor).
			string customers = File.ReadAllText(Directory.GetFiles(folder, "customers.md", SearchOption.AllDirectories).Single());
			Assert.Contains("](../Views/active_customers.md)", customers);
			Assert.Contains("](#Indexes)", customers);
			Assert.Contains("<a name=\"Indexes\"></a>", customers);
			// A pipe or a line break in a cell stays inside it.
			Assert.Contains("|Kept \\| moved<br>by year|", File.ReadAllText(Directory.GetFiles(folder, "archive.md", SearchOption.AllDirectories).Single()));
		}

		/// <summary>
		/// Databases are picked by name whatever its case, from a comma-separated list; names the server lacks are passed over.
		/// </summary>
		[Fact]
		public void DatabasesArePickedByNameInAnyCaseFromAList ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("markdown", folder, Database.ToUpperInvariant() + ",backend_no_such_db");
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(folder, "*.md", SearchOption.AllDirectories).Select(File.ReadAllText)));
			Assert.DoesNotContain("backend_no_such_db", string.Join("\n", Directory.GetFiles(folder, "*.md", SearchOption.AllDirectories).Select(File.ReadAllText)));
		}

		/// <summary>
		/// A list as the documenter's Save Command Line writes it, a space after each comma, picks each name.
		/// </summary>
		[Fact]
		public void DatabasesArePickedFromAListWithSpaces ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("markdown", folder, "backend_no_such_db, " + Database);
			Assert.True(run.ExitCode == 0, run.ExitCode + run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(folder, "*.md", SearchOption.AllDirectories).Select(File.ReadAllText)));
		}

		/// <summary>
		/// ALLDATABASES documents each database of the server, and only its databases (not its roles).
		/// </summary>
		[Fact]
		public void AllDatabasesDocumentsEachDatabase ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("markdown", folder, "ALLDATABASES");
			Assert.True(run.ExitCode == 0, run.ExitCode + run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(Path.Combine(folder, "Servers"), "*.md", SearchOption.AllDirectories).Where(f => f.Contains(Path.DirectorySeparatorChar + Database + Path.DirectorySeparatorChar)).Select(File.ReadAllText)));
		}

		/// <summary>
		/// A password given apart (/password) is put into the connection the documenter opens.
		/// </summary>
		[Fact]
		public void APasswordGivenApartOpensTheConnection ()
		{
			if (ConnectionString == null)
				return;
			System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = ConnectionString };
			string password = Convert.ToString(builder["Password"]);
			builder.Remove("Password");
			ShellHost.Run run = ShellHost.Start("Ent", "/document", "/connection:" + builder.ConnectionString, "/password:" + password, "/database:" + Database, "/documentformat:markdown", "/outputfile:" + folder);
			Assert.True(run.ExitCode == 0, run.ExitCode + run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(folder, "*.md", SearchOption.AllDirectories).Select(File.ReadAllText)));
		}

		[Fact]
		public void PdfWritesOneDocument ()
		{
			if (ConnectionString == null)
				return;
			string file = Path.Combine(folder, "shop.pdf");
			Directory.CreateDirectory(folder);
			ShellHost.Run run = Document("pdf", file, Database, "/log:" + Path.Combine(folder, "doc.log"));
			Assert.True(run.ExitCode == 0, run.Output + run.Error);
			Assert.Equal("%PDF", File.ReadAllText(Directory.GetFiles(folder, "*.pdf").Single()).Substring(0, 4));
			// The run's messages are added to its /log.
			Assert.Contains("Database: " + Database, File.ReadAllText(Path.Combine(folder, "doc.log")));
		}

		[Fact]
		public void AnUnknownDatabaseEndsWithItsExitCode ()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Run run = Document("html", folder, "backend_no_such_db");
			Assert.True(run.ExitCode == 108, run.ExitCode + run.Output + run.Error);
		}
			[Fact]
		public void AMissingProjectFileOrAnUnknownFormatEndsWithItsExitCode ()
		{
			ShellHost.Run missing = ShellHost.Start("Ent", "/document", "/projfile:" + Path.Combine(folder, "none.ddoc"));
			Assert.True(missing.ExitCode == 105, missing.ExitCode + missing.Output + missing.Error);
			ShellHost.Run format = ShellHost.Start("Ent", "/document", "/connection:Server=127.0.0.1", "/documentformat:doc", "/outputfile:" + folder);
			Assert.True(format.ExitCode == 15, format.ExitCode + format.Output + format.Error);
		}

		/// <summary>
		/// A project (/projfile, as Save Command Line writes it) is documented on the connection it names, made from its
		/// connection string.
		/// </summary>
		[Fact]
		public void AProjectIsDocumentedOnTheConnectionItNames ()
		{
			if (ConnectionString == null)
				return;
			Directory.CreateDirectory(folder);
			string project = Path.Combine(folder, "shop.ddoc");
			Devart.SytaTor.Documenter.Serialization.SerializationModel model = new Devart.SytaTor.Documenter.Serialization.SerializationModel
			{
				Settings = new Devart.SytaTor.Documenter.Serialization.SettingsSerializationModel(),
				IncludedSection = new System.Collections.Generic.List<Devart.SytaTor.Documenter.Serialization.IncludedSerializationModel>()
			};
			model.Settings.Servers = new System.Collections.Generic.List<Devart.SytaTor.Documenter.Serialization.ConnectionSerializationModel>
			{
				new Devart.SytaTor.Documenter.Serialization.ConnectionSerializationModel { Provider = Devart.SytaTor.Constants.MySqlProviderId, ConnectionString = ConnectionString, ConnectionName = "shop" }
			};
			using (StreamWriter writer = new StreamWriter(project))
				new System.Xml.Serialization.XmlSerializer(model.GetType()).Serialize(writer, model);
			ShellHost.Run run = ShellHost.Start("Ent", "/document", "/projfile:" + project, "/database:" + Database, "/documentformat:markdown", "/outputfile:" + Path.Combine(folder, "doc"));
			Assert.True(run.ExitCode == 0, run.ExitCode + run.Output + run.Error);
			AssertNamesEachObject(string.Join("\n", Directory.GetFiles(folder, "*.md", SearchOption.AllDirectories).Select(File.ReadAllText)));
		}
	}
}
