using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.ExecutionListener;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The warnings before a script runs and the notifications after it, in the studio as its start starts it (which turns
	/// on the execution listener and its warnings for the Ent edition). Connections of this program have no category, so the
	/// rules are those of "any category".
	/// </summary>
	public class ExecutionWarningsTests
	{
		private static readonly Guid MySqlRulesProvider = new Guid("59F90733-4D68-4FDF-82A7-F0FCBF5460AA");

		/// <summary>
		/// Publishes each script's before-run event in the studio and answers its warning with "Don't execute"; returns the
		/// texts of the warnings shown for each script, null where none was.
		/// </summary>
		private static string[] Warnings (params string[] scripts)
		{
			string[] result = new string[scripts.Length];
			StudioHost.Run("Ent", shell =>
			{
				using (DontExecuteAnswer answer = new DontExecuteAnswer())
				{
					for (int i = 0; i < scripts.Length; i++)
					{
						answer.Texts.Clear();
						BeforeScriptExecuteEventArgs args = new BeforeScriptExecuteEventArgs(scripts[i], MySqlRulesProvider, Guid.Empty);
						ServiceManager.Events.GetEvent<BeforeScriptExecuteEvent>().Publish(args);
						Assert.Equal(answer.Texts.Count > 0, args.CancelExecution);
						result[i] = answer.Texts.Count > 0 ? answer.Texts[0] : null;
					}
				}
			});
			return result;
		}

		/// <summary>
		/// The text of the studio's notification window of that caption, which the test then closes; null when none opens
		/// within the time.
		/// </summary>
		private static string Notification (string caption, int milliseconds)
		{
			Form shown = null;
			System.Threading.SpinWait.SpinUntil(() =>
			{
				Application.DoEvents();
				shown = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == caption);
				return shown != null;
			}, milliseconds);
			if (shown == null)
				return null;
			string text = Descendants(shown).OfType<Label>().Single().Text;
			shown.Close();
			return text;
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
			// No edition turns on the fragments a nowarn comment keeps from the rules.
			Assert.Equal("The DELETE statement at line 2 has no WHERE clause and deletes all rows of t.", warnings[2]);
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
		public void RulesTurnedOffAndScriptSizeAreSavedAndReadBack ()
		{
			string fileName = null;
			string[] rules = null;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					fileName = OptionStore.GetFileName("ExecutionWarningsOptions");
					IExecutionWarningsOptions edit = (IExecutionWarningsOptions)ServiceManager.Options.StartEditGroup("ExecutionWarningsOptions");
					rules = edit.GetActiveDefinitions(MySqlRulesProvider, Guid.Empty).Select(rule => rule.Name).Take(2).ToArray();
					Assert.Equal(2, rules.Length);
					edit.RemoveCategoryRule(Guid.Empty, rules[0]);
					edit.MaxScriptSize = 1234;
					ServiceManager.Options.FinishEditGroup("ExecutionWarningsOptions", true);
				});

				StudioHost.Run("Ent", shell =>
				{
					IExecutionWarningsOptions options = (IExecutionWarningsOptions)ServiceManager.Options.GetOptionGroup("ExecutionWarningsOptions");
					Assert.Equal(1234, options.MaxScriptSize);
					string[] active = options.GetActiveDefinitions(MySqlRulesProvider, Guid.Empty).Select(rule => rule.Name).ToArray();
					Assert.DoesNotContain(rules[0], active);
					Assert.Contains(rules[1], active);
				});
			}
			finally
			{
				if (fileName != null)
					System.IO.File.Delete(fileName);
			}
		}

		[Fact]
		public void LongRunShowsANotificationAfterItEnds ()
		{
			StudioHost.Run("Ent", shell =>
			{
				QueryExecutedEventArgs args = new QueryExecutedEventArgs
				{
					FileName = System.IO.Path.Combine("scripts", "a.sql"),
					Status = ExecutionStatus.Disconnect,
					Duration = TimeSpan.FromSeconds(3),
					ConnectionSupport = new MySqlDataConnectionSupport("Server=127.0.0.1")
				};
				// Shorter than the ten seconds a run must last.
				ServiceManager.Events.GetEvent<QueryExecutedEvent>().Publish(args);
				Assert.Null(Notification("Disconnected", 500));

				args.Duration = new TimeSpan(0, 1, 2, 5);
				ServiceManager.Events.GetEvent<QueryExecutedEvent>().Publish(args);
				Assert.Equal("Document: a.sql" + Environment.NewLine + "Duration: 01:02:05", Notification("Disconnected", 5000));
			});
		}

		/// <summary>
		/// A click on the notification of a run of a document still open makes that document the active one again.
		/// </summary>
		[Fact]
		public void ClickOnANotificationActivatesTheDocumentThatRan ()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				IDocument ran = ServiceManager.Documents.ActiveDocument;
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				Assert.NotSame(ran, ServiceManager.Documents.ActiveDocument);
				ServiceManager.Events.GetEvent<QueryExecutedEvent>().Publish(new QueryExecutedEventArgs { Moniker = ran.Moniker, FileName = ran.Name, Status = ExecutionStatus.Succeed, Duration = TimeSpan.FromSeconds(20), ConnectionSupport = new MySqlDataConnectionSupport("Server=127.0.0.1") });
				Form shown = null;
				System.Threading.SpinWait.SpinUntil(() =>
				{
					Application.DoEvents();
					shown = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == "Query executed successfully");
					return shown != null && shown.Visible;
				}, 5000);
				Label text = Descendants(shown).OfType<Label>().Single();
				System.Drawing.Point at = text.PointToScreen(new System.Drawing.Point(text.Width / 2, text.Height / 2));
				System.Diagnostics.Process.Start("xdotool", "mousemove --sync " + at.X + " " + at.Y + " click 1").WaitForExit();
				// The window the closed notification hands the focus back to may be activated after the click.
				System.Threading.SpinWait.SpinUntil(() =>
				{
					Application.DoEvents();
					return false;
				}, 2000);
				Assert.Same(ran, ServiceManager.Documents.ActiveDocument);
			});
		}

		[Fact]
		public void OpenTransactionIsRemindedOfAfterARun ()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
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
					Assert.Equal("Document: " + document.Name + Environment.NewLine + "Open transactions: 1", Notification("Transaction is still open", 20000));

					document.Text = "COMMIT;";
					document.Execute();
					Execute(connection, "DROP DATABASE backend_execl");
				}
			});
		}

		/// <summary>
		/// Answers the program's execution warnings as the user would, with "Don't execute" (the button of the message box
		/// on screen), and keeps their texts; the connection asked for before a run is Connection.
		/// </summary>
		private sealed class DontExecuteAnswer : IDisposable
		{
			public readonly List<string> Texts = new List<string>();
			public IDataConnection Connection;
			private readonly Timer timer = new Timer { Interval = 50 };

			public DontExecuteAnswer ()
			{
				timer.Tick += (sender, e) =>
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
					{
						if (form.Controls["connection"] is ComboBox connections && form.Visible)
						{
							connections.SelectedItem = Connection;
							form.AcceptButton.PerformClick();
							continue;
						}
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
		/// New SQL of the studio run by its Execute command: with no connection, the user chooses one of the program's and a
		/// database; it has no category, so the defaults turn every rule on. A DELETE without a WHERE is stopped, one with a
		/// WHERE runs; the server's error is shown.
		/// </summary>
		[Fact]
		public void ExecuteRunsTheSqlDocumentOnAChosenConnectionAndStopsADeleteWithoutAWhere ()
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
					answer.Connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString + ";Database=backend_sqldoc");
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
					var document = (Devart.SytaTor.ScriptSupport.MySql.SqlDocument)ServiceManager.Documents.ActiveDocument;
					Devart.Shell.Core.Interfaces.Services.Command.ICommand execute = ServiceManager.Commands.FindCommand("Execute", "Standard");
					document.Text = "DELETE FROM t;";
					ServiceManager.Commands.InvokeCommand(execute, null);
					Assert.Equal("backend_sqldoc", document.DatabaseName);
					Assert.Equal("The DELETE statement at line 1 has no WHERE clause and deletes all rows of t.", answer.Texts.Single());
					document.Text = "DELETE FROM t WHERE id = 1;";
					ServiceManager.Commands.InvokeCommand(execute, null);
					Assert.Single(answer.Texts);
					using (System.Data.IDbCommand command = connection.CreateCommand())
					{
						command.CommandText = "SELECT GROUP_CONCAT(id) FROM backend_sqldoc.t";
						Assert.Equal("2", command.ExecuteScalar());
					}
					Messages messages = new Messages();
					ServiceManager.Container.RegisterInstance<IMessageService>(messages);
					document.Text = "SELEC 1;";
					ServiceManager.Commands.InvokeCommand(execute, null);
					Assert.Contains("SQL syntax", messages.Shown.Single());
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

		/// <summary>
		/// The Execution Warnings page of the Options dialog shows the category's row with its rules ticked; a click on the
		/// Delete rule's box unticks it, and the rules and the script size set there are kept across a restart.
		/// </summary>
		[Fact]
		public void RuleUntickedAndScriptSizeSetOnTheOptionPageAreSavedAndReadBack ()
		{
			string fileName = null;
			Func<IExecutionWarningsOptions, string[]> active = options => options.GetActiveDefinitions(MySqlRulesProvider, Guid.Empty).Select(rule => rule.Name).ToArray();
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					fileName = OptionStore.GetFileName("ExecutionWarningsOptions");
					StudioOptionsTests.EditPage("ExecutionWarningsOptionsPage", page =>
					{
						DevExpress.XtraGrid.GridControl grid = (DevExpress.XtraGrid.GridControl)page.Controls.Find("gcWarnings", true).Single();
						DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
						// A row for "any category", the one category of the program's connections; a column for each MySQL rule.
						Assert.Equal(1, grid.Rows.Count);
						Assert.Equal("Category", view.Columns["CategoryName"].Caption);
						Assert.Equal(ExecutionWarningsSR.AnyCategoryDisplayName, grid.Rows[0].Cells[grid.Columns["colCategoryName"].Index].FormattedValue);
						DataGridViewCell delete = grid.Rows[0].Cells[grid.Columns["colMySqlDelete"].Index];
						Assert.Equal(true, delete.FormattedValue);
						StudioHost.Click(delete);
						System.Threading.SpinWait.SpinUntil(() =>
						{
							Application.DoEvents();
							return Equals(false, delete.FormattedValue);
						}, 5000);
						Assert.Equal(false, delete.FormattedValue);
						((DevExpress.XtraEditors.SpinEdit)page.Controls.Find("udMaxScriptSize", true).Single()).Value = 2048;
					});
					IExecutionWarningsOptions options = (IExecutionWarningsOptions)ServiceManager.Options.GetOptionGroup("ExecutionWarningsOptions");
					Assert.Equal(2048, options.MaxScriptSize);
					Assert.DoesNotContain("MySqlDelete", active(options));
				});

				StudioHost.Run("Ent", shell =>
				{
					IExecutionWarningsOptions options = (IExecutionWarningsOptions)ServiceManager.Options.GetOptionGroup("ExecutionWarningsOptions");
					Assert.Equal(2048, options.MaxScriptSize);
					Assert.Equal(new[] { "MySqlTruncate", "MySqlUpdate" }, active(options).OrderBy(name => name));
				});
			}
			finally
			{
				if (fileName != null)
					System.IO.File.Delete(fileName);
			}
		}
	}
}
