/*
 * Drives the comparison command-line editors end to end, mostly against a MySQL server. Tests that
 * need the server return early when the variable is unset. Each UI test builds a source and a
 * target database, opens a wizard or command inside a studio host, and steers its modal forms from
 * a 50 ms Windows Forms timer. The timer finds the open form, fills pages, clicks buttons and
 * captures the editor's command text. After the studio callback ends, that text is split into
 * arguments and run through a fresh shell host, and the exit code, console output, script, report
 * and log are checked. Shared helpers create and drop the databases, split command lines and
 * search control trees.
 */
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
		/// <summary>
		/// Prefix of every database these tests create; each test adds its own suffix (_src, _dsrc,
		/// _fsrc, _ssrc, _wsrc, _esrc), so no two tests share a database.
		/// </summary>
		private const string Db = "backend_cmdline";

		/// <summary>
		/// Read on every access and null when the variable is unset; every test that needs a server
		/// checks this first and returns, so it passes without touching MySQL.
		/// </summary>
		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Message service registered in the container before a wizard is shown, so no message box
		/// waits for a click that the timer-driven test never makes.
		/// </summary>
		private sealed class YesMessages : IMessageService
		{
			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				// Index 0 picks the first button offered, whatever the question; the checkbox
				// value is left as passed in. ShowError shows nothing.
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

		/// <summary>
		/// Builds the shared fixture on one connection. A table exists only in the source (added),
		/// and one only in the target (dropped). The table in both (changed) has amount as BIGINT
		/// in the source and INT in the target. Its rows give id 1 different ('a' against 'x'), id
		/// 2 only in the source and id 3 only in the target. The schema and data tests assert
		/// exactly these counts. The connection is returned for the caller to reuse for the
		/// comparison and the cleanup.
		/// </summary>
		private static IDataConnection CreateDatabases(string source, string target)
		{
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			// The drops come first so that databases left by an earlier failed run are replaced,
			// and each table is created before rows are inserted into it.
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

		/// <summary>
		/// IF EXISTS lets cleanup run after a partial setup or a second time without failing on a
		/// database that is already gone.
		/// </summary>
		private static void DropDatabases(IDataConnection connection, params string[] databases)
		{
			foreach (string database in databases)
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + database, null);
		}

		/// <summary>
		/// The arguments of a saved command line: its words (after the program, with skipProgram), a quoted run kept
		/// whole (its doubled quotes one quote).
		/// </summary>
		private static string[] SplitArguments(string commandLine, bool skipProgram = true)
		{
			List<string> words = new List<string>();
			StringBuilder word = new StringBuilder();
			// quoted tracks whether the scan is inside a quoted run; any records that the current
			// word held a quote, so an empty quoted word such as "" is still added when whitespace
			// ends it.
			bool quoted = false, any = false;
			for (int i = 0; i < commandLine.Length; i++)
			{
				char c = commandLine[i];
				// Inside a quoted run, two quotes in a row stand for one: one is appended, the
				// second skipped, and quoted stays true. Example: "a ""b""" becomes the single
				// word "a "b"" with its outer quotes.
				if (c == '"' && quoted && i + 1 < commandLine.Length && commandLine[i + 1] == '"')
				{
					word.Append(c);
					i++;
				}
				else if (c == '"')
				{
					// Opening and closing quotes are appended too, so /source:"x y" stays one word
					// with its quotes in place.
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
			// The last word has no whitespace after it to end it, so it is added here.
			if (word.Length > 0)
				words.Add(word.ToString());
			// With skipProgram the first word is dropped; in the wizard's command that word is the
			// quoted assembly path. The scripts folder test passes false because its text starts
			// directly with /scriptsfolder.
			return words.Skip(skipProgram ? 1 : 0).ToArray();
		}

		/// <summary>
		/// Searches the whole tree under parent by control name. Single throws when the name is
		/// missing or repeated, and inside a timer tick that exception lands in the tick's catch
		/// and fails the test.
		/// </summary>
		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// An arguments file named relative to the saved command: one already beside the command is kept as it is.
		/// </summary>
		[Fact]
		public void SavedCommandKeepsTheArgumentsFileBesideIt()
		{
			// A fresh GUID folder per run, so the relative arguments file and the batch file never
			// meet those of another run.
			string folder = Path.Combine(Path.GetTempPath(), "backend_cmdline_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// Starts a shell host with no database, so this test runs even when BACKEND_TEST_MYSQL
			// is unset; the using disposes its Shell before the folder is removed.
			using (ShellHost.Start("Ent").Shell)
			{
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string arguments = Path.Combine(folder, "arguments.txt");
				// Content the save must leave untouched; the final assertion compares the file
				// with exactly this text.
				File.WriteAllText(arguments, "/schemacompare /source:kept");
				// ArgFile is relative. Saving folder\compare.bat resolves it to
				// folder\arguments.txt, which already exists with the text written above.
				ComparisonCmdEditorModel model = new ComparisonCmdEditorModel(container, new CompareCommandLineParameters { ComparisonType = ComparisonType.Schemas, ArgFile = "arguments.txt" });
				// The dictionary is keyed by attribute name. argfile on routes the save through
				// the arguments file, and pause off keeps the pause attribute out of the save.
				model.AttributesToEnabledStatus["argfile"] = true;
				model.AttributesToEnabledStatus["pause"] = false;
				model.SaveCommandLine(Path.Combine(folder, "compare.bat"));
				Assert.Equal("/schemacompare /source:kept", File.ReadAllText(arguments));
			}
			// The recursive delete removes compare.bat and arguments.txt along with the folder.
			Directory.Delete(folder, true);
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
			// Without a server the test returns at once and counts as passed.
			if (ConnectionString == null)
				return;
			string source = Db + "_src", target = Db + "_tgt";
			// No extension here: the editor's /syncfile adds .sql, so every later check reads file
			// + ".sql".
			string file = Path.Combine(Path.GetTempPath(), "backend_cmdline_sync_" + Guid.NewGuid().ToString("N"));
			string bat = Path.Combine(Path.GetTempPath(), "backend_cmdline_" + Guid.NewGuid().ToString("N") + ".bat");
			string report = Path.Combine(Path.GetTempPath(), "backend_cmdline_report_" + Guid.NewGuid().ToString("N") + ".html");
			string log = Path.Combine(Path.GetTempPath(), "backend_cmdline_" + Guid.NewGuid().ToString("N") + ".log");
			string argumentsFile = Path.Combine(Path.GetTempPath(), "backend_cmdline_args_" + Guid.NewGuid().ToString("N") + ".txt");
			// Set inside the studio callback and read after it returns, when the shell host runs
			// the saved commands outside the studio.
			string commandText = null, reportCommand = null, argumentsCommand = null;
			List<string> rows = new List<string>();
			// Everything that touches forms runs in this callback; only strings captured from the
			// editor leave it.
			StudioHost.Run("Ent", shell =>
			{
				// Registered before any wizard opens, so every prompt is answered with its first
				// button at once.
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = CreateDatabases(source, target);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				try
				{
					// The comparison runs first on the two database providers. The synchronization
					// is then initialized from it and handed to the wizard.
					ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					comparison.Start();
					SchemaSynchronization synchronization = (SchemaSynchronization)container.Resolve<ISchemaSynchronization>();
					synchronization.Initialize(comparison);
					Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard wizard = container.Resolve<Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard>();
					wizard.SetDatabaseSynchronization(synchronization);
					// The callback runs on a timer tick once the editor form is open; when it
					// returns, the helper closes the editor and then the wizard.
					SaveCommandLineFromWizard(wizard, file, editor =>
					{
						// Captured before anything is changed, so these assertions check the
						// arguments the wizard itself supplied.
						commandText = editor.CommandText;
						rows.AddRange(editor.EditorModel.AllAttributes.Select(a => a.Name));
						// A first save of the plain command. The second save below overwrites bat,
						// so only the arguments-file form is compared with the file.
						editor.EditorModel.SaveCommandLine(bat);
						// A report and a log checked, then the arguments moved to a file that the saved command names.
						CompareCommandLineParameters parameters = (CompareCommandLineParameters)editor.EditorModel.BuilderModel.Parameters;
						// The paths are set on the parameters object the builder model shares, and
						// only then are the rows checked, so GetCmdText writes them.
						parameters.ReportFile = report;
						parameters.LogFile = log;
						parameters.ArgFile = argumentsFile;
						editor.EditorModel.SetChecked(editor.EditorModel["report"], true);
						editor.EditorModel.SetChecked(editor.EditorModel["log"], true);
						reportCommand = editor.EditorModel.GetCmdText();
						// With argfile checked the command shrinks to the program path and
						// /argfile alone, and saving writes the other switches into argumentsFile.
						editor.EditorModel.SetChecked(editor.EditorModel["argfile"], true);
						argumentsCommand = editor.EditorModel.GetCmdText();
						editor.EditorModel.SaveCommandLine(bat);
					});
					Assert.NotNull(commandText);
					Assert.Contains("Source", rows);
					Assert.Contains("Synchronization script file", rows);
					// The text starts with the quoted location of the generator's assembly and
					// then /schemacompare; SplitArguments drops that first word before the run.
					Assert.StartsWith("\"" + typeof(CompareCommandLineGenerator).Assembly.Location + "\" /schemacompare /source:\"", commandText);
					Assert.Contains("Database=" + source + "\" /target:\"", commandText);
					Assert.Contains("/syncfile:\"" + file + ".sql\"", commandText);
					// The switch order is fixed: report, format, included objects and log all come
					// before /syncfile. The whole text is the failure message.
					Assert.True(reportCommand.Contains("/report:\"" + report + "\" /reportformat:Html /IncludeObjects:ComparisonData /log:\"" + log + "\" /syncfile:"), reportCommand);
					Assert.Equal("\"" + typeof(CompareCommandLineGenerator).Assembly.Location + "\" /argfile:\"" + argumentsFile + "\"", argumentsCommand);
					// The batch file holds exactly the arguments-file command plus one newline.
					Assert.Equal(argumentsCommand + Environment.NewLine, File.ReadAllText(bat));
					Assert.StartsWith("/schemacompare /source:", File.ReadAllText(argumentsFile));
				}
				catch
				{
					// On failure the run below is never reached, and neither is its finally, so
					// the databases and the arguments file are removed here before rethrowing.
					DropDatabases(connection, source, target);
					File.Delete(argumentsFile);
					throw;
				}
				finally
				{
					// The batch file serves only the save checks and is deleted whether they
					// passed or not.
					File.Delete(bat);
				}
			});
			try
			{
				// Runs the wizard's own command, not the arguments-file one, in a fresh shell
				// host. The fixture always differs, so the expected exit code is the provider's
				// DifferencesFound value.
				ShellHost.Run run = ShellHost.Start("Ent", SplitArguments(commandText));
				Assert.True(CompareCommandLineProvider.DifferencesFound == run.ExitCode, run.Output + run.Error);
				// Counts from the fixture: added is only in the source, dropped only in the
				// target, changed is different, and none are equal.
				Assert.Contains("3 objects compared, 0 equal, 1 different, 1 only in the source, 1 only in the target.", run.Output);
				// The source's BIGINT column appears as bigint(20) in the ALTER of the target's
				// INT column.
				Assert.Contains("ALTER TABLE `changed` MODIFY COLUMN `amount` bigint(20) NOT NULL", File.ReadAllText(file + ".sql"));
				// Deleted so that the later File.Exists check proves the arguments-file run wrote
				// the script again.
				File.Delete(file + ".sql");

				// This run has only /argfile, so the report, log and syncfile paths all come from
				// the file the editor wrote.
				run = ShellHost.Start("Ent", SplitArguments(argumentsCommand));
				Assert.True(CompareCommandLineProvider.DifferencesFound == run.ExitCode, run.Output + run.Error);
				Assert.Contains("`added`", File.ReadAllText(report));
				Assert.Contains("3 objects compared, 0 equal, 1 different, 1 only in the source, 1 only in the target.", File.ReadAllText(log));
				Assert.True(File.Exists(file + ".sql"));
			}
			finally
			{
				// Cleanup makes its own connection from the variable, since the studio callback's
				// connection is not in scope here.
				DropDatabases(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), source, target);
				foreach (string path in new[] { file + ".sql", report, log, argumentsFile })
					File.Delete(path);
			}
		}

		/// <summary>
		/// Runs a synchronization wizard of the comparison to its second page, a script file chosen on its output page,
		/// clicks Save Command Line, and gives the editor shown to <paramref name="onEditor"/>; then closes both.
		/// </summary>
		private static void SaveCommandLineFromWizard(Devart.Shell.Wizards.Wizard wizard, string file, Action<CmdSettingsEditorForm> onEditor)
		{
			// An exception thrown inside a tick would not reach the test, so it is stored here and
			// turned into an assertion after Execute returns.
			Exception failure = null;
			// step 0 fills the output page and presses Next; step 1 clicks Save Command Line; step
			// 2 only waits for the editor.
			int step = 0;
			bool shownEditor = false;
			// A Windows Forms timer ticks on the UI thread, also inside the wizard's and editor's
			// modal loops, so it can drive forms while Execute blocks.
			using (Timer user = new Timer { Interval = 50 })
			{
				user.Tick += (sender, e) =>
				{
					try
					{
						// LastOrDefault takes the most recently opened wizard form.
						WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
						CmdSettingsEditorForm editor = Application.OpenForms.OfType<CmdSettingsEditorForm>().FirstOrDefault();
						// The editor is checked first; otherwise later ticks would act on the
						// wizard page behind it.
						if (editor != null)
						{
							// Stopped before onEditor, so a callback that saves files or changes
							// rows is not entered again by later ticks.
							user.Stop();
							shownEditor = true;
							onEditor(editor);
							editor.Close();
							// Closing the editor and then the wizard lets the wizard's Execute
							// return.
							shown.Close();
							return;
						}
						// Ticks that come before the wizard form or its page exists wait for the
						// next one.
						if (shown == null || shown.Page == null)
							return;
						if (step == 0)
						{
							// Save to file with this name becomes /syncfile in the editor; Next
							// then moves to the page that has Save Command Line.
							Find<DevExpress.XtraEditors.CheckEdit>(shown.Page, "rbSaveToFile").Checked = true;
							Find<DevExpress.XtraEditors.ButtonEdit>(shown.Page, "edOutFile").Text = file;
							Find<Button>(shown, "btnNext").PerformClick();
							step = 1;
						}
						else if (step == 1)
						{
							// step becomes 2 before the click is posted, so ticks that keep firing
							// inside the editor's loop do not click again.
							step = 2;
							Button option = Find<Button>(shown, "btnOption1");
							// The button must be shown and enabled on this page; otherwise the
							// assertion throws into the catch below.
							Assert.True(option.Visible && option.Enabled);
							// Clicked after this tick: the editor's dialog runs its own loop, in which the timer ticks on.
							shown.BeginInvoke((Action)option.PerformClick);
						}
					}
					catch (Exception exception)
					{
						// Every open form is closed so the modal loops end and Execute returns;
						// ToArray copies the list first because closing forms changes OpenForms.
						failure = exception;
						user.Stop();
						foreach (Form form in Application.OpenForms.OfType<Form>().ToArray())
							form.Close();
					}
				};
				user.Start();
				// Blocks until the wizard form closes; all page actions happen in timer ticks
				// during this call.
				wizard.Execute();
			}
			// Reports the stored exception with its stack text, then requires that the editor was
			// reached at all.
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
			// Suffixes differ from the schema test's, so the two tests never share databases.
			string source = Db + "_dsrc", target = Db + "_dtgt";
			string file = Path.Combine(Path.GetTempPath(), "backend_cmdline_datasync_" + Guid.NewGuid().ToString("N"));
			string bat = Path.Combine(Path.GetTempPath(), "backend_cmdline_data_" + Guid.NewGuid().ToString("N") + ".bat");
			// Written by the data comparison's own editor, one argument a line, and later passed
			// line by line to the shell host.
			string arguments = Path.Combine(Path.GetTempPath(), "backend_cmdline_data_" + Guid.NewGuid().ToString("N") + ".txt");
			string commandText = null;
			StudioHost.Run("Ent", shell =>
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
					// The data wizard is also given the connection's support object, besides the
					// synchronization.
					wizard.ConnectionSupport = connection.ConnectionSupport;
					SaveCommandLineFromWizard(wizard, file, editor =>
					{
						commandText = editor.CommandText;
						editor.EditorModel.SaveCommandLine(bat);
					});
					// The command starts with the program path, so this checks the verb and the
					// source switch after it rather than the start of the text.
					Assert.Contains(" /datacompare /source:\"", commandText);
					Assert.Contains("Database=" + target + "\"", commandText);
					Assert.Contains("/syncfile:\"" + file + ".sql\"", commandText);
					// No report was chosen in this wizard, so no /report switch appears.
					Assert.DoesNotContain("/report", commandText);
					Assert.Equal(commandText + Environment.NewLine, File.ReadAllText(bat));

					// The data comparison's editor, built with null as its second argument, writes
					// the arguments file straight from the comparison and its two providers.
					new ComparisonUI.DataCompareCommandLineEditor(container, null).SaveCommandLine<DataComparisonObject>(arguments, null, comparison, comparison.SourceProvider, comparison.TargetProvider);
					string[] lines = File.ReadAllLines(arguments);
					// One switch a line: the verb first, then the source and then the target.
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
			});
			try
			{
				// The data run counts rows rather than objects: id 1 different, id 2 only in the
				// source, id 3 only in the target.
				ShellHost.Run run = ShellHost.Start("Ent", SplitArguments(commandText));
				Assert.True(CompareCommandLineProvider.DifferencesFound == run.ExitCode, run.Output + run.Error);
				Assert.Contains("(1 different, 1 only in the source, 1 only in the target)", run.Output);
				// The script sets the target's row 1 to the source value 'a'.
				Assert.Contains("UPDATE `changed` SET `v` = 'a' WHERE `id` = 1", File.ReadAllText(file + ".sql"));
				// Each line of the file becomes one argument, so no splitting is needed.
				run = ShellHost.Start("Ent", File.ReadAllLines(arguments));
				Assert.True(CompareCommandLineProvider.DifferencesFound == run.ExitCode, run.Output + run.Error);
				Assert.Contains("(1 different, 1 only in the source, 1 only in the target)", run.Output);
			}
			finally
			{
				// The arguments file and the script are removed whichever run failed.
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
			// Defaults first, then one option flipped, so exactly one option differs from its
			// default.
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
			// Built with null as its first argument; these calls work from the parameters alone.
			// NeedAssemblyName false keeps the program path off the front, so each text starts
			// with a switch.
			CompareCommandLineGenerator generator = new CompareCommandLineGenerator(null, parameters);
			// report and log have no value and write nothing. The quotes in the path are doubled
			// inside the outer quotes: my "docs" becomes my ""docs"".
			Assert.Equal("/schemacompare /compfile:\"C:\\my \"\"docs\"\"\\a.scomp\"", generator.GetCommandLineText(new[] { "schemacompare", "compfile", "report", "log" }));
			// Only the flipped option is written, as Name=Value with the bool's .NET text.
			Assert.Equal("/compoptions:\"IgnoreComments=" + options.IgnoreComments + "\"", generator.GetCommandLineText(new[] { "compoptions" }));
			// The format is written by its name, and IncludeSyncWarnings, off, as :No. sync writes
			// nothing until the synchronize type is execution, as set below.
			Assert.Equal("/reportformat:Excel /IncludeSyncWarnings:No", generator.GetCommandLineText(new[] { "reportformat", "IncludeSyncWarnings", "sync" }));

			// The generator reads the same parameters object it was built with, so these flags
			// change the next texts it produces.
			parameters.SkipDefaultOptionsValue = false;
			parameters.UseLineFeedBetweenAttributes = true;
			// Split on NewLine, the text is exactly two lines: the verb, then one quoted
			// compoptions value that now includes options at their defaults, such as
			// QuoteObjectNames.
			string[] lines = generator.GetCommandLineText(new[] { "schemacompare", "compoptions" }).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			Assert.Equal("/schemacompare", lines[0]);
			Assert.Contains("QuoteObjectNames=True", lines[1]);
			Assert.Equal(2, lines.Length);

			parameters.SynchronizeType = SynchronizeType.ExecuteAgainstServer;
			// With execution against the server chosen, sync is written as the bare switch /sync.
			Assert.Equal("/sync", generator.GetCommandLineText(new[] { "sync" }));
		}

		/// <summary>
		/// The schema synchronization wizard to a scripts folder: its output page's Scripts Folder Structure button (with
		/// execution chosen) opens the structure dialog on the options' entries; OK writes the entries changed back to the
		/// options, the dialog opened again shows them, Cancel leaves them.
		/// </summary>
		[Fact]
		public void ScriptsFolderStructureRoundTripsThroughTheOutputPage()
		{
			if (ConnectionString == null)
				return;
			// Only one database is created; the target side is a scripts folder.
			string source = Db + "_fsrc";
			string folder = Path.Combine(Path.GetTempPath(), "backend_cmdline_folder_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE DATABASE " + source, null);
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE " + source + ".t (id INT PRIMARY KEY)", null);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				try
				{
					ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
					comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					// The target provider reads an empty temporary folder rather than a database.
					IScriptFolderMetadataProvider target = container.Resolve<IScriptFolderMetadataProvider>();
					target.FolderPath = folder;
					comparison.TargetProvider = target;
					comparison.Start();
					SchemaSynchronization synchronization = (SchemaSynchronization)container.Resolve<ISchemaSynchronization>();
					synchronization.Initialize(comparison);
					Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard wizard = container.Resolve<Devart.SytaTor.Compare.Wizards.SchemaSynchronizationWizard>();
					wizard.SetDatabaseSynchronization(synchronization);
					// structure holds the options' own entries object, read on the first tick, so
					// the final assertions see what OK wrote back into it.
					ScriptFolderEntriesDataModel structure = null;
					// Gets the View entry's Include and subfolder each time the dialog opens.
					List<string> shown = new List<string>();
					Exception failure = null;
					// Steps 0, 2 and 4 act when no dialog is open: choose execution and open the
					// dialog, reopen it, close the wizard. Steps 1 and 3 act inside the dialog:
					// change View and press OK, then change Table and press Cancel.
					int step = 0;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							try
							{
								WizardForm wizardForm = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
								ScriptsFolderStructureOptionsForm dialog = Application.OpenForms.OfType<ScriptsFolderStructureOptionsForm>().FirstOrDefault();
								if (wizardForm == null || wizardForm.Page == null)
									return;
								Control button = Find<Control>(wizardForm.Page, "btScriptsFolderStructure");
								if (dialog == null && (step == 0 || step == 2 || step == 4))
								{
									if (step == 0)
									{
										Assert.True(button.Visible);
										// The structure button is visible before, but the
										// assertions require it to be enabled only after execution
										// to the database is chosen.
										Find<DevExpress.XtraEditors.CheckEdit>(wizardForm.Page, "rbExecuteToDatabase").Checked = true;
										Assert.True(button.Enabled);
										structure = ((SchemaComparisonOptions)((ComparisonOptionsContainer)wizard.Options).ComparisonOptions).ScriptsFolderStructureOptions.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderStructure");
									}
									else if (step == 4)
									{
										user.Stop();
										wizardForm.Close();
										return;
									}
									step++;
									// Posted rather than called, so the dialog's modal loop starts
									// after this tick returns; the timer keeps ticking inside that
									// loop.
									wizardForm.BeginInvoke((Action)((Button)button).PerformClick);
									return;
								}
								if (dialog == null)
									return;
								ScriptFolderEntriesDataModel entries = Find<ScriptsFolderStructureOptionsControl>(dialog, "ScriptsFolderStructureOptionsControl").ViewModel.Entries;
								// Single fails unless the dialog lists exactly one View entry.
								ScriptFolderEntry view = entries.Single(entry => entry.Type == "View");
								shown.Add(view.Include + " " + view.SubfolderName);
								if (step == 1)
								{
									// Changed and confirmed on the first opening; the second
									// opening must then show them as "False V".
									view.Include = false;
									view.SubfolderName = "V";
									Find<Button>(dialog, "btOk").PerformClick();
								}
								else
								{
									// Changed and then cancelled on the second opening, so Table
									// stays included in the options.
									entries.Single(entry => entry.Type == "Table").Include = false;
									Find<Button>(dialog, "btCancel").PerformClick();
								}
								step++;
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
					// The first opening shows "True Views", and the second shows the values that
					// OK wrote back.
					Assert.Equal(new[] { "True Views", "False V" }, shown);
					Assert.False(structure.Single(entry => entry.Type == "View").Include);
					Assert.Equal("V", structure.Single(entry => entry.Type == "View").SubfolderName);
					Assert.True(structure.Single(entry => entry.Type == "Table").Include);
				}
				finally
				{
					// Nothing runs after the studio callback here, so all cleanup stays inside it.
					DropDatabases(connection, source);
					Directory.Delete(folder, true);
				}
			});
		}

		/// <summary>
		/// The scripts folder command-line editor as the export dialog opens it (the builder the MySQL comparison
		/// container gives): its rows for the connection, database, folder, data and clearing, the /scriptsfolder command
		/// they make, which the shell runs to write the database's scripts and rows to the folder.
		/// </summary>
		[Fact]
		public void ScriptsFolderEditorWritesTheCommandTheVerbRuns()
		{
			if (ConnectionString == null)
				return;
			string source = Db + "_ssrc";
			string folder = Path.Combine(Path.GetTempPath(), "backend_cmdline_scripts_" + Guid.NewGuid().ToString("N"));
			string command = null;
			StudioHost.Run("Ent", shell =>
			{
				// The full fixture is created, but only the source is exported; the target
				// database is dropped in the finally as well.
				IDataConnection connection = CreateDatabases(source, Db + "_stgt");
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				ScriptsFolderCommandLineParameters parameters = new ScriptsFolderCommandLineParameters { Connection = connection.ConnectionSupport, DatabaseName = source, Path = folder, IncludeData = true };
				// Resolved with the container and the parameters as arguments, and the editor
				// model is taken from the builder.
				CmdSettingsEditorModel editor = container.Resolve<ScriptsFolderCmdEditorBuilder>(container, parameters).EditorModel;
				// The rows come in this order, and the command text follows the same order.
				Assert.Equal(new[] { "connection", "database", "password", "path", "includedata", "clearfolder", "pause" }, editor.AllAttributes.Select(a => a.Key));
				// clearfolder starts unchecked; checking it adds /clearfolder:Yes at the end.
				Assert.False(editor["clearfolder"].Enabled);
				editor.SetChecked(editor["clearfolder"], true);
				command = editor.GetCmdText();
				Assert.StartsWith("/scriptsfolder /connection:\"", command);
				// IncludeData = true comes out as /includedata:Yes, while password and pause add
				// nothing.
				Assert.EndsWith(" /database:\"" + source + "\" /path:\"" + folder + "\" /includedata:Yes /clearfolder:Yes", command);
			});
			try
			{
				// false keeps the first word, since this text has no program path before
				// /scriptsfolder.
				ShellHost.Run run = ShellHost.Start("Ent", SplitArguments(command, false));
				Assert.True(run.ExitCode == 0, run.Output + run.Error);
				// The table's script path comes from ScriptFolderUtils; the rows go to
				// Data\changed.sql, which must contain the source value 'a'.
				Assert.True(File.Exists(ScriptFolderUtils.GetObjectFilePath(folder, "Table", "changed")));
				Assert.Contains("'a'", File.ReadAllText(Path.Combine(folder, "Data", "changed.sql")));
			}
			finally
			{
				DropDatabases(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), source, Db + "_stgt");
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// The schema comparison command's wizard (the shell's SchemaComparison command on two databases): on its options
		/// page, with the synchronization to the database chosen, Save Command Line opens the editor with the /schemacompare
		/// arguments of the two sides and /sync; the arguments file it saves, run through the shell, compares them and
		/// synchronizes the target.
		/// </summary>
		[Fact]
		public void SchemaComparisonWizardOpensTheEditorOnItsSides()
		{
			if (ConnectionString == null)
				return;
			string source = Db + "_wsrc", target = Db + "_wtgt";
			string arguments = Path.Combine(Path.GetTempPath(), "backend_cmdline_wizard_" + Guid.NewGuid().ToString("N") + ".txt");
			string commandText = null;
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = CreateDatabases(source, target);
				try
				{
					Exception failure = null;
					bool clicked = false;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							try
							{
								WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
								CmdSettingsEditorForm editor = Application.OpenForms.OfType<CmdSettingsEditorForm>().FirstOrDefault();
								// Once the editor is open, its builder model, cast to the
								// comparison editor model, saves the arguments file, and both
								// forms close.
								if (editor != null)
								{
									user.Stop();
									commandText = editor.CommandText;
									((ComparisonCmdEditorModel)editor.EditorModel.BuilderModel).SaveArgFile(arguments);
									editor.Close();
									shown.Close();
								}
								else if (shown?.Page is Devart.SytaTor.Compare.Wizards.MySqlSchemaComparisonSourceTargetPage)
									Find<Button>(shown, "btnNext").PerformClick();
								else if (shown?.Page != null && !clicked)
								{
									clicked = true;
									// The SynchronizeType row of the options grid is found by its
									// name and set, which makes the command carry /sync.
									Find<Devart.Shell.Controls.OptionsEditControl>(shown.Page, "optionsEditControl").Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "SynchronizeType").Cells[1].Value = "ExecuteAgainstServer";
									// Posted so that the editor's modal loop starts after this
									// tick returns.
									shown.BeginInvoke((Action)Find<Button>(shown, "btnOption1").PerformClick);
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
						ComparisonCommandParameters parameters = new ComparisonCommandParameters { SourceConnection = connection, SourceSchema = source, TargetConnection = connection, TargetSchema = target };
						// The command's wizard runs during this call, and the ticks above drive
						// it.
						ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("SchemaComparison", "MySqlDatabaseCompare"), parameters);
					}
					Assert.True(failure == null, failure?.ToString());
					Assert.Contains(" /schemacompare /source:\"", commandText);
					Assert.Contains("Database=" + source + "\" /target:\"", commandText);
					Assert.Contains("Database=" + target + "\"", commandText);
					// The spaces around it show /sync as a bare switch between other switches.
					Assert.Contains(" /sync ", commandText);
				}
				catch
				{
					// Cleanup here covers only a failure; on success the finally after the studio
					// callback does it.
					DropDatabases(connection, source, target);
					File.Delete(arguments);
					throw;
				}
			});
			try
			{
				// One switch a line: the verb, source, target, options at index 3, then /sync at
				// index 4.
				string[] lines = File.ReadAllLines(arguments);
				Assert.Equal("/schemacompare", lines[0]);
				Assert.StartsWith("/compoptions:\"", lines[3]);
				Assert.Equal("/sync", lines[4]);
				// A single /argfile argument, so the shell host reads everything else from the
				// file.
				ShellHost.Run run = ShellHost.Start("Ent", "/argfile:" + arguments);
				Assert.True(run.ExitCode == 0, run.Output + run.Error);
				Assert.Contains("3 objects compared, 0 equal, 1 different, 1 only in the source, 1 only in the target.", run.Output);
				// With /sync the target is changed, and the run exits with 0 even though
				// differences were found.
				Assert.Contains("The target is synchronized", run.Output);
				// The second run compares against the synchronized target: only added and changed
				// remain, and both are equal.
				run = ShellHost.Start("Ent", "/argfile:" + arguments);
				Assert.Contains("2 objects compared, 2 equal, 0 different, 0 only in the source, 0 only in the target.", run.Output);
			}
			finally
			{
				DropDatabases(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString), source, target);
				File.Delete(arguments);
			}
		}

		/// <summary>
		/// The editor as the schema comparison wizard's Source and Target page opens it: the Target row's "..." shows its
		/// text and opens the destination dialog on the target's connection and database; the database chosen there is the
		/// target of the command. The report format is picked from a list that names each format once.
		/// </summary>
		[Fact]
		public void EditorPicksTheTargetInItsDialogAndTheReportFormatFromItsList()
		{
			if (ConnectionString == null)
				return;
			string source = Db + "_esrc", target = Db + "_etgt";
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new YesMessages());
				IDataConnection connection = CreateDatabases(source, target);
				try
				{
					Exception failure = null;
					string shownDatabase = null, commandText = null, formatCommand = null, includeObjects = null;
					string[] formats = null;
					// browseFits, shownConnection and shownDatabase record what the dialog and the
					// browse button showed; clicked lets the editor be opened only once.
					bool shownConnection = false, browseFits = false, clicked = false;
					// step 0 clicks the Target row's browse button; step 1 reads the editor once
					// the destination dialog has closed.
					int step = 0;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							try
							{
								WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
								CmdSettingsEditorForm editor = Application.OpenForms.OfType<CmdSettingsEditorForm>().FirstOrDefault();
								Devart.SytaTor.Compare.Wizards.DatabaseComparisonDestinationForm destination = Application.OpenForms.OfType<Devart.SytaTor.Compare.Wizards.DatabaseComparisonDestinationForm>().FirstOrDefault();
								// The destination dialog is handled first: it records the
								// connection and database it was opened on, picks the source
								// database as target and confirms.
								if (destination != null)
								{
									Devart.SytaTor.Controls.DestinationDatabaseControl database = Descendants(destination).OfType<Devart.SytaTor.Controls.DestinationDatabaseControl>().Single();
									shownConnection = database.ConnectionSupport != null;
									shownDatabase = database.SchemaName;
									// Choosing the source database makes the command's /target
									// name the source, which the final check looks for after
									// /target:.
									database.SchemaName = source;
									Find<Button>(destination, "btOk").PerformClick();
								}
								else if (editor != null && step == 0)
								{
									step = 1;
									// The Target row is the panel whose Tag is the target
									// attribute, and its single button is the browse button.
									Button browse = Descendants(editor).OfType<Panel>().Single(c => c.Tag == editor.EditorModel["target"]).Controls.OfType<Button>().Single();
									// The button must be at least as tall as its preferred size.
									browseFits = browse.Height >= browse.PreferredSize.Height;
									// Posted so the destination dialog's modal loop starts after
									// this tick returns.
									editor.BeginInvoke((Action)browse.PerformClick);
								}
								else if (editor != null && step == 1)
								{
									// Reached on a later tick, once the destination dialog has
									// closed and the editor is on top again.
									user.Stop();
									commandText = editor.CommandText;
									// The report row is checked before its format and
									// included-objects combo boxes are read.
									Descendants(editor).OfType<CheckBox>().Single(c => c.Tag == editor.EditorModel["report"]).Checked = true;
									ComboBox format = Descendants(editor).OfType<ComboBox>().Single(c => c.Tag == editor.EditorModel["reportformat"]);
									// The display texts of all formats are kept, so the test can
									// check that each one is listed once.
									formats = format.Items.Cast<object>().Select(Convert.ToString).ToArray();
									includeObjects = Descendants(editor).OfType<ComboBox>().Single(c => c.Tag == editor.EditorModel["IncludeObjects"]).Text;
									// XML is chosen by its display text; the command writes it as
									// /reportformat:Xml.
									format.SelectedItem = format.Items.Cast<object>().Single(item => Convert.ToString(item) == "XML");
									formatCommand = editor.CommandText;
									editor.Close();
									shown.Close();
								}
								else if (shown?.Page is Devart.SytaTor.Compare.Wizards.MySqlSchemaComparisonSourceTargetPage && !clicked)
								{
									clicked = true;
									shown.BeginInvoke((Action)Find<Button>(shown, "btnOption1").PerformClick);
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
						ComparisonCommandParameters parameters = new ComparisonCommandParameters { SourceConnection = connection, SourceSchema = source, TargetConnection = connection, TargetSchema = target };
						ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("SchemaComparison", "MySqlDatabaseCompare"), parameters);
					}
					Assert.True(failure == null, failure?.ToString());
					Assert.True(browseFits);
					Assert.True(shownConnection);
					Assert.Equal(target, shownDatabase);
					Assert.Contains("/target:\"", commandText);
					// Only the text after /target: is searched, so the source database's name in
					// /source: cannot satisfy the check.
					Assert.Contains("Database=" + source + "\"", commandText.Substring(commandText.IndexOf("/target:", StringComparison.Ordinal)));
					Assert.Equal(formats.Distinct().Count(), formats.Length);
					Assert.False(string.IsNullOrEmpty(includeObjects));
					Assert.Contains("/reportformat:Xml", formatCommand);
				}
				finally
				{
					// Both databases are dropped inside the studio whether the test passed or
					// failed.
					DropDatabases(connection, source, target);
				}
			});
		}

		/// <summary>
		/// Yields every control below control, each parent before its children, but not control
		/// itself. The editor's rows are found this way by type and Tag, where Controls.Find by
		/// name cannot reach them.
		/// </summary>
		private static IEnumerable<Control> Descendants(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
					yield return descendant;
			}
		}
	}
}
