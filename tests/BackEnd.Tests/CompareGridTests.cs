/*
 * Checks two things the comparison grids depend on, in the shared Windows Forms collection. The
 * first test needs no UI. It checks that a SchemaComparisonObject derives its operation from which
 * of its two definitions is present and whether they match, and that operation names read back
 * through the grid's lookup. The second binds Row objects to a grid on a shown form and registers
 * the Include column as a check column. It then drives the header box through indeterminate,
 * checked and unchecked states while recording the row handles CheckChanged reports.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.SytaTor.Compare;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The rules the comparison documents' grids rest on: a compared object's synchronization action, and the include
	/// check column with its header box.
	/// </summary>
	[Collection("Windows Forms")]
	public class CompareGridTests
	{
		/// <summary>
		/// Bound row type: after DataSource is set the grid has a column per public property, so
		/// Include is the bool column the header box controls.
		/// </summary>
		public class Row
		{
			public bool Include { get; set; }

			public string Name { get; set; }
		}

		/// <summary>
		/// Gives the test the header controller that CheckColumns holds for a column registered
		/// through AddCheckColumn.
		/// </summary>
		private class IncludeGridView : CheckColumnGridView
		{
			public BaseCheckController Header(GridColumn column) => CheckColumns[column];
		}

		[Fact]
		public void SchemaObjectsTakeTheOperationTheirStateCallsFor()
		{
			SchemaObjectDefinition a = new SchemaObjectDefinition("Table", "a", "CREATE TABLE a (id int)", "CREATE TABLE a (id int)");
			SchemaObjectDefinition b = new SchemaObjectDefinition("Table", "a", "CREATE TABLE a (id bigint)", "CREATE TABLE a (id bigint)");

			// The first argument is the source definition and the second the target: only a source
			// means Create, only a target Drop, and two differing texts (int against bigint)
			// Alter.
			Assert.Equal(SyncActions.Create, new SchemaComparisonObject(a, null).Operation);
			Assert.Equal(SyncActions.Drop, new SchemaComparisonObject(null, a).Operation);
			Assert.Equal(SyncActions.Alter, new SchemaComparisonObject(a, b).Operation);
			SchemaComparisonObject equal = new SchemaComparisonObject(a, a);
			Assert.Equal(SyncActions.None, equal.Operation);
			// With nothing to do for an equal object, its operation cannot be switched.
			Assert.False(equal.AllowToggleOperation);
			// The grid's operation box shows each operation by the name it reads back.
			foreach (SyncActions action in new[] { SyncActions.Create, SyncActions.Drop, SyncActions.Alter })
				Assert.Equal(action, SchemaComparisonControl.GetSyncAction(CompareUtils.GetOperationName(action)));
		}

		[Fact]
		public void HeaderCheckShowsSomeRowsAndTogglesThemAll()
		{
			List<Row> rows = new List<Row> { new Row { Name = "t1", Include = true }, new Row { Name = "t2" }, new Row { Name = "t3" } };
			IncludeGridView view = new IncludeGridView();
			GridControl grid = new GridControl { MainView = view };
			using (Form form = new Form())
			{
				grid.Dock = DockStyle.Fill;
				form.Controls.Add(grid);
				// The form is shown and events are pumped, so the bound columns exist by the time
				// view.Columns is read.
				form.Show();
				grid.DataSource = rows;
				Application.DoEvents();
				GridColumn include = view.Columns["Include"];
				view.AddCheckColumn(include);
				List<int> changed = new List<int>();
				view.CheckChanged += (sender, e) => changed.Add(e.RowHandle);

				// One of three rows is included, so recomputing the header state gives
				// Indeterminate.
				view.UpdateCheckStates(include);
				Assert.Equal(CheckState.Indeterminate, view.Header(include).State);

				view.Header(include).Toggle();
				Assert.True(rows.TrueForAll(row => row.Include));
				Assert.Equal(CheckState.Checked, view.Header(include).State);
				// Toggling from Indeterminate checks every row and raises CheckChanged once per
				// row, in handle order 0, 1, 2.
				Assert.Equal(new[] { 0, 1, 2 }, changed);

				view.Header(include).Toggle();
				Assert.True(rows.TrueForAll(row => !row.Include));
				Assert.Equal(CheckState.Unchecked, view.Header(include).State);
			}
		}
	}
}
