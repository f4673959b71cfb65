using System;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Serialization;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The Design view of a data generation project: the tables (checked ones are filled, with their row counts) and
	/// the columns of the selected table with their generators.
	/// </summary>
	public class DataGenerationProjectView : UserControl, IDocumentViewControl
	{
		private readonly ListView tables;
		private readonly ListView columns;
		private DgDocument project;
		private bool binding;

		public DataGenerationProjectView()
		{
			tables = new ListView { Name = "tables", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false, MultiSelect = false };
			tables.Columns.Add(DataGeneratorSR.ColumnTable, 200);
			tables.Columns.Add(DataGeneratorSR.ColumnRowCount, 80);
			tables.ItemChecked += OnTableChecked;
			tables.SelectedIndexChanged += (sender, e) => ShowColumns();
			columns = new ListView { Name = "columns", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
			columns.Columns.Add(DataGeneratorSR.ColumnColumn, 160);
			columns.Columns.Add(DataGeneratorSR.ColumnDataType, 100);
			columns.Columns.Add(DataGeneratorSR.ColumnGenerator, 240);
			columns.ItemChecked += OnColumnChecked;
			SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			split.Panel1.Controls.Add(tables);
			split.Panel2.Controls.Add(columns);
			Controls.Add(split);
		}

		/// <summary>
		/// A table or column was checked or unchecked.
		/// </summary>
		public event EventHandler Changed;

		public ListView Tables
		{
			get { return tables; }
		}

		public ListView Columns
		{
			get { return columns; }
		}

		public void Bind(DgDocument document)
		{
			project = document;
			binding = true;
			try
			{
				tables.Items.Clear();
				foreach (DgDocumentTable table in project.Tables)
					tables.Items.Add(new ListViewItem(new[] { table.Name, table.RowCount.ToString() }) { Checked = table.Checked, Tag = table });
			}
			finally
			{
				binding = false;
			}
			if (tables.Items.Count > 0)
				tables.Items[0].Selected = true;
			ShowColumns();
		}

		private void ShowColumns()
		{
			binding = true;
			try
			{
				columns.Items.Clear();
				DgDocumentTable table = tables.SelectedItems.Count > 0 ? (DgDocumentTable)tables.SelectedItems[0].Tag : null;
				if (table == null)
					return;
				foreach (DgDocumentColumn column in table.Columns)
				{
					string generator = column.Options != null ? column.Options.GetType().Name : column.Generator;
					columns.Items.Add(new ListViewItem(new[] { column.Name, column.DataType, generator }) { Checked = column.Checked, Tag = column });
				}
			}
			finally
			{
				binding = false;
			}
		}

		private void OnTableChecked(object sender, ItemCheckedEventArgs e)
		{
			if (binding)
				return;
			((DgDocumentTable)e.Item.Tag).Checked = e.Item.Checked;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void OnColumnChecked(object sender, ItemCheckedEventArgs e)
		{
			if (binding)
				return;
			((DgDocumentColumn)e.Item.Tag).Checked = e.Item.Checked;
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}
}
