using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MySql;
using Devart.SytaTor.Compare.Wizards;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The comparison wizards' mapping pages as the shell opens them (002's ExportModule; SchemaComparer and DataComparer
	/// on) on two databases of the server in BACKEND_TEST_MYSQL, and the mapping rules the pages rest on.
	/// </summary>
	public class CompareMappingTests
	{
		private const string Db = "backend_cmpmap";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		/// <summary>
		/// Source: a (id key, code unique), b, only_source; target: a with the same codes under other ids, b, only_target.
		/// </summary>
		private static IDataConnection CreateDatabases()
		{
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			foreach (string statement in new[]
			{
				"DROP DATABASE IF EXISTS " + Db, "DROP DATABASE IF EXISTS " + Db + "2",
				"CREATE DATABASE " + Db, "CREATE DATABASE " + Db + "2",
				"CREATE TABLE " + Db + ".a (id INT PRIMARY KEY, code VARCHAR(10) NOT NULL, v INT, UNIQUE KEY uq_code (code))",
				"CREATE TABLE " + Db + "2.a (id INT PRIMARY KEY, code VARCHAR(10) NOT NULL, v INT, UNIQUE KEY uq_code (code))",
				"INSERT INTO " + Db + ".a VALUES (1, 'x', 1), (2, 'y', 2)",
				"INSERT INTO " + Db + "2.a VALUES (11, 'x', 1), (12, 'y', 5)",
				"CREATE TABLE " + Db + ".b (id INT PRIMARY KEY, v INT)",
				"CREATE TABLE " + Db + "2.b (id INT PRIMARY KEY, v INT, w INT)",
				"INSERT INTO " + Db + ".b VALUES (1, 1)",
				"CREATE TABLE " + Db + ".only_source (id INT PRIMARY KEY)",
				"CREATE TABLE " + Db + "2.only_target (id INT PRIMARY KEY)"
			})
				QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
			return connection;
		}

		private static void DropDatabases(IDataConnection connection)
		{
			QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db, null);
			QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + Db + "2", null);
		}

		private static List<string> Names(DatabaseComparisonMappingPage page)
		{
			return page.DataTable.Rows.Cast<DataRow>().Select(r => (string)r[DatabaseComparisonMappingPage.ColumnObjectName]).OrderBy(n => n).ToList();
		}

		private static int RowOf(DatabaseComparisonMappingPage page, string name)
		{
			for (int i = 0; i < page.GridView.RowCount; i++)
			{
				if ((string)page.GridView.GetDataRow(i)[DatabaseComparisonMappingPage.ColumnObjectName] == name)
					return i;
			}
			throw new InvalidOperationException(name + " is not listed: " + page.GridView.RowCount + " rows, " + page.DataTable.Rows.Count + " in the table, filter " + page.GridView.ActiveFilterString);
		}

		/// <summary>
		/// The schema comparison wizard (opened by a .scomp document) shows its table mapping page with the tables both
		/// databases have; a pair the page unmaps is compared apart (its source table only in the source, its target
		/// table only in the target) once Finish compares.
		/// </summary>
		[Fact]
		public void SchemaMappingPageListsTablePairsAndAnUnmappedPairIsComparedApart()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					List<string> listed = null;
					List<string> pages = FinishInDocument<SchemaComparisonObject, SchemaComparisonTableMappingPage>(shell, connection, container => container.Resolve<ISchemaComparison>(), ".scomp", page =>
					{
						listed = Names(page);
						page.GridView.ClearSelection();
						page.GridView.FocusedRowHandle = RowOf(page, "b");
						page.GridView.SelectRow(RowOf(page, "b"));
						FindAll<ToolStrip>(page).SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == CompareRes.DatabaseComparisonMappingPage_biUnmapTables_Caption).PerformClick();
					}, document =>
					{
						List<string> states = document.Comparison.Result.ComparisonObjects.OfType<SchemaComparisonObject>()
							.Select(o => (o.Source?.Name ?? "") + "|" + (o.Target?.Name ?? "") + "|" + (o.State == ComparisonState.Equal ? "equal" : "apart")).OrderBy(n => n).ToList();
						Assert.Equal(new[] { "|b|apart", "|only_target|apart", "a|a|equal", "b||apart", "only_source||apart" }, states);
					});
					Assert.Equal(new[] { "MySqlSchemaComparisonSourceTargetPage", "MySqlSchemaComparisonOptionsPage", "SchemaComparisonTableMappingPage" }, pages);
					Assert.Equal(new[] { "a", "b" }, listed);
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// F5, pressed by xdotool as a user does in the schema mapping page's grid, runs the page's Refresh (its F5 item) once.
		/// </summary>
		[Fact]
		public void F5InTheSchemaMappingPageRefreshesItOnce()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					int refreshed = 0;
					FinishInDocument<SchemaComparisonObject, SchemaComparisonTableMappingPage>(shell, connection, container => container.Resolve<ISchemaComparison>(), ".scomp", page =>
					{
						page.Refresh += (sender, e) => refreshed++;
						page.FindForm().BringToFront();
						StudioHost.Click(page.GridView.GridControl.Rows[0].Cells[page.GridView.GridControl.ColumnCount - 1]);
						System.Diagnostics.Process.Start("xdotool", "key F5").WaitForExit();
						for (DateTime until = DateTime.Now.AddMilliseconds(500); DateTime.Now < until; System.Threading.Thread.Sleep(20))
							Application.DoEvents();
					}, document => { });
					Assert.Equal(1, refreshed);
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// On the schema mapping page, Edit Column Mapping pairs the source's full_name with the target's name, as a user
		/// does in the dialog, and the table counts as fully mapped (still so when Edit Comparison reopens the page); once
		/// Finish compares, the synchronization changes the target's name into full_name, its rows' values kept, and the
		/// two tables compare equal.
		/// </summary>
		[Fact]
		public void SchemaSynchronizationChangesAColumnMappedByHandKeepingItsRows()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE " + Db + ".person (id INT PRIMARY KEY, full_name VARCHAR(20), city VARCHAR(20))", null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE " + Db + "2.person (id INT PRIMARY KEY, name VARCHAR(20), city VARCHAR(20))", null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "INSERT INTO " + Db + "2.person VALUES (1, 'Ann', 'Oslo'), (2, 'Bob', 'Rome')", null);
					bool fullyMapped = false;
					bool fullyMappedOnEdit = false;
					FinishInDocument<SchemaComparisonObject, SchemaComparisonTableMappingPage>(shell, connection, container => container.Resolve<ISchemaComparison>(), ".scomp", page =>
					{
						page.GridView.ClearSelection();
						page.GridView.FocusedRowHandle = RowOf(page, "person");
						page.GridView.SelectRow(RowOf(page, "person"));
						MapColumnByHand(page, "full_name", "name");
						fullyMapped = (bool)page.GridView.GetDataRow(RowOf(page, "person"))[DatabaseComparisonMappingPage.ColumnFullyMapped];
					}, document =>
					{
						// Compare > Edit Comparison...: the mapping page shows the column pair made before, and Compare from the
						// wizard compares as before (the synchronization below changes name into full_name).
						EditComparisonInDocument<SchemaComparisonObject, SchemaComparisonTableMappingPage>(document, page =>
							fullyMappedOnEdit = (bool)page.GridView.GetDataRow(RowOf(page, "person"))[DatabaseComparisonMappingPage.ColumnFullyMapped]);
						IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
						foreach (IComparisonObject other in document.Comparison.Result.ComparisonObjects.Where(o => o.Name != "person"))
							other.IncludeInScript = false;
						ISchemaSynchronization synchronization = container.Resolve<ISchemaSynchronization>();
						synchronization.Initialize(document.Comparison);
						synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
						Assert.Contains("ALTER TABLE `person` CHANGE COLUMN `name` `full_name` varchar(20) DEFAULT NULL AFTER `id`", synchronization.Synchronize().Text);
					});
					Assert.True(fullyMapped);
					Assert.True(fullyMappedOnEdit);
					Assert.Equal("Ann,Bob", QueryHelper.ExecuteScalar(connection.ConnectionSupport, "SELECT GROUP_CONCAT(full_name ORDER BY id) FROM " + Db + "2.person", null));
					SchemaComparison again = CreateComparison<SchemaComparison>(connection);
					again.Start();
					Assert.Equal(ComparisonState.Equal, again.Result.ComparisonObjects.Single(o => o.Name == "person").State);
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// The data comparison wizard (opened by a .dcomp document) shows its mapping page with the tables both
		/// databases have (the two one side has are counted apart); once Finish compares, a table unchecked there is
		/// left out and a table whose key was chosen there has its rows matched by that key.
		/// </summary>
		[Fact]
		public void DataMappingPageListsPairsAndFinishComparesAsMapped()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					List<string> listed = null;
					string message = null;
					List<string> pages = FinishInDocument<DataComparisonObject, DataComparisonMappingPage>(shell, connection, container => container.Resolve<IDataComparison>(), ".dcomp", page =>
					{
						listed = Names(page);
						message = Find<DevExpress.XtraEditors.LabelControl>(page, "lbMessage").Text;
						page.GridView.SetRowChecked(RowOf(page, "b"), false);
						// The key is chosen as the key column's editor does it, through the page's editor settings.
						int row = RowOf(page, "a");
						page.GridView.FocusedRowHandle = row;
						using (DataComparisonRepositoryItemKeyEditControl editor = new DataComparisonRepositoryItemKeyEditControl())
						{
							editor.Properties.Assign(page.GridView.Columns[DataComparisonMappingPage.ColumnKeys].ColumnEdit);
							editor.EditValue = page.GridView.GetDataRow(row)[DatabaseComparisonMappingPage.ColumnColumns];
							editor.EditValue = new KeyColumnSpecimen("uq_code", true);
						}
					}, document =>
					{
						DataComparisonObject compared = document.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single(o => !o.Unmapped);
						Assert.Equal("a", compared.Name);
						Assert.Equal(new[] { "code" }, compared.KeyColumns);
						// Matched by code: x is equal but for its id, y differs in id and v; none is on one side only.
						Assert.Equal(0, compared.GetRecordsCount(ComparisonState.Source | ComparisonState.Target));
						Assert.Equal(2, compared.GetRecordsCount(ComparisonState.Different));
						Assert.DoesNotContain(document.Comparison.Result.ComparisonObjects, o => o.Name == "b");
					});
					Assert.Equal(new[] { "MySqlDataComparisonConnectionPage", "MySqlDataComparisonOptionsPage", "DataComparisonMappingPage" }, pages);
					Assert.Equal(new[] { "a", "b" }, listed);
					Assert.Contains("2", message);
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// On the data mapping page, Filter... gives a pair the WHERE text "id > 2" of both sides and Edit Column Mapping
		/// pairs the source's full_name with the target's name, as a user does in the two dialogs; once Finish compares,
		/// only the filtered rows are compared, full_name with name, and the synchronization writes name.
		/// </summary>
		[Fact]
		public void FilterAndColumnsMappedByHandDecideWhichRowsAndValuesAreCompared()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					foreach (string statement in new[]
					{
						"CREATE TABLE " + Db + ".person (id INT PRIMARY KEY, full_name VARCHAR(20), city VARCHAR(20))",
						"CREATE TABLE " + Db + "2.person (id INT PRIMARY KEY, name VARCHAR(20), city VARCHAR(20))",
						"INSERT INTO " + Db + ".person VALUES (1, 'Ann Lee', 'Oslo'), (2, 'Bob Ray', 'Rome'), (3, 'Cid Moe', 'Pisa'), (4, 'Dan Fox', 'Bonn'), (5, 'Eve Kim', 'Lyon')",
						"INSERT INTO " + Db + "2.person VALUES (1, 'Ann L', 'Oslo'), (2, 'Bob Ray', 'Roma'), (3, 'Cid Moe', 'Pisa'), (4, 'Dan F', 'Bonn'), (6, 'Fay Oz', 'Nice')"
					})
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
					FinishInDocument<DataComparisonObject, DataComparisonMappingPage>(shell, connection, container => container.Resolve<IDataComparison>(), ".dcomp", page =>
					{
						page.GridView.ClearSelection();
						page.GridView.FocusedRowHandle = RowOf(page, "person");
						page.GridView.SelectRow(RowOf(page, "person"));
						// The filter dialog: the source's expression, which the target shares; the server refuses one of no
						// column of the table, and the dialog tells so.
						AnswerDialog<FilterForm>(form =>
						{
							Devart.Shell.ITextEditor source = (Devart.Shell.ITextEditor)typeof(FilterForm).GetField("_edtSourceFilter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
							source.Text = "idd > 2";
							Find<DevExpress.XtraEditors.SimpleButton>(form, "btnValidate").PerformClick();
							Assert.Contains(((Messages)ServiceManager.Messages).Shown, m => m.StartsWith(string.Format(CompareSR.FilterForm_SourceFilterInvalid, string.Empty)) && m.Contains("idd"));
							source.Text = "id > 2";
							Find<DevExpress.XtraEditors.SimpleButton>(form, "btnOk").PerformClick();
						}, () => FindAll<ToolStrip>(page).SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == CompareRes.DataComparisonMappingPage_biWhereFilter_Caption).PerformClick());
						MapColumnByHand(page, "full_name", "name");
					}, document =>
					{
						DataComparisonObject compared = document.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single(o => o.Name == "person");
						Assert.Equal(new[] { "id", "city", "full_name" }, compared.Columns);
						// Ids 1 and 2 are left out; 3 is equal, 4 differs in full_name (name), 5 and 6 are on one side.
						Func<DataComparisonObject, IEnumerable<string>> records = o => o.Records
							.Select(r => Convert.ToString((r.SourceValues ?? r.TargetValues)[0]) + " " + (r.State == ComparisonState.Equal ? "Equal" : r.State == ComparisonState.Different ? "Different " + string.Join(",", r.DifferentColumns.Select(i => o.Columns[i])) : r.State == ComparisonState.Source ? "Source" : "Target"))
							.OrderBy(r => r);
						Assert.Equal(new[] { "3 Equal", "4 Different full_name", "5 Source", "6 Target" }, records(compared));
						// Compare > Edit Comparison...: the mapping page shows the filter and the column pair made before, and
						// Compare from the wizard compares as before.
						string filter = null;
						bool columnMapped = false;
						IStorageComparison edited = EditComparisonInDocument<DataComparisonObject, DataComparisonMappingPage>(document, page =>
						{
							DataComparisonObject shown = page.DataTable.Rows.Cast<DataRow>().Select(r => (DataComparisonObject)r[DatabaseComparisonMappingPage.ColumnColumns]).Single(o => o.Name == "person");
							filter = shown.SourceFilter;
							columnMapped = shown.CustomColumnMapped;
						});
						Assert.Equal("id > 2", filter);
						Assert.True(columnMapped);
						Assert.NotSame(edited, document.Comparison);
						Assert.Equal(new[] { "3 Equal", "4 Different full_name", "5 Source", "6 Target" }, records(document.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single(o => o.Name == "person")));
						DataSynchronization synchronization = new DataSynchronization(new MySqlDmlGenerator());
						synchronization.Initialize(new ComparisonResult(new IComparisonObject[] { compared }), new DataComparisonOptions { DisableForeignKeys = false }, null, null);
						Assert.Equal(new[] { "UPDATE `person` SET `name` = 'Dan Fox' WHERE `id` = 4", "INSERT INTO `person` (`id`, `city`, `name`) VALUES (5, 'Lyon', 'Eve Kim')", "DELETE FROM `person` WHERE `id` = 6" }.OrderBy(t => t),
							synchronization.GenerateScript().Statements.Select(t => t.TrimEnd(';')).OrderBy(t => t));
					});
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// Compare > Edit Comparison... on the document: the user goes Next up to the mapping page, looks at it and
		/// compares. Returns the comparison the document had before; the document has the new one's result on return.
		/// </summary>
		private static IStorageComparison EditComparisonInDocument<TObject, TPage>(ComparisonDocument<TObject> document, Action<TPage> look)
			where TObject : class, IComparisonObject
			where TPage : Control
		{
			IStorageComparison before = document.Comparison;
			Exception failure = null;
			bool done = false;
			document.PropertyChanged += (sender, e) => done |= e.PropertyName == "IsDone";
			using (Timer user = new Timer { Interval = 50 })
			{
				user.Tick += (sender, e) =>
				{
					WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
					if (shown == null || shown.Page == null)
						return;
					try
					{
						if (shown.Page is TPage page)
						{
							user.Stop();
							look(page);
							Find<Button>(shown, "btnFinish").PerformClick();
						}
						else
							Find<Button>(shown, "btnNext").PerformClick();
					}
					catch (Exception exception)
					{
						user.Stop();
						failure = exception;
						shown.Close();
					}
				};
				user.Start();
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ChangeComparison", "DocumentCompare"), null));
			}
			Assert.True(failure == null, failure?.ToString());
			DateTime until = DateTime.Now.AddSeconds(60);
			while (!(done && document.Comparison.Result != null && !document.Comparison.IsRunning) && DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return before;
		}

		/// <summary>
		/// The column mapping dialog (the page's Edit Column Mapping): the source column's target cell is clicked and the
		/// target column chosen, as a user does.
		/// </summary>
		private static void MapColumnByHand(DatabaseComparisonMappingPage page, string source, string target)
		{
			AnswerDialog<DatabaseComparisonCustomColumnMappingForm>(form =>
			{
				DevExpress.XtraGrid.GridControl grid = Find<DevExpress.XtraGrid.GridControl>(form, "gridColumns");
				DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
				int row = Enumerable.Range(0, view.RowCount).Single(r => (string)view.GetRowCellValue(r, "source") == source);
				int column = grid.Columns.Cast<DataGridViewColumn>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == "target").Index;
				typeof(DataGridView).GetMethod("OnCellMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(column, row, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
				grid.Controls.OfType<DevExpress.XtraEditors.ImageComboBoxEdit>().Single().EditValue = target;
				Application.DoEvents();
				Find<DevExpress.XtraEditors.SimpleButton>(form, "btOk").PerformClick();
			}, () => typeof(DatabaseComparisonMappingPage).GetMethod("OnMapColumns", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, null));
		}

		/// <summary>
		/// In the filter dialog (the data mapping page's Filter..., each side its own expression), an editor's Insert
		/// Column menu lists the compared columns, the source's names in the source editor and the target's in the
		/// target's (full_name mapped by hand to name), the key column with the primary key icon; a click on a column puts
		/// its quoted name at the caret, or over the selection.
		/// </summary>
		[Fact]
		public void FilterInsertColumnListsEachSidesColumnsAndInsertsTheQuotedName()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE " + Db + ".person (id INT PRIMARY KEY, full_name VARCHAR(20), city VARCHAR(20))", null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE " + Db + "2.person (id INT PRIMARY KEY, name VARCHAR(20), city VARCHAR(20))", null);
					List<string> sourceColumns = null, targetColumns = null;
					FinishInDocument<DataComparisonObject, DataComparisonMappingPage>(shell, connection, container => container.Resolve<IDataComparison>(), ".dcomp", page =>
					{
						page.GridView.ClearSelection();
						page.GridView.FocusedRowHandle = RowOf(page, "person");
						page.GridView.SelectRow(RowOf(page, "person"));
						MapColumnByHand(page, "full_name", "name");
						AnswerDialog<FilterForm>(form =>
						{
							Find<DevExpress.XtraEditors.CheckEdit>(form, "chkSame").Checked = false;
							Devart.Shell.TextEditors.PlainTextEditor source = (Devart.Shell.TextEditors.PlainTextEditor)typeof(FilterForm).GetField("_edtSourceFilter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
							Devart.Shell.TextEditors.PlainTextEditor target = (Devart.Shell.TextEditors.PlainTextEditor)typeof(FilterForm).GetField("_edtTargetFilter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
							source.Text = "id > 2 and ";
							source.Select(source.TextLength, 0);
							sourceColumns = InsertColumn(form, source, "full_name");
							target.Text = "id > 2 and zz";
							target.Select(11, 2);
							targetColumns = InsertColumn(form, target, "name");
							Assert.Equal("id > 2 and `full_name`", source.Text);
							Assert.Equal("id > 2 and `name`", target.Text);
							form.Close();
						}, () => FindAll<ToolStrip>(page).SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == CompareRes.DataComparisonMappingPage_biWhereFilter_Caption).PerformClick());
					}, document => { });
					Assert.Equal(new[] { "id*", "city", "full_name" }, sourceColumns);
					Assert.Equal(new[] { "id*", "city", "name" }, targetColumns);
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// A right click in the editor opens the dialog's menu; its Insert Column sub-menu is opened and the column named
		/// clicked. Returns the columns it listed, the primary key icon's marked by a star.
		/// </summary>
		private static List<string> InsertColumn(FilterForm form, Devart.Shell.TextEditors.PlainTextEditor editor, string column)
		{
			typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(editor, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
			DevExpress.XtraBars.PopupMenu menu = (DevExpress.XtraBars.PopupMenu)typeof(FilterForm).GetField("_popupMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
			Assert.True(menu.Opened);
			ToolStripMenuItem insertColumn = (ToolStripMenuItem)menu.ItemLinks[0].ToolStripItem;
			insertColumn.ShowDropDown();
			int keyImage = ServiceManager.Images.GetImageIndex(1014);
			List<string> listed = ((DevExpress.XtraBars.BarSubItem)menu.ItemLinks[0].Item).ItemLinks.Select(l => l.Item.Caption + (l.Item.ImageIndex == keyImage ? "*" : "")).ToList();
			Assert.Equal(listed.Select(c => c.TrimEnd('*')), insertColumn.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
			insertColumn.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == column).PerformClick();
			Application.DoEvents();
			Assert.False(menu.Opened);
			return listed;
		}

		/// <summary>
		/// Opens a modal dialog (open) and answers it once it shows (answer), as a user does.
		/// </summary>
		private static void AnswerDialog<T>(Action<T> answer, Action open) where T : Form
		{
			Exception failure = null;
			using (Timer user = new Timer { Interval = 50 })
			{
				user.Tick += (sender, e) =>
				{
					T shown = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
					if (shown == null)
						return;
					user.Stop();
					try
					{
						answer(shown);
					}
					catch (Exception exception)
					{
						failure = exception;
						shown.Close();
					}
				};
				user.Start();
				open();
			}
			Assert.True(failure == null, failure?.ToString());
		}

		/// <summary>
		/// A table with no key on either side: in its column mapping dialog a click on a column's row shows that column's
		/// details, a click on a column's Key box makes that column the key (the key "Columns"), and Finish compares the
		/// table's rows by it.
		/// </summary>
		[Fact]
		public void AKeyBoxClickedInTheColumnMappingComparesATableWithNoKeyByIt()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					foreach (string statement in new[]
					{
						"CREATE TABLE " + Db + ".nokey (a INT, b VARCHAR(10))", "CREATE TABLE " + Db + "2.nokey (a INT, b VARCHAR(10))",
						"INSERT INTO " + Db + ".nokey VALUES (1, 'x'), (2, 'y')", "INSERT INTO " + Db + "2.nokey VALUES (1, 'x'), (2, 'yy'), (3, 'z')"
					})
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
					FinishInDocument<DataComparisonObject, DataComparisonMappingPage>(shell, connection, container => container.Resolve<IDataComparison>(), ".dcomp", page =>
					{
						page.GridView.ClearSelection();
						page.GridView.FocusedRowHandle = RowOf(page, "nokey");
						page.GridView.SelectRow(RowOf(page, "nokey"));
						AnswerDialog<DatabaseComparisonCustomColumnMappingForm>(form =>
						{
							DevExpress.XtraGrid.GridControl grid = Find<DevExpress.XtraGrid.GridControl>(form, "gridColumns");
							// A click on b's row (by xdotool, as a user clicks) shows b's details and status line, not those of the row focused before.
							System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(grid.Columns.Cast<DataGridViewColumn>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == "source").Index,
								Enumerable.Range(0, grid.MainView.RowCount).Single(r => (string)((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).GetRowCellValue(r, "source") == "b"), false);
							System.Drawing.Point at = grid.PointToScreen(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
							form.BringToFront();
							System.Diagnostics.Process.Start("xdotool", "mousemove --sync " + at.X + " " + at.Y + " click 1").WaitForExit();
							for (DateTime until = DateTime.Now.AddMilliseconds(300); DateTime.Now < until; System.Threading.Thread.Sleep(20))
								Application.DoEvents();
							Assert.Equal("b", ((DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(form, "gridDetails").MainView).GetRowCellValue(0, "source"));
							Assert.Contains(" b ", Find<DevExpress.XtraEditors.LabelControl>(form, "lbInfo").Text);
							int row = Enumerable.Range(0, grid.MainView.RowCount).Single(r => (string)((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).GetRowCellValue(r, "source") == "a");
							int column = grid.Columns.Cast<DataGridViewColumn>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == GlossaryRes.Key).Index;
							typeof(DataGridView).GetMethod("OnCellMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
								.Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(column, row, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
							Find<DevExpress.XtraEditors.SimpleButton>(form, "btOk").PerformClick();
						}, () => typeof(DatabaseComparisonMappingPage).GetMethod("OnMapColumns", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, null));
					}, document =>
					{
						DataComparisonObject compared = document.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single(o => o.Name == "nokey");
						Assert.Equal(new[] { "a" }, compared.KeyColumns);
						Assert.Equal(1, compared.GetRecordsCount(ComparisonState.Different));
						Assert.Equal(1, compared.GetRecordsCount(ComparisonState.Target));
					});
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// Map Objects on the data mapping page: the tables paired in its dialog (only_source with only_target) are
		/// compared with each other, row by row.
		/// </summary>
		[Fact]
		public void AnObjectMappedByHandIsComparedWithItsPair()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "INSERT INTO " + Db + ".only_source VALUES (1), (2)", null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "INSERT INTO " + Db + "2.only_target VALUES (2), (3)", null);
					FinishInDocument<DataComparisonObject, DataComparisonMappingPage>(shell, connection, container => container.Resolve<IDataComparison>(), ".dcomp",
						page => InDialog(page, typeof(DatabaseComparisonMappingPage), "biMapTables", dialog =>
						{
							CustomQueryMappingControl mapping = FindAll<CustomQueryMappingControl>(dialog).Single();
							FocusObject(mapping.SourceDataObjectsView, "only_source");
							FocusObject(mapping.TargetDataObjectsView, "only_target");
							dialog.btOk.PerformClick();
						}), document =>
						{
							DataComparisonObject pair = document.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single(o => o.Name == "only_source");
							Assert.Equal("only_target", pair.Target.TableName);
							Assert.Equal(1, pair.GetRecordsCount(ComparisonState.Equal));
							Assert.Equal(2, pair.GetRecordsCount(ComparisonState.Source | ComparisonState.Target));
						});
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// Map Objects on the schema mapping page: the pair made in its dialog (only_source with only_target) is drawn in the
		/// page's Table/View cell as the source "with" the target, so the cell's text goes on past "only_source with"; a
		/// table paired by name (b) shows its name alone.
		/// </summary>
		[Fact]
		public void SchemaMappingPageDrawsATablePairedByHandWithItsPair()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					int pairEnd = 0, pairLimit = 0, nameEnd = 0, nameLimit = 0;
					FinishInDocument<SchemaComparisonObject, SchemaComparisonTableMappingPage>(shell, connection, container => container.Resolve<ISchemaComparison>(), ".scomp",
						page =>
						{
							InDialog(page, typeof(DatabaseComparisonMappingPage), "biMapTables", dialog =>
							{
								CustomQueryMappingControl mapping = FindAll<CustomQueryMappingControl>(dialog).Single();
								FocusObject(mapping.SourceDataObjectsView, "only_source");
								FocusObject(mapping.TargetDataObjectsView, "only_target");
								dialog.btOk.PerformClick();
							});
							page.GridView.FocusedRowHandle = RowOf(page, "b");
							DevExpress.XtraGrid.GridControl grid = page.GridView.GridControl;
							int column = grid.Columns.Cast<DataGridViewColumn>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).FieldName == DatabaseComparisonMappingPage.ColumnObjectName).Index;
							using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(grid.Width, grid.Height))
							using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(shot))
							{
								grid.DrawToBitmap(shot, new System.Drawing.Rectangle(System.Drawing.Point.Empty, grid.Size));
								System.Drawing.Rectangle pair = grid.GetCellDisplayRectangle(column, RowOf(page, "only_source"), false);
								System.Drawing.Rectangle name = grid.GetCellDisplayRectangle(column, RowOf(page, "b"), false);
								pairEnd = InkEnd(shot, pair);
								pairLimit = pair.X + 24 + (int)graphics.MeasureString("only_source " + CompareSR.With, grid.Font).Width;
								nameEnd = InkEnd(shot, name);
								nameLimit = name.X + 24 + (int)graphics.MeasureString("b " + CompareSR.With, grid.Font).Width;
							}
						}, document => { });
					Assert.True(pairEnd > pairLimit, "The pair's cell is drawn up to " + pairEnd + ", not past " + pairLimit);
					Assert.True(nameEnd > 0 && nameEnd < nameLimit, "The name's cell is drawn up to " + nameEnd + ", past " + nameLimit);
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// Filter > Included on the schema mapping page lists only the tables the comparison includes: b, left out, is
		/// hidden.
		/// </summary>
		[Fact]
		public void SchemaMappingPageIncludedFilterHidesATableLeftOut()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					List<string> shown = null;
					FinishInDocument<SchemaComparisonObject, SchemaComparisonTableMappingPage>(shell, connection, container => container.Resolve<ISchemaComparison>(), ".scomp", page =>
					{
						((SchemaComparisonObject)page.GridView.GetDataRow(RowOf(page, "b"))[DatabaseComparisonMappingPage.ColumnInclude]).IncludeInComparison = false;
						FindAll<ToolStrip>(page).SelectMany(t => t.Items.OfType<ToolStripMenuItem>()).SelectMany(i => i.DropDownItems.Cast<ToolStripItem>())
							.First(i => i.Text == CompareRes.DatabaseComparisonMappingPage_biFilterIncluded_Caption).PerformClick();
						shown = Enumerable.Range(0, page.GridView.RowCount).Select(r => (string)page.GridView.GetDataRow(r)[DatabaseComparisonMappingPage.ColumnObjectName]).ToList();
					}, document => { });
					Assert.Equal(new[] { "a" }, shown);
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>The rightmost column of the cell (its borders and focus frame left out) with a pixel other than its background; 0 if none.</summary>
		private static int InkEnd(System.Drawing.Bitmap shot, System.Drawing.Rectangle cell)
		{
			System.Drawing.Color background = shot.GetPixel(cell.Right - 4, cell.Top + 3);
			for (int x = cell.Right - 4; x > cell.Left; x--)
			{
				for (int y = cell.Top + 3; y < cell.Bottom - 3; y++)
				{
					if (shot.GetPixel(x, y).ToArgb() != background.ToArgb())
						return x;
				}
			}
			return 0;
		}

		/// <summary>
		/// Custom Query... on the data mapping page: the rows of the query given on each side are compared by the key
		/// they carry (the table's primary key), and only those rows.
		/// </summary>
		[Fact]
		public void ACustomQueryIsComparedAsATable()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "INSERT INTO " + Db + ".b VALUES (2, 2)", null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "INSERT INTO " + Db + "2.b VALUES (1, 5, 0)", null);
					FinishInDocument<DataComparisonObject, DataComparisonMappingPage>(shell, connection, container => container.Resolve<IDataComparison>(), ".dcomp",
						page => InDialog(page, typeof(DataComparisonMappingPage), "tbCustomQuery", dialog =>
						{
							CustomQueryMappingControl mapping = FindAll<CustomQueryMappingControl>(dialog).Single();
							mapping.IsSourceQuery = mapping.IsTargetQuery = true;
							mapping.SourceQueryEdit.QueryName = mapping.TargetQueryEdit.QueryName = "Q";
							mapping.SourceQueryEdit.QueryScript = mapping.TargetQueryEdit.QueryScript = "SELECT id, v FROM b WHERE id < 2";
							dialog.btOk.PerformClick();
						}), document =>
						{
							DataComparisonObject query = document.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single(o => o.Name == "Q");
							Assert.Equal(new[] { "id" }, query.KeyColumns);
							Assert.Equal(1, query.GetRecordsCount(ComparisonState.Different));
							Assert.Equal(0, query.GetRecordsCount(ComparisonState.Source | ComparisonState.Target | ComparisonState.Equal));
						});
				}
				finally
				{
					DropDatabases(connection);
				}
			});
		}

		/// <summary>
		/// Clicks a button of the mapping page's toolbar that opens the objects mapping dialog, and acts in the dialog.
		/// </summary>
		private static void InDialog(Control page, Type owner, string button, Action<CustomQueriesMappingForm> act)
		{
			AnswerDialog(act, () => ((DevExpress.XtraBars.BarItem)owner.GetField(button, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page)).PerformClick());
		}

		private static void FocusObject(DataObjectsViewControl objects, string name)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(objects, "grid").MainView;
			view.FocusedRowHandle = Enumerable.Range(0, view.RowCount).Single(row => ((IDbObject)view.GetDataRow(row)["colObject"]).Name == name);
		}

		/// <summary>
		/// Opens a comparison of the two databases in its document as the studio opens a file; the document shows its
		/// wizard, where the user goes Next up to the mapping page, acts there and finishes, which closes the wizard.
		/// check gets the document once its comparison has its result. Returns the pages shown, in order.
		/// </summary>
		private static List<string> FinishInDocument<TObject, TPage>(Devart.SytaTor.Shell.SytaTorShell shell, IDataConnection connection, Func<IIocContainer, IStorageComparison> create, string extension, Action<TPage> act, Action<ComparisonDocument<TObject>> check)
			where TObject : class, IComparisonObject
			where TPage : Control
		{
			Messages messages = new Messages();
			ServiceManager.Container.RegisterInstance<IMessageService>(messages);
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
			string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "backend_cmpmap_" + Guid.NewGuid().ToString("N") + extension);
			// An exception of a window's message handler is kept (Mono would print it and close every form).
			Exception failure = null;
			System.Threading.ThreadExceptionEventHandler recorded = (sender, e) => failure = e.Exception;
			List<string> pages = new List<string>();
			ComparisonDocument<TObject> document = null;
			try
			{
				IStorageComparison saved = create(container);
				saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
				saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db + "2");
				using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(file))
					saved.SaveToXml(writer);
				Application.ThreadException += recorded;
				Assert.True(shell.OpenFile(file, null));
				document = (ComparisonDocument<TObject>)ServiceManager.Documents.FindDocument(file);
				// The document hears of the comparison's end (after its control, which shows the result).
				bool done = false;
				document.PropertyChanged += (sender, e) => done |= e.PropertyName == "IsDone";
				using (Timer user = new Timer { Interval = 50 })
				{
					user.Tick += (sender, e) =>
					{
						WizardForm shown = Application.OpenForms.OfType<WizardForm>().LastOrDefault();
						if (shown == null || shown.Page == null || pages.Contains(shown.Page.GetType().Name))
							return;
						pages.Add(shown.Page.GetType().Name);
						if (shown.Page is TPage page)
						{
							user.Stop();
							try
							{
								act(page);
								Find<Button>(shown, "btnFinish").PerformClick();
							}
							catch (Exception exception)
							{
								failure = exception;
								shown.Close();
							}
						}
						else
							Find<Button>(shown, "btnNext").PerformClick();
					};
					user.Start();
					DateTime until = DateTime.Now.AddSeconds(60);
					while (!(done && document.Comparison != null && document.Comparison.Result != null && !document.Comparison.IsRunning) && failure == null && DateTime.Now < until)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(20);
					}
					// The document shows the result through work it posts here; that runs before the document goes.
					for (DateTime shown = DateTime.Now.AddSeconds(1); DateTime.Now < shown; System.Threading.Thread.Sleep(20))
						Application.DoEvents();
				}
				Assert.True(failure == null, failure?.ToString());
				Assert.Empty(Application.OpenForms.OfType<WizardForm>());
				Assert.True(document.Comparison?.Result != null, "No result after the pages " + string.Join(", ", pages) + "; messages: " + string.Join(" / ", messages.Shown));
				check(document);
			}
			finally
			{
				// The document's window (the wizard's Finish made it) goes with it.
				if (document != null)
					ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
				Application.ThreadException -= recorded;
				foreach (Form form in Application.OpenForms.OfType<WizardForm>().ToList())
					form.Close();
				System.IO.File.Delete(file);
			}
			return pages;
		}

		/// <summary>
		/// The data comparison's mapping pairs the tables both databases have by name and lists those one side has
		/// apart; a pair it leaves out is not compared, a pair it unmaps is compared as two tables of one side each, a
		/// table new since the mapping is compared unless new tables are left out, and a new mapping forgets all.
		/// </summary>
		[Fact]
		public void DataMappingPairsTablesByNameAndComparesWhatItIncludes()
		{
			if (ConnectionString == null)
				return;
			using (ShellHost.Start("Ent").Shell)
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					DataComparison comparison = CreateComparison<DataComparison>(connection);
					comparison.Map(ResetMapType.None);
					Assert.True(comparison.Mapper.MappingDone);
					Assert.Equal(new[] { "a|a", "b|b", "only_source|", "|only_target" }, Pairs(comparison.Mapper.ComparisonObjects.Cast<DataComparisonObject>(), o => o.Source?.TableName, o => o.Target?.TableName));
					Assert.Equal(new[] { false, false, true, true }, comparison.Mapper.ComparisonObjects.OrderBy(o => o.Name).Select(o => o.Unmapped));

					Table(comparison, "b").IncludeInComparison = false;
					comparison.Unmap(Table(comparison, "a"));
					comparison.Start();
					Assert.Equal(new[] { "|a", "a|", "only_source|", "|only_target" }, Pairs(comparison.Result.ComparisonObjects.Cast<DataComparisonObject>(), o => o.Source?.TableName, o => o.Target?.TableName));

					// A table made after the mapping is compared by name, unless new tables are to be left out.
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE " + Db + ".c (id INT PRIMARY KEY)", null);
					comparison.Start();
					Assert.Contains(comparison.Result.ComparisonObjects, o => o.Name == "c");
					comparison.Options.SetValue("ExcludeNewAddedObjects", true);
					comparison.Start();
					Assert.DoesNotContain(comparison.Result.ComparisonObjects, o => o.Name == "c");

					comparison.Remap(ResetMapType.None);
					Assert.True(Table(comparison, "b").IncludeInComparison);
					Assert.False(Table(comparison, "a").Unmapped);
				}
				finally
				{
					DropDatabases(connection);
				}
			}
		}

		/// <summary>
		/// A mapped comparison run again (Refresh) keeps the kinds of rows the user left out of a table.
		/// </summary>
		[Fact]
		public void MappedComparisonRunAgainKeepsTheRowsLeftOut()
		{
			if (ConnectionString == null)
				return;
			using (ShellHost.Start("Ent").Shell)
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					DataComparison comparison = CreateComparison<DataComparison>(connection);
					comparison.Map(ResetMapType.None);
					comparison.Start();
					DataComparisonObject b = Compared(comparison, "b");
					Assert.Equal(1, b.IncludedSourceRecordCount);
					comparison.SetCache(new Dictionary<string, DataCompareCachedObject> { { b.Name + b.ObjectType, new DataCompareCachedObject { Name = b.Name, Type = b.ObjectType } } });
					comparison.Start();
					Assert.Equal(0, Compared(comparison, "b").IncludedSourceRecordCount);
				}
				finally
				{
					DropDatabases(connection);
				}
			}
		}

		/// <summary>
		/// A pair's rows are matched by the key chosen among the keys both sides have ("Columns" keeps the columns
		/// chosen), and only the columns left in the comparison are compared; a column one side lacks is never.
		/// </summary>
		[Fact]
		public void ChosenKeyAndColumnsDecideHowRowsMatch()
		{
			if (ConnectionString == null)
				return;
			using (ShellHost.Start("Ent").Shell)
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					DataComparison comparison = CreateComparison<DataComparison>(connection);
					comparison.Map(ResetMapType.None);
					DataComparisonObject a = Table(comparison, "a");
					Assert.Equal("PRIMARY", a.UniqueKey);
					Assert.Equal(new[] { "Columns", "PRIMARY", "uq_code" }, a.UniqueKeys.Keys.OrderBy(k => k, StringComparer.Ordinal));

					// By the primary key no row of one side has its pair on the other.
					comparison.Start();
					Assert.Equal(4, Compared(comparison, "a").GetRecordsCount(ComparisonState.Source | ComparisonState.Target));

					// By the unique key, without the id column: x is equal, y differs in v.
					a.SetUniqueKey("uq_code", true);
					a.MappedColumns.Single(c => c.SourceName == "id").IncludeInComparison = false;
					comparison.Start();
					DataComparisonObject compared = Compared(comparison, "a");
					Assert.Equal(new[] { "code" }, compared.KeyColumns);
					Assert.Equal(new[] { "code", "v" }, compared.Columns);
					Assert.Equal(1, compared.GetRecordsCount(ComparisonState.Equal));
					Assert.Equal(1, compared.GetRecordsCount(ComparisonState.Different));

					// A key of no columns leaves the pair invalid; the target's extra column has no pair to compare.
					a.SetKeyColumns(new string[0]);
					Assert.False(a.CanIncludeInComparison);
					DataComparisonObject b = Table(comparison, "b");
					ColumnComparisonObject w = b.MappedColumns.Single(c => c.TargetName == "w");
					w.IncludeInComparison = true;
					Assert.False(w.IncludeInComparison);
					Assert.False(b.IsFullyMapped);
					Assert.Equal(2, b.GetColumnsToCompare(true).Count);
				}
				finally
				{
					DropDatabases(connection);
				}
			}
		}

		/// <summary>
		/// The schema comparison's mapping pairs the two databases' tables by name; a table it leaves out is not
		/// compared, the others are compared as before.
		/// </summary>
		[Fact]
		public void SchemaMappingPairsTablesByNameAndLeavesOutWhatItExcludes()
		{
			if (ConnectionString == null)
				return;
			using (ShellHost.Start("Ent").Shell)
			{
				IDataConnection connection = CreateDatabases();
				try
				{
					SchemaComparison comparison = CreateComparison<SchemaComparison>(connection);
					comparison.Map(ResetMapType.None);
					Assert.Equal(new[] { "a|a", "b|b", "only_source|", "|only_target" }, Pairs(comparison.Mapper.ComparisonObjects.Cast<SchemaComparisonObject>(), o => o.Source?.Name, o => o.Target?.Name));

					((SchemaComparisonObject)comparison.Mapper.ComparisonObjects.Single(o => o.Name == "b")).IncludeInComparison = false;
					comparison.Start();
					Assert.Equal(new[] { "a|a", "only_source|", "|only_target" }, Pairs(comparison.Result.ComparisonObjects.Cast<SchemaComparisonObject>(), o => o.Source?.Name, o => o.Target?.Name));
				}
				finally
				{
					DropDatabases(connection);
				}
			}
		}

		private static T CreateComparison<T>(IDataConnection connection) where T : DatabaseComparison
		{
			IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
			T comparison = typeof(T) == typeof(DataComparison) ? (T)(object)container.Resolve<IDataComparison>() : (T)(object)container.Resolve<ISchemaComparison>();
			comparison.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db);
			comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, Db + "2");
			return comparison;
		}

		private static DataComparisonObject Table(DataComparison comparison, string name)
		{
			return comparison.Mapper.ComparisonObjects.Cast<DataComparisonObject>().Single(o => o.Name == name && !o.Unmapped);
		}

		private static DataComparisonObject Compared(DataComparison comparison, string name)
		{
			return comparison.Result.ComparisonObjects.Cast<DataComparisonObject>().Single(o => o.Name == name);
		}

		private static List<string> Pairs<T>(IEnumerable<T> objects, Func<T, string> source, Func<T, string> target)
		{
			return objects.Select(o => source(o) + "|" + target(o)).OrderBy(p => p.TrimStart('|'), StringComparer.Ordinal).ThenBy(p => p, StringComparer.Ordinal).ToList();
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

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}
	}
}
