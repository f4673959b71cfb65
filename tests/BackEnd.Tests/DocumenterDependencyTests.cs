/*
 * Creates backend_docdeps with two tables, a view, a function, a procedure and a trigger, then
 * hands MySqlDbObject handles for them to the dependency builder the provider registers as
 * "Database". The builder must be initialized with the database list, the objects grouped by type
 * key and the open connection before BuildDependencies runs. The result is flattened into one
 * sorted, comma-joined "dependent>target" string per dependent name, so the comparison ignores
 * order. The database is dropped in finally whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The MySQL "Database" dependency builder the describer's DependeciesBuilder resolves, against the server in
	/// BACKEND_TEST_MYSQL: each view, routine and trigger depends on what its text names, in its own database or another.
	/// </summary>
	public class DocumenterDependencyTests
	{
		private const string Database = "backend_docdeps";

		[Fact]
		public void EachObjectDependsOnTheObjectsItsTextNames ()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			ShellHost.Start("Ent");
			IDataConnectionSupport support = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString).ConnectionSupport;
			support.Open();
			// The procedure names audit, lower_email and active_customers without a database
			// prefix; the expected edges show they are matched within backend_docdeps.
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
				"CREATE TABLE " + Database + ".customers (customer_id INT NOT NULL PRIMARY KEY, email VARCHAR(100))",
				"CREATE TABLE " + Database + ".audit (email VARCHAR(100))",
				"CREATE VIEW " + Database + ".active_customers AS SELECT customer_id, email FROM " + Database + ".customers",
				"CREATE FUNCTION " + Database + ".lower_email(x VARCHAR(100)) RETURNS VARCHAR(100) DETERMINISTIC RETURN LOWER(x)",
				"CREATE PROCEDURE " + Database + ".copy_emails() INSERT INTO audit SELECT lower_email(email) FROM active_customers",
				"CREATE TRIGGER " + Database + ".customers_bi BEFORE INSERT ON " + Database + ".customers FOR EACH ROW SET NEW.email = LOWER(NEW.email)" })
				QueryHelper.ExecuteNonQuery(support, statement, null);
			try
			{
				// Every handle is in the same database, and its type string is also its dictionary
				// key.
				Func<string, string, IDbObject> create = (type, name) => new MySqlDbObject(support, Database, name, type);
				Dictionary<string, IList<IDbObject>> objects = new Dictionary<string, IList<IDbObject>>
				{
					{ "Table", new List<IDbObject> { create("Table", "customers"), create("Table", "audit") } },
					{ "View", new List<IDbObject> { create("View", "active_customers") } },
					{ "Function", new List<IDbObject> { create("Function", "lower_email") } },
					{ "Procedure", new List<IDbObject> { create("Procedure", "copy_emails") } },
					{ "Trigger", new List<IDbObject> { create("Trigger", "customers_bi") } },
				};
				IDependencyBuilder builder = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IDependencyBuilder>("Database");
				builder.Initialize(new[] { Database }, objects, support, support.ServerInformation, null, null);
				// Keyed by object name, so ToDictionary would throw on two dependents sharing a
				// name; the names here are unique. For example, copy_emails yields three edges,
				// ordered by target.
				Dictionary<string, string> dependencies = builder.BuildDependencies()
					.ToDictionary(pair => pair.Key.Name, pair => string.Join(",", pair.Value.Select(d => d.DbObject.Name + ">" + d.DependsOn.Name).OrderBy(n => n)));
				Assert.Equal("active_customers>customers", dependencies["active_customers"]);
				Assert.Equal("copy_emails>active_customers,copy_emails>audit,copy_emails>lower_email", dependencies["copy_emails"]);
				Assert.Equal("customers_bi>customers", dependencies["customers_bi"]);
				// Objects that depend on nothing get no entry at all, not an empty one.
				Assert.False(dependencies.ContainsKey("customers"));
				Assert.False(dependencies.ContainsKey("lower_email"));
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE IF EXISTS " + Database, null);
			}
		}
	}
}
