using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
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

		private static void Pump(Func<bool> done, Func<string> state = null)
		{
			DateTime until = DateTime.Now.AddSeconds(30);
			while (!done() && DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			Assert.True(done(), "Timed out. " + state?.Invoke());
		}

		/// <summary>
		/// Runs <paramref name="test"/> on the MySQL data comparison document as the studio opens a .dcomp file of the two
		/// test databases, once its comparison wizard's Finish has compared them.
		/// </summary>
		private static void WithDocument(Messages messages, Action<ComparisonDocument<DataComparisonObject>, Control> test)
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string file = Path.Combine(Path.GetTempPath(), "backend_datasync_" + Guid.NewGuid().ToString("N") + ".dcomp");
				CreateDatabases(connection);
				ComparisonDocument<DataComparisonObject> document = null;
				try
				{
					IDataComparison saved = container.Resolve<IDataComparison>();
					saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, SourceDb);
					saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, TargetDb);
					using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(file))
						saved.SaveToXml(writer);

					Assert.True(shell.OpenFile(file, null));
					document = (ComparisonDocument<DataComparisonObject>)ServiceManager.Documents.FindDocument(file);
					// The document hears of the comparison's end (after its control, which shows the result).
					bool done = false;
					document.PropertyChanged += (sender, e) => done |= e.PropertyName == "IsDone";
					Control control = document.ComparisonControl;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							WizardForm wizard = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
							if (wizard == null)
								return;
							user.Stop();
							Find<Button>(wizard, "btnFinish").PerformClick();
						};
						user.Start();
						Pump(() => done && document.Comparison != null && document.Comparison.Result != null && !document.Comparison.IsRunning, () => string.Join(" / ", messages.Shown));
					}
					// The document shows the result on its grid once the comparison is over.
					DevExpress.XtraGrid.GridControl grid = FindAll<DevExpress.XtraGrid.GridControl>(control).First(g => g.MainView is Devart.SytaTor.Compare.DataCompareGridView);
					Pump(() => grid.DataSource is System.Data.DataTable rows && rows.Rows.Count == 1, () => string.Join(" / ", messages.Shown));
					test(document, control);
				}
				finally
				{
					// The document's window (the wizard's Finish made it) goes with it.
					if (document != null)
						ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
					Run(connection, "DROP DATABASE IF EXISTS " + SourceDb, "DROP DATABASE IF EXISTS " + TargetDb);
					File.Delete(file);
				}
			});
		}

		/// <summary>
		/// Invokes the document's command while the user's hand does <paramref name="user"/> on each tick; returns the
		/// failure the hand met.
		/// </summary>
		private static void InvokeWithUser(string command, Func<bool> user)
		{
			Exception failure = null;
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					try
					{
						if (user())
							timer.Stop();
					}
					catch (Exception exception)
					{
						failure = exception;
						timer.Stop();
						foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
							form.Close();
					}
				};
				timer.Start();
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand(command, "DocumentCompare"), null));
			}
			Assert.True(failure == null, failure?.ToString());
		}

		/// <summary>
		/// The hand on the synchronization wizard: on each page shown it runs <paramref name="onPage"/>, then Next, and
		/// Finish on the last page; true once it pressed Finish.
		/// </summary>
		private static Func<bool> WizardUser(List<string> pages, Action<WizardPage> onPage)
		{
			return () =>
			{
				WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
				if (shown == null || shown.Page == null || pages.LastOrDefault() == shown.Page.GetType().Name)
					return false;
				pages.Add(shown.Page.GetType().Name);
				onPage(shown.Page);
				Button next = Find<Button>(shown, "btnNext");
				if (next.Enabled && next.Visible)
				{
					next.PerformClick();
					return false;
				}
				Find<Button>(shown, "btnFinish").PerformClick();
				return true;
			};
		}

		/// <summary>
		/// The data comparison document's Synchronize command on a table with equal, different, source-only and
		/// target-only rows: it opens the MySQL data synchronization wizard; saved to the file typed on its output page,
		/// Next through the options (none of the output page's choices among them) and the additional scripts to the
		/// summary, Finish writes the INSERT, UPDATE and DELETE to that file. Run again with "execute on the target" and a
		/// script of the user's own (with a user variable) after it, the wizard asks before it changes the target
		/// database, the script runs and the document compares again: every row is equal.
		/// </summary>
		[Fact]
		public void SynchronizeCommandSavesAndRunsTheScriptThatLeavesEveryRowEqual()
		{
			if (ConnectionString == null)
				return;
			Messages messages = new Messages();
			string file = Path.Combine(Path.GetTempPath(), "backend_datasync_script");
			WithDocument(messages, (document, control) =>
			{
				try
				{
					DataComparisonObject table = (DataComparisonObject)document.Comparison.Result.ComparisonObjects.Single();
					Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { ComparisonState.Equal, ComparisonState.Different, ComparisonState.Source, ComparisonState.Target }.Select(table.GetRecordsCount));

					List<string> pages = new List<string>();
					List<string> offered = null;
					InvokeWithUser("Synchronize", WizardUser(pages, page =>
					{
						if (page is DatabaseSynchronizationOutputPage<DataComparisonObject>)
						{
							Find<DevExpress.XtraEditors.CheckEdit>(page, "rbSaveToFile").Checked = true;
							Find<DevExpress.XtraEditors.ButtonEdit>(page, "edOutFile").Text = file;
						}
						if (page is DatabaseSynchronizationOptionsPage<DataComparisonObject>)
							offered = Find<Devart.Shell.Controls.OptionsEditControl>(page, "optionsEditControl").Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToList();
					}));
					Assert.Equal(new[] { "DataSynchronizationOutputPage", "MySqlDataSynchronizationOptionsPage", "DataSynchronizationAdditionalScriptsPage", "DatabaseSynchronizationSummaryPage`1" }, pages);
					Pump(() => File.Exists(file + ".sql") && document.Synchronization.IsDone, () => string.Join(" / ", messages.Shown));
					// Saving a script asks nothing.
					Assert.Empty(messages.Shown);
					string text = File.ReadAllText(file + ".sql");
					Assert.Contains("DELETE FROM `t` WHERE `id` = 4", text);
					Assert.Contains("UPDATE `t` SET `v` = 'new' WHERE `id` = 2", text);
					Assert.Contains("INSERT INTO `t` (`id`, `v`) VALUES (3, 'only source')", text);
					Assert.DoesNotContain("WHERE `id` = 1", text);
					// The options page offers none of the output page's choices (it keeps the output page's values).
					Assert.Contains("CheckDifferent", offered);
					Assert.Empty(offered.Intersect(new[] { "SynchronizeType", "OpenScriptInEditor", "SynchronizationFileName", "SynchronizationEditorFileName", "RefreshAfterSynchronization" }));

					InvokeWithUser("Synchronize", WizardUser(new List<string>(), page =>
					{
						if (page is DatabaseSynchronizationOutputPage<DataComparisonObject>)
							Find<DevExpress.XtraEditors.CheckEdit>(page, "rbExecuteToDatabase").Checked = true;
						if (page is DatabaseSynchronizationAdditionalScriptsPage<DataComparisonObject>)
						{
							// A script of the user's own, with a user variable in it, runs after the synchronization.
							Find<Devart.Shell.Controls.CheckGroupControl>(page, "gbAfter").Checked = true;
							Find<DevExpress.XtraEditors.CheckEdit>(page, "cbIsUseEmbeddedScriptAfter").Checked = true;
							Find<TableLayoutPanel>(page, "tplAfter").GetControlFromPosition(0, 1).Text = "SET @synced = 1";
						}
					}));
					Assert.Contains(messages.Shown, m => m.Contains(TargetDb));
					// The document compares again once the script ran on the target.
					Pump(() => document.Synchronization.IsDone && !document.Comparison.IsRunning
						&& ((DataComparisonObject)document.Comparison.Result.ComparisonObjects.Single()).State == ComparisonState.Equal,
						() => string.Join(" / ", messages.Shown));
					Assert.Equal(3, ((DataComparisonObject)document.Comparison.Result.ComparisonObjects.Single()).GetRecordsCount(ComparisonState.Equal));
				}
				finally
				{
					File.Delete(file + ".sql");
				}
			});
		}

		/// <summary>
		/// The rows the user left out of the synchronization (here the target's own, not to be deleted) stay left out
		/// when the document compares again after the script ran on the target, as after Refresh.
		/// </summary>
		[Fact]
		public void RowsLeftOutStayLeftOutWhenComparedAgainAfterTheSynchronization()
		{
			if (ConnectionString == null)
				return;
			Messages messages = new Messages();
			WithDocument(messages, (document, control) =>
			{
				IComparisonResult before = document.Comparison.Result;
				DataComparisonObject table = (DataComparisonObject)before.ComparisonObjects.Single();
				table.ComparisonResult.GetRecordsSelection(ComparisonState.Target).AllExcluded = true;
				InvokeWithUser("Synchronize", WizardUser(new List<string>(), page =>
				{
					if (page is DatabaseSynchronizationOutputPage<DataComparisonObject>)
						Find<DevExpress.XtraEditors.CheckEdit>(page, "rbExecuteToDatabase").Checked = true;
				}));
				Pump(() => document.Synchronization.IsDone && !document.Comparison.IsRunning && document.Comparison.Result != before
					&& ((DataComparisonObject)document.Comparison.Result.ComparisonObjects.Single()).GetRecordsCount(ComparisonState.Equal) == 3,
					() => string.Join(" / ", messages.Shown));
				DataComparisonObject again = (DataComparisonObject)document.Comparison.Result.ComparisonObjects.Single();
				Assert.Equal(1, again.GetRecordsCount(ComparisonState.Target));
				Assert.Equal(0, again.IncludedTargetRecordCount);
			});
		}

		private static IEnumerable<T> FindAll<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T found)
					yield return found;
				foreach (T inner in FindAll<T>(child))
					yield return inner;
			}
		}

		/// <summary>
		/// The data comparison document's report command on the compared table: in its dialog the user picks HTML, Excel
		/// or CSV on the tool bar, names the file (the CSV report's folder) on that format's page and presses Generate;
		/// the report is written as the MySQL renderer of the format writes it.
		/// </summary>
		[Fact]
		public void ReportCommandWritesTheHtmlExcelAndCsvReports()
		{
			if (ConnectionString == null)
				return;
			Messages messages = new Messages();
			string folder = Path.Combine(Path.GetTempPath(), "backend_datasync_reports");
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			WithDocument(messages, (document, control) =>
			{
				try
				{
					foreach (string[] format in new[] { new[] { "HTML", "htmlReportOptionsPage", "report" }, new[] { "Excel", "excelReportOptionsPage", "report" }, new[] { "CSV", "csvReportOptionsPage", "csv" } })
					{
						InvokeWithUser("GenerateComparisonReport", () =>
						{
							Form form = Application.OpenForms.OfType<Devart.SytaTor.Compare.Report.DataComparisonReportForm>().FirstOrDefault();
							if (form == null)
								return false;
							FindAll<ToolStrip>(form).SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == format[0]).PerformClick();
							Control page = form.Controls.Find(format[1], true).Single();
							Find<DevExpress.XtraEditors.CheckEdit>(page, "chkAppendTimestamp").Checked = false;
							Find<DevExpress.XtraEditors.CheckEdit>(page, "chkViewReport").Checked = false;
							Find<DevExpress.XtraEditors.ButtonEdit>(page, "edPath").Text = Path.Combine(folder, format[2]);
							Find<DevExpress.XtraEditors.SimpleButton>(form, "btnGenerate").PerformClick();
							return true;
						});
					}
					Assert.Equal(3, messages.Shown.Count(m => m == CompareSR.ComparisonReportGenerateSuccess));

					string html = File.ReadAllText(Path.Combine(folder, "report.html"));
					Assert.Contains("<td>t</td><td>Different</td><td>1</td><td>1</td><td>1</td><td>1</td>", html);
					Assert.Contains("<tr><td>Source</td><td>2</td><td class=\"d\">new</td></tr>", html);
					Assert.Contains("<tr><td>" + CompareSR.OnlyTarget + "</td><td>4</td><td>only target</td></tr>", html);

					System.Xml.XmlDocument workbook = new System.Xml.XmlDocument();
					workbook.Load(Path.Combine(folder, "report.xls"));
					System.Xml.XmlNamespaceManager ss = new System.Xml.XmlNamespaceManager(workbook.NameTable);
					ss.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
					Assert.Equal(new[] { "Data Comparison", "t" }, workbook.SelectNodes("//ss:Worksheet/@ss:Name", ss).Cast<System.Xml.XmlNode>().Select(n => n.Value));
					Assert.Equal(new[] { "Row", "id", "v", "Source", "2", "new", "Target", "2", "old", CompareSR.OnlySource, "3", "only source", CompareSR.OnlyTarget, "4", "only target" },
						workbook.SelectNodes("//ss:Worksheet[@ss:Name='t']//ss:Data", ss).Cast<System.Xml.XmlNode>().Select(n => n.InnerText));

					Assert.Equal(new[] { "Table,State,Equal,Different,Only in source,Only in target", "t,Different,1,1,1,1" }, File.ReadAllLines(Path.Combine(folder, "csv", "Summary.csv")));
					Assert.Equal(new[] { "Row,id,v", "Source,2,new", "Target,2,old", CompareSR.OnlySource + ",3,only source", CompareSR.OnlyTarget + ",4,only target" }, File.ReadAllLines(Path.Combine(folder, "csv", "t.csv")));
				}
				finally
				{
					Directory.Delete(folder, true);
				}
			});
		}

		/// <summary>
		/// A data comparison whose result is given.
		/// </summary>
		private sealed class GivenComparison : DataComparison
		{
			public GivenComparison(params IComparisonObject[] objects)
				: base(null)
			{
				Result = new ComparisonResult(objects);
			}
		}

		/// <summary>
		/// What the data reports list and how they write it: the tables the options name, of their rows' columns the key
		/// and the changed ones where unmodified columns are hidden, the differences of each column, the values as MySQL
		/// writes them, CSV fields quoted where they hold a comma or a quote, sheet and file names a table's name may not
		/// make.
		/// </summary>
		[Fact]
		public void ReportsListTheTablesTheOptionsNameAndWriteTheirValues()
		{
			TableRecords source = new TableRecords("a/b", new[] { "id", "v", "d", "same" }, new[] { "id" });
			TableRecords target = new TableRecords("a/b", new[] { "id", "v", "d", "same" }, new[] { "id" });
			source.Rows.Add(new object[] { 1, "a,\"b\"", new DateTime(2024, 1, 2, 3, 4, 5), 0 });
			target.Rows.Add(new object[] { 1, "x", new DateTime(2024, 1, 2, 3, 4, 5), 0 });
			source.Rows.Add(new object[] { 2, "y", new DateTime(2024, 1, 2), 0 });
			target.Rows.Add(new object[] { 2, "y", new DateTime(2025, 1, 2), 0 });
			TableRecords equal = new TableRecords("e", new[] { "id" }, new[] { "id" });
			equal.Rows.Add(new object[] { 1 });
			DataComparisonObject table = new DataComparisonObject(source, target);
			GivenComparison comparison = new GivenComparison(table, new DataComparisonObject(equal, equal));
			string folder = Path.Combine(Path.GetTempPath(), "backend_datasync_render_" + Guid.NewGuid().ToString("N"));
			Devart.SytaTor.Compare.Report.ComparisonReportOptionGroup options = new Devart.SytaTor.Compare.Report.ComparisonReportOptionGroup
			{
				FilePath = Path.Combine(folder, "r"),
				IncludeObjects = Devart.SytaTor.Compare.Report.ReportIncludeObjects.Diff,
				HideUnmodifiedColumns = true,
				DifferentPerColumns = true
			};
			IDmlGenerator generator = new Devart.SytaTor.Compare.MySql.MySqlDmlGenerator();
			Devart.SytaTor.Compare.Report.DataComparisonReportContent content = new Devart.SytaTor.Compare.Report.DataComparisonReportContent(options, comparison, new DataSerializer(), generator);
			Assert.Equal(new[] { "a/b" }, content.GetTables().Select(t => t.Name));
			Assert.Equal(new[] { 0, 1, 2 }, content.GetColumns(table));
			Assert.Equal(new[] { 0, 1, 1, 0 }, content.GetDifferencesPerColumn(table));
			Assert.Equal("2024-01-02 03:04:05", content.FormatValue(new DateTime(2024, 1, 2, 3, 4, 5)));
			Assert.Equal("X'00FF'", content.FormatValue(new byte[] { 0, 255 }));
			Assert.Equal("NULL", content.FormatValue(DBNull.Value));
			options.IncludeObjects = Devart.SytaTor.Compare.Report.ReportIncludeObjects.All;
			Assert.Equal(2, content.GetTables().Count);
			table.IncludeInScript = false;
			options.IncludeObjects = Devart.SytaTor.Compare.Report.ReportIncludeObjects.SelectForSync;
			Assert.Empty(content.GetTables());
			table.IncludeInScript = true;

			Directory.CreateDirectory(folder);
			try
			{
				Devart.SytaTor.Compare.Report.IReportRenderer csv = new Devart.SytaTor.Compare.Report.MySqlDataComparisonCsvReportRenderer(options, comparison, new DataSerializer(), generator);
				csv.Render();
				Assert.Equal(Path.Combine(folder, "r"), csv.ReportPath);
				Assert.Equal(new[] { "Row,id,v,d", "Source,1,\"a,\"\"b\"\"\",2024-01-02 03:04:05", "Target,1,x,2024-01-02 03:04:05", "Source,2,y,2024-01-02 00:00:00", "Target,2,y,2025-01-02 00:00:00" },
					File.ReadAllLines(Path.Combine(folder, "r", "a_b.csv")));

				Devart.SytaTor.Compare.Report.IReportRenderer xls = new Devart.SytaTor.Compare.Report.MySqlDataComparisonXlsReportRenderer(options, comparison, new DataSerializer(), generator);
				xls.Render();
				System.Xml.XmlDocument workbook = new System.Xml.XmlDocument();
				workbook.Load(xls.ReportPath);
				System.Xml.XmlNamespaceManager ss = new System.Xml.XmlNamespaceManager(workbook.NameTable);
				ss.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
				Assert.Equal(new[] { "Data Comparison", "Differences per column", "a_b" }, workbook.SelectNodes("//ss:Worksheet/@ss:Name", ss).Cast<System.Xml.XmlNode>().Select(n => n.Value));
				Assert.Equal(new[] { "Table", "Column", "Differences", "a/b", "id", "0", "a/b", "v", "1", "a/b", "d", "1", "a/b", "same", "0" },
					workbook.SelectNodes("//ss:Worksheet[@ss:Name='Differences per column']//ss:Data", ss).Cast<System.Xml.XmlNode>().Select(n => n.InnerText));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// The report dialog's choices: the tables listed are one of three (identical tables only where the comparison
		/// allows them), each format keeps its own path (its extension; the CSV report a folder), hiding unmodified
		/// columns goes with the records, the comparison's options only where the document offers them; the stored
		/// format only where the document offers it; Generate refuses a report with no path or in a folder that is
		/// not there, and writes the chosen format's choices into the options.
		/// </summary>
		[Fact]
		public void ReportChoicesAreCheckedAndWrittenIntoTheOptions()
		{
			string folder = Path.GetTempPath();
			Devart.SytaTor.Compare.Report.ComparisonReportOptionGroup options = new Devart.SytaTor.Compare.Report.ComparisonReportOptionGroup
			{
				FilePath = Path.Combine(folder, "Data Compare1.dcomp"),
				ReportType = Devart.SytaTor.Compare.Report.ReportType.Csv,
				EnabledReports = Devart.SytaTor.Compare.Report.ReportType.Html | Devart.SytaTor.Compare.Report.ReportType.Excel,
				IncludeIdenticalObjects = true,
				IncludeComparisonSettings = true
			};
			Devart.SytaTor.Compare.Report.DataComparisonReportPresenter presenter = new Devart.SytaTor.Compare.Report.DataComparisonReportPresenter(options);
			Devart.SytaTor.Compare.Report.DataComparisonReportMainViewModel model = presenter.MainViewModel;
			Assert.Equal(Devart.SytaTor.Compare.Report.ReportType.Html, model.ReportType);
			Assert.Equal(Path.Combine(folder, "Data Compare1.html"), model.HtmlViewModel.FileName);
			Assert.Equal(Path.Combine(folder, "Data Compare1.xls"), model.ExcelViewModel.FileName);
			Assert.Equal(Path.Combine(folder, "Data Compare1"), model.CsvViewModel.Dirictory);
			// Identical tables were not compared for, and the document offers no settings.
			Assert.True(model.HtmlViewModel.IncludeWithDiffObjects);
			Assert.False(model.HtmlViewModel.IncludeComparissionSettings);

			model.HtmlViewModel.IncludeSelectedForSynchronization = true;
			model.HtmlViewModel.IncludeAllObjects = false;
			Assert.Equal(new[] { false, false, true }, new[] { model.HtmlViewModel.IncludeAllObjects, model.HtmlViewModel.IncludeWithDiffObjects, model.HtmlViewModel.IncludeSelectedForSynchronization });
			model.HtmlViewModel.IncludeActualDataRecordsForDiffObjects = false;
			Assert.False(model.HtmlViewModel.HideUnmodifiedObjectsEnabled);
			model.HtmlViewModel.HideUnmodifiedObjects = true;

			model.HtmlViewModel.FileName = " ";
			Assert.Equal(Devart.SytaTor.CompareRes.DataComparisonReportForm_NoPath_Text, model.HtmlViewModel.Validate());
			model.HtmlViewModel.FileName = Path.Combine(folder, "no_such_folder_datasync", "r.html");
			Assert.Contains("no_such_folder_datasync", model.HtmlViewModel.Validate());
			model.HtmlViewModel.FileName = Path.Combine(folder, "r.html");
			Assert.True(presenter.Validate());

			presenter.ApplyChanges();
			Assert.Equal(Devart.SytaTor.Compare.Report.ReportType.Html, options.ReportType);
			Assert.Equal(Path.Combine(folder, "r.html"), options.FilePath);
			Assert.Equal(Devart.SytaTor.Compare.Report.ReportIncludeObjects.SelectForSync, options.IncludeObjects);
			Assert.False(options.IncludeObjectsData);
			Assert.False(options.HideUnmodifiedColumns);
			Assert.False(options.IncludeComparisonSettings);
		}

		/// <summary>
		/// With the sides' roles swapped in the document, the synchronization makes the source like the target: the
		/// source's own rows are deleted, the target's inserted, the different ones take the target's values.
		/// </summary>
		[Fact]
		public void SwappedSidesMakeTheSourceLikeTheTarget()
		{
			TableRecords source = new TableRecords("t", new[] { "id", "v" }, new[] { "id" });
			TableRecords target = new TableRecords("t", new[] { "id", "v" }, new[] { "id" });
			source.Rows.Add(new object[] { 1, "same" });
			source.Rows.Add(new object[] { 2, "new" });
			source.Rows.Add(new object[] { 3, "only source" });
			target.Rows.Add(new object[] { 1, "same" });
			target.Rows.Add(new object[] { 2, "old" });
			target.Rows.Add(new object[] { 4, "only target" });
			DataSynchronization synchronization = new DataSynchronization(new Devart.SytaTor.Compare.MySql.MySqlDmlGenerator());
			synchronization.Initialize(new ComparisonResult(new IComparisonObject[] { new DataComparisonObject(source, target) }), null, null, null);
			synchronization.SourceToTargetDirection = false;
			IList<string> statements = synchronization.GenerateScript().Statements;
			Assert.Contains("DELETE FROM `t` WHERE `id` = 3", statements);
			Assert.Contains("UPDATE `t` SET `v` = 'old' WHERE `id` = 2", statements);
			Assert.Contains("INSERT INTO `t` (`id`, `v`) VALUES (4, 'only target')", statements);
			Assert.DoesNotContain(statements, s => s.Contains("only source") || s.Contains("'new'") || s.Contains("= 4"));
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
