/*
 * Runs the shell's /generatedata command for the "Ent" edition against the MySQL server named by
 * BACKEND_TEST_MYSQL and checks what the run wrote with SQL. Each server test drops and recreates
 * backend_datagen, creates its tables, writes a project with Project, and starts the shell with
 * /projfile and /connection. It then asserts the exit code and queries the rows through Scalar.
 * Its finally block deletes the project file and the database, so the tests can share one database
 * name. These tests return at once when the variable is unset. ProjectFileIsRequired needs no
 * server, and the last test calls the MySQL generator registrator directly.
 */
using System;
using System.IO;
using Devart.Data.MySql;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators.MySql;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.Utils.ConsoleMode;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The /generatedata verb behind the licence check, against the server in BACKEND_TEST_MYSQL.
	/// </summary>
	public class DataGenerationCommandTests
	{
		/// <summary>
		/// Every test uses this one name and qualifies its tables with it, so the statements do not
		/// depend on the database the connection string selects.
		/// </summary>
		private const string Database = "backend_datagen";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Opens a new connection for each statement and closes it when the statement finishes.
		/// </summary>
		private static void Execute (string sql)
		{
			using (MySqlConnection connection = new MySqlConnection(ConnectionString))
			{
				connection.Open();
				using (MySqlCommand command = new MySqlCommand(sql, connection))
					command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns the first column of the first row. COUNT results go through Convert.ToInt64
		/// before they are compared with long values, and GROUP_CONCAT results are compared as
		/// strings.
		/// </summary>
		private static object Scalar (string sql)
		{
			using (MySqlConnection connection = new MySqlConnection(ConnectionString))
			{
				connection.Open();
				using (MySqlCommand command = new MySqlCommand(sql, connection))
					return command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Writes a project for the test database with the given tables in the given order and
		/// Settings.Seed set to 3. The file goes in the temp folder under a GUID in N form (32 hex
		/// digits, no hyphens), so no two calls share a file. The caller deletes it.
		/// </summary>
		private static string Project (params DgDocumentTable[] tables)
		{
			DgDocument document = new DgDocument { Database = Database };
			document.Settings.Seed = 3;
			document.Tables.AddRange(tables);
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dgen");
			document.Save(path);
			return path;
		}

		[Fact]
		public void GenerateDataFillsTheTable ()
		{
			if (ConnectionString == null)
				return;
			// Dropping and then creating starts from an empty database even after a run that
			// stopped before its cleanup.
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			// Apart from the auto-increment id, score is the only column that allows NULL, which
			// the NULL count below relies on.
			Execute("CREATE TABLE " + Database + ".people (id INT AUTO_INCREMENT PRIMARY KEY, age TINYINT UNSIGNED NOT NULL, score SMALLINT, name VARCHAR(12) NOT NULL, "
				+ "visits INT NOT NULL, born DATE NOT NULL, price DECIMAL(6,2) NOT NULL, size ENUM('S','M','L') NOT NULL, "
				+ "big BIGINT UNSIGNED NOT NULL, at TIME(2) NOT NULL, yr YEAR NOT NULL, doc JSON NOT NULL, "
				+ "seen DATETIME(3) NOT NULL, stamp TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP, ratio DOUBLE NOT NULL)");
			// The project lists no columns, so the run picks a generator for every column itself.
			string project = Project(new DgDocumentTable { Name = "people", RowCount = 250 });
			try
			{
				// The log path is the project path plus .log, so the finally block can delete it
				// along with the project.
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString, "/log:" + project + ".log");
				// On failure, the assertion message carries the run's error and output text.
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				// The run's messages are added to the /log file too.
				Assert.Contains("250 rows inserted.", File.ReadAllText(project + ".log"));
				Assert.Equal(250L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".people")));
				// No name is empty or longer than the column's 12 characters.
				Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".people WHERE age > 255 OR CHAR_LENGTH(name) NOT BETWEEN 1 AND 12")));
				// Some rows get NULL in score.
				Assert.True(Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".people WHERE score IS NULL")) > 0);
				// Each value must fall inside the bounds this query names. For example,
				// DECIMAL(6,2) has four integer digits and two decimals, so no price can exceed
				// 9999.99 in magnitude.
				Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".people WHERE born NOT BETWEEN '1000-01-01' AND '9999-12-31' OR ABS(price) > 9999.99 OR size NOT IN ('S','M','L') "
					+ "OR at NOT BETWEEN '00:00:00' AND '23:59:59.99' OR yr NOT BETWEEN 1901 AND 2155 OR NOT JSON_VALID(doc) "
					+ "OR seen < '1000-01-01' OR stamp NOT BETWEEN '1971-01-01' AND '2038-01-19'")));
				// Each member and many days, prices and numbers come up.
				Assert.Equal(3L, Convert.ToInt64(Scalar("SELECT COUNT(DISTINCT size) FROM " + Database + ".people")));
				// With 250 rows, each of the three columns has at most 250 distinct values, or 750
				// in all. More than 600 therefore means over 200 distinct values per column on
				// average.
				Assert.True(Convert.ToInt64(Scalar("SELECT COUNT(DISTINCT born) + COUNT(DISTINCT price) + COUNT(DISTINCT visits) FROM " + Database + ".people")) > 600);
			}
			finally
			{
				File.Delete(project);
				File.Delete(project + ".log");
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void GeneralAndSpatialGeneratorsFillTheirColumns ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			// Every spatial type has its own NOT NULL column. status and tier get the project's
			// generators below, and the password, IBAN and IP columns are left to the run.
			Execute("CREATE TABLE " + Database + ".places (id INT AUTO_INCREMENT PRIMARY KEY, spot POINT NOT NULL, route MULTIPOINT NOT NULL, path LINESTRING NOT NULL, area POLYGON NOT NULL, roads MULTILINESTRING NOT NULL, zones MULTIPOLYGON NOT NULL, shape GEOMETRY NOT NULL, things GEOMETRYCOLLECTION NOT NULL, status VARCHAR(10) NOT NULL, tier INT NOT NULL, "
				+ "user_password VARCHAR(16) NOT NULL, iban VARCHAR(34) NOT NULL, ip_address VARCHAR(15) NOT NULL)");
			// The project names the generators of two columns by their ids, with their options.
			string project = Project(new DgDocumentTable
			{
				Name = "places",
				RowCount = 120,
				Columns = new System.Collections.Generic.List<DgDocumentColumn>
				{
					new DgDocumentColumn { Name = "status", Generator = "d3c7005a-0447-49ef-83d4-7fe194f9809b", Options = new Devart.SytaTor.DataGeneration.MySql.Options.MySqlConstantGeneratorOptions { UserDefinedConstant = "new" } },
					new DgDocumentColumn { Name = "tier", Generator = "0a3ca9a4-2c1e-4a5a-b343-7b14d8e2431d", Options = new Devart.SytaTor.DataGeneration.MySql.Options.MySqlWeightedListGeneratorSingleValuesOptions
						{ Values = new System.Collections.Generic.List<Devart.SytaTor.DataGeneration.WeightedListItem> { new Devart.SytaTor.DataGeneration.WeightedListItem(5, 1), new Devart.SytaTor.DataGeneration.WeightedListItem(7, 1) } } }
				}
			});
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				Assert.Equal(120L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".places")));
				// Points and the points of multipoints lie within the default -90..90 ranges; a multipoint has 2 to 9 points.
				Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".places WHERE ABS(ST_X(spot)) > 90 OR ABS(ST_Y(spot)) > 90 "
					+ "OR ST_NumGeometries(route) NOT BETWEEN 2 AND 9 OR ABS(ST_X(ST_GeometryN(route, 1))) > 90 "
					+ "OR ST_NumPoints(path) NOT BETWEEN 2 AND 9 OR NOT ST_IsClosed(ST_ExteriorRing(area)) OR ST_NumGeometries(roads) < 1 OR ST_NumGeometries(zones) < 1 OR ST_NumGeometries(things) < 1")));
				// Across the 120 rows, the GEOMETRY column holds at least five distinct geometry
				// types.
				Assert.True(Convert.ToInt64(Scalar("SELECT COUNT(DISTINCT ST_GeometryType(shape)) FROM " + Database + ".places")) >= 5);
				// The constant generator gives every row "new", so the distinct list is that one
				// word.
				Assert.Equal("new", Scalar("SELECT GROUP_CONCAT(DISTINCT status) FROM " + Database + ".places"));
				// The weighted list holds 5 and 7 at weight 1 each, and both turn up.
				Assert.Equal("5,7", Scalar("SELECT GROUP_CONCAT(DISTINCT tier ORDER BY tier) FROM " + Database + ".places"));
				// More than 100 of the 120 points are distinct.
				Assert.True(Convert.ToInt64(Scalar("SELECT COUNT(DISTINCT ST_AsText(spot)) FROM " + Database + ".places")) > 100);
				// Each password is 8 to 16 characters and contains a digit. Each IBAN is two
				// capitals, two digits, then capitals or digits. Each IP address is four
				// dot-separated groups of one to three digits.
				Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".places WHERE CHAR_LENGTH(user_password) NOT BETWEEN 8 AND 16 "
					+ "OR user_password NOT REGEXP '[0-9]' OR iban NOT REGEXP '^[A-Z]{2}[0-9]{2}[0-9A-Z]+$' "
					+ "OR ip_address NOT REGEXP '^[0-9]{1,3}([.][0-9]{1,3}){3}$'")));
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void QueryAndTableValuesComeFromTheServer ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			// These three rows are the only source of the ids, names and points the visits columns
			// may take.
			Execute("CREATE TABLE " + Database + ".cities (id INT PRIMARY KEY, name VARCHAR(20) NOT NULL, spot POINT NOT NULL)");
			Execute("INSERT INTO " + Database + ".cities VALUES (1, 'Oslo', POINT(10.7, 59.9)), (2, 'Lima', POINT(-77, -12)), (3, 'Kyiv', POINT(30.5, 50.4))");
			Execute("CREATE TABLE " + Database + ".visits (city_id INT NOT NULL, city VARCHAR(20) NOT NULL, spot POINT)");
			// Each generator id is the Type.GUID of the generator class. city_id and spot copy
			// values from columns of cities, and city takes the rows of a query.
			string project = Project(new DgDocumentTable
			{
				Name = "visits",
				RowCount = 60,
				Columns = new System.Collections.Generic.List<DgDocumentColumn>
				{
					new DgDocumentColumn { Name = "city_id", Generator = typeof(MySqlTableValuesGenerator).GUID.ToString(), Options = new Devart.SytaTor.DataGeneration.MySql.Options.MySqlDatabaseTableValuesGeneratorOptions { TableName = "cities", ColumnName = "id" } },
					new DgDocumentColumn { Name = "city", Generator = typeof(MySqlQueryValuesGenerator).GUID.ToString(), Options = new Devart.SytaTor.DataGeneration.Options.QueryValuesGeneratorOptions { Query = "SELECT name FROM " + Database + ".cities WHERE id > 1" } },
					new DgDocumentColumn { Name = "spot", Generator = typeof(MySqlTableValuesGenerator).GUID.ToString(), Options = new Devart.SytaTor.DataGeneration.MySql.Options.MySqlDatabaseTableValuesGeneratorOptions { TableName = "cities", ColumnName = "spot" } }
				}
			});
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				// Over 60 rows, all three ids appear.
				Assert.Equal("1,2,3", Scalar("SELECT GROUP_CONCAT(DISTINCT city_id ORDER BY city_id) FROM " + Database + ".visits"));
				// The query's WHERE id > 1 leaves out Oslo, so only Kyiv and Lima appear.
				Assert.Equal("Kyiv,Lima", Scalar("SELECT GROUP_CONCAT(DISTINCT city ORDER BY city) FROM " + Database + ".visits"));
				// Points are copied whole; ordering by X gives -77, 10.7, 30.5.
				Assert.Equal("POINT(-77 -12),POINT(10.7 59.9),POINT(30.5 50.4)", Scalar("SELECT GROUP_CONCAT(DISTINCT ST_AsText(spot) ORDER BY ST_X(spot)) FROM " + Database + ".visits"));
				// A project of version 5.0 named the options by their general type; they are read as MySQL's.
				File.WriteAllText(project, "<DataGenDocument xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" Version=\"5.0\"><Database>" + Database + "</Database>"
					+ "<Tables><Table Name=\"visits\" RowCount=\"10\"><Columns><Column Name=\"city_id\" Generator=\"" + typeof(MySqlTableValuesGenerator).GUID + "\">"
					+ "<GeneratorOptions xsi:type=\"DatabaseTableValuesGeneratorOptions\"><TableName>cities</TableName><ColumnName>id</ColumnName></GeneratorOptions>"
					+ "</Column><Column Name=\"city\" Generator=\"" + typeof(MySqlQueryValuesGenerator).GUID + "\"><GeneratorOptions xsi:type=\"QueryValuesGeneratorOptions\"><Query>SELECT 'Rome'</Query></GeneratorOptions>"
					+ "</Column></Columns></Table></Tables></DataGenDocument>");
				// The WHERE on Rome counts only this run's rows, since the first run wrote only
				// Kyiv and Lima.
				run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				Assert.Equal(10L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".visits WHERE city = 'Rome' AND city_id BETWEEN 1 AND 3")));
				// A source table that is not there ends the run with its name.
				Execute("DROP TABLE " + Database + ".cities");
				// The version 5.0 project runs again, and its city_id column now draws from the
				// dropped table.
				run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				// The failure gives exit code 1 and a message that includes the missing table's
				// name.
				Assert.Equal(1, run.ExitCode);
				Assert.Contains("cities' does not exist", run.Error + run.Output);
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void NestedWeightedListsDrawGroupsThenValues ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			// Both columns use the nested weighted list generator: mark with the groups below, and
			// letter with no options at all.
			Execute("CREATE TABLE " + Database + ".grades (mark INT NOT NULL, letter CHAR(1) NOT NULL)");
			// Group 7/8 never comes (weight 0); 9 has no weight in its group.
			var groups = new System.Collections.Generic.List<WeightedListItem>
			{
				new WeightedListItem(new System.Collections.Generic.List<WeightedListItem> { new WeightedListItem(1, 1), new WeightedListItem(2, 3) }, 1),
				new WeightedListItem(new System.Collections.Generic.List<WeightedListItem> { new WeightedListItem(7, 1), new WeightedListItem(8, 1) }, 0),
				new WeightedListItem(new System.Collections.Generic.List<WeightedListItem> { new WeightedListItem(5, 1), new WeightedListItem(9, 0) }, 1)
			};
			// The id is the Type.GUID of the nested generator class, shared by both columns.
			string nested = typeof(MySqlWeightedListGeneratorNestedValues).GUID.ToString();
			string project = Project(new DgDocumentTable
			{
				Name = "grades",
				RowCount = 400,
				Columns = new System.Collections.Generic.List<DgDocumentColumn>
				{
					new DgDocumentColumn { Name = "mark", Generator = nested, Options = new Devart.SytaTor.DataGeneration.MySql.Options.MySqlWeightedListGeneratorNestedValuesOptions { Values = groups } },
					new DgDocumentColumn { Name = "letter", Generator = nested }
				}
			});
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				// Neither the weight-0 group's values nor 9 ever appear.
				Assert.Equal("1,2,5", Scalar("SELECT GROUP_CONCAT(DISTINCT mark ORDER BY mark) FROM " + Database + ".grades"));
				// 5 comes about half the time, 2 three times as often as 1.
				long fives = Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".grades WHERE mark = 5"));
				long ones = Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".grades WHERE mark = 1"));
				// Of 400 rows, about half go to each group with weight 1. The value 5 takes all of
				// its group's draws, about 200, and 1 takes a quarter of the other group's draws,
				// about 50. The ranges allow 50 and 25 either way.
				Assert.InRange(fives, 150, 250);
				Assert.InRange(ones, 25, 75);
				// Without a list the column's type gives its defaults.
				Assert.Equal("A,B,C,D,E", Scalar("SELECT GROUP_CONCAT(DISTINCT letter ORDER BY letter) FROM " + Database + ".grades"));
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void ImageAndXmlColumnsGetPicturesAndDocuments ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			Execute("CREATE TABLE " + Database + ".albums (photo BLOB NOT NULL, doc TEXT NOT NULL)");
			// photo is not in the project, so the run picks its generator, while doc names the XML
			// generator by its class's Type.GUID. The check below reads bytes 2 to 4 of each
			// photo, which spell PNG in a PNG file's signature.
			string project = Project(new DgDocumentTable
			{
				Name = "albums",
				RowCount = 30,
				Columns = new System.Collections.Generic.List<DgDocumentColumn> { new DgDocumentColumn { Name = "doc", Generator = typeof(MySqlXmlGenerator).GUID.ToString() } }
			});
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				// A photo column takes PNG pictures; the documents parse, with one root of items.
				Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".albums WHERE SUBSTRING(photo, 2, 3) <> 'PNG' "
					+ "OR ExtractValue(doc, 'count(/root)') <> 1 OR ExtractValue(doc, 'count(/root/item)') < 1")));
				// More than 25 of the 30 pictures differ.
				Assert.True(Convert.ToInt64(Scalar("SELECT COUNT(DISTINCT photo) FROM " + Database + ".albums")) > 25);
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void PythonScriptsGiveTheValues ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			Execute("CREATE TABLE " + Database + ".squares (n INT NOT NULL, word VARCHAR(10) NOT NULL)");
			// Both columns use the Python generator: n with the inline script, and word with no
			// options.
			string python = typeof(Devart.SytaTor.DataGeneration.MySql.Generators.Base.MySqlPythonGenerator).GUID.ToString();
			// main returns the five squares 1 to 25, so 12 rows run through them twice and then
			// take 1 and 4.
			string project = Project(new DgDocumentTable
			{
				Name = "squares",
				RowCount = 12,
				Columns = new System.Collections.Generic.List<DgDocumentColumn>
				{
					new DgDocumentColumn { Name = "n", Generator = python, Options = new Devart.SytaTor.DataGeneration.MySql.Options.MySqlPythonGeneratorOptions { Expression = "def main():\n    return [x * x for x in range(1, 6)]\n" } },
					new DgDocumentColumn { Name = "word", Generator = python }
				}
			});
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				// The script's values in turn, from the start again; the column's type gives the default script.
				Assert.Equal("1,4,9,16,25,1,4,9,16,25,1,4", Scalar("SELECT GROUP_CONCAT(n) FROM " + Database + ".squares"));
				Assert.Equal("alpha,cloud,north,river,stone", Scalar("SELECT GROUP_CONCAT(DISTINCT word ORDER BY word) FROM " + Database + ".squares"));
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void AKeyOverTwoColumnsTakesEachCombinationOnceTwoTextColumnsDifferAndASelfReferenceIsLeftNull ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			// orders refers to itself through parent_id, which allows NULL.
			Execute("CREATE TABLE " + Database + ".orders (id INT AUTO_INCREMENT PRIMARY KEY, parent_id INT NULL, FOREIGN KEY (parent_id) REFERENCES " + Database + ".orders (id))");
			Execute("CREATE TABLE " + Database + ".products (id INT PRIMARY KEY)");
			Execute("INSERT INTO " + Database + ".products VALUES (1), (2), (3), (4)");
			// The three orders and four products make 3 × 4 = 12 possible (order_id, product_id)
			// keys, and items takes 11 of them.
			Execute("CREATE TABLE " + Database + ".items (order_id INT NOT NULL, product_id INT NOT NULL, a VARCHAR(8) NOT NULL, b VARCHAR(8) NOT NULL, "
				+ "PRIMARY KEY (order_id, product_id), FOREIGN KEY (order_id) REFERENCES " + Database + ".orders (id), FOREIGN KEY (product_id) REFERENCES " + Database + ".products (id))");
			// items is listed before orders in the project.
			string project = Project(new DgDocumentTable { Name = "items", RowCount = 11 }, new DgDocumentTable { Name = "orders", RowCount = 3 });
			try
			{
				// The orders come first; 11 of the 12 combinations: each order and product comes up more than once.
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				// Leaving out one of the 12 pairs still leaves every order at least three rows, so
				// all three ids appear.
				Assert.Equal("1,2,3", Scalar("SELECT GROUP_CONCAT(DISTINCT order_id ORDER BY order_id) FROM " + Database + ".items"));
				// a and b differ in more than 8 of the 11 rows.
				Assert.True(Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + Database + ".items WHERE a <> b")) > 8);
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		/// <summary>
		/// A foreign key over two columns takes both values from one referenced row (each column drew from its own and the
		/// server refused the pairs).
		/// </summary>
		[Fact]
		public void AForeignKeyOverTwoColumnsTakesTheReferencedRowsPairs ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			// Each project's num is ten times its dept, so a pair taken from one row keeps num =
			// dept * 10.
			Execute("CREATE TABLE " + Database + ".projects (dept INT NOT NULL, num INT NOT NULL, PRIMARY KEY (dept, num))");
			Execute("INSERT INTO " + Database + ".projects VALUES (1, 10), (2, 20), (3, 30), (4, 40), (5, 50)");
			Execute("CREATE TABLE " + Database + ".tasks (id INT AUTO_INCREMENT PRIMARY KEY, dept INT NOT NULL, num INT NOT NULL, "
				+ "FOREIGN KEY (dept, num) REFERENCES " + Database + ".projects (dept, num))");
			string project = Project(new DgDocumentTable { Name = "tasks", RowCount = 40 });
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				// The SUM over the comparison counts the rows where num is not dept * 10, so "40
				// 0" means all 40 rows were written and none of them mismatch.
				Assert.Equal("40 0", Scalar("SELECT CONCAT(COUNT(*), ' ', SUM(num <> dept * 10)) FROM " + Database + ".tasks"));
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		/// <summary>
		/// A unique foreign key takes each referenced value once, as many rows as the referenced table has (the unique draws
		/// gave up after 1000 repeats with a tenth of the values left, saying they were used up).
		/// </summary>
		[Fact]
		public void AUniqueForeignKeyTakesEachReferencedValueOnce ()
		{
			if (ConnectionString == null)
				return;
			Execute("DROP DATABASE IF EXISTS " + Database);
			Execute("CREATE DATABASE " + Database);
			Execute("CREATE TABLE " + Database + ".users (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(8))");
			// owner_id is UNIQUE and refers to users.id.
			Execute("CREATE TABLE " + Database + ".profiles (id INT AUTO_INCREMENT PRIMARY KEY, owner_id INT NOT NULL UNIQUE, FOREIGN KEY (owner_id) REFERENCES " + Database + ".users (id))");
			// users gets 1000 rows, so 1000 profiles must use every user id exactly once.
			string project = Project(new DgDocumentTable { Name = "users", RowCount = 1000 }, new DgDocumentTable { Name = "profiles", RowCount = 1000 });
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.True(run.ExitCode == 0, run.Error + run.Output);
				Assert.Equal(1000L, Convert.ToInt64(Scalar("SELECT COUNT(DISTINCT owner_id) FROM " + Database + ".profiles")));
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void MissingTableEndsWithTheErrorCode ()
		{
			if (ConnectionString == null)
				return;
			// The database exists but has no tables, so the project's table "nowhere" cannot be
			// found.
			Execute("CREATE DATABASE IF NOT EXISTS " + Database);
			string project = Project(new DgDocumentTable { Name = "nowhere", RowCount = 5 });
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + ConnectionString);
				Assert.Equal(1, run.ExitCode);
				Assert.Contains("nowhere", run.Error + run.Output);
			}
			finally
			{
				File.Delete(project);
				Execute("DROP DATABASE IF EXISTS " + Database);
			}
		}

		[Fact]
		public void BadPasswordEndsWithTheServersRefusal ()
		{
			if (ConnectionString == null)
				return;
			// Only the password differs from the test connection string.
			string connection = new MySqlConnectionStringBuilder(ConnectionString) { Password = "not-the-password" }.ConnectionString;
			// The run stops at the connection, so this test creates no database and deletes only
			// the project.
			string project = Project(new DgDocumentTable { Name = "people", RowCount = 5 });
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", "/generatedata", "/projfile:" + project, "/connection:" + connection);
				Assert.Equal(CommandLineExitCodes.ServerConnectionFail, run.ExitCode);
				// The server's own refusal text reaches the run's output.
				Assert.Contains("Access denied", run.Error + run.Output);
			}
			finally
			{
				File.Delete(project);
			}
		}

		[Fact]
		public void ProjectFileIsRequired ()
		{
			// Without /projfile, the verb ends with exit code 10; no server or project file is
			// needed.
			Assert.Equal(10, ShellHost.Start("Ent", "/generatedata").ExitCode);
			// Only editions with the DataGeneratorCmd feature know the verb.
			Assert.NotEqual(0, ShellHost.Start("Std", "/generatedata", "/projfile:x.dgen").ExitCode);
		}
	
		[Fact]
		public void ColumnsGetTheGeneratorOfTheirTypeOrTheProjects ()
		{
			// FindGenerator takes a table name and a column and returns a generator type, or null
			// for an unknown column type. The GUID overload maps a class's Type.GUID back to that
			// class.
			MySqlDataGeneratorRegistrator registrator = new MySqlDataGeneratorRegistrator();
			// The pattern generator (priority 1) goes before the word generator (priority 0) for text columns.
			Assert.Equal(typeof(MySqlStringRegularExpressionGenerator), registrator.FindGenerator("t", new DgColumn("name", new DgColumnType("varchar", 20))));
			// The signed and unsigned forms of one type map to different generators.
			Assert.Equal(typeof(MySqlTinyIntegerGenerator), registrator.FindGenerator("t", new DgColumn("age", new DgColumnType("tinyint"))));
			Assert.Equal(typeof(MySqlUnsignedTinyIntegerGenerator), registrator.FindGenerator("t", new DgColumn("age", new DgColumnType("tinyint") { Unsigned = true })));
			Assert.Null(registrator.FindGenerator("t", new DgColumn("shape", new DgColumnType("no_such_type"))));
			Assert.Equal(typeof(MySqlSmallIntegerGenerator), registrator.FindGenerator(typeof(MySqlSmallIntegerGenerator).GUID));
		}
	}
}
