using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.CommandLineSettingsEditor;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The comparison command-line editor: opened from the schema synchronization wizard's Save Command Line button and by
	/// the data comparison's editor, it shows the arguments of the wizard's settings, and the command it saves runs the
	/// same comparison through the shell's verb (server in BACKEND_TEST_MYSQL).
	/// </summary>
	public class CompareCommandLineEditorTests
	{
		private const string Db = "backend_cmdline";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		private sealed class YesMessages : IMessageService
		{
			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				return 0;
			}

			public void ShowError(IWin32Window owner, string text)
			{
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		private static IDataConnection CreateDatabases(string source, string target)
		{
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			foreach (string statement in new[]
			{
				"DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target,
				"CREATE TABLE " + source + ".added (id INT PRIMARY KEY)",
				"CREATE TABLE " + source + ".changed (id INT PRIMARY KEY, v VARCHAR(10), amount BIGINT NOT NULL)",
				"CREATE TABLE " + target + ".changed (id INT PRIMARY KEY, v VARCHAR(10), amount INT NOT NULL)",
				"INSERT INTO " + source + ".changed VALUES (1, 'a', 5), (2, 'b', 6)",
				"INSERT INTO " + target + ".changed VALUES (1, 'x', 5), (3, 'c', 7)",
				"CREATE TABLE " + target + ".dropped (id INT PRIMARY KEY)",
			})
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			return connection;
		}

		private static void DropDatabases(IDataConnection connection, params string[] databases)
		{
			foreach (string database in databases)
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + database, null);
		}

		/// <summary>
		/// The arguments of a saved command line: the words after the program, a quoted run kept whole (its doubled
		/// quotes one quote).
		/// </summary>
		private static string[] SplitArguments(string commandLine)
		{
			List<string> words = new List<string>();
			StringBuilder word = new StringBuilder();
			bool quoted = false, any = false;
			for (int i = 0; i < commandLine.Length; i++)
			{
				char c = commandLine[i];
				if (c == '"' && quoted && i + 1 < commandLine.Length && commandLine[i + 1] == '"')
				{
					word.Append(c);
					i++;
				}
				else if (c == '"')
				{
					quoted = !quoted;
					any = true;
					word.Append(c);
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (word.Length > 0 || any)
						words.Add(word.ToString());
					word.Clear();
					any = false;
				}
				else
				{
					word.Append(c);
				}
			}
			if (word.Length > 0)
				words.Add(word.ToString());
			return words.Skip(1).ToArray();
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// The schema synchronization wizard as the shell serves it, with a script file chosen on its output page: its Save
		/// Command Line button opens the editor, which shows the /schemacompare arguments of the wizard's two databases and
		/// script file; the command saved, run through the shell, compares the same databases (one table added, one changed,
		/// one dropped) and saves the script.
		/// </summary>
		[Fact]
		public void SchemaSynchronizationWizardSavesACommandLineTheVerbRuns()
		{
			if (ConnectionString == null)
				return;
			string source = Db + "_src", target = Db + "_tgt";
			string file = Path.Combine(Path.GetTempPath(), "backend_cmdline_sync");
			string bat = Path.Combine(Path.GetTempPath(), "backend_cmdline.bat");
			string commandText = null;
			List<string> rows = new List<string>();
			using (ShellHost.StartWithFeatures("Ent", new[] { "SchemaComparer" }).Shell)
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = CreateDatabases(source, target);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				try
				{
					ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					comparison.Start();
					SchemaSynchronization synchronization = (SchemaSynchronization)container.Resolve<ISchemaSynchronization>();
					synchronization.Initialize(comparison);
					Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard wizard = container.Resolve<Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard>();
					wizard.SetDatabaseSynchronization(synchronization);
					SaveCommandLineFromWizard(wizard, file, editor =>
					{
						commandText = editor.CommandText;
						rows.AddRange(editor.EditorModel.AllAttributes.Select(a => a.Name));
						editor.EditorModel.SaveCommandLine(bat);
					});
					Assert.NotNull(commandText);
					Assert.Contains("Source", rows);
					Assert.Contains("Synchronization script file", rows);
					Assert.StartsWith("\"" + typeof(CompareCommandLineGenerator).Assembly.Location + "\" /schemacompare /source:\"", commandText);
					Assert.Contains("Database=" + source + "\" /target:\"", commandText);
					Assert.Contains("/syncfile:\"" + file + ".sql\"", commandText);
					Assert.Equal(commandText + Environment.NewLine, File.ReadAllText(bat));
				}
				catch
				{
					DropDatabases(connection, source, target);
					throw;
				}
				finally
				{
					File.Delete(bat);
				}
			}
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", SplitArguments(commandText));
				Assert.True(CompareCommandLineProvider.DifferencesFound == run.ExitCode, run.Output + run.Error);
				Assert.Contains("3 objects compared, 0 equal, 1 different, 1 only in the source, 1 only in the target.", run.Output);
				Assert.Contains("ALTER TABLE `changed` MODIFY COLUMN `amount` bigint(20) NOT NULL", File.ReadAllText(file + ".sql"));
			}
			finally
			{
				DropDatabases(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), source, target);
				File.Delete(file + ".sql");
			}
		}

		/// <summary>
		/// Runs a synchronization wizard of the comparison to its second page, a script file chosen on its output page,
		/// clicks Save Command Line, and gives the editor shown to <paramref name="onEditor"/>; then closes both.
		/// </summary>
		private static void SaveCommandLineFromWizard(Devart.Shell.Wizards.Wizard wizard, string file, Action<CmdSettingsEditorForm> onEditor)
		{
			Exception failure = null;
			int step = 0;
			bool shownEditor = false;
			using (Timer user = new Timer { Interval = 50 })
			{
				user.Tick += (sender, e) =>
				{
					try
					{
						WizardForm shown = Application.OpenForms.OfType<WizardForm>().FirstOrDefault();
						CmdSettingsEditorForm editor = Application.OpenForms.OfType<CmdSettingsEditorForm>().FirstOrDefault();
						if (editor != null)
						{
							user.Stop();
							shownEditor = true;
							onEditor(editor);
							editor.Close();
							shown.Close();
							return;
						}
						if (shown == null || shown.Page == null)
							return;
						if (step == 0)
						{
							Find<DevExpress.XtraEditors.CheckEdit>(shown.Page, "rbSaveToFile").Checked = true;
							Find<DevExpress.XtraEditors.ButtonEdit>(shown.Page, "edOutFile").Text = file;
							Find<Button>(shown, "btnNext").PerformClick();
							step = 1;
						}
						else if (step == 1)
						{
							step = 2;
							Button option = Find<Button>(shown, "btnOption1");
							Assert.True(option.Visible && option.Enabled);
							// Clicked after this tick: the editor's dialog runs its own loop, in which the timer ticks on.
							shown.BeginInvoke((Action)option.PerformClick);
						}
					}
					catch (Exception exception)
					{
						failure = exception;
						user.Stop();
						foreach (Form form in Application.OpenForms.OfType<Form>().ToArray())
							form.Close();
					}
				};
				user.Start();
				wizard.Execute();
			}
			Assert.True(failure == null, failure?.ToString());
			Assert.True(shownEditor);
		}

		/// <summary>
		/// The data synchronization wizard as the data comparison document opens it, with a script file chosen: its Save
		/// Command Line button opens the editor with the /datacompare arguments of the two databases; the command saved,
		/// run through the shell, compares the same rows (one different, one only in the source, one only in the target).
		/// The data comparison's own editor (the report dialog's Save Command Line) saves the arguments one a line, which
		/// the verb runs as well.
		/// </summary>
		[Fact]
		public void DataSynchronizationWizardSavesACommandLineTheVerbRuns()
		{
			if (ConnectionString == null)
				return;
			string source = Db + "_dsrc", target = Db + "_dtgt";
			string file = Path.Combine(Path.GetTempPath(), "backend_cmdline_datasync");
			string bat = Path.Combine(Path.GetTempPath(), "backend_cmdline_data.bat");
			string arguments = Path.Combine(Path.GetTempPath(), "backend_cmdline_data.txt");
			string commandText = null;
			using (ShellHost.StartWithFeatures("Ent", new[] { "DataComparer" }).Shell)
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = CreateDatabases(source, target);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				try
				{
					IDataComparison comparison = container.Resolve<IDataComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					comparison.Start();
					DataSynchronization synchronization = (DataSynchronization)container.Resolve<IDataSynchronization>();
					synchronization.Initialize(comparison);
					synchronization.RefreshWarnings();
					DatabaseSynchronizationWizard<DataComparisonObject> wizard = container.Resolve<DatabaseSynchronizationWizard<DataComparisonObject>>();
					wizard.SetDatabaseSynchronization(synchronization);
					wizard.ConnectionSupport = connection.ConnectionSupport;
					SaveCommandLineFromWizard(wizard, file, editor =>
					{
						commandText = editor.CommandText;
						editor.EditorModel.SaveCommandLine(bat);
					});
					Assert.Contains(" /datacompare /source:\"", commandText);
					Assert.Contains("Database=" + target + "\"", commandText);
					Assert.Contains("/syncfile:\"" + file + ".sql\"", commandText);
					Assert.DoesNotContain("/report", commandText);
					Assert.Equal(commandText + Environment.NewLine, File.ReadAllText(bat));

					new mw.DataCompareCommandLineEditor(container, null).SaveCommandLine<DataComparisonObject>(arguments, null, comparison, comparison.SourceProvider, comparison.TargetProvider);
					string[] lines = File.ReadAllLines(arguments);
					Assert.Equal("/datacompare", lines[0]);
					Assert.StartsWith("/source:\"", lines[1]);
					Assert.StartsWith("/target:\"", lines[2]);
				}
				catch
				{
					DropDatabases(connection, source, target);
					throw;
				}
				finally
				{
					File.Delete(bat);
				}
			}
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent", SplitArguments(commandText));
				Assert.True(CompareCommandLineProvider.DifferencesFound == run.ExitCode, run.Output + run.Error);
				Assert.Contains("(1 different, 1 only in the source, 1 only in the target)", run.Output);
				Assert.Contains("UPDATE `changed` SET `v` = 'a' WHERE `id` = 1", File.ReadAllText(file + ".sql"));
				run = ShellHost.Start("Ent", File.ReadAllLines(arguments));
				Assert.True(CompareCommandLineProvider.DifferencesFound == run.ExitCode, run.Output + run.Error);
				Assert.Contains("(1 different, 1 only in the source, 1 only in the target)", run.Output);
			}
			finally
			{
				DropDatabases(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), source, target);
				File.Delete(arguments);
				File.Delete(file + ".sql");
			}
		}

		/// <summary>
		/// The switches the generator writes: a value in quotes with its own quotes doubled; options equal to their
		/// defaults left out unless all are asked for (an arguments file); a flag turned off as :No; nothing for an
		/// attribute without a value; each on a line of its own in an arguments file.
		/// </summary>
		[Fact]
		public void GeneratorQuotesValuesAndWritesOptionsThatDiffer()
		{
			SchemaComparisonOptions options = new SchemaComparisonOptions();
			options.SetDefaults();
			options.IgnoreComments = !options.IgnoreComments;
			CompareCommandLineParameters parameters = new CompareCommandLineParameters
			{
				ComparisonType = ComparisonType.Schema,
				ComparisonOptions = options,
				CompFile = "C:\\my \"docs\"\\a.scomp",
				ReportOptionGroup = new ComparisonReportOptionGroup { ReportType = ReportType.Excel },
				NeedAssemblyName = false
			};
			CompareCommandLineGenerator generator = new CompareCommandLineGenerator(null, parameters);
			Assert.Equal("/schemacompare /compfile:\"C:\\my \"\"docs\"\"\\a.scomp\"", generator.GetCommandLineText(new[] { "schemacompare", "compfile", "report", "log" }));
			Assert.Equal("/compoptions:\"IgnoreComments=" + options.IgnoreComments + "\"", generator.GetCommandLineText(new[] { "compoptions" }));
			Assert.Equal("/reportformat:Excel /IncludeSyncWarnings:No", generator.GetCommandLineText(new[] { "reportformat", "IncludeSyncWarnings", "sync" }));

			parameters.SkipDefaultOptionsValue = false;
			parameters.UseLineFeedBetweenAttributes = true;
			string[] lines = generator.GetCommandLineText(new[] { "schemacompare", "compoptions" }).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			Assert.Equal("/schemacompare", lines[0]);
			Assert.Contains("QuoteObjectNames=True", lines[1]);
			Assert.Equal(2, lines.Length);

			parameters.SynchronizeType = SynchronizeType.ExecuteAgainstServer;
			Assert.Equal("/sync", generator.GetCommandLineText(new[] { "sync" }));
		}
	}
}
