using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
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

		/// <summary>
		/// A pooled task that runs what the test gives it.
		/// </summary>
		private sealed class PooledTask : SourceControlTask
		{
			public static Func<CancellationToken, System.Threading.Tasks.Task> Body = token => System.Threading.Tasks.Task.CompletedTask;

			public PooledTask(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
				: base(model, context)
			{
			}

			protected override System.Threading.Tasks.Task ExecuteCoreAsync(CancellationToken cancellationToken)
			{
				return Body(cancellationToken);
			}
		}

		private sealed class Steps : ISourceControlTaskListener
		{
			public readonly List<string> Seen = new List<string>();

			public void OnPrepareTasks(SourceControlOperation operation, IEnumerable<ISourceControlTask> tasks)
			{
				Seen.Add(operation + " " + tasks.Count());
			}

			public void OnTaskProgress(ISourceControlTask task)
			{
				Seen.Add(task.TaskType + "/" + task.Operation + " " + new[] { "Waiting", "Active", "Done", "Error" }[(int)task.State] + (task.Error != null ? " " + task.Error.Message : string.Empty));
			}
		}

		/// <summary>
		/// A refresh-like action: one compare step, run by a pooled task.
		/// </summary>
		private sealed class CompareAction : yK.SourceControlActionHandler
		{
			private yK.OperationStep step;

			public CompareAction(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context)
				: base(model, context)
			{
			}

			protected override SourceControlOperation GetActionType()
			{
				return SourceControlOperation.Refresh;
			}

			protected override void PrepareTasks(List<ISourceControlTask> tasks)
			{
				step = new yK.OperationStep(SourceControlTaskType.Compare, SourceControlLocation.Database, SourceControlLocation.SourceFolder);
				tasks.Add(step);
			}

			protected override async System.Threading.Tasks.Task ExecuteActionAsync(yK.sFs actionParams)
			{
				yK.ActionHandlerPool pool = Context.ServerRepository;
				SourceControlTask task = pool.Acquire(SourceControlTaskType.Compare);
				try
				{
					await task.ExecuteAsync(actionParams.rFh(), step);
				}
				finally
				{
					pool.Release(task);
				}
			}

			private Devart.SytaTor.SourceControl.Committing.CommitContext Context
			{
				get { return GetOutputWindowController(); }
			}
		}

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

		[Fact]
		public void ThePoolHandsOutAsManyTasksOfATypeAsItsSlotsAndReusesReleasedOnes()
		{
			ShellHost.StartWithFeatures("Ent", new[] { "SourceControl" });
			LinkWizardModel model = new LinkWizardModel();
			using (Devart.SytaTor.SourceControl.Committing.CommitContext context = new Devart.SytaTor.SourceControl.Committing.CommitContext(ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId), model))
			{
				yK.ActionHandlerPool pool = context.ServerRepository;
				pool.Register(SourceControlTaskType.Compare, typeof(PooledTask), 2);
				Assert.Throws<ArgumentException>(() => pool.Register(SourceControlTaskType.Compare, typeof(PooledTask)));
				Assert.Throws<ArgumentException>(() => pool.Acquire(SourceControlTaskType.Checkin));

				SourceControlTask first = pool.Acquire(SourceControlTaskType.Compare);
				SourceControlTask second = pool.Acquire(SourceControlTaskType.Compare);
				Assert.NotSame(first, second);
				Assert.Throws<InvalidOperationException>(() => pool.Acquire(SourceControlTaskType.Compare));
				pool.Release(first);
				Assert.Throws<InvalidOperationException>(() => pool.Release(first));
				Assert.Same(first, pool.Acquire(SourceControlTaskType.Compare));
			}
		}

		[Fact]
		public void AnActionPublishesItsStepsAndReportsThemUntilItFailsAndEmptiesTheChangeLists()
		{
			ShellHost.StartWithFeatures("Ent", new[] { "SourceControl" });
			LinkWizardModel model = new LinkWizardModel();
			IDbObject orders = new MySqlDbObject(null, "shop", "orders", "Table");
			Steps steps = new Steps();
			using (Devart.SytaTor.SourceControl.Committing.CommitContext context = new Devart.SytaTor.SourceControl.Committing.CommitContext(ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId), model) { Facade = steps })
			{
				context.ServerRepository.Register(SourceControlTaskType.Compare, typeof(PooledTask), 1);
				CompareAction action = new CompareAction(model, context);
				yK.OperationStep refresh = new yK.OperationStep(SourceControlOperation.Refresh, SourceControlLocation.None, SourceControlLocation.None);

				PooledTask.Body = token => System.Threading.Tasks.Task.CompletedTask;
				action.RunAsync(new yK.XF4(), refresh).GetAwaiter().GetResult();
				Assert.Equal(new[] { "None/Refresh Active", "Refresh 1", "Compare/None Active", "Compare/None Done", "None/Refresh Done" }, steps.Seen);

				// A failing step fails the action: the lists the document shows are emptied.
				steps.Seen.Clear();
				model.GetNewObjects().Add(new ComparisonObjectTreeNode(orders, null, SourceControlComparisonState.InSource));
				PooledTask.Body = token => throw new InvalidOperationException("no server");
				Assert.Throws<InvalidOperationException>(() => action.RunAsync(new yK.XF4(), refresh).GetAwaiter().GetResult());
				Assert.Empty(model.GetNewObjects());
				Assert.Equal(new[] { "None/Refresh Active", "Refresh 1", "Compare/None Active", "Compare/None Error no server", "None/Refresh Error no server" }, steps.Seen);

				// A cancelled run starts no step: the task reports nothing.
				steps.Seen.Clear();
				yK.XF4 cancelled = new yK.XF4();
				cancelled.nFv(new CancellationToken(true));
				PooledTask.Body = token => System.Threading.Tasks.Task.CompletedTask;
				Assert.Throws<OperationCanceledException>(() => action.RunAsync(cancelled, refresh).GetAwaiter().GetResult());
				Assert.Equal(new[] { "None/Refresh Active", "Refresh 1", "None/Refresh Error The operation was canceled." }, steps.Seen);
			}
		}

		[Fact]
		public void TheDocumentsEngineRefillsItsChangeListsFindsACommitsDependenciesAndCommitsTheCheckedRows()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			ShellHost.StartWithFeatures("Ent", new[] { "SourceControl" });
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
			foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Db, "CREATE DATABASE " + Db,
				"CREATE TABLE " + Db + ".orders (id INT NOT NULL PRIMARY KEY)", "CREATE TABLE " + Db + ".customers (id INT NOT NULL PRIMARY KEY)",
				"CREATE VIEW " + Db + ".order_ids AS SELECT id FROM " + Db + ".orders" })
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			string root = Path.Combine(Path.GetTempPath(), "backend-scdoc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(root);
			try
			{
				DatabaseToVersionControlLink link = new DatabaseToVersionControlLink { Database = Db, RepositoryInfo = RepositoryInfo.CreateWorkingFolder(Path.Combine(root, "repo")) };
				link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
				ISourceControlOptions options = container.Resolve<ISourceControlOptions>();
				options.SourceFolderPath = link.SourceFolderPath;
				options.DatabaseFolderPath = Path.Combine(root, "DF");
				options.IncludeDependencies = true;
				LinkWizardModel model = new LinkWizardModel { Link = link, Options = options };
				Steps steps = new Steps();
				using (LinkOperationsManager manager = new LinkOperationsManager(container, model) { Listener = steps })
				{
					manager.RefreshAsync().GetAwaiter().GetResult();
					Assert.Equal(new[] { "customers", "order_ids", "orders" }, model.GetNewObjects().Select(o => o.Source.Name).OrderBy(n => n, StringComparer.Ordinal));
					Assert.Empty(model.GetModifiedObjects());
					Assert.Empty(model.GetDeletedObjects());
					Assert.Contains("Compare/None Done", steps.Seen);

					// Committing the view alone asks for the table it reads, which is not committed either.
					ComparisonObjectTreeNode view = model.GetNewObjects().Single(o => o.Source.Name == "order_ids");
					ICollection<ISchemaComparisonObject> dependencies = manager.GetDependenciesAsync(new[] { view }, SourceControlOperation.Commit).GetAwaiter().GetResult();
					Assert.Equal("orders", ((IDbObject)Assert.Single(dependencies).Source).Name);
					Assert.Equal("orders", model.GetNewObjectDependencies().Single(d => d.Key.Name == "order_ids").Value.Single().DependsOn.Name);
					// The tables' own dependencies (for their static data) are those of tables alone.
					Assert.Empty(manager.GetTableDependencies(model.GetNewObjectDependencies()));

					// Commit writes the checked rows' scripts alone; the other stays in the commit list.
					ComparisonObjectTreeNode orders = model.GetNewObjects().Single(o => o.Source.Name == "orders");
					manager.CommitAsync(new[] { view, orders }, "orders").GetAwaiter().GetResult();
					Assert.True(File.Exists(ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "Table", "orders")));
					Assert.True(File.Exists(ScriptFolderUtils.GetObjectFilePath(link.SourceFolderPath, "View", "order_ids")));
					Assert.Equal("customers", Assert.Single(model.GetNewObjects()).Source.Name);

					// A change of the committed table shows in the commit list after a refresh.
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "ALTER TABLE " + Db + ".orders ADD COLUMN total INT", null);
					manager.RefreshAsync().GetAwaiter().GetResult();
					ComparisonObjectTreeNode changed = model.GetNewObjects().Single(o => o.Source.Name == "orders");
					Assert.Equal(SourceControlComparisonState.Different, changed.State);
					Assert.Equal("Modify", new jEIq(changed).ChangeType);
				}
			}
			finally
			{
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				if (Directory.Exists(root))
					Directory.Delete(root, true);
			}
		}
	}
}
