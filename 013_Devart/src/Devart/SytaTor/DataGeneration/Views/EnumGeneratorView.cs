/*
 * Shows the members of an EnumGeneratorOptionsViewModel in a grid with a read-only Value column
 * and an editable Weight column. OnReady rebuilds the rows under the filling flag and stores each
 * WeightedListItem in its row's Tag. OnCellValueChanged writes an edited weight straight into that
 * item and reports "Values" as changed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of ENUM and SET columns: the members with their weights; a weight is edited in its row.
	/// </summary>
	public class EnumGeneratorView : UserControl, IGeneratorOptionsView
	{
		private readonly DataGridView grid;
		private bool filling;

		public EnumGeneratorView()
		{
			// Rows can be neither added nor deleted, so the grid always has one row per member, as
			// OnReady built it.
			grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
			grid.Columns.Add("Value", "Value");
			grid.Columns.Add("Weight", "Weight");
			grid.Columns["Value"].ReadOnly = true;
			grid.CellValueChanged += OnCellValueChanged;
			Controls.Add(grid);
		}

		public GeneratorOptionsViewModel ViewModel { get; set; }

		public DataGridView Grid
		{
			get { return grid; }
		}

		public void OnReady()
		{
			filling = true;
			try
			{
				grid.Rows.Clear();
				// A null Values list yields an empty grid. Values and weights are turned to text
				// with the invariant culture.
				foreach (WeightedListItem item in ((EnumGeneratorOptionsViewModel)ViewModel).Options.Values ?? new System.Collections.Generic.List<WeightedListItem>())
					grid.Rows[grid.Rows.Add(Convert.ToString(item.Value, CultureInfo.InvariantCulture), item.Weight.ToString(CultureInfo.InvariantCulture))].Tag = item;
			}
			finally
			{
				filling = false;
			}
		}

		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Notifications raised while OnReady fills the grid are ignored, and so is a negative
			// row index.
			if (filling || e.RowIndex < 0)
				return;
			((WeightedListItem)grid.Rows[e.RowIndex].Tag).Weight = Convert.ToInt32(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, CultureInfo.InvariantCulture);
			ViewModel.OnPropertyChanged("Values");
		}
	}
}
