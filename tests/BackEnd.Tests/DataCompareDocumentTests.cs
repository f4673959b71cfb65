using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Devart.Data.VirtualDataSource;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.UI.DataComparison;
using Devart.SytaTor.Common.MySql;
using DevExpress.XtraTab;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The MySQL data comparison document as the shell opens a .dcomp file (DataComparer on): after comparing a table of
	/// two MariaDB databases, its results control shows each kind of row on its tab with the tabs' counts (a BLOB and a date
	/// in the program's texts), its report command writes the HTML report and Change Direction turns its tables; then the rules
	/// the results rest on (the rows each data source selects, the data source's paging, the cached data source).
	/// </summary>
	public class DataCompareDocumentTests
	{
		private const string Db = "backend_dcmpdoc";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Answers the first button and keeps the texts shown.
		/// </summary>
		private sealed class Messages : IMessageService
		{
			public readonly List<string> Shown = new List<string>();

			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Shown.Add(details == null ? text : text + " (" + details + ")");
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

		[Fact]
		public void DcompDocumentShowsEachKindOfRowWithItsCount()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				Messages messages = new Messages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string source = Db + "_src", target = Db + "_tgt";
				string file = Path.Combine(Path.GetTempPath(), "backend_dcmpdoc_" + Guid.NewGuid().ToString("N") + ".dcomp");
				string report = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetFileNameWithoutExtension(file));
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target,
					"CREATE TABLE " + source + ".items (id INT PRIMARY KEY, name VARCHAR(20), b BLOB, d DATETIME)",
					"CREATE TABLE " + target + ".items (id INT PRIMARY KEY, name VARCHAR(20), b BLOB, d DATETIME)",
					"INSERT INTO " + source + ".items VALUES (1, 'same', 'x', '2024-03-05 06:07:08'), (2, 'changed', 'x', NULL), (3, 'source only', 'x', NULL)",
					"INSERT INTO " + target + ".items VALUES (1, 'same', 'x', '2024-03-05 06:07:08'), (2, 'other', 'x', NULL), (4, 'target only', 'x', NULL)",
					"CREATE TABLE " + source + ".leftout (id INT PRIMARY KEY)", "CREATE TABLE " + target + ".leftout (id INT PRIMARY KEY)", "INSERT INTO " + source + ".leftout VALUES (1)",
				})
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				ComparisonDocument<DataComparisonObject> document = null;
				try
				{
					IDataComparison saved = container.Resolve<IDataComparison>();
					saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					// The document leaves a table out of the synchronization; reopened, it still does.
					((DatabaseComparison)saved).ExcludedObjects.Add("leftout");
					using (XmlWriter writer = XmlWriter.Create(file))
						saved.SaveToXml(writer);

					// The document reads its file once it is active, then shows its comparison wizard; the wizard's
					// Finish compares and closes it.
					using (Timer user = new Timer { Interval = 50 })
					{
						DateTime clicked = DateTime.MinValue, giveUp = DateTime.Now.AddSeconds(40);
						user.Tick += (sender, e) =>
						{
							Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
							if (wizard == null || wizard.Page == null)
								return;
							// A wizard that does not finish is closed, so the test fails instead of waiting.
							if (DateTime.Now > giveUp)
							{
								user.Stop();
								wizard.Close();
								return;
							}
							Button finish = (Button)wizard.Controls.Find("btnFinish", true).Single();
							if (finish.Enabled && DateTime.Now > clicked.AddSeconds(1))
							{
								clicked = DateTime.Now;
								finish.PerformClick();
							}
						};
						user.Start();
						Assert.True(shell.OpenFile(file, null));
						document = (ComparisonDocument<DataComparisonObject>)ServiceManager.Documents.FindDocument(file);
						Pump(() => document.Comparison != null && document.Comparison.Result != null && !document.Comparison.IsRunning,
							() => "comparison " + (document.Comparison == null ? "none" : "result " + (document.Comparison.Result != null) + ", running " + document.Comparison.IsRunning) + "; forms: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)) + "; messages: " + string.Join(" / ", messages.Shown));
					}

					Assert.Empty(Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>());
					Control control = document.ComparisonControl;
					Assert.IsType<MySqlDataComparisonControl>(control);

					// The document's grid has the table's row, its counts by kind.
					DevExpress.XtraGrid.GridControl grid = FindAll<DevExpress.XtraGrid.GridControl>(control).First(g => g.MainView is DataCompareGridView);
					DataTable rows = null;
					Pump(() => (rows = grid.DataSource as DataTable) != null && rows.Rows.Count >= 1, () => "grid rows: " + (rows == null ? "none" : rows.Rows.Count.ToString()) + "; messages: " + string.Join(" / ", messages.Shown));
					DataRow row = rows.Rows.Cast<DataRow>().Single(r => (string)r["SourceObject"] == "items");
					DataComparisonObject items = (DataComparisonObject)row["Object"];
					Assert.Equal(GlossaryRes.Different, (string)row["Status"]);
					Assert.Equal("1", (string)row[DataCompareGridView.AllName]);

					// The filter commands show the tables with rows to synchronize, or those without; Selected the tables
					// included in the synchronization, Unselected those left out, with the unmodified columns hidden too. Next
					// Difference with no table shown (nor record) finds none and returns.
					DevExpress.XtraGrid.Views.Grid.GridView tables = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
					foreach ((string command, int shown) in new[] { ("ComparisonFilterEqual", 0), ("NavigateNextDifference", 0), ("ComparisonFilterDifferent", 2), ("ComparisonFilterAll", 2), ("ComparisonFilterSelected", 1), ("ComparisonFilterAll", 2), ("HideUnmodifiedColumns", 2), ("ComparisonFilterAll", 2), ("ComparisonFilterUnSelected", 1), ("ComparisonFilterAll", 2), ("HideUnmodifiedColumns", 2) })
					{
						Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand(command, "DocumentCompare"), null));
						Assert.Equal(shown, tables.RowCount);
					}

					// Each tab of the results control shows its kind of row; the tabs count them.
					DataComparisonResultsControl results = FindAll<DataComparisonResultsControl>(control).Single();
					CounterTabControl tabs = FindAll<CounterTabControl>(results).Single();
					Dictionary<DataComparisonResultTab, string[]> expected = new Dictionary<DataComparisonResultTab, string[]>
					{
						{ DataComparisonResultTab.All, new[] { "1", "2", "3", "4" } },
						{ DataComparisonResultTab.Equal, new[] { "1" } },
						{ DataComparisonResultTab.Different, new[] { "2" } },
						{ DataComparisonResultTab.Source, new[] { "3" } },
						{ DataComparisonResultTab.Target, new[] { "4" } },
					};
					foreach (KeyValuePair<DataComparisonResultTab, string[]> tab in expected)
					{
						results.SetComparisonObject(items, tab.Key);
						CompareGridControl shown = (CompareGridControl)tabs.SelectedTabPage.Controls[0];
						ComparisonRecordsDataSource data = Assert.IsAssignableFrom<ComparisonRecordsDataSource>(shown.DataSource);
						Assert.Equal(tab.Value, Enumerable.Range(0, data.Count).Select(i => Convert.ToString(data.GetRow(i)[data.FixedColumnsCount - 1])).OrderBy(k => k));
						Assert.Equal(tab.Value.Length, shown.MainView is DevExpress.XtraGrid.Views.Base.ColumnView view ? view.RowCount : -1);
					}
					// The records grid shows no internal column, and the rows' states by their names.
					results.SetComparisonObject(items, DataComparisonResultTab.All);
					DataGridView records = (CompareGridControl)tabs.SelectedTabPage.Controls[0];
					Assert.DoesNotContain(records.Columns.Cast<DataGridViewColumn>(), c => c.HeaderText.StartsWith("{"));
					DataGridViewColumn status = records.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == CompareSR.Status);
					Assert.Equal(new[] { ComparisonState.Equal, ComparisonState.Different, ComparisonState.Source, ComparisonState.Target }.Select(CompareUtils.GetComparisonStateName), records.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[status.Index].FormattedValue));
					// A BLOB reads the large-object placeholder, a DATETIME the date format of the options.
					object Shown(string field) => records.Rows[0].Cells[records.Columns.Cast<DataGridViewColumn>().First(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == "Source:" + field).Index].FormattedValue;
					Assert.Equal(LobStream.DataString, Shown("b"));
					Assert.Equal("2024-03-05 06:07:08", Shown("d"));
					XtraTabPage Page(string name) => tabs.TabPages.Cast<XtraTabPage>().Single(p => p.Name == name);
					Assert.Equal("4", tabs.GetCounterText(Page("tpAll")));
					Assert.Equal("1", tabs.GetCounterText(Page("tpEqual")));
					Assert.Equal("1", tabs.GetCounterText(Page("tpDifferent")));
					Assert.Equal("1", tabs.GetCounterText(Page("tpSource")));
					Assert.Equal("1", tabs.GetCounterText(Page("tpTarget")));
					Assert.Equal(CompareSR.AllRecords + " 4", tabs.GetPageText(Page("tpAll")));
					// Space on the focused record leaves it out of the synchronization and its box shows that; again, back in.
					ComparisonRecordsDataSource shownRecords = (ComparisonRecordsDataSource)((CompareGridControl)records).DataSource;
					((DevExpress.XtraGrid.Views.Base.ColumnView)((CompareGridControl)records).MainView).FocusedRowHandle = 1;
					int include = records.Columns.Cast<DataGridViewColumn>().First(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == ComparisonRecordsDataSource.IncludeFieldName).Index;
					foreach (bool excluded in new[] { true, false })
					{
						typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(records, new object[] { new KeyEventArgs(Keys.Space) });
						Assert.Equal(excluded, shownRecords.IsRecordExcluded(1));
						Assert.Equal(excluded ? CheckState.Unchecked : CheckState.Checked, records.Rows[1].Cells[include].Value);
					}

					// The report command asks for the report in its dialog, which offers the document's name in the
					// documents folder; Generate there writes the HTML report.
					// A first report: no choices of an earlier one (another test's) are stored for the dialog.
					Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(ServiceManager.Shell.GetRegistryRoot() + @"Dialogs\DataComparisonReportForm", false);
					Exception failure = null;
					bool generated = false;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							Devart.SytaTor.Compare.Report.DataComparisonReportForm form = Application.OpenForms.OfType<Devart.SytaTor.Compare.Report.DataComparisonReportForm>().FirstOrDefault();
							if (form == null)
								return;
							try
							{
								// Generate closes the dialog; one still open at the next tick refused it.
								if (generated)
									throw new InvalidOperationException("The report dialog stayed open: " + string.Join(" / ", messages.Shown));
								generated = true;
								((Button)form.Controls.Find("btnGenerate", true).Single()).PerformClick();
							}
							catch (Exception exception)
							{
								user.Stop();
								failure = exception;
								form.DialogResult = DialogResult.Cancel;
							}
						};
						user.Start();
						Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("GenerateComparisonReport", "DocumentCompare"), null));
					}
					Assert.True(failure == null, failure?.ToString());
					Assert.Contains("items", File.ReadAllText(report + ".html"));
					Assert.Contains(CompareSR.ComparisonReportGenerateSuccess, messages.Shown);

					// Change Direction turns each table of the grid to be synchronized from the target to the source.
					Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ChangeSyncDirection", "DocumentCompare"), null));
					Assert.Equal(SyncDirection.TargetToSource, items.Direction);

					// A table whose box the user cleared stays left out after Refresh.
					items.IncludeInScript = false;
					IComparisonResult before = document.Comparison.Result;
					Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Refresh", "DocumentCompare"), null));
					Pump(() => document.Comparison.Result != null && document.Comparison.Result != before && !document.Comparison.IsRunning);
					DataComparisonObject refreshed = document.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single(o => o.Name == "items");
					Assert.Equal(0, refreshed.IncludedDifferentRecordCount + refreshed.IncludedSourceRecordCount + refreshed.IncludedTargetRecordCount);
				}
				finally
				{
					// The document's window goes with it, so the next document of the shell is the active one.
					if (document != null)
						ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + target, null);
					File.Delete(file);
					File.Delete(report + ".html");
				}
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
		/// A table "items" (id key, name) compared: rows 1 equal, 2 different (by name), 3 only in the source, 4 only in
		/// the target.
		/// </summary>
		private static DataComparisonObject Compared(int extraEqualRows = 0)
		{
			TableRecords source = new TableRecords("items", new[] { "id", "name" }, new[] { "id" });
			TableRecords target = new TableRecords("items", new[] { "id", "name" }, new[] { "id" });
			source.Rows.Add(new object[] { 1, "same" });
			source.Rows.Add(new object[] { 2, "changed" });
			source.Rows.Add(new object[] { 3, "source only" });
			target.Rows.Add(new object[] { 1, "same" });
			target.Rows.Add(new object[] { 2, "other" });
			target.Rows.Add(new object[] { 4, "target only" });
			for (int i = 0; i < extraEqualRows; i++)
			{
				source.Rows.Add(new object[] { 100 + i, "e" });
				target.Rows.Add(new object[] { 100 + i, "e" });
			}
			return new DataComparisonObject(source, target);
		}

		/// <summary>
		/// Counts the serializer's reads.
		/// </summary>
		private sealed class CountingSerializer : IDataSerializer
		{
			private readonly DataSerializer inner = new DataSerializer();

			public int Reads;

			public long GetRecordCount(DataComparisonObject comparisonObject, ComparisonState state)
			{
				return inner.GetRecordCount(comparisonObject, state);
			}

			public IList<DataRecordComparison> ReadRecords(DataComparisonObject comparisonObject, ComparisonState state, long offset, int count)
			{
				Reads++;
				return inner.ReadRecords(comparisonObject, state, offset, count);
			}
		}

		private sealed class Source : ComparisonRecordsDataSource
		{
			public Source(IDataSerializer serializer, DataComparisonObject comparisonObject, ComparisonState state)
				: base(serializer, comparisonObject, state)
			{
			}
		}

		/// <summary>
		/// A saved document keeps its view's settings (unmodified columns hidden, the filter) for the reader of its
		/// custom tags.
		/// </summary>
		[Fact]
		public void SavedDocumentKeepsItsViewSettings()
		{
			DataComparison saved = new DataComparison(new IocContainer()) { HideUnmodifiedColumns = true, FilterState = FilterState.FilterNotEditableStatus };
			StringWriter text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text))
				saved.CreateSerializer().Serialize(writer, saved);
			List<string> read = new List<string>();
			DataComparison loaded = new DataComparison(new IocContainer());
			using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
				loaded.CreateSerializer().Deserialize(reader, new CompareSerializationSettings(loaded, tag => read.Add(tag.Name + "=" + (tag.GetAttribute("Value") ?? tag.ReadString())), null, null));
			Assert.Contains("HideUnmodifiedColumns=True", read);
			Assert.Contains("Filter=16", read);
		}

		[Fact]
		public void DataSourcesSelectTheirKindOfRowWithItsColumns()
		{
			DataComparisonObject items = Compared();
			IocContainer container = new IocContainer();
			container.RegisterInstance<IDataSerializer>(new DataSerializer());
			Assert.Equal(new object[] { 2 }, new DifferentDataSource(container, items).GetRow(0).Skip(2).Take(1));
			Assert.Equal(3, new InSourceDataSource(container, items).GetRow(0)[2]);
			Assert.Equal(4, new InTargetDataSource(container, items).GetRow(0)[2]);
			Assert.Equal(1, new EqualDataSource(container, items).GetRow(0)[2]);
			Assert.Equal(4, new AllRecordsDataSource(container, items).Count);

			// Marks, state and key, each compared column's source and target values (a side without the row has nulls),
			// then the difference flags.
			DifferentDataSource different = new DifferentDataSource(container, items);
			Assert.Equal(3, different.FixedColumnsCount);
			IList<object> changed = different.GetRow(0);
			Assert.Equal(new object[] { true, ComparisonState.Different }, changed.Take(2));
			Assert.Equal(new[] { false, true }, (bool[])changed.Last());
			Assert.Equal(new object[] { 2, 2, "changed", "other" }, changed.Skip(3).Take(4));
			Assert.Equal(new object[] { 3, DBNull.Value, "source only", DBNull.Value }, new InSourceDataSource(container, items).GetRow(0).Skip(3).Take(4));
			PropertyDescriptorCollection columns = different.GetItemProperties(null);
			Assert.Equal(new[] { "id", "Source:id", "Target:id", "Source:name", "Target:name" }, columns.Cast<PropertyDescriptor>().Skip(2).Take(5).Select(p => p.Name));
			Assert.Equal(new[] { "name", "name" }, columns.Cast<VirtualDataSourcePropertyDescriptor>().Skip(5).Take(2).Select(p => p.Name));

			// The grid's check marks are the rows' include marks.
			ISyncRecordsStorage marks = different;
			marks.ExcludeRecord(0);
			Assert.Equal(0, items.ComparisonResult.IncludedDifferentRecordCount);
			Assert.True(marks.AllExcluded);
			marks.AllIncluded = true;
			Assert.Equal(1, items.IncludedDifferentRecordCount);

			// A table not compared row by row (no key) has no rows to show.
			TableRecords noKey = new TableRecords("log", new[] { "line" }, new string[0]);
			Assert.Equal(0, new AllRecordsDataSource(container, new DataComparisonObject(noKey, noKey)).Count);
		}

		/// <summary>
		/// A kind of row partly left out shows its count and how many its operation keeps: rows only in the source are
		/// inserted into the target, rows only in the target deleted.
		/// </summary>
		[Fact]
		public void RowsPartlyLeftOutShowTheOperationTheirKindGets()
		{
			DataComparisonObject items = Compared();
			IocContainer container = new IocContainer();
			container.RegisterInstance<IDataSerializer>(new DataSerializer());
			((ISyncRecordsStorage)new InSourceDataSource(container, items)).ExcludeRecord(0);
			((ISyncRecordsStorage)new InTargetDataSource(container, items)).ExcludeRecord(0);
			Assert.Equal("1 (" + GlossaryRes.Insert + " 0)", new DataComparisonResultInfo(items, ComparisonState.OnlyInSource).ToString());
			Assert.Equal("1 (" + GlossaryRes.Delete + " 0)", new DataComparisonResultInfo(items, ComparisonState.OnlyInTarget).ToString());
		}

		[Fact]
		public void DataSourceReadsItsRowsAPageAtATime()
		{
			DataComparisonObject items = Compared(ComparisonRecordsDataSource.PageSize + 10);
			CountingSerializer serializer = new CountingSerializer();
			Source equal = new Source(serializer, items, ComparisonState.Equal);
			Assert.Equal(ComparisonRecordsDataSource.PageSize + 11, equal.Count);
			Assert.Equal(0, serializer.Reads);
			for (int i = 0; i < ComparisonRecordsDataSource.PageSize; i++)
				equal.GetRow(i);
			Assert.Equal(1, serializer.Reads);
			Assert.Equal(100 + ComparisonRecordsDataSource.PageSize - 1, equal.GetRow(ComparisonRecordsDataSource.PageSize)[2]);
			Assert.Equal(2, serializer.Reads);
			Assert.Equal(1, equal.GetRow(0)[2]);
			Assert.Equal(3, serializer.Reads);
			Assert.Throws<ArgumentOutOfRangeException>(() => equal.GetRow(equal.Count));

			// A grid binds the rows as a list: one row for each, named by the fields.
			DataView list = (DataView)((IListSource)equal).GetList();
			Assert.Equal(equal.Count, list.Count);
			Assert.Equal("same", list[0]["Target:name"]);
		}

		[Fact]
		public void CachedDataSourceHoldsOneSidesRowsAndTheirMarks()
		{
			DataComparisonObject items = Compared();
			CachedDataSource target = new CachedDataSource(new DataSerializer(), items, ComparisonState.Target);
			DataView rows = (DataView)((IListSource)target).GetList();
			Assert.Equal(new object[] { 4, "target only" }, rows[0].Row.ItemArray);
			Assert.Equal(new[] { "id", "name" }, target.GetItemProperties(null).Cast<PropertyDescriptor>().Select(p => p.Name));
			target.RecordsSelection.ExcludeRecord(0);
			Assert.Equal(0, items.IncludedTargetRecordCount);
			CachedDataSource different = new CachedDataSource(new DataSerializer(), items, ComparisonState.Different);
			Assert.Equal(new object[] { 2, "changed" }, ((DataView)((IListSource)different).GetList())[0].Row.ItemArray);
		}

		private sealed class SpaceEdit : CompareResultEdit
		{
			public void ReleaseSpace()
			{
				OnEditorKeyUp(new KeyEventArgs(Keys.Space));
			}
		}

		/// <summary>
		/// Space toggles a result's check box once, also with the mouse pointer resting on the box.
		/// </summary>
		[Fact]
		public void SpaceTogglesTheResultBoxOnce()
		{
			using (SpaceEdit edit = new SpaceEdit())
			{
				edit.ViewInfo.MousePosition = new System.Drawing.Point(5, 5);
				edit.ReleaseSpace();
				edit.Toggle();
				Assert.Equal(CheckState.Checked, edit.CheckState);
			}
		}

		private sealed class Find : IFindReplaceParameters
		{
			public string Pattern { get; set; }

			public FindReplaceOptions Options { get; set; }

			public string ReplaceWith { get; set; }
		}

		private sealed class Matches : ISearchResultSet
		{
			public readonly List<ISearchResult> Found = new List<ISearchResult>();

			public void Add(ISearchResult result)
			{
				Found.Add(result);
			}
		}

		/// <summary>
		/// A result grid's text search: Find focuses the next cell after the focused one whose text holds the pattern
		/// (case as the options say; past the last one it tells of none, then starts from the first cell), FindAll lists
		/// every such cell and goes to one.
		/// </summary>
		[Fact]
		public void ResultGridFindsCellsByTheirText()
		{
			DataTable rows = new DataTable();
			rows.Columns.Add("id", typeof(int));
			rows.Columns.Add("name", typeof(string));
			rows.Rows.Add(1, "Apple");
			rows.Rows.Add(2, "pear");
			rows.Rows.Add(3, "apple pie");
			using (Form host = new Form())
			{
				Devart.Shell.Controls.CustomGridControl grid = new Devart.Shell.Controls.CustomGridControl { Dock = DockStyle.Fill };
				DevExpress.XtraGrid.Views.Grid.GridView view = new DevExpress.XtraGrid.Views.Grid.GridView();
				grid.MainView = view;
				host.Controls.Add(grid);
				grid.DataSource = rows;

				Assert.True(grid.Find(new Find { Pattern = "apple" }));
				Assert.Equal(0, view.FocusedRowHandle);
				Assert.Equal("Apple", grid.CurrentText);
				Assert.True(grid.FindNext());
				Assert.Equal(2, view.FocusedRowHandle);
				Assert.False(grid.FindNext());
				Assert.True(grid.FindNext());
				Assert.Equal(0, view.FocusedRowHandle);
				Assert.True(grid.Find(new Find { Pattern = "apple", Options = FindReplaceOptions.CaseSensitive }));
				Assert.Equal(2, view.FocusedRowHandle);
				Assert.False(grid.Find(new Find { Pattern = "plum" }));

				Matches matches = new Matches();
				Assert.True(grid.FindAll(new Find { Pattern = "p" }, matches));
				Assert.Equal(new[] { "Apple", "pear", "apple pie" }, matches.Found.Select(m => m.MatchTextLine));
				grid.GoToResult(matches.Found[1]);
				Assert.Equal(1, view.FocusedRowHandle);
				Assert.Equal("name", view.FocusedColumn.FieldName);
				Assert.Same(grid, matches.Found[1].Target);
			}
		}
	}
}
