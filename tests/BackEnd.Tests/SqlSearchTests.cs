using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// SQL search through the MySQL find provider the shell registers, against the server in BACKEND_TEST_MYSQL: by object
	/// name, by definition (each object's script), and in table data; and the rules of the search text.
	/// </summary>
	public class SqlSearchTests
	{
		private const string Database = "backend_sql_search";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		[Fact]
		public void ShellRegistersTheMySqlSearchServices()
		{
			ShellHost.Start("Ent");
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			Assert.Equal("MySqlObjectFindProvider", container.Resolve<IDbObjectFindProvider>().GetType().Name);
			Assert.Equal("Databases", container.Resolve<ISearchResultItemProvider>().GetPropertyDisplayName("SqlSearchColumnDatabases"));
			Assert.False(container.Resolve<ISearchResultItemProvider>().IsBindableProperty("Schema"));
			Assert.NotNull(container.Resolve<IDbObjectProvider>());
		}

		[Fact]
		public void SearchByNameFindsTablesColumnsViewsAndRoutines()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				IDbObjectFindProvider provider = NewProvider(support, "invoice", new FindOptions());
				provider.FindTypes = provider.GetSearchObjectTypes(ObjectSearchMode.Database);
				Search(provider, ObjectSearchMode.Database);

				Assert.Equal(new[]
				{
					"Column:invoice_no", "Function:invoice_total", "Procedure:close_invoice", "Table:invoices", "View:open_invoices"
				}, Found(provider));
				Assert.All(provider.Results, r => Assert.Equal(Database, r.Owner));
				IFindObjectResult column = provider.Results.Single(r => r.ObjectType == "Column");
				Assert.Equal("invoices", column.OwnerObject);
				Assert.Contains("CREATE TABLE `invoices`", column.GenerateDDL());
			});
		}

		[Fact]
		public void SearchByDefinitionLooksInEachObjectsScript()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				IDbObjectFindProvider provider = NewProvider(support, "ledger", new FindOptions { SearchInComments = true });
				provider.FindTypes = provider.GetSearchObjectTypes(ObjectSearchMode.Common);
				Search(provider, ObjectSearchMode.Common);

				Assert.Equal(new[] { "Procedure:close_invoice", "Table:ledger", "View:open_invoices" }, Found(provider));
				IFindObjectResult procedure = provider.Results.Single(r => r.Name == "close_invoice");
				Assert.Contains(procedure.DDLMatches, m => m.Item2.Contains("UPDATE ledger"));
				Assert.Contains("CREATE", procedure.MatchData);
				Assert.Contains("UPDATE ledger", procedure.GenerateDDL());
			});
		}

		[Fact]
		public void CommentsAreSearchedOnlyWhenAsked()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				IDbObjectFindProvider provider = NewProvider(support, "audited", new FindOptions { SearchInComments = true });
				provider.FindTypes = new List<string> { "Procedure", "Function" };
				Search(provider, ObjectSearchMode.Common);
				Assert.Equal(new[] { "Procedure:close_invoice" }, Found(provider));

				provider.FindOptions = new FindOptions { SearchInComments = false };
				Search(provider, ObjectSearchMode.Common);
				Assert.Empty(provider.Results);
			});
		}

		[Fact]
		public void DefinitionSearchInSeveralDatabasesReportsEachPackageOnce()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				QueryHelper.ExecuteNonQuery(support, "SET sql_mode = 'ORACLE'", null);
				QueryHelper.ExecuteNonQuery(support, "CREATE PACKAGE " + Database + ".billing AS FUNCTION invoice_sum RETURN INT; END", null);
				QueryHelper.ExecuteNonQuery(support, "SET sql_mode = DEFAULT", null);
				IDbObjectFindProvider provider = NewProvider(support, "invoice_sum", new FindOptions());
				provider.OwnerObjects = new[] { Database, "mysql" };
				provider.FindTypes = new List<string> { "Package" };
				Search(provider, ObjectSearchMode.Common);
				Assert.Equal(new[] { "Package:billing" }, Found(provider));
			});
		}

		[Fact]
		public void MatchCaseWholeWordAndWildcardsNarrowTheDefinitionSearch()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				List<string> routines = new List<string> { "Procedure", "Function" };
				IDbObjectFindProvider provider = NewProvider(support, "ROUND", new FindOptions());
				provider.FindTypes = routines;
				Search(provider, ObjectSearchMode.Common);
				Assert.Equal(new[] { "Function:invoice_total" }, Found(provider));

				provider.FindOptions = new FindOptions { MatchCase = true };
				Search(provider, ObjectSearchMode.Common);
				Assert.Empty(provider.Results);

				provider.FindWhat = "paid";
				provider.FindOptions = new FindOptions { MatchWholeWord = true };
				Search(provider, ObjectSearchMode.Common);
				Assert.Equal(new[] { "Procedure:close_invoice" }, Found(provider));

				provider.FindWhat = "pai";
				Search(provider, ObjectSearchMode.Common);
				Assert.Empty(provider.Results);

				provider.FindWhat = "SET*paid";
				provider.FindOptions = new FindOptions { UseWildCards = true };
				Search(provider, ObjectSearchMode.Common);
				Assert.Equal(new[] { "Procedure:close_invoice" }, Found(provider));

				provider.FindOptions = new FindOptions();
				Search(provider, ObjectSearchMode.Common);
				Assert.Empty(provider.Results);
			});
		}

		[Fact]
		public void DataSearchFindsTheRowsHoldingTheText()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				IDbObjectFindProvider provider = NewProvider(support, "acme", new FindOptions());
				provider.FindTypes = new List<string> { "Table", "View" };
				Search(provider, ObjectSearchMode.Data);

				IFindObjectResult invoices = provider.Results.Single(r => r.Name == "invoices");
				Assert.Equal("Table", invoices.ObjectType);
				Assert.Equal(2, invoices.MatchesCount);
				Assert.Contains("ACME Ltd", invoices.MatchData);
				Assert.DoesNotContain("Globex", invoices.MatchData);
				Assert.Contains(provider.Results, r => r.Name == "open_invoices" && r.ObjectType == "View");
				Assert.DoesNotContain(provider.Results, r => r.Name == "ledger");

				provider.FindOptions = new FindOptions { MatchCase = true };
				Search(provider, ObjectSearchMode.Data);
				Assert.Equal(new[] { "Table:invoices" }, Found(provider));
				Assert.Equal(1, provider.Results[0].MatchesCount);
				Assert.Contains("acme gmbh", provider.Results[0].MatchData);
			});
		}

		[Fact]
		public void DataSearchFindsADateWrittenAsTheServerWritesIt()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				QueryHelper.ExecuteNonQuery(support, "CREATE TABLE " + Database + ".shipments (id INT PRIMARY KEY, sent DATE)", null);
				QueryHelper.ExecuteNonQuery(support, "INSERT INTO " + Database + ".shipments VALUES (1, '2024-01-05'), (2, '2024-05-01')", null);
				IDbObjectFindProvider provider = NewProvider(support, "2024-01-05", new FindOptions());
				provider.FindTypes = new List<string> { "Table" };
				Search(provider, ObjectSearchMode.Data);
				Assert.Equal(new[] { "Table:shipments" }, Found(provider));
				Assert.Equal(1, provider.Results[0].MatchesCount);
			});
		}

		[Fact]
		public void DataSearchFindsAPointByItsText()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				QueryHelper.ExecuteNonQuery(support, "CREATE TABLE " + Database + ".sites (id INT PRIMARY KEY, spot GEOMETRY)", null);
				QueryHelper.ExecuteNonQuery(support, "INSERT INTO " + Database + ".sites VALUES (1, POINT(1, 2)), (2, POINT(3, 4))", null);
				IDbObjectFindProvider provider = NewProvider(support, "point(1 2)", new FindOptions());
				provider.FindTypes = new List<string> { "Table" };
				Search(provider, ObjectSearchMode.Data);
				Assert.Equal(new[] { "Table:sites" }, Found(provider));
				Assert.Contains("POINT(1 2)", provider.Results[0].MatchData);
			});
		}

		[Fact]
		public void DataSearchLooksInColumnsNamedAsKeywordsOrWithSpaces()
		{
			if (ConnectionString == null)
				return;
			WithDatabase(support =>
			{
				QueryHelper.ExecuteNonQuery(support, "CREATE TABLE " + Database + ".orders (id INT PRIMARY KEY, `order` VARCHAR(20), `my col` VARCHAR(20))", null);
				QueryHelper.ExecuteNonQuery(support, "INSERT INTO " + Database + ".orders VALUES (1, 'zanzibar', 'x'), (2, 'y', 'zanzibar too')", null);
				IDbObjectFindProvider provider = NewProvider(support, "zanzibar", new FindOptions());
				provider.FindTypes = new List<string> { "Table" };
				Search(provider, ObjectSearchMode.Data);
				Assert.Equal(new[] { "Table:orders" }, Found(provider));
				Assert.Equal(2, provider.Results[0].MatchesCount);
			});
		}

		[Fact]
		public void SearchTextBecomesARegularExpression()
		{
			Assert.Equal(".*a\\.b.*", MiscUtils.GetRegexpPattern("a.b", false, false));
			Assert.Equal(".*ab.*c.*", MiscUtils.GetRegexpPattern("ab*c", true, false));
			Assert.Equal("a.c", MiscUtils.GetRegexpPattern("a?c", true, false, false));
			Assert.Equal("a\\*c", MiscUtils.GetRegexpPattern("a\\*c", true, false, false));
			Assert.Equal("a\\*c", MiscUtils.GetRegexpPattern("a*c", false, false, false));
			Assert.Equal("(?<!\\w)ab(?!\\w)", MiscUtils.GetRegexpPattern("ab", false, true, false));
			Assert.True(MiscUtils.WildCardExist("a*"));
			Assert.True(MiscUtils.WildCardExist("a?"));
			Assert.False(MiscUtils.WildCardExist("a\\*"));
			Assert.False(MiscUtils.WildCardExist("ab"));
		}

		[Fact]
		public void SearchHistoryKeepsTheMostUsedTermsFirstAcrossRuns()
		{
			ShellHost.Start("Ent");
			string directory = ServiceManager.Shell.GetDirectory(ShellDirectoryType.UserData);
			string file = System.IO.Path.Combine(directory, "ObjectSearchHistory.xml");
			System.IO.Directory.CreateDirectory(directory);
			string saved = System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file) : null;
			try
			{
				System.IO.File.Delete(file);
				var history = new Devart.SytaTor.SqlSearch.SuggestCache();
				for (int i = 0; i < 105; i++)
					history.Add("term" + i);
				var terms = (List<Devart.SytaTor.SqlSearch.SuggestInfo>)history.Source;
				history.Remove(terms.Single(t => t.Value == "term3"));
				history.Save();

				terms = (List<Devart.SytaTor.SqlSearch.SuggestInfo>)new Devart.SytaTor.SqlSearch.SuggestCache().Source;
				Assert.Equal(100, terms.Count);
				Assert.Equal("term3", terms[0].Value);
				Assert.Equal(1u, terms[0].Count);

				System.IO.File.WriteAllText(file, "not xml");
				Assert.Empty((List<Devart.SytaTor.SqlSearch.SuggestInfo>)new Devart.SytaTor.SqlSearch.SuggestCache().Source);
				Assert.False(System.IO.File.Exists(file));
			}
			finally
			{
				if (saved != null)
					System.IO.File.WriteAllText(file, saved);
				else
					System.IO.File.Delete(file);
			}
		}

		private static IDbObjectFindProvider NewProvider(IDataConnectionSupport support, string text, FindOptions options)
		{
			IDbObjectFindProvider provider = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IDbObjectFindProvider>();
			provider.ConnectionSupport = support;
			provider.FindWhat = text;
			provider.NameFilter = "*";
			provider.OwnerObjects = new[] { Database };
			provider.FindOptions = options;
			return provider;
		}

		private static void Search(IDbObjectFindProvider provider, ObjectSearchMode mode)
		{
			var stopped = new System.Threading.ManualResetEventSlim();
			bool failed = false;
			EventHandler<EventArgs<bool>> onStop = (s, e) =>
			{
				failed = e.Value;
				stopped.Set();
			};
			var log = new System.IO.StringWriter();
			var listener = new System.Diagnostics.TextWriterTraceListener(log);
			System.Diagnostics.Trace.Listeners.Add(listener);
			provider.OperationStop += onStop;
			try
			{
				provider.StartSearch(mode);
				Assert.True(stopped.Wait(TimeSpan.FromSeconds(60)), "The search did not end.");
				listener.Flush();
				Assert.False(failed, "The search failed: " + log);
			}
			finally
			{
				provider.OperationStop -= onStop;
				System.Diagnostics.Trace.Listeners.Remove(listener);
			}
		}

		private static string[] Found(IDbObjectFindProvider provider)
		{
			return provider.Results.Select(r => r.ObjectType + ":" + r.Name).OrderBy(s => s, StringComparer.Ordinal).ToArray();
		}

		private static void WithDatabase(Action<IDataConnectionSupport> test)
		{
			ShellHost.Start("Ent");
			IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
			IDataConnection connection = connections.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IDataConnectionSupport support = connection.ConnectionSupport;
			foreach (string statement in new[]
			{
				"DROP DATABASE IF EXISTS " + Database,
				"CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".invoices (id INT NOT NULL PRIMARY KEY, invoice_no VARCHAR(20) NOT NULL, customer VARCHAR(40) NULL, paid TINYINT NOT NULL DEFAULT 0)",
				"CREATE TABLE " + Database + ".ledger (id INT NOT NULL PRIMARY KEY, amount DECIMAL(10,2) NULL)",
				"CREATE VIEW " + Database + ".open_invoices AS SELECT i.id, i.customer FROM " + Database + ".invoices i JOIN " + Database + ".ledger l ON l.id = i.id WHERE i.paid = 0",
				"CREATE PROCEDURE " + Database + ".close_invoice(p_id INT)\nBEGIN\n  /* audited by the night job */\n  UPDATE ledger SET amount = 0 WHERE id = p_id;\n  UPDATE invoices SET paid = 1 WHERE id = p_id;\nEND",
				"CREATE FUNCTION " + Database + ".invoice_total(x DECIMAL(10,2)) RETURNS DECIMAL(10,2) DETERMINISTIC RETURN round(x * 1.2, 2)",
				"INSERT INTO " + Database + ".invoices VALUES (1, 'A-1', 'ACME Ltd', 0), (2, 'A-2', 'Globex', 0), (3, 'A-3', 'acme gmbh', 1)",
				"INSERT INTO " + Database + ".ledger VALUES (1, 10), (2, 20), (3, 30)"
			})
			{
				QueryHelper.ExecuteNonQuery(support, statement, null);
			}
			try
			{
				test(support);
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE " + Database, null);
				connections.RemoveConnection(connection);
			}
		}
	}
}
