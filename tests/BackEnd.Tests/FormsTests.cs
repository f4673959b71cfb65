/*
 * Tests the grid, banded grid and popup menu controls shown in real Windows Forms windows: data
 * binding, focused-row selection, saved layouts and menu item links. Rows is a minimal IDataSource
 * whose Add raises StructureChanged, which is how a bound view learns of new rows. Show docks a
 * control in a new form, shows the form and pumps pending messages, so handles and bindings exist
 * before the asserts run. The class sits in the "Windows Forms" xUnit collection, so its tests do
 * not run in parallel with others in that collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.ComponentModel.Data;
using Devart.Windows.Forms.Storage;
using Devart.Windows.Forms.XtraBars;
using Devart.Windows.Forms.XtraGrid;
using Devart.Windows.Forms.XtraGrid.Views.BandedGrid;
using Devart.Windows.Forms.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// 026's controls on the DevExpress stand-in, shown in real windows (DISPLAY is set by .ci/run).
	/// </summary>
	[Collection("Windows Forms")]
	public class FormsTests
	{
		public class Row : IModelObject
		{
			public string Name { get; set; }
			public int Size { get; set; }
		}

		private class Rows : IDataSource
		{
			/// <summary>
			/// The same list serves as DataSource and as the enumeration, so rows added later are
			/// seen through both.
			/// </summary>
			public readonly List<Row> Items = new List<Row>();

			public bool IsLoading { get; set; }

			public object DataSource => Items;

			public event EventHandler StateChanged;

			public event EventHandler StructureChanged;

			public void Add(Row row)
			{
				Items.Add(row);
				// StructureChanged is raised after every Add, including before any view is bound,
				// when nothing is subscribed and the null check skips the call.
				StructureChanged?.Invoke(this, EventArgs.Empty);
			}

			public IEnumerator GetEnumerator() => Items.GetEnumerator();
		}

		private static Form Show(Control control)
		{
			var form = new Form { Width = 400, Height = 300 };
			control.Dock = DockStyle.Fill;
			form.Controls.Add(control);
			form.Show();
			// Processes pending window messages so the form and its control are created and laid
			// out before the caller goes on.
			Application.DoEvents();
			return form;
		}

		[Fact]
		public void GridShowsItsDataSourceRows ()
		{
			var rows = new Rows();
			rows.Add(new Row { Name = "customers", Size = 10 });
			rows.Add(new Row { Name = "orders", Size = 20 });
			var view = new DGridView();
			var grid = new DGridControl { MainView = view };
			using (Form form = Show(grid))
			{
				view.Data = rows;
				Application.DoEvents();
				Assert.Equal(2, view.RowCount);
				Assert.Equal(2, grid.Rows.Count);
				// Cells are looked up by column name ("colName"), while GetRowCellValue takes a
				// field name or a column object, as both forms are used in this test.
				Assert.Equal("orders", grid.Rows[1].Cells["colName"].FormattedValue);
				Assert.Equal(20, view.GetRowCellValue(1, "Size"));

				// Adding after binding raises StructureChanged; after the messages are pumped the
				// grid shows a third row.
				rows.Add(new Row { Name = "items", Size = 30 });
				Application.DoEvents();
				Assert.Equal(3, grid.Rows.Count);
				Assert.Equal("items", view.GetRowCellValue(2, view.Columns["Name"]));
			}
		}

		[Fact]
		public void BandedViewSelectionFollowsTheFocusedRow ()
		{
			var rows = new Rows();
			rows.Add(new Row { Name = "a" });
			rows.Add(new Row { Name = "b" });
			var view = new DAdvBandedGridView();
			var grid = new DGridControl { MainView = view };
			using (Form form = Show(grid))
			{
				view.Data = rows;
				Selection changed = null;
				view.SelectionChanged += (sender, e) => changed = e.NewSelection;
				// Select both focuses the row and raises SelectionChanged with a selection of that
				// single row, and the grid's current cell follows to row 1.
				view.Select(rows.Items[1]);
				Assert.Same(rows.Items[1], view.Selection.Focused.Data);
				Assert.Same(rows.Items[1], changed.Selected.Single().Data);
				Assert.Equal(1, grid.CurrentCell.RowIndex);
			}
		}

		[Fact]
		public void BandedViewKeepsItsLayoutUnderTheStoragePath ()
		{
			string folder = Path.Combine(Path.GetTempPath(), "forms-layout-" + Guid.NewGuid().ToString("N"));
			// A fresh temporary folder keeps this test's saved layout apart from any other;
			// finally deletes it with its contents even if an assert fails.
			StorageSettings.LayoutStoragePath = folder;
			try
			{
				var rows = new Rows();
				rows.Add(new Row { Name = "a", Size = 1 });
				OpenBandedView(rows, column => column.Width = 222);
				// The file name combines the view's OptionsLayout.Id (7) with its type name, and
				// it exists once the first form has been closed.
				Assert.True(File.Exists(Path.Combine(folder, "7_DAdvBandedGridView.xml")));
				// The second open makes no change and still reads width 222, so the saved layout
				// was applied to the new view.
				Assert.Equal(222, OpenBandedView(rows, null));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// Builds a banded view with layout Id 7 and one "Name" column, shows it, applies the
		/// optional change, and returns the column's width. The form is disposed when the using
		/// block ends, and the file check after the first call shows the layout is saved by then.
		/// </summary>
		private static int OpenBandedView(Rows rows, Action<BandedGridColumn> change)
		{
			var view = new DAdvBandedGridView();
			view.OptionsLayout.Id = 7;
			var column = new BandedGridColumn { FieldName = "Name", Name = "colName" };
			view.Columns.Add(column);
			column.Visible = true;
			var grid = new DGridControl { MainView = view };
			using (Form form = Show(grid))
			{
				view.Data = rows;
				change?.Invoke(column);
				return column.Width;
			}
		}

		[Fact]
		public void PopupMenuLinksAreNamedAfterTheirItems ()
		{
			using (var manager = new DBarManager(new System.ComponentModel.Container()))
			using (var menu = new DPopupMenu(manager))
			{
				var item = new DBarButtonItem(manager, "Refresh") { Name = "RefreshItem" };
				int clicks = 0;
				item.ItemClick += (sender, e) => clicks++;
				menu.AddItem(item);
				// Each link exposes the ToolStripItem it shows: Text comes from the item's
				// caption, AccessibleName from its Name, and the manager indexes the item by that
				// Name.
				ToolStripItem shown = menu.ItemLinks[0].ToolStripItem;
				Assert.Equal("Refresh", shown.Text);
				Assert.Equal("RefreshItem", shown.AccessibleName);
				Assert.Same(item, manager.Items["RefreshItem"]);
				// Clicking the shown tool strip item raises the bar item's ItemClick exactly once.
				shown.PerformClick();
				Assert.Equal(1, clicks);
			}
		}
	}
}
