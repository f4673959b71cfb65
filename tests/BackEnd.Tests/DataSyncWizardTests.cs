using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The data synchronization wizard and the data comparison report dialog, on a comparison of one table of two
	/// databases (server in BACKEND_TEST_MYSQL) made by the MySQL comparison engine the shell serves.
	/// </summary>
	public class DataSyncWizardTests
	{
		private const string SourceDb = "backend_datasync_src";
		private const string TargetDb = "backend_datasync_tgt";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Answers Yes to every question and keeps the texts shown.
		/// </summary>
		private sealed class YesMessages : IMessageService
		{
			public readonly List<string> Shown = new List<string>();

			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Shown.Add(text);
				return 0;
			}

			public void ShowError(IWin32Window owner, string text)
			{
				Shown.Add(text);
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		private static void Run(IDataConnection connection, params string[] statements)
		{
			foreach (string statement in statements)
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
		}

		/// <summary>
		/// One table "t" on both sides: row 1 equal, 2 different, 3 only in the source, 4 only in the target.
		/// </summary>
		private static void CreateDatabases(IDataConnection connection)
		{
			Run(connection,
				"DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb,
				"CREATE DATABASE " + SourceDb, "CREATE DATABASE " + TargetDb,
				"CREATE TABLE " + SourceDb + ".t (id INT PRIMARY KEY, v VARCHAR(20))",
				"CREATE TABLE " + TargetDb + ".t (id INT PRIMARY KEY, v VARCHAR(20))",
				"INSERT INTO " + SourceDb + ".t VALUES (1, 'same'), (2, 'new'), (3, 'only source')",
				"INSERT INTO " + TargetDb + ".t VALUES (1, 'same'), (2, 'old'), (4, 'only target')");
		}

		private static IDataComparison Compare(IIocContainer container, IDataConnection connection)
		{
			IDataComparison comparison = container.Resolve<IDataComparison>();
			comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, SourceDb);
			comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, TargetDb);
			comparison.Start();
			return comparison;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Runs the wizard as the data comparison document does (the wizard the MySQL container gives for
		/// DatabaseSynchronizationWizard&lt;DataComparisonObject&gt;, its synchronization, the target's connection): the
		/// user's hand, on each page shown, runs <paramref name="onPage"/>, then Next, and Finish on the last page.
		/// Returns the pages shown.
		/// </summary>
		private static List<string> RunWizard(IIocContainer container, DataSynchronization synchronization, IDataConnection connection, Action<WizardPage> onPage)
		{
			DatabaseSynchronizationWizard<DataComparisonObject> wizard = container.Resolve<DatabaseSynchronizationWizard<DataComparisonObject>>();
			Assert.IsType<Devart.SytaTor.Compare.Wizards.MySqlDataSynchronizationWizard>(wizard);
			synchronization.RefreshWarnings();
			wizard.SetDatabaseSynchronization(synchronization);
			wizard.ConnectionSupport = connection.ConnectionSupport;
			List<string> pages = new List<string>();
			Exception failure = null;
			using (Timer user = new Timer { Interval = 50 })
			{
				user.Tick += (sender, e) =>
				{
					try
					{
						WizardForm shown = Application.OpenForms.OfType<WizardForm>().FirstOrDefault();
						if (shown == null || shown.Page == null || pages.LastOrDefault() == shown.Page.GetType().Name)
							return;
						pages.Add(shown.Page.GetType().Name);
						onPage(shown.Page);
						Button next = Find<Button>(shown, "btnNext");
						if (next.Enabled && next.Visible)
							next.PerformClick();
						else
						{
							user.Stop();
							Find<Button>(shown, "btnFinish").PerformClick();
						}
					}
					catch (Exception exception)
					{
						failure = exception;
						user.Stop();
						Application.OpenForms.OfType<WizardForm>().FirstOrDefault()?.Close();
					}
				};
				user.Start();
				wizard.Execute();
			}
			Assert.True(failure == null, failure?.ToString());
			Assert.False(wizard.Aborted, string.Join(", ", pages));
			return pages;
		}

		/// <summary>
		/// The data synchronization wizard on a comparison of one table (equal, different, source-only and target-only
		/// rows): saved to the file typed on the output page, Next through the options and the additional scripts to the
		/// summary, Finish; the synchronization then writes the INSERT, UPDATE and DELETE to that file. Run again with
		/// "execute on the target", the wizard asks before it changes the target database, and the script run leaves
		/// every row equal.
		/// </summary>
		[Fact]
		public void DataSynchronizationWizardSavesAndRunsTheScriptThatLeavesEveryRowEqual()
		{
			if (ConnectionString == null)
				return;
			using (ShellHost.StartWithFeatures("Ent", new[] { "DataComparer" }).Shell)
			using (Control mainWindow = new Control())
			{
				YesMessages messages = new YesMessages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				// The summary page works its plan out on a thread of its own and hands it to the main window's thread.
				mainWindow.CreateControl();
				ServiceManager.Container.RegisterInstance<System.ComponentModel.ISynchronizeInvoke>(mainWindow);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string file = Path.Combine(Path.GetTempPath(), "backend_datasync_script");
				CreateDatabases(connection);
				try
				{
					IDataComparison comparison = Compare(container, connection);
					DataComparisonObject table = (DataComparisonObject)comparison.Result.ComparisonObjects.Single();
					Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { ComparisonState.Equal, ComparisonState.Different, ComparisonState.Source, ComparisonState.Target }.Select(table.GetRecordsCount));
					DataSynchronization synchronization = (DataSynchronization)container.Resolve<IDataSynchronization>();
					synchronization.Initialize(comparison);

					List<string> pages = RunWizard(container, synchronization, connection, page =>
					{
						if (page is DatabaseSynchronizationOutputPage<DataComparisonObject>)
						{
							Find<DevExpress.XtraEditors.CheckEdit>(page, "rbSaveToFile").Checked = true;
							Find<DevExpress.XtraEditors.ButtonEdit>(page, "edOutFile").Text = file;
						}
					});
					Assert.Equal(new[] { "DataSynchronizationOutputPage", "MySqlDataSynchronizationOptionsPage", "DataSynchronizationAdditionalScriptsPage", "DatabaseSynchronizationSummaryPage`1" }, pages);
					Assert.Equal(SynchronizeType.SaveToFile, synchronization.Options.GetValue("SynchronizeType"));
					Assert.Equal(file + ".sql", synchronization.Options.GetValue("SynchronizationFileName"));
					// Saving a script asks nothing.
					Assert.Empty(messages.Shown);

					SynchronizationScript script = synchronization.Synchronize();
					string text = File.ReadAllText(file + ".sql");
					Assert.Equal(script.Text, text);
					Assert.Contains("DELETE FROM `t` WHERE `id` = 4", text);
					Assert.Contains("UPDATE `t` SET `v` = 'new' WHERE `id` = 2", text);
					Assert.Contains("INSERT INTO `t` (`id`, `v`) VALUES (3, 'only source')", text);
					Assert.DoesNotContain("WHERE `id` = 1", text);

					RunWizard(container, synchronization, connection, page =>
					{
						if (page is DatabaseSynchronizationOutputPage<DataComparisonObject>)
							Find<DevExpress.XtraEditors.CheckEdit>(page, "rbExecuteToDatabase").Checked = true;
					});
					Assert.Equal(SynchronizeType.ExecuteAgainstServer, synchronization.Options.GetValue("SynchronizeType"));
					Assert.Contains(messages.Shown, m => m.Contains(TargetDb) && m.Contains(connection.ConnectionSupport.ServerIdentity));

					synchronization.Synchronize();
					DataComparisonObject synced = (DataComparisonObject)Compare(container, connection).Result.ComparisonObjects.Single();
					Assert.Equal(ComparisonState.Equal, synced.State);
					Assert.Equal(3, synced.GetRecordsCount(ComparisonState.Equal));
					Assert.Equal(3, synced.Records.Count);
				}
				finally
				{
					Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
					File.Delete(file + ".sql");
				}
			}
		}

		/// <summary>
		/// The options a data synchronization keeps must take at least one kind of records; the options page refuses
		/// the others and the wizard stays on it.
		/// </summary>
		[Fact]
		public void SynchronizationOptionsMustTakeAKindOfRecords()
		{
			DataComparisonOptions options = new DataComparisonOptions();
			ComparisonOptionValidator.Validate(options);
			options.CheckDifferent = options.CheckOnlyInSource = false;
			ComparisonOptionValidator.Validate(new ComparisonOptionsContainer(options, options));
			options.CheckOnlyInTarget = false;
			Assert.Throws<MessageException>(() => ComparisonOptionValidator.Validate(new ComparisonOptionsContainer(options, options)));
			// Options naming no kind of records (a schema synchronization's) pass.
			ComparisonOptionValidator.Validate(new SchemaComparisonOptions());
		}
	}
}
