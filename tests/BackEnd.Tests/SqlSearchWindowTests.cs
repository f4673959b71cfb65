using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.SqlSearch;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The SQL search window in the studio under the X display, used as a user would (the mouse and keys by xdotool):
	/// Search in the Database menu opens it; on a connection chosen in its box and a database checked in its list, a
	/// term in a table's name, in a procedure's body and in a row's value each list their match in the results grid; back
	/// from data to objects, the first search's matches again.
	/// </summary>
	public class SqlSearchWindowTests
	{
		private const string Database = "backend_search_window";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		private static void Pump (int milliseconds, Func<bool> done = null)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while ((done == null || !done()) && watch.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		private static void User (string arguments)
		{
			Process.Start("xdotool", arguments).WaitForExit();
			Pump(300);
		}

		private static void Click (Control control, Point at, string click = "click 1")
		{
			Point point = control.PointToScreen(at);
			// A window another test left on screen may lie over the spot (the keys then go there too, the pointer's window
			// having the focus): the control's window comes to the top first.
			(control.TopLevelControl ?? control).BringToFront();
			User("mousemove " + point.X + " " + point.Y + " " + click);
		}

		private static void Click (Control control)
		{
			Click(control, new Point(control.Width / 2, control.Height / 2));
		}

		private static ToolStripMenuItem MenuItem (ToolStripItemCollection items, string text)
		{
			foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
			{
				if (item.Text == text)
					return item;
				ToolStripMenuItem found = MenuItem(item.DropDownItems, text);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Types the term into the search box and presses Enter; the rows the results grid shows then, as their cells read.
		/// </summary>
		private static List<string> Search (SqlSearchToolWindow window, string term)
		{
			TextBox box = window.Controls.Find("edSearch", true).Single().Controls.OfType<TextBox>().Single();
			Click(box);
			User("key ctrl+a BackSpace" + (term.Length > 0 ? " type " + term : ""));
			User("key Return");
			return Results(window);
		}

		/// <summary>The rows the results grid shows once the search started by the last key has ended.</summary>
		private static List<string> Results (SqlSearchToolWindow window)
		{
			// The search may start after the key's pump: its start is waited for first (an empty term starts none).
			Pump(3000, () => window.SearchPanelView.Model.SearchProcessing);
			Pump(20000, () => !window.SearchPanelView.Model.SearchProcessing);
			GridView view = (GridView)((DevExpress.XtraGrid.GridControl)window.SearchResultView.Controls.Find("gridControl", true).Single()).MainView;
			return Enumerable.Range(0, view.RowCount)
				.Select(row => string.Join("|", view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).Select(c => view.GetRowCellDisplayText(row, c))))
				.ToList();
		}

		/// <summary>
		/// Makes a connection to the test database and picks it in the window's connection box as the user does (the list
		/// dropped down, Down to it, Return), then waits until the window has taken it.
		/// </summary>
		private static void ChooseNewConnection (SqlSearchToolWindow window)
		{
			IDataConnectionSupport support = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString + ";Database=" + Database).ConnectionSupport;
			ComboBox connections = window.Controls.Find("cbConnection", true).Single().Controls.OfType<ComboBox>().Single();
			Click(connections, new Point(connections.Width - 8, connections.Height / 2));
			Pump(5000, () => connections.Items.IndexOf(support) >= 0);
			User("key " + string.Join(" ", Enumerable.Repeat("Down", connections.Items.IndexOf(support) + 1)) + " Return");
			Pump(10000, () => window.ConnectionSupport == support && !window.IsWaiting());
		}

		/// <summary>Clicks a mode's button until the panel is in that mode (a click can land before the window is on top).</summary>
		private static void SwitchMode (SqlSearchToolWindow window, string button, ObjectSearchMode mode)
		{
			for (int attempt = 0; attempt < 3 && window.SearchPanelView.Model.ObjectSearchMode != mode; attempt++)
			{
				Click(window.Controls.Find(button, true).Single());
				Pump(2000, () => window.SearchPanelView.Model.ObjectSearchMode == mode);
			}
			Assert.Equal(mode, window.SearchPanelView.Model.ObjectSearchMode);
		}

		[Fact]
		public void SearchListsTheMatchesOfACheckedDatabaseByNameBodyAndData ()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				Messages messages = new Messages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnectionSupport support = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString).ConnectionSupport;
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
					"CREATE TABLE " + Database + ".gizmo_parts (id INT PRIMARY KEY, label VARCHAR(40))",
					"INSERT INTO " + Database + ".gizmo_parts VALUES (1, 'Zebrafinch feathers'), (2, 'bolts')",
					"CREATE PROCEDURE " + Database + ".tally() SELECT 'quokka count' AS note" })
					QueryHelper.ExecuteNonQuery(support, statement, null);
				try
				{
					MenuItem(shell.MainForm.MainMenuStrip.Items, CommonServicesSR.DatabaseFindCmdText).PerformClick();
					Pump(500);
					SqlSearchToolWindow window = (SqlSearchToolWindow)ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).HostedControl;
					Assert.True(window.Visible);
					Assert.True(window.SearchResultView.Height > 200 && window.SearchResultView.Width > window.Width / 2);

					// The connection is chosen in its box, then the database checked in the list the database box drops down.
					ComboBox connections = window.Controls.Find("cbConnection", true).Single().Controls.OfType<ComboBox>().Single();
					Click(connections);
					User("key Down Return");
					Pump(10000, () => window.ConnectionSupport == support && !window.IsWaiting());
					CheckDatabasesControlEdit databases = (CheckDatabasesControlEdit)window.Controls.Find("edCheckDatabasesControl", true).Single();
					Click(databases, new Point(databases.Width - 8, databases.Height / 2));
					TreeList tree = (TreeList)databases.DatabasesView.Controls.Find("tree", true).Single();
					TreeListNode node = tree.Nodes[0].Nodes.Cast<TreeListNode>().Single(n => n.GetDisplayText(0) == Database);
					Rectangle bounds = node.NativeNode.Bounds;
					Click(tree, new Point(bounds.Left - 26, bounds.Top + bounds.Height / 2));
					Click(databases.DatabasesView.Controls.Find("btOk", true).Single());
					Assert.Equal(Database, databases.Text);

					Assert.Empty(Search(window, ""));
					Assert.Equal(new[] { CommonServicesSR.FindObjectForm_Invalid_DataMask }, messages.Shown);
					Assert.Equal(new[] { "gizmo_parts||" + Database + "|Table|Name", "gizmo_parts||" + Database + "|Table|Body" }, Search(window, "gizmo"));
					DataGridView grid = (DataGridView)window.SearchResultView.Controls.Find("gridControl", true).Single();
					Assert.True(grid.ColumnHeadersVisible);
					// The results' columns fill the grid, each drawn at least as wide as the program makes it once the rows came
					// (their texts' widths shared out over the grid) and as its cells' texts need.
					List<DataGridViewColumn> shown = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).ToList();
					Func<DataGridViewColumn, bool> drawnAsSet = c => c.Width >= ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).Width;
					Pump(5000, () => shown.All(drawnAsSet) && shown.Sum(c => c.Width) > grid.ClientSize.Width * 0.9);
					Assert.All(shown, c => Assert.True(drawnAsSet(c), c.Name + " drawn " + c.Width + " of " + ((DevExpress.XtraGrid.Columns.GridColumn)c.Tag).Width));
					Assert.InRange(shown.Sum(c => c.Width), grid.ClientSize.Width * 0.9, grid.ClientSize.Width);
					Assert.All(shown, c => Assert.True(c.Width > Enumerable.Range(0, grid.RowCount).Max(row => TextRenderer.MeasureText(grid.Rows[row].Cells[c.Index].FormattedValue as string ?? string.Empty, grid.Font).Width), c.Name));
					Assert.Equal(new[] { "tally||" + Database + "|Procedure|Body" }, Search(window, "quokka"));
					// The search box's drop-down button lists the searches made; one picked there is searched on Enter.
					SqlSearchControls.LimitedLookUpEdit box = (SqlSearchControls.LimitedLookUpEdit)window.Controls.Find("edSearch", true).Single();
					Click(box.Controls.OfType<TextBox>().Single());
					User("key ctrl+a BackSpace");
					Click(box.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "v"));
					Pump(2000, () => box.IsPopupOpen);
					Assert.True(box.IsPopupOpen);
					ListBox history = box.PopupWindow.Controls.OfType<ListBox>().Single();
					Rectangle row = history.GetItemRectangle(history.Items.Cast<object>().ToList().FindIndex(item => history.GetItemText(item) == "gizmo"));
					Click(history, new Point(row.Left + 10, row.Top + row.Height / 2));
					User("key Return");
					Assert.Equal(new[] { "gizmo_parts||" + Database + "|Table|Name", "gizmo_parts||" + Database + "|Table|Body" }, Results(window));
					Assert.Equal(new[] { "tally||" + Database + "|Procedure|Body" }, Search(window, "quokka"));

					// A double-click goes to the object in the Database Explorer; the studio has none, so the user is told
					// it is not found there (no other window is shown in its place).
					Rectangle cell = grid.GetCellDisplayRectangle(0, 0, false);
					Click(grid, new Point(cell.Left + 10, cell.Top + cell.Height / 2), "click --repeat 2 --delay 80 1");
					Pump(3000, () => messages.Shown.Count > 1);
					Assert.Contains(Database + ".tally", messages.Shown.Last());
					Assert.False(ServiceManager.Windows.FindToolWindow(ShellToolWindows.PropertyBrowser).Visible);

					SwitchMode(window, "btSearchByData", ObjectSearchMode.DataOnly);
					Assert.Equal(new[] { "gizmo_parts|" + Database + "|Table|1" }, Search(window, "Zebrafinch"));

					// Back in objects, the search finds what it found the first time; a result clicked shows its SQL in the
					// details pane.
					SwitchMode(window, "btSearchByObjects", ObjectSearchMode.DdlOnly);
					Assert.Equal(new[] { "gizmo_parts||" + Database + "|Table|Name", "gizmo_parts||" + Database + "|Table|Body" }, Search(window, "gizmo"));
					// Enter on a clicked result moves no row, as in the view.
					cell = grid.GetCellDisplayRectangle(0, 0, false);
					Click(grid, new Point(cell.Left + 10, cell.Top + cell.Height / 2));
					Pump(3000, () => grid.Focused && grid.CurrentCell?.RowIndex == 0);
					User("key Return");
					Pump(1000, () => grid.CurrentCell.RowIndex != 0);
					Assert.Equal(0, grid.CurrentCell.RowIndex);
					cell = grid.GetCellDisplayRectangle(0, 1, false);
					Click(grid, new Point(cell.Left + 10, cell.Top + cell.Height / 2));
					Control sql = window.SearchResultDetailsView.Controls.OfType<global::SytaTor.SqlSearch.SqlViewer>().Single();
					Pump(5000, () => sql.Controls.OfType<TextBoxBase>().Single().Text.StartsWith("CREATE TABLE `gizmo_parts`"));
					Assert.True(sql.Visible);
					Assert.StartsWith("CREATE TABLE `gizmo_parts`", sql.Controls.OfType<TextBoxBase>().Single().Text);
					// The match in the script is marked and the caret is put on it.
					ITextEditor editor = sql.Controls.OfType<ITextEditor>().Single();
					Pump(3000, () => ((IEnumerable<ITextMarker>)editor.Markers).Any());
					Assert.Equal(new[] { new TextSpan(14, 0, 19, 0) }, ((IEnumerable<ITextMarker>)editor.Markers).Select(m => m.Span).Distinct());
					Assert.Equal(new Point(14, 0), editor.CaretPosition);
					// The mark shows on screen: the span's frame in the highlight colour.
					Pump(500);
					Point from = ((Control)editor).PointToScreen(editor.PosToClient(14, 0)), to = ((Control)editor).PointToScreen(editor.PosToClient(19, 0));
					using (Bitmap shot = new Bitmap(to.X - from.X + 1, 1))
					{
						using (Graphics graphics = Graphics.FromImage(shot))
							graphics.CopyFromScreen(from, Point.Empty, shot.Size);
						Assert.All(Enumerable.Range(0, shot.Width), x => Assert.Equal(SystemColors.Highlight.ToArgb(), shot.GetPixel(x, 0).ToArgb()));
					}
				}
				finally
				{
					ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).Close();
					QueryHelper.ExecuteNonQuery(support, "DROP DATABASE " + Database, null);
				}
			});
		}

		/// <summary>
		/// A connection made after the search window first opened is offered by the window's connection box; chosen there,
		/// it is searched (its database already checked).
		/// </summary>
		[Fact]
		public void ConnectionBoxOffersAConnectionMadeAfterTheWindowOpened ()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				MenuItem(shell.MainForm.MainMenuStrip.Items, CommonServicesSR.DatabaseFindCmdText).PerformClick();
				Pump(500);
				SqlSearchToolWindow window = (SqlSearchToolWindow)ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).HostedControl;
				using (MySqlDataConnectionSupport server = new MySqlDataConnectionSupport(ConnectionString))
				{
					foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database, "CREATE TABLE " + Database + ".gizmo_parts (id INT PRIMARY KEY)" })
						QueryHelper.ExecuteNonQuery(server, statement, null);
					try
					{
						IDataConnectionSupport support = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString + ";Database=" + Database).ConnectionSupport;
						ComboBox connections = window.Controls.Find("cbConnection", true).Single().Controls.OfType<ComboBox>().Single();
						// The list dropped down from its arrow offers the connection; chosen, it is connected (its database checked).
						Click(connections, new Point(connections.Width - 8, connections.Height / 2));
						Pump(5000, () => connections.Items.IndexOf(support) >= 0);
						int index = connections.Items.IndexOf(support);
						Assert.True(index >= 0);
						User("key " + string.Join(" ", Enumerable.Repeat("Down", index + 1)) + " Return");
						Pump(10000, () => window.ConnectionSupport == support && !window.IsWaiting());
						Assert.Equal(new[] { "gizmo_parts||" + Database + "|Table|Name", "gizmo_parts||" + Database + "|Table|Body" }, Search(window, "gizmo"));
					}
					finally
					{
						ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).Close();
						QueryHelper.ExecuteNonQuery(server, "DROP DATABASE " + Database, null);
					}
				}
			});
		}

		/// <summary>
		/// The search box's history list opened by its drop-down button is gone through with Down; Enter puts the row
		/// chosen in the box.
		/// </summary>
		[Fact]
		public void SearchHistoryRowIsPickedWithDownAndEnter ()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				// (An Enter the list misses searches the empty box: its warning is answered.)
				ServiceManager.Container.RegisterInstance<IMessageService>(new Messages());
				MenuItem(shell.MainForm.MainMenuStrip.Items, CommonServicesSR.DatabaseFindCmdText).PerformClick();
				Pump(500);
				SqlSearchToolWindow window = (SqlSearchToolWindow)ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).HostedControl;
				using (MySqlDataConnectionSupport server = new MySqlDataConnectionSupport(ConnectionString))
				{
					QueryHelper.ExecuteNonQuery(server, "CREATE DATABASE IF NOT EXISTS " + Database, null);
					try
					{
						ChooseNewConnection(window);
						Search(window, "alpha");
						Search(window, "beta");

						// (Under load a search may end late, the box closed to the keys and clicks meanwhile: its state is waited for.)
						SqlSearchControls.LimitedLookUpEdit box = (SqlSearchControls.LimitedLookUpEdit)window.Controls.Find("edSearch", true).Single();
						for (int attempt = 0; attempt < 3 && !box.IsPopupOpen; attempt++)
						{
							Pump(20000, () => !window.SearchPanelView.Model.SearchProcessing);
							Click(box.Controls.OfType<TextBox>().Single());
							User("key ctrl+a BackSpace");
							Click(box.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "v"));
							Pump(3000, () => box.IsPopupOpen);
						}
						Assert.True(box.IsPopupOpen && box.Text.Length == 0);
						ListBox history = box.PopupWindow.Controls.OfType<ListBox>().Single();
						int alpha = history.Items.Cast<object>().ToList().FindIndex(item => history.GetItemText(item) == "alpha");
						User("key " + string.Join(" ", Enumerable.Repeat("Down", alpha + 1)) + " Return");
						Pump(2000, () => !box.IsPopupOpen);
						Assert.Equal("alpha", box.Text);
					}
					finally
					{
						ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).Close();
						QueryHelper.ExecuteNonQuery(server, "DROP DATABASE " + Database, null);
					}
				}
			});
		}

		/// <summary>
		/// With Views left out in the object types popup, its "All object types" box is grey; one click on it ticks every
		/// type, and after OK the view is searched again.
		/// </summary>
		[Fact]
		public void OneClickOnAGreyAllObjectTypesBoxSearchesEveryType ()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				MenuItem(shell.MainForm.MainMenuStrip.Items, CommonServicesSR.DatabaseFindCmdText).PerformClick();
				Pump(500);
				SqlSearchToolWindow window = (SqlSearchToolWindow)ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).HostedControl;
				using (MySqlDataConnectionSupport server = new MySqlDataConnectionSupport(ConnectionString))
				{
					foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database,
						"CREATE TABLE " + Database + ".gizmo_parts (id INT PRIMARY KEY)", "CREATE VIEW " + Database + ".gizmo_view AS SELECT 1 AS id" })
						QueryHelper.ExecuteNonQuery(server, statement, null);
					try
					{
						ChooseNewConnection(window);

						// Views are left out through the popup's tree, then the popup is opened again.
						Control types = window.Controls.Find("edCheckObjectsTypeControl", true).Single();
						TreeList tree = (TreeList)window.ObjectsTypeView.Controls.Find("tree", true).Single();
						Control selectAll = window.ObjectsTypeView.Controls.Find("chkSelectAll", true).Single();
						Control ok = window.ObjectsTypeView.Controls.Find("btOk", true).Single();
						Click(types, new Point(types.Width - 8, types.Height / 2));
						Pump(5000, () => tree.Nodes.Count > 0);
						Rectangle bounds = tree.Nodes[0].Nodes.Cast<TreeListNode>().Single(n => n.GetDisplayText(0) == "Views").NativeNode.Bounds;
						Click(tree, new Point(bounds.Left - 26, bounds.Top + bounds.Height / 2));
						Click(ok);
						Assert.Equal(new[] { "gizmo_parts||" + Database + "|Table|Name", "gizmo_parts||" + Database + "|Table|Body" }, Search(window, "gizmo"));
						Click(types, new Point(types.Width - 8, types.Height / 2));
						Assert.Equal(CheckState.Indeterminate, ((DevExpress.XtraEditors.CheckEdit)selectAll).CheckState);

						Click(selectAll);
						Assert.All(tree.Nodes[0].Nodes.Cast<TreeListNode>(), n => Assert.Equal(CheckState.Checked, n.CheckState));
						Click(ok);
						Assert.Contains("gizmo_view||" + Database + "|View|Name", Search(window, "gizmo"));
					}
					finally
					{
						ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).Close();
						QueryHelper.ExecuteNonQuery(server, "DROP DATABASE " + Database, null);
					}
				}
			});
		}
	}
}
