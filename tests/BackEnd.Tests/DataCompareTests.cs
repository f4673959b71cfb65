using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Data comparison as the shell joins it (002's ExportModule, DataComparer on) with two databases of the server in
	/// BACKEND_TEST_MYSQL, and the rules of a compared table's rows by kind.
	/// </summary>
	public class DataCompareTests
	{
		private const string Db = "backend_cmpdata";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Answers Yes to every question and keeps what was asked or shown.
		/// </summary>
		private sealed class YesMessages : IMessageService
		{
			public readonly List<string> Asked = new List<string>();

			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Asked.Add(text);
				return 0;
			}

			public void ShowError(IWin32Window owner, string text)
			{
				Asked.Add(text);
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		/// <summary>
		/// The data comparison command opens the MySQL data comparison wizard on its connections page with the two
		/// databases the command names; Next leads to the options page, Cancel asks once and, answered Yes, closes the wizard.
		/// </summary>
		[Fact]
		public void DataComparisonCommandOpensItsWizardWithBothSides()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				foreach (string statement in new[] { "CREATE DATABASE IF NOT EXISTS " + Db, "CREATE DATABASE IF NOT EXISTS " + Db + "2" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					string caption = null;
					object source = null, target = null;
					bool empty = false;
					List<string> pages = new List<string>();
					DateTime giveUp = DateTime.Now.AddSeconds(60);
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
							// A wizard that never reaches the pages expected is closed, so the test fails instead of waiting.
							if (shown != null && DateTime.Now > giveUp)
							{
								user.Stop();
								shown.Close();
								return;
							}
							if (shown == null || shown.Page == null || pages.Contains(shown.Page.GetType().Name))
								return;
							pages.Add(shown.Page.GetType().Name);
							if (shown.Page is Devart.SytaTor.Compare.Wizards.MySqlDataComparisonConnectionPage page)
							{
								caption = shown.Text;
								source = page.SourceTargetControl.SourceDestination.GetProperty(DestinationProperty.SchemaName);
								target = page.SourceTargetControl.TargetDestination.GetProperty(DestinationProperty.SchemaName);
								// With no target the page says so and keeps the user on it.
								object connection = page.SourceTargetControl.TargetDestination.GetProperty(DestinationProperty.ConnectionSupport);
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.ConnectionSupport, null);
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.SchemaName, null);
								Find<Button>(shown, "btnNext").PerformClick();
								empty = messages.Asked.Contains(Devart.SytaTor.DbErrorsRes.Comparison_SelectDatabases) && shown.Page == page;
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.ConnectionSupport, connection);
								page.SourceTargetControl.TargetDestination.SetProperty(DestinationProperty.SchemaName, target);
								Find<Button>(shown, "btnNext").PerformClick();
							}
							else
							{
								user.Stop();
								Find<Button>(shown, "btnCancel").PerformClick();
							}
						};
						user.Start();
						ComparisonCommandParameters parameters = new ComparisonCommandParameters { SourceConnection = connection, SourceSchema = Db, TargetConnection = connection, TargetSchema = Db + "2" };
						ICommand command = ServiceManager.Commands.FindCommand("DataComparison", "MySqlDatabaseCompare");
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, parameters));
					}
					Assert.Equal(new[] { "MySqlDataComparisonConnectionPage", "MySqlDataComparisonOptionsPage" }, pages);
					Assert.Contains("Data Comparison", caption);
					Assert.Equal(Db, source);
					Assert.Equal(Db + "2", target);
					Assert.True(empty, string.Join(" / ", messages.Asked));
					Assert.Empty(Application.OpenForms.OfType<WizardForm>());
					// Cancel answered Yes asks once.
					Assert.Single(messages.Asked, text => text == DbStringsRes.AbortWizard);
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db + "2", null);
				}
			});
		}

		/// <summary>
		/// On the data comparison wizard's connections page, the database the source names chosen on the target of the
		/// same connection clears the source's database: the two sides can't name one database. Compare then says to
		/// select both databases and stays on the page, though the connection names that database as its own.
		/// </summary>
		[Fact]
		public void TheSameDatabaseChosenOnBothSidesClearsTheOtherSideAndCompareAsksForBoth()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE DATABASE IF NOT EXISTS " + Db, null);
				IDataConnection named = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString + ";Database=" + Db);
				try
				{
					object source = null, target = null;
					bool stayed = false;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
							if (shown == null || !(shown.Page is Devart.SytaTor.Compare.Wizards.MySqlDataComparisonConnectionPage page))
								return;
							user.Stop();
							Find<DevExpress.XtraEditors.ComboBoxEdit>((Control)page.SourceTargetControl.TargetDestination, "cbDatabase").EditValue = Db;
							source = page.SourceTargetControl.SourceDestination.GetProperty(DestinationProperty.SchemaName);
							target = page.SourceTargetControl.TargetDestination.GetProperty(DestinationProperty.SchemaName);
							Find<Button>(shown, "btnFinish").PerformClick();
							stayed = shown.Visible && shown.Page == page;
							Find<Button>(shown, "btnCancel").PerformClick();
						};
						user.Start();
						ComparisonCommandParameters parameters = new ComparisonCommandParameters { SourceConnection = named, SourceSchema = Db, TargetConnection = named };
						ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("DataComparison", "MySqlDatabaseCompare"), parameters);
					}
					Assert.Null(source);
					Assert.Equal(Db, target);
					Assert.True(stayed);
					Assert.Contains(Devart.SytaTor.DbErrorsRes.Comparison_SelectDatabases, messages.Asked);
					Assert.Null(ServiceManager.Documents.ActiveDocument);
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
				}
			});
		}

		/// <summary>
		/// A table's rows counted by kind, the columns whose values differ, and the include marks of each kind: a row
		/// excluded through its kind's selection stays out of the synchronization script, the others go in.
		/// </summary>
		[Fact]
		public void RowsOfAKindAreCountedAndLeftOutOfTheScriptWhenExcluded()
		{
			TableRecords source = new TableRecords("t", new[] { "id", "name", "price" }, new[] { "id" });
			TableRecords target = new TableRecords("t", new[] { "id", "name", "price", "old" }, new[] { "id" });
			source.Rows.Add(new object[] { 1, "same", 1m });
			source.Rows.Add(new object[] { 2, "new name", 2m });
			source.Rows.Add(new object[] { 3, null, 3m });
			source.Rows.Add(new object[] { 5, "only source", null });
			target.Rows.Add(new object[] { 1, "same", 1m, 0 });
			target.Rows.Add(new object[] { 2, "old name", 2m, 0 });
			target.Rows.Add(new object[] { 3, "was set", 4m, 0 });
			target.Rows.Add(new object[] { 4, "only target", 4m, 0 });
			DataComparisonObject table = new DataComparisonObject(source, target);
			DataComparisonResult result = table.ComparisonResult;

			Assert.Equal(1, result.EqualRecordCount);
			Assert.Equal(2, result.DifferentRecordCount);
			Assert.Equal(1, result.SourceRecordCount);
			Assert.Equal(1, result.TargetRecordCount);
			Assert.Equal(5, result.GetTotalRecords());
			Assert.Equal(new[] { 0, 2, 1 }, result.ColumnsChanges);
			Assert.Equal(DataComparisonObjectValidity.UnmatchedColumns, table.Validity);
			Assert.Contains("old", table.ValidityDescription);

			SyncRecordsStorage different = result.GetRecordsSelection(ComparisonState.Different);
			Assert.True(different.AllIncluded);
			different.ExcludeRecord(1);
			Assert.Equal(1, result.IncludedDifferentRecordCount);
			Assert.False(different.AllIncluded || different.AllExcluded);
			result.GetRecordsSelection(ComparisonState.Target).AllExcluded = true;

			List<string> statements = Script(table);
			Assert.Equal(new[]
			{
				"UPDATE `t` SET `name` = 'new name' WHERE `id` = 2",
				"INSERT INTO `t` (`id`, `name`, `price`) VALUES (5, 'only source', NULL)"
			}, statements);

			different.AllIncluded = true;
			Assert.Contains("UPDATE `t` SET `name` = NULL, `price` = 3 WHERE `id` = 3", Script(table));
		}

		private static List<string> Script(DataComparisonObject table)
		{
			DataSynchronization synchronization = new DataSynchronization(new Devart.SytaTor.Compare.MySql.MySqlDmlGenerator());
			synchronization.Initialize(new ComparisonResult(new IComparisonObject[] { table }), new DataComparisonOptions { DisableForeignKeys = false }, null, null);
			return synchronization.GenerateScript().Statements.ToList();
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}
	}
}
