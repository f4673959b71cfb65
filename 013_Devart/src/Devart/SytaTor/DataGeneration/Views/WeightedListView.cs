using System;
using System.Globalization;
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the weighted-list generators: a grid of values (ranges, patterns) and their weights. A new
	/// row takes the view model's new value; a typed value becomes one of the column's type.
	/// </summary>
	public class WeightedListView : UserControl, IGeneratorOptionsView
	{
		private readonly DataGridView grid;
		private bool filling;

		public WeightedListView()
		{
			grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
			grid.Columns.Add("Value", "Value");
			grid.Columns.Add("Weight", "Weight");
			grid.CellValueChanged += OnCellValueChanged;
			Controls.Add(grid);
		}

		public GeneratorOptionsViewModel ViewModel { get; set; }

		public DataGridView Grid
		{
			get { return grid; }
		}

		private WeightedListOptionsViewModel Model
		{
			get { return (WeightedListOptionsViewModel)ViewModel; }
		}

		public void OnReady()
		{
			filling = true;
			try
			{
				grid.Rows.Clear();
				grid.Columns["Value"].ReadOnly = Model.IsReadOnlyColumn;
				foreach (WeightedListItem item in Model.Values)
					AddRow(item);
			}
			finally
			{
				filling = false;
			}
		}

		/// <summary>
		/// Adds an item of the view model's new value and weight 1.
		/// </summary>
		public void AddItem()
		{
			WeightedListItem item = new WeightedListItem(Model.GetNewWeightedListValue(Model.ColumnType), 1);
			Model.Values.Add(item);
			filling = true;
			try
			{
				AddRow(item);
			}
			finally
			{
				filling = false;
			}
		}

		private void AddRow(WeightedListItem item)
		{
			int index = grid.Rows.Add(Text(item.Value), item.Weight.ToString(CultureInfo.InvariantCulture));
			grid.Rows[index].Tag = item;
		}

		private static string Text(object value)
		{
			if (value is WeightedListRangeItem range)
				return Convert.ToString(range.From, CultureInfo.InvariantCulture) + " - " + Convert.ToString(range.To, CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (filling || e.RowIndex < 0)
				return;
			WeightedListItem item = (WeightedListItem)grid.Rows[e.RowIndex].Tag;
			object cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
			if (grid.Columns[e.ColumnIndex].Name == "Weight")
				item.Weight = Convert.ToInt32(cell, CultureInfo.InvariantCulture);
			else
				item.Value = Model.ConvertValue(Model.ColumnType, cell);
		}
	}
}
