using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Common.MySql;
using DevExpress.XtraGrid.Views.Base;
using ErrorList;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Edit > Find in the studio: the Find and Replace window searches the data comparison document while it is the
	/// active one.
	/// </summary>
	public class FindReplaceTests
	{
		private const string Db = "backend_find";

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

		[Fact]
		public void FindNextSelectsTheMatchingRowOfTheDataComparison()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string source = Db + "_src", target = Db + "_tgt";
				string file = Path.Combine(Path.GetTempPath(), "backend_find_" + Guid.NewGuid().ToString("N") + ".dcomp");
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target,
					"CREATE TABLE " + source + ".animals (id INT PRIMARY KEY, legs INT, habitat VARCHAR(200), name VARCHAR(20))",
					"CREATE TABLE " + target + ".animals (id INT PRIMARY KEY, legs INT, habitat VARCHAR(200), name VARCHAR(20))",
					"INSERT INTO " + source + ".animals VALUES (1, 4, REPEAT('savannah woodland ', 8), 'lion'), (2, 4, REPEAT('savannah woodland ', 8), 'zebra'), (3, 4, REPEAT('savannah woodland ', 8), 'okapi')",
					"INSERT INTO " + target + ".animals VALUES (1, 4, REPEAT('savannah woodland ', 8), 'lion'), (2, 4, REPEAT('savannah woodland ', 8), 'horse zebra'), (3, 4, REPEAT('savannah woodland ', 8), 'big animal')",
				})
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				ComparisonDocument<DataComparisonObject> document = null;
				try
				{
					IDataComparison saved = container.Resolve<IDataComparison>();
					saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					using (XmlWriter writer = XmlWriter.Create(file))
						saved.SaveToXml(writer);

					// The document shows its comparison wizard; its Finish compares.
					using (Timer user = new Timer { Interval = 200 })
					{
						user.Tick += (sender, e) =>
						{
							Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
							Button finish = wizard?.Page == null ? null : (Button)wizard.Controls.Find("btnFinish", true).Single();
							if (finish != null && finish.Enabled)
								finish.PerformClick();
						};
						user.Start();
						Assert.True(shell.OpenFile(file, null));
						document = (ComparisonDocument<DataComparisonObject>)ServiceManager.Documents.FindDocument(file);
						Pump(() => document.Comparison?.Result != null && !document.Comparison.IsRunning, () => "comparing");
					}
					// The user clicks the table's row: the details show its records.
					ColumnView tables = (ColumnView)FindAll<DevExpress.XtraGrid.GridControl>(document.ComparisonControl).First(g => g.MainView is DataCompareGridView).MainView;
					Pump(() => tables.RowCount == 1, () => "tables " + tables.RowCount + " focused " + tables.FocusedRowHandle);
					tables.FocusedRowHandle = 0;
					tables.GridControl.Focus();
					CompareGridControl records = null;
					ColumnView view = null;
					Pump(() => (view = (records = FindAll<CompareGridControl>(document.ComparisonControl).FirstOrDefault(g => g.Visible))?.MainView as ColumnView) != null && view.RowCount == 3, () => "focused " + tables.FocusedRowHandle + "; " + string.Join(", ", FindAll<CompareGridControl>(document.ComparisonControl).Select(g => g.Visible + " " + ((g.MainView as ColumnView)?.RowCount ?? -1))));

					// Edit > Find, then the window's Find Next on "zebra": the row that holds it is the selected one.
					Assert.Equal(Devart.Shell.Core.Interfaces.Services.Command.CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Find", "Standard"), null));
					FindReplaceControl find = (FindReplaceControl)ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindReplace).HostedControl;
					find.FindWhat.Text = "zebra";
					find.FindNextButton.PerformClick();
					Assert.Equal("zebra", view.GetRowCellDisplayText(view.FocusedRowHandle, view.FocusedColumn));
					int found = view.FocusedRowHandle;

					// A term found nowhere leaves the selection where it was.
					find.FindWhat.Text = "giraffe";
					find.FindNextButton.PerformClick();
					Assert.Equal(found, view.FocusedRowHandle);
					Assert.Equal("zebra", view.GetRowCellDisplayText(view.FocusedRowHandle, view.FocusedColumn));

					// Find Next goes on to the target's value, in the records' last column.
					find.FindWhat.Text = "zebra";
					find.FindNextButton.PerformClick();
					Assert.Equal("horse zebra", view.GetRowCellDisplayText(view.FocusedRowHandle, view.FocusedColumn));
					Assert.Same(view.VisibleColumns.Last(), view.FocusedColumn);
					// The records run wider than the grid (the habitats are long): the found cell's column is scrolled into view.
					DataGridViewColumn matchColumn = records.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == view.FocusedColumn);
					Rectangle cell = records.GetColumnDisplayRectangle(matchColumn.Index, true);
					Assert.True(cell.Width == matchColumn.Width && cell.Right <= records.ClientSize.Width, "column at " + cell + " of " + records.ClientSize + ", total " + records.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width));

					// A text in the table's name and in a record: Find Next goes through the table list (which shows
					// the table's records again) on into the records; past the last match it finds none once, then
					// starts again from the table list.
					find.FindWhat.Text = "animal";
					List<string> matches = new List<string>();
					for (int i = 0; i < 5; i++)
					{
						find.FindNextButton.PerformClick();
						DateTime shown = DateTime.Now.AddMilliseconds(500);
						while (DateTime.Now < shown)
							Application.DoEvents();
						string record = view.GetRowCellDisplayText(view.FocusedRowHandle, view.FocusedColumn);
						matches.Add(record.Contains("animal") ? record : tables.GetRowCellDisplayText(tables.FocusedRowHandle, tables.FocusedColumn));
					}
					Assert.Equal(new[] { "animals", "animals", "big animal", "big animal", "animals" }, matches);

					// A SQL document becomes the active one, then the window's Find Next: the comparison is not searched;
					// back in the comparison it is.
					int row = view.FocusedRowHandle;
					DevExpress.XtraGrid.Columns.GridColumn column = view.FocusedColumn;
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
					((Devart.SytaTor.ScriptSupport.MySql.SqlDocument)ServiceManager.Documents.ActiveDocument).Text = "SELECT 'zebra';";
					ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindReplace).Activate();
					find.FindWhat.Text = "zebra";
					find.FindNextButton.PerformClick();
					Assert.Equal(row, view.FocusedRowHandle);
					Assert.Same(column, view.FocusedColumn);
					((IWindow)document.Window).Show();
					ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindReplace).Activate();
					find.FindNextButton.PerformClick();
					Assert.Equal("zebra", view.GetRowCellDisplayText(view.FocusedRowHandle, view.FocusedColumn));
				}
				finally
				{
					if (document != null)
						ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + target, null);
					File.Delete(file);
				}
			});
		}

		[Fact]
		public void FindNextSelectsTheNextMatchInTheSqlDocument()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				IDocument document = ServiceManager.Documents.ActiveDocument;
				try
				{
					((Devart.SytaTor.ScriptSupport.MySql.SqlDocument)document).Text = "SELECT 1 FROM items;\nDELETE FROM items;";
					// Edit > Find, then the window's Find Next twice: the second match (any case) is the editor's selection.
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Find", "Standard"), null);
					FindReplaceControl find = (FindReplaceControl)ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindReplace).HostedControl;
					find.FindWhat.Text = "ITEMS";
					find.FindNextButton.PerformClick();
					find.FindNextButton.PerformClick();
					Assert.Equal(new TextSpan(new Point(12, 1), new Point(17, 1)), document.GetTextEditor().Selection);
				}
				finally
				{
					ServiceManager.Documents.CloseDocuments(new[] { document }, SaveOptions.NoSave);
				}
			});
		}
	}
}
