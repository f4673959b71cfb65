using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.SourceControl.Actions.Logic;
using Devart.SytaTor.VersionControl;
using kB4N;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The change lists of the source-control document: its rows over the compared objects of a linked database (the server
	/// in BACKEND_TEST_MYSQL), their order (by the comparison's object types, a table's static data beside the table), the
	/// rows' change types and linked check boxes, and the selection a command hands the lists.
	/// </summary>
	public class SourceControlDocumentTests
	{
		private const string Db = "backend_scdoc";

		private sealed class DataNode : ComparisonObjectTreeNode
		{
			public DataNode(IDbObject source, IDbObject target, SourceControlComparisonState state)
				: base(source, target, state)
			{
			}

			public override ComparisonObjectType GetComparisonObjectType()
			{
				return ComparisonObjectType.Data;
			}
		}

		[Fact]
		public void CommitRowsListTheDatabasesUncommittedObjectsInTheComparisonsTypeOrder()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			ShellHost.StartWithFeatures("Ent", new[] { "SourceControl" });
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db,
				"CREATE TABLE " + Db + ".orders (id INT NOT NULL PRIMARY KEY)",
				"CREATE VIEW " + Db + ".all_orders AS SELECT id FROM " + Db + ".orders",
				"CREATE TABLE " + Db + ".customers (id INT NOT NULL PRIMARY KEY)" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			string root = Path.Combine(Path.GetTempPath(), "backend-scdoc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(root);
			try
			{
				DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
				link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
				SourceControlModel model = new SourceControlModel(link, Path.Combine(root, "DF"));
				new SourceControlEngine(model).InitializeAsync(CancellationToken.None).GetAwaiter().GetResult();

				List<IChangeItem> rows = model.ComparedDatabaseRevisions.Select(r => (IChangeItem)new jEIq(new ComparisonObjectTreeNode(r.ComparisonObject))).ToList();
				rows.Sort(new yK.ObjectTypeOrderComparer(new List<string> { "Table", "View" }));
				Assert.Equal(new[] { "Table customers Add", "Table orders Add", "View all_orders Add" }, rows.Select(r => r.Type + " " + r.ObjectName + " " + r.ChangeType));
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				if (Directory.Exists(root))
					Directory.Delete(root, true);
			}
		}

		[Fact]
		public void ATablesStaticDataRowSortsBesideTheTableAndFollowsItsCheckBox()
		{
			IDbObject customers = new MySqlDbObject(null, "shop", "customers", "Table");
			IDbObject orders = new MySqlDbObject(null, "shop", "orders", "Table");
			IDbObject view = new MySqlDbObject(null, "shop", "a_view", "View");
			jEIq table = new jEIq(new ComparisonObjectTreeNode(orders, orders, SourceControlComparisonState.Different));
			jEIq data = new jEIq(new DataNode(orders, orders, SourceControlComparisonState.InTarget));
			table.Parent = data;
			data.Parent = table;
			List<IChangeItem> rows = new List<IChangeItem>
			{
				new jEIq(new ComparisonObjectTreeNode(view, null, SourceControlComparisonState.InSource)),
				data,
				new jEIq(new ComparisonObjectTreeNode(null, customers, SourceControlComparisonState.InTarget)),
				table
			};
			rows.Sort(new yK.ObjectTypeOrderComparer(new List<string> { "Table", "View" }));
			Assert.Equal(new[] { "Table customers Remove", "Table orders Modify", "StaticData orders (Data) Remove", "View a_view Add" },
				rows.Select(r => r.Type + " " + r.ObjectName + " " + r.ChangeType));

			// A data row's change type follows its state; a conflict row's is always the conflict text.
			Assert.Equal("Modify", new jEIq(new DataNode(orders, orders, SourceControlComparisonState.BothChanged)).ChangeType);
			Assert.Equal("Conflict", new HEIP(new ComparisonObjectTreeNode(view, null, SourceControlComparisonState.InSource)).ChangeType);

			// The static data goes with its table and back.
			table.Checked = true;
			Assert.True(data.Checked);
			data.Checked = false;
			Assert.False(table.Checked);

			// Static data last: the rest by type name, the static data by name in the direction asked.
			IChangeItem other = new EEI0(new DataNode(customers, customers, SourceControlComparisonState.Different));
			rows.Add(other);
			rows.Sort(new yK.StaticDataLastComparer(true));
			Assert.Equal(new[] { "customers", "orders", "a_view", "customers (Data)", "orders (Data)" }, rows.Select(r => r.ObjectName));
		}

		[Fact]
		public void ASelectionMatchesRowsByTypeAndNameAndIgnoresChangesWhileLocked()
		{
			IDbObject orders = new MySqlDbObject(null, "shop", "orders", "Table");
			IChangeItem ordersRow = new jEIq(new ComparisonObjectTreeNode(orders, null, SourceControlComparisonState.InSource));
			IChangeItem otherType = new jEIq(new ComparisonObjectTreeNode(new MySqlDbObject(null, "shop", "orders", "View"), null, SourceControlComparisonState.InSource));
			ObjectSelection selection = new ObjectSelection();
			selection.Add(orders);
			Assert.True(selection.Contains(ordersRow));
			Assert.False(selection.Contains(otherType));

			selection.IsLocked = true;
			selection.Clear();
			selection.Add(otherType);
			Assert.True(selection.Contains(ordersRow));
			Assert.False(selection.Contains(otherType));

			selection.IsLocked = false;
			selection.SelectAll = true;
			Assert.True(selection.Contains(otherType));
			selection.Clear();
			Assert.False(selection.Contains(ordersRow));
		}
	}
}
