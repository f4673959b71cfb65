using System;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Snapshot;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The comparison sides the wizards offer besides a live database, read by the MySQL comparison engine as the shell
	/// serves it (server in BACKEND_TEST_MYSQL).
	/// </summary>
	public class CompareWizardTests
	{
		private const string Db = "backend_cmpwiz_snap";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		[Fact]
		public void SnapshotOfADatabaseComparesEqualToItUntilTheDatabaseChanges()
		{
			if (ConnectionString == null)
				return;
			ShellHost.Start("Ent");
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
			string path = Path.Combine(Path.GetTempPath(), "backend_cmpwiz.snap");
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db, "CREATE TABLE " + Db + ".t (id INT PRIMARY KEY, v VARCHAR(10))", "CREATE VIEW " + Db + ".w AS SELECT id FROM " + Db + ".t" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			try
			{
				IDatabaseMetadataProvider database = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
				database.Open();
				SnapshotMetadataProvider.Save(path, new SnapshotInfo { DatabaseName = Db, ServerName = connection.ConnectionSupport.Name, Date = DateTime.Now }, database.GetObjects());

				ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
				comparison.SourceProvider = new SnapshotMetadataProvider(container, path);
				comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
				comparison.Start();
				Assert.Equal(Db, ((SnapshotMetadataProvider)comparison.SourceProvider).SnapshotInfo.DatabaseName);
				Assert.Equal(new[] { "t", "w" }, comparison.Result.ComparisonObjects.Select(o => o.Name).OrderBy(n => n));
				Assert.All(comparison.Result.ComparisonObjects, o => Assert.Equal(ComparisonState.Equal, o.State));

				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "ALTER TABLE " + Db + ".t ADD COLUMN n INT", null);
				comparison.Start();
				Assert.NotEqual(ComparisonState.Equal, comparison.Result.ComparisonObjects.Single(o => o.Name == "t").State);
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				File.Delete(path);
			}
		}

		[Fact]
		public void AFileThatIsNoSnapshotIsRefused()
		{
			string path = Path.Combine(Path.GetTempPath(), "backend_cmpwiz_bad.snap");
			File.WriteAllText(path, "<Project />");
			try
			{
				Assert.Throws<InvalidSnapshotException>(() => new SnapshotMetadataProvider(null, path).Open());
				Assert.Throws<InvalidSnapshotException>(() => new SnapshotMetadataProvider(null, path + ".missing").Open());
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
