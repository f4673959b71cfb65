using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Serialization;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The Design view of a data generation project: the tables (checked ones are filled, with their row counts) and
	/// the columns of the selected table with their generators: the database's columns when the view can read them
	/// (DatabaseColumns), where a table the database lacks is flagged, else the columns the project lists.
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

		/// <summary>
		/// Reads a table's columns in the database with the generator each gets (null: left to the server); none when the
		/// database lacks the table. Null when the project has no connection to read them on.
		/// </summary>
		public Func<DgDocumentTable, List<Tuple<DgColumn, object>>> DatabaseColumns { get; set; }

		public void Bind(DgDocument document)
		{
			project = document;
			binding = true;
			try
			{
				tables.Items.Clear();
				foreach (DgDocumentTable table in project.Tables)
				{
					ListViewItem item = tables.Items.Add(new ListViewItem(new[] { table.Name, table.RowCount.ToString() }) { Checked = table.Checked, Tag = table });
					if (DatabaseColumns != null && DatabaseColumns(table).Count == 0)
					{
						item.ForeColor = Color.Red;
						item.ToolTipText = DataGeneratorSR.TableMissing;
					}
				}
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
				if (DatabaseColumns != null)
				{
					foreach (Tuple<DgColumn, object> column in DatabaseColumns(table))
					{
						DgDocumentColumn projectColumn = table.Columns.FirstOrDefault(c => string.Equals(c.Name, column.Item1.Name, StringComparison.OrdinalIgnoreCase))
							?? new DgDocumentColumn { Name = column.Item1.Name, DataType = column.Item1.DataType.Name, Checked = column.Item2 != null };
						string generatorName = projectColumn.Options != null ? projectColumn.Options.GetType().Name : column.Item2?.GetType().Name;
						columns.Items.Add(new ListViewItem(new[] { column.Item1.Name, column.Item1.DataType.Name, generatorName }) { Checked = projectColumn.Checked, Tag = projectColumn });
					}
					return;
				}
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
			DgDocumentColumn column = (DgDocumentColumn)e.Item.Tag;
			column.Checked = e.Item.Checked;
			DgDocumentTable table = (DgDocumentTable)tables.SelectedItems[0].Tag;
			if (!table.Columns.Contains(column))
				table.Columns.Add(column);
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}
}
