using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Category;
using Devart.Shell.UI.Forms.Options;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.ExecutionListener;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The warnings before a script runs, through the shell: no edition turns on the execution listener's features (they
	/// belong to the window shell, which adds its own features as SytaTorShell does), so the shell here is MainShell with
	/// those features added on top of the edition's.
	/// </summary>
	public class ExecutionWarningsTests
	{
		private static readonly Guid MySqlRulesProvider = new Guid("59F90733-4D68-4FDF-82A7-F0FCBF5460AA");

		/// <summary>
		/// The studio's services the listeners use (messages, connection categories, notifications) are there before the
		/// shell loads its modules, as in the studio shell.
		/// </summary>
		private sealed class WarningsShell : Shell2.MainShell
		{
			public readonly RecordingMessages Messages = new RecordingMessages();
			public readonly Categories Categories = new Categories();
			public readonly Notifications Notifications = new Notifications();

			public WarningsShell ()
				: base(new ShellInitParameters(new Product.ProductInfo()))
			{
			}

			protected override void InitializeFeatures (IFeaturesContainer featuresContainer)
			{
				base.InitializeFeatures(featuresContainer);
				featuresContainer.AddFeature("ExecutionListener");
				featuresContainer.AddFeature("ExecutionWarnings");
				featuresContainer.AddFeature("ExecutionWarningsIgnoreCodeFragments");
				featuresContainer.AddFeature("NotificationsOptionsPage");
				featuresContainer.AddFeature("Autotest");
				ServiceManager.Container.RegisterInstance<IMessageService>(Messages);
				ServiceManager.Container.RegisterInstance<ICategoryService>(Categories);
				ServiceManager.Container.RegisterInstance<INotificationService>(Notifications);
			}
		}

		/// <summary>
		/// Keeps the notifications shown.
		/// </summary>
		private sealed class Notifications : INotificationService
		{
			public readonly System.Collections.Concurrent.BlockingCollection<NotificationInfo> Shown = new System.Collections.Concurrent.BlockingCollection<NotificationInfo>();

			public void ShowNotivication (NotificationInfo notification)
			{
				Shown.Add(notification);
			}
		}

		/// <summary>
		/// Answers every message with "Don't execute" and keeps the texts.
		/// </summary>
		private sealed class RecordingMessages : IMessageService
		{
			public readonly List<string> Texts = new List<string>();

			public int ShowMessage (IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Texts.Add(text);
				return 0;
			}

			public void ShowError (IWin32Window owner, string text)
			{
				Texts.Add(text);
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		private sealed class Categories : ICategoryService, ICategoryProvider
		{
			private readonly List<ICategory> categories = new List<ICategory>();

			public event EventHandler<EventArgs<ICategory>> CategoryAdded;

			public event EventHandler<EventArgs<ICategory>> CategoryRemoved;

			public ICategoryProvider GetCategoryProvider (Guid providerId)
			{
				return this;
			}

			public IEnumerable<ICategory> GetCategories ()
			{
				return categories;
			}

			public void Add (ICategory category)
			{
				categories.Add(category);
				CategoryAdded?.Invoke(this, new EventArgs<ICategory>(category));
			}
		}

		private static readonly ICategory Production = new Category(Guid.NewGuid(), "Production", CategoryShape.Circle, System.Drawing.Color.Red);

		/// <summary>
		/// Starts the shell (which attaches the execution listener module) and adds a Production connection category (which
		/// turns on every rule for it); returns the texts of the warnings shown for each script, null where none was.
		/// </summary>
		private static string[] Warnings (params string[] scripts)
		{
			ShellHost.SetLicence("Ent");
			using (WarningsShell shell = new WarningsShell())
			{
				shell.Start();
				shell.Categories.Add(Production);
				string[] result = new string[scripts.Length];
				for (int i = 0; i < scripts.Length; i++)
				{
					shell.Messages.Texts.Clear();
					BeforeScriptExecuteEventArgs args = new BeforeScriptExecuteEventArgs(scripts[i], MySqlRulesProvider, Production.Id);
					ServiceManager.Events.GetEvent<BeforeScriptExecuteEvent>().Publish(args);
					Assert.Equal(shell.Messages.Texts.Count > 0, args.CancelExecution);
					result[i] = shell.Messages.Texts.Count > 0 ? shell.Messages.Texts[0] : null;
				}
				Environment.ExitCode = 0;
				return result;
			}
		}

		[Fact]
		public void PublishedScriptIsCheckedBeforeItRuns ()
		{
			string[] warnings = Warnings(
				"DELETE FROM t;",
				"DELETE FROM t WHERE id = 1;",
				"/* nowarn */\nDELETE FROM t;",
				"TRUNCATE TABLE t;");
			Assert.Equal("The DELETE statement at line 1 has no WHERE clause and deletes all rows of t.", warnings[0]);
			Assert.Null(warnings[1]);
			Assert.Null(warnings[2]);
			Assert.Equal("The TRUNCATE statement at line 1 deletes all rows of t.", warnings[3]);
		}

		[Fact]
		public void UpdateWarnsOnlyWithoutWhere ()
		{
			string[] warnings = Warnings(
				"UPDATE t SET a = 1;",
				"UPDATE t SET a = 1 WHERE id = 2;",
				"SELECT 1;\n\nupdate `db`.`t` set a = 1");
			Assert.Contains("UPDATE statement at line 1", warnings[0]);
			Assert.Null(warnings[1]);
			Assert.Equal("The UPDATE statement at line 3 has no WHERE clause and updates all rows of `db`.`t`.", warnings[2]);
		}

		[Fact]
		public void DeleteRuleFollowsStatementsAndBlocks ()
		{
			string[] warnings = Warnings(
				"DELETE FROM db.t",
				"DELETE FROM a WHERE x = 1; DELETE FROM b;",
				"DELIMITER $$\nCREATE PROCEDURE p()\nBEGIN\n  DELETE FROM t;\nEND$$\nDELIMITER ;\nCALL p();",
				"DELIMITER $$\nCREATE PROCEDURE p()\nBEGIN\n  DELETE FROM t;\nEND$$\nDELIMITER ;\nDELETE FROM u;",
				"SELECT 'DELETE FROM t;' -- DELETE FROM t;\n# DELETE FROM t;\n/* DELETE FROM t; */",
				"/*!40101 DELETE FROM t */;");
			Assert.Contains("rows of db.t", warnings[0]);
			Assert.Contains("rows of b", warnings[1]);
			Assert.Null(warnings[2]);
			Assert.Equal("The DELETE statement at line 7 has no WHERE clause and deletes all rows of u.", warnings[3]);
			Assert.Null(warnings[4]);
			Assert.Contains("rows of t", warnings[5]);
		}

		[Fact]
		public void NoWarnLastsUntilEndNoWarn ()
		{
			string[] warnings = Warnings(
				"-- nowarn\nTRUNCATE t;\nUPDATE t SET a = 1;",
				"/* nowarn */ DELETE FROM a; /* endnowarn */ DELETE FROM b;",
				"/* nowarn please */ DELETE FROM a;");
			Assert.Null(warnings[0]);
			Assert.Contains("rows of b", warnings[1]);
			Assert.Contains("rows of a", warnings[2]);
		}

		[Fact]
		public void PerCategoryRulesAreSavedAndReadBack ()
		{
			Guid category = Guid.NewGuid();
			string fileName = null;
			string[] rules;
			try
			{
				ShellHost.SetLicence("Ent");
				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					fileName = OptionStore.GetFileName("ExecutionWarningsOptions");
					IExecutionWarningsOptions edit = (IExecutionWarningsOptions)ServiceManager.Options.StartEditGroup("ExecutionWarningsOptions");
					rules = edit.GetAvailableDefinitions(MySqlRulesProvider).Select(rule => rule.Name).Take(2).ToArray();
					Assert.Equal(2, rules.Length);
					edit.AddCategoryRule(category, rules[0]);
					edit.AddCategoryRule(category, rules[1]);
					edit.RemoveCategoryRule(category, rules[0]);
					edit.MaxScriptSize = 1234;
					ServiceManager.Options.FinishEditGroup("ExecutionWarningsOptions", true);
				}

				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					IExecutionWarningsOptions options = (IExecutionWarningsOptions)ServiceManager.Options.GetOptionGroup("ExecutionWarningsOptions");
					Assert.Equal(1234, options.MaxScriptSize);
					Assert.Equal(new[] { rules[1] }, options.GetActiveDefinitions(MySqlRulesProvider, category).Select(rule => rule.Name));
				}
			}
			finally
			{
				Environment.ExitCode = 0;
				if (fileName != null)
					System.IO.File.Delete(fileName);
			}
		}
		[Fact]
		public void LongRunShowsANotificationAfterItEnds ()
		{
			ShellHost.SetLicence("Ent");
			using (WarningsShell shell = new WarningsShell())
			{
				shell.Start();
				QueryExecutedEventArgs args = new QueryExecutedEventArgs
				{
					FileName = System.IO.Path.Combine("scripts", "a.sql"),
					Status = ExecutionStatus.Disconnect,
					Duration = TimeSpan.FromSeconds(3),
					ConnectionSupport = new MySqlDataConnectionSupport("Server=127.0.0.1")
				};
				// Shorter than the ten seconds a run must last.
				ServiceManager.Events.GetEvent<QueryExecutedEvent>().Publish(args);
				Assert.Equal(0, shell.Notifications.Shown.Count);

				args.Duration = new TimeSpan(0, 1, 2, 5);
				ServiceManager.Events.GetEvent<QueryExecutedEvent>().Publish(args);
				NotificationInfo notification = shell.Notifications.Shown.Single();
				Assert.Equal("Disconnected", notification.Caption);
				Assert.Equal("Document: a.sql" + Environment.NewLine + "Duration: 01:02:05", notification.Text);
				Assert.Equal(7000, notification.AutoHideDelay);
				Assert.Equal(new System.Drawing.Size(48, 48), notification.Image.Size);
				Environment.ExitCode = 0;
			}
		}

		[Fact]
		public void OpenTransactionIsRemindedOfAfterARun ()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				Notifications notifications = new Notifications();
				ServiceManager.Container.RegisterInstance<INotificationService>(notifications);
				using (MySqlDataConnectionSupport connection = new MySqlDataConnectionSupport(connectionString))
				{
					connection.Open();
					Execute(connection, "CREATE OR REPLACE DATABASE backend_execl");
					Execute(connection, "CREATE TABLE backend_execl.t (id INT PRIMARY KEY) ENGINE=InnoDB");
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
					var document = (Devart.SytaTor.ScriptSupport.MySql.SqlDocument)ServiceManager.Documents.ActiveDocument;
					document.ConnectionSupport = new MySqlDataConnectionSupport(connectionString);
					document.DatabaseName = "backend_execl";
					document.Text = "START TRANSACTION;\nINSERT INTO t VALUES (1);";
					document.Execute();
					// The count is taken in the background and shown on the main thread, whose messages the test pumps.
					Assert.True(System.Threading.SpinWait.SpinUntil(() => { Application.DoEvents(); return notifications.Shown.Count > 0; }, 20000));
					NotificationInfo notification = notifications.Shown.Take();
					Assert.Equal("Transaction is still open", notification.Caption);
					Assert.Equal("Document: " + document.Name + Environment.NewLine + "Open transactions: 1", notification.Text);

					document.Text = "COMMIT;";
					document.Execute();
					Execute(connection, "DROP DATABASE backend_execl");
				}
			});
		}

		/// <summary>
		/// Answers the program's execution warnings as the user would, with "Don't execute" (the button of the message box
		/// on screen), and keeps their texts.
		/// </summary>
		private sealed class DontExecuteAnswer : IDisposable
		{
			public readonly List<string> Texts = new List<string>();
			private readonly Timer timer = new Timer { Interval = 50 };

			public DontExecuteAnswer ()
			{
				timer.Tick += (sender, e) =>
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
					{
						Button button = Descendants(form).OfType<Button>().FirstOrDefault(b => b.Text == ExecutionWarningsSR.DontExecute && b.Visible);
						if (button == null)
							continue;
						Texts.Add(Descendants(form).OfType<Label>().First().Text);
						button.PerformClick();
					}
				};
				timer.Start();
			}

			public void Dispose ()
			{
				timer.Dispose();
			}
		}

		private static IEnumerable<Control> Descendants (Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		/// <summary>
		/// New SQL of the studio on a connection of no category: the defaults turn every rule on for "any category".
		/// </summary>
		[Fact]
		public void ASqlDocumentRunsItsDeleteWithAWhereAndIsStoppedWithout ()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				using (DontExecuteAnswer answer = new DontExecuteAnswer())
				using (MySqlDataConnectionSupport connection = new MySqlDataConnectionSupport(connectionString))
				{
					connection.Open();
					Execute(connection, "CREATE OR REPLACE DATABASE backend_sqldoc");
					Execute(connection, "CREATE TABLE backend_sqldoc.t (id INT)");
					Execute(connection, "INSERT INTO backend_sqldoc.t VALUES (1), (2)");
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
					var document = (Devart.SytaTor.ScriptSupport.MySql.SqlDocument)ServiceManager.Documents.ActiveDocument;
					document.ConnectionSupport = new MySqlDataConnectionSupport(connectionString);
					document.DatabaseName = "backend_sqldoc";
					document.Text = "DELETE FROM t;";
					document.Execute();
					Assert.Equal("The DELETE statement at line 1 has no WHERE clause and deletes all rows of t.", answer.Texts.Single());
					document.Text = "DELETE FROM t WHERE id = 1;";
					document.Execute();
					Assert.Single(answer.Texts);
					using (System.Data.IDbCommand command = connection.CreateCommand())
					{
						command.CommandText = "SELECT GROUP_CONCAT(id) FROM backend_sqldoc.t";
						Assert.Equal("2", command.ExecuteScalar());
					}
					Execute(connection, "DROP DATABASE backend_sqldoc");
				}
			});
		}

		private static void Execute (MySqlDataConnectionSupport connection, string sql)
		{
			using (System.Data.IDbCommand command = connection.Connection.CreateCommand())
			{
				command.CommandText = sql;
				command.ExecuteNonQuery();
			}
		}

		[Fact]
		public void ScriptSizeSetOnTheOptionPageIsSavedAndReadBack ()
		{
			string fileName = null;
			try
			{
				ShellHost.SetLicence("Ent");
				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					shell.Categories.Add(Production);
					fileName = OptionStore.GetFileName("ExecutionWarningsOptions");
					Type pageType = shell.ExportedTypes.Single(t => t.GetCustomAttribute<OptionPageAttribute>()?.Id == "ExecutionWarningsOptionsPage");
					using (OptionPage page = (OptionPage)Activator.CreateInstance(pageType, true))
					using (Form form = new Form { Width = 500, Height = 350 })
					{
						page.Dock = DockStyle.Fill;
						form.Controls.Add(page);
						form.Show();
						page.LoadToControls();
						Application.DoEvents();
						DevExpress.XtraGrid.GridControl grid = (DevExpress.XtraGrid.GridControl)page.Controls.Find("gcWarnings", true).Single();
						DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
						// A row for "any category" and one for Production; a column for each MySQL rule.
						Assert.Equal(2, grid.ListSource.Count);
						Assert.Equal("Category", view.Columns["CategoryName"].Caption);
						Assert.Contains(view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>(), c => c.FieldName == "MySqlDelete");
						DevExpress.XtraEditors.SpinEdit size = (DevExpress.XtraEditors.SpinEdit)page.Controls.Find("udMaxScriptSize", true).Single();
						size.Value = 2048;
						Application.DoEvents();
						page.ApplyChanges();
					}
					Assert.Equal(2048, ((IExecutionWarningsOptions)ServiceManager.Options.GetOptionGroup("ExecutionWarningsOptions")).MaxScriptSize);
				}

				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					Assert.Equal(2048, ((IExecutionWarningsOptions)ServiceManager.Options.GetOptionGroup("ExecutionWarningsOptions")).MaxScriptSize);
				}
			}
			finally
			{
				Environment.ExitCode = 0;
				if (fileName != null)
					System.IO.File.Delete(fileName);
			}
		}

		[Fact]
		public void NotificationsPageTurnsTheTransactionReminderOff ()
		{
			string fileName = null;
			try
			{
				ShellHost.SetLicence("Ent");
				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					fileName = OptionStore.GetFileName("ExecutionNotificationsOptions");
					Type pageType = shell.ExportedTypes.Single(t => t.GetCustomAttribute<OptionPageAttribute>()?.Id == "Notifications" && t.GetCustomAttribute<OptionPageAttribute>().Feature == "NotificationsOptionsPage");
					using (OptionPage page = (OptionPage)Activator.CreateInstance(pageType, true))
					using (Form form = new Form())
					{
						page.Dock = DockStyle.Fill;
						form.Controls.Add(page);
						form.Show();
						page.LoadToControls();
						Application.DoEvents();
						Devart.Windows.Forms.XtraEditors.DCheckEdit reminder = (Devart.Windows.Forms.XtraEditors.DCheckEdit)page.Controls.Find("chkEnableTransactionReminder", true).Single();
						Assert.True(reminder.Checked);
						reminder.Checked = false;
						page.ApplyChanges();
					}
				}

				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					Assert.False(ServiceManager.Options.GetValue<bool>("ExecutionNotificationsOptions", "EnableTransactionReminder"));
					Assert.True(ServiceManager.Options.GetValue<bool>("ExecutionNotificationsOptions", "EnableNotifications"));
				}
			}
			finally
			{
				Environment.ExitCode = 0;
				if (fileName != null)
					System.IO.File.Delete(fileName);
			}
		}
	}
}
