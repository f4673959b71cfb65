using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The Design view of a data generation project: the tables (checked ones are filled, with their row counts) and
	/// the columns of the selected table with their generators: the database's columns when the view can read them
	/// (DatabaseColumns), where a table the database lacks is flagged, else the columns the project lists. A click on a
	/// table's row count edits it. Beside the columns stands the selected column's generator options page (the one the
	/// generator names in DgOptionView, with its view model); the column keeps the generator and the options it edits.
	/// </summary>
	public class DataGenerationProjectView : UserControl, IDocumentViewControl
	{
		private readonly ListView tables;
		private readonly ListView columns;
		private readonly NumericUpDown rowCount;
		private readonly Panel options;
		private readonly SplitContainer columnsSplit;
		private static MySql.MySqlDataGeneratorRegistrator registrator;
		private DgDocument project;
		private bool binding;

		public DataGenerationProjectView()
		{
			tables = new ListView { Name = "tables", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false, MultiSelect = false };
			tables.Columns.Add(DataGeneratorSR.ColumnTable, 200);
			tables.Columns.Add(DataGeneratorSR.ColumnRowCount, 80);
			tables.ItemChecked += OnTableChecked;
			tables.SelectedIndexChanged += (sender, e) => ShowColumns();
			tables.MouseClick += OnTablesClick;
			rowCount = new NumericUpDown { Name = "rowCount", Visible = false, Minimum = 0, Maximum = int.MaxValue };
			rowCount.Leave += (sender, e) => EndRowCountEdit();
			rowCount.KeyDown += (sender, e) =>
			{
				if (e.KeyCode == Keys.Enter)
					EndRowCountEdit();
			};
			columns = new ListView { Name = "columns", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false, MultiSelect = false };
			columns.Columns.Add(DataGeneratorSR.ColumnColumn, 160);
			columns.Columns.Add(DataGeneratorSR.ColumnDataType, 100);
			columns.Columns.Add(DataGeneratorSR.ColumnGenerator, 240);
			columns.ItemChecked += OnColumnChecked;
			columns.SelectedIndexChanged += (sender, e) => ShowOptions();
			options = new Panel { Name = "options", Dock = DockStyle.Fill, AutoScroll = true };
			columnsSplit = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
			columnsSplit.Panel1.Controls.Add(columns);
			columnsSplit.Panel2.Controls.Add(options);
			SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			split.Panel1.Controls.Add(tables);
			// Beside the list, not in it: under Mono a control added to a ListView stays behind its items.
			split.Panel1.Controls.Add(rowCount);
			split.Panel2.Controls.Add(columnsSplit);
			Controls.Add(split);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			columnsSplit.SplitterDistance = columnsSplit.Width / 2;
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

		public NumericUpDown RowCount
		{
			get { return rowCount; }
		}

		/// <summary>
		/// The selected column's options page; null when none is shown.
		/// </summary>
		public Control OptionsPage
		{
			get { return options.Controls.Count > 0 ? options.Controls[0] : null; }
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
				ClearOptions();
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
						ListViewItem item = columns.Items.Add(new ListViewItem(new[] { column.Item1.Name, column.Item1.DataType.Name, column.Item2?.GetType().Name }) { Checked = projectColumn.Checked, Tag = projectColumn });
						item.SubItems[2].Tag = column.Item2;
					}
					return;
				}
				foreach (DgDocumentColumn column in table.Columns)
				{
					Guid id;
					Type generator = Guid.TryParse(column.Generator, out id) ? (registrator ?? (registrator = new MySql.MySqlDataGeneratorRegistrator())).FindGenerator(id) : null;
					columns.Items.Add(new ListViewItem(new[] { column.Name, column.DataType, generator?.Name ?? column.Generator }) { Checked = column.Checked, Tag = column });
				}
			}
			finally
			{
				binding = false;
			}
		}

		private void ClearOptions()
		{
			foreach (Control page in options.Controls.Cast<Control>().ToList())
				page.Dispose();
		}

		/// <summary>
		/// Shows the options page of the selected column's generator, set up through IGeneratorOptionsView: its view model
		/// over the generator's options, which the column keeps (with the generator) for Save and Populate.
		/// </summary>
		private void ShowOptions()
		{
			ClearOptions();
			ListViewItem item = columns.SelectedItems.Count > 0 ? columns.SelectedItems[0] : null;
			object generator = item?.SubItems[2].Tag;
			GeneratorOptions generatorOptions = generator?.GetType().GetProperty("Options")?.GetValue(generator) as GeneratorOptions;
			if (generatorOptions == null)
				return;
			DgOptionViewAttribute optionView = null;
			for (Type type = generator.GetType(); type != null && optionView == null; type = type.BaseType)
				optionView = type.GetCustomAttribute<DgOptionViewAttribute>();
			if (optionView == null || !typeof(IGeneratorOptionsView).IsAssignableFrom(optionView.ViewType))
				return;
			// A page whose view model takes options of another kind has nothing to edit.
			ConstructorInfo constructor = (optionView.ViewModelType ?? typeof(GeneratorOptionsViewModel)).GetConstructors().FirstOrDefault();
			if (constructor == null || constructor.GetParameters().Any(parameter => typeof(IGeneratorOptions).IsAssignableFrom(parameter.ParameterType) && !parameter.ParameterType.IsInstanceOfType(generatorOptions)))
				return;
			DgDocumentColumn column = (DgDocumentColumn)item.Tag;
			column.Generator = generator.GetType().GUID.ToString();
			column.Options = generatorOptions;
			DgDocumentTable table = (DgDocumentTable)tables.SelectedItems[0].Tag;
			if (!table.Columns.Contains(column))
				table.Columns.Add(column);
			Control view = (Control)Activator.CreateInstance(optionView.ViewType);
			IGeneratorOptionsView page = (IGeneratorOptionsView)view;
			page.ViewModel = (GeneratorOptionsViewModel)constructor.Invoke(constructor.GetParameters().Select(parameter => parameter.ParameterType.IsInstanceOfType(generatorOptions) ? (object)generatorOptions
				: parameter.ParameterType == typeof(DgSettings) ? project.Settings
				: parameter.ParameterType == typeof(IIocContainer) ? ServiceManager.Container : null).ToArray());
			page.ViewModel.PropertyChanged += (sender, e) => Changed?.Invoke(this, EventArgs.Empty);
			// A page that sizes itself keeps its size, at least the one it was designed at; the others fill the space.
			view.MinimumSize = view.Size;
			view.Dock = view.AutoSize ? DockStyle.None : DockStyle.Fill;
			options.Controls.Add(view);
			page.OnReady();
		}

		/// <summary>
		/// Opens the editor of the row count over the clicked table's count.
		/// </summary>
		private void OnTablesClick(object sender, MouseEventArgs e)
		{
			ListViewHitTestInfo hit = tables.HitTest(e.Location);
			if (hit.Item == null || hit.SubItem == null || hit.Item.SubItems.IndexOf(hit.SubItem) != 1)
				return;
			rowCount.Tag = hit.Item;
			rowCount.Bounds = rowCount.Parent.RectangleToClient(tables.RectangleToScreen(hit.SubItem.Bounds));
			rowCount.Value = ((DgDocumentTable)hit.Item.Tag).RowCount;
			rowCount.Visible = true;
			rowCount.BringToFront();
			rowCount.Focus();
			rowCount.Select(0, rowCount.Text.Length);
		}

		/// <summary>
		/// The edited row count goes to its table.
		/// </summary>
		public void EndRowCountEdit()
		{
			ListViewItem item = rowCount.Tag as ListViewItem;
			rowCount.Visible = false;
			rowCount.Tag = null;
			if (item == null)
				return;
			DgDocumentTable table = (DgDocumentTable)item.Tag;
			// Mono's box misses a typed change that follows its own setting of the text it already held (Text "3", Value 7):
			// given its text anew, it takes it into Value.
			string typed = rowCount.Text;
			rowCount.Text = string.Empty;
			rowCount.Text = typed;
			int value = (int)rowCount.Value;
			if (table.RowCount == value)
				return;
			table.RowCount = value;
			item.SubItems[1].Text = value.ToString();
			Changed?.Invoke(this, EventArgs.Empty);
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
			// A column ticked again that was shown unticked (no generator made for it) shows the generator it now gets.
			if (column.Checked && e.Item.SubItems[2].Tag == null && DatabaseColumns != null)
			{
				object generator = DatabaseColumns(table).FirstOrDefault(c => string.Equals(c.Item1.Name, column.Name, StringComparison.OrdinalIgnoreCase))?.Item2;
				e.Item.SubItems[2].Tag = generator;
				e.Item.SubItems[2].Text = generator?.GetType().Name;
			}
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}
}
