using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell.Common.OptionGroup;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The options of an option group, one row each: its name and its value (a check box for a flag, a list for a
	/// choice, text otherwise). An edited value is written to the group at once; the rows shown follow Filter.
	/// </summary>
	public class OptionsEditGrid : DataGridView
	{
		private IOptionGroup options;
		private List<OptionInfo> infos = new List<OptionInfo>();
		private bool loading;
		private string filter;

		public OptionsEditGrid()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToResizeRows = false;
			RowHeadersVisible = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			Columns.Add(new DataGridViewTextBoxColumn { Name = "Option", HeaderText = "Option", ReadOnly = true, FillWeight = 70 });
			Columns.Add(new DataGridViewTextBoxColumn { Name = "Value", HeaderText = "Value", FillWeight = 30 });
			CellValueChanged += OnCellValueChanged;
			CurrentCellDirtyStateChanged += (sender, e) =>
			{
				if (IsCurrentCellDirty)
					CommitEdit(DataGridViewDataErrorContexts.Commit);
			};
		}

		/// <summary>
		/// An option's value changed (ID names it; IsOption is false for a row that is no option).
		/// </summary>
		public event EventHandler<SelectedItemChangedEventArgs> ValueChanged;

		public IOptionGroup Options
		{
			get { return options; }
		}

		/// <summary>
		/// Shows the rows whose name or description holds the text (all rows when it is empty).
		/// </summary>
		public string Filter
		{
			get { return filter; }
			set
			{
				filter = value;
				foreach (DataGridViewRow row in Rows)
					row.Visible = Matches((OptionInfo)row.Tag);
			}
		}

		public void LoadOptions(IOptionGroup optionGroup)
		{
			options = optionGroup;
			infos = OptionGroupInfo.FromType(optionGroup.GetType()).Options.Where(o => optionGroup.IsOptionSupported(o.Id)).ToList();
			loading = true;
			try
			{
				Rows.Clear();
				foreach (OptionInfo info in infos)
				{
					DataGridViewRow row = new DataGridViewRow { Tag = info };
					row.Cells.Add(new DataGridViewTextBoxCell { Value = info.Name });
					row.Cells.Add(CreateValueCell(optionGroup.GetValue(info.Id)));
					Rows.Add(row);
					row.Visible = Matches(info);
				}
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>
		/// Shows the group's values again.
		/// </summary>
		public void UpdateValues()
		{
			loading = true;
			try
			{
				foreach (DataGridViewRow row in Rows)
					row.Cells[1].Value = ShownValue(options.GetValue(((OptionInfo)row.Tag).Id));
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>
		/// The option of the chosen row; null with none.
		/// </summary>
		public OptionInfo SelectedOption
		{
			get { return CurrentRow?.Tag as OptionInfo; }
		}

		private bool Matches(OptionInfo info)
		{
			return string.IsNullOrEmpty(filter) || info.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0
				|| (info.Description ?? string.Empty).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		private static DataGridViewCell CreateValueCell(object value)
		{
			if (value is bool)
				return new DataGridViewCheckBoxCell { Value = value };
			if (value is Enum)
			{
				DataGridViewComboBoxCell choice = new DataGridViewComboBoxCell { ValueType = typeof(string) };
				foreach (object item in Enum.GetValues(value.GetType()).Cast<object>().Distinct())
					choice.Items.Add(ShownValue(item));
				choice.Value = ShownValue(value);
				return choice;
			}
			return new DataGridViewTextBoxCell { Value = value };
		}

		/// <summary>
		/// A choice is shown by the name its enum declares first for its value (an enum may give one value other names
		/// too, which Enum.ToString may pick).
		/// </summary>
		private static object ShownValue(object value)
		{
			return value is Enum ? value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.GetValue(null).Equals(value))?.Name ?? value.ToString() : value;
		}

		/// <summary>
		/// The window's BindingContext is made before a cell's editor starts: Mono's list cell reads it as its list opens,
		/// and one made then rebinds the grid, which ends the edit with the list still empty (the choice shown blank and
		/// no item to click).
		/// </summary>
		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			GC.KeepAlive(BindingContext);
			base.OnCellBeginEdit(e);
		}

		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (loading || e.RowIndex < 0 || e.ColumnIndex != 1)
				return;
			OptionInfo info = (OptionInfo)Rows[e.RowIndex].Tag;
			object value = Rows[e.RowIndex].Cells[1].Value;
			object current = options.GetValue(info.Id);
			if (current != null && value != null && !current.GetType().IsInstanceOfType(value))
				value = current is Enum ? Enum.Parse(current.GetType(), Convert.ToString(value)) : Convert.ChangeType(value, current.GetType());
			options.SetValue(info.Id, value);
			ValueChanged?.Invoke(this, new SelectedItemChangedEventArgs(info.Id, true));
		}

		public class SelectedItemChangedEventArgs : EventArgs
		{
			public SelectedItemChangedEventArgs(string id, bool isOption)
			{
				ID = id;
				IsOption = isOption;
			}

			public string ID { get; }

			public bool IsOption { get; }
		}
	}
}
