using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// Edits an option group: a filter box over the options' grid, the chosen option's description below and, when
	/// asked, the button that restores the defaults.
	/// </summary>
	public class OptionsEditControl : ScalableControl
	{
		[Flags]
		public enum DefaultButtons
		{
			None = 0,
			Restore = 1,
			CollapseAll = 2,
			ExpandAll = 4
		}

		protected readonly TableLayoutPanel pnFilter;
		private readonly TextEdit edFilter;
		private readonly OptionsEditGrid grid;
		private readonly Label lbDescription;
		private readonly FlowLayoutPanel pnButtons;
		private readonly Button btRestore;
		private bool showDescription = true;
		private bool showDefaultButtons;
		private bool enableDefaultButtons = true;
		private DefaultButtons visibleButtons = DefaultButtons.Restore;

		public OptionsEditControl()
		{
			Name = nameof(OptionsEditControl);
			edFilter = new TextEdit { Name = "edFilter", Width = 200 };
			edFilter.EditValueChanged += (sender, e) => grid.Filter = Convert.ToString(edFilter.EditValue);
			pnFilter = new TableLayoutPanel { Name = "pnFilter", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, RowCount = 1 };
			pnFilter.Controls.Add(edFilter, 0, 0);
			grid = new OptionsEditGrid { Name = "grid", Dock = DockStyle.Fill };
			grid.ValueChanged += (sender, e) => ValueChanged?.Invoke(this, e);
			grid.SelectionChanged += (sender, e) => lbDescription.Text = grid.SelectedOption?.Description;
			lbDescription = new Label { Name = "lbDescription", Dock = DockStyle.Bottom, Height = 40 };
			btRestore = new Button { Name = "btRestore", Text = "Restore Defaults", AutoSize = true };
			btRestore.Click += (sender, e) => RestoreDefaults();
			pnButtons = new FlowLayoutPanel { Name = "pnButtons", Dock = DockStyle.Bottom, AutoSize = true, Visible = false };
			pnButtons.Controls.Add(btRestore);
			Controls.Add(grid);
			Controls.Add(pnFilter);
			Controls.Add(lbDescription);
			Controls.Add(pnButtons);
		}

		/// <summary>
		/// An option's value changed.
		/// </summary>
		public event EventHandler<OptionsEditGrid.SelectedItemChangedEventArgs> ValueChanged;

		public Control FilterControl
		{
			get { return edFilter; }
		}

		public OptionsEditGrid Grid
		{
			get { return grid; }
		}

		/// <summary>
		/// Names the options shown (empty until a group is loaded).
		/// </summary>
		public string OptionsId { get; set; }

		public bool ShowDescription
		{
			get { return showDescription; }
			set
			{
				showDescription = value;
				lbDescription.Visible = value;
			}
		}

		public bool ShowDefaultButtons
		{
			get { return showDefaultButtons; }
			set
			{
				showDefaultButtons = value;
				pnButtons.Visible = value;
			}
		}

		public bool EnableDefaultButtons
		{
			get { return enableDefaultButtons; }
			set
			{
				enableDefaultButtons = value;
				btRestore.Enabled = value;
			}
		}

		/// <summary>
		/// The options are listed without categories, so a single category is never shown.
		/// </summary>
		public bool HideSingleCategory { get; set; } = true;

		public DefaultButtons VisibleButtons
		{
			get { return visibleButtons; }
			set
			{
				visibleButtons = value;
				btRestore.Visible = (value & DefaultButtons.Restore) != 0;
			}
		}

		/// <summary>
		/// Shows the group's options to edit; context is what the options are edited for (a comparison), defaults the
		/// group whose values Restore Defaults puts back (null: the group's own defaults).
		/// </summary>
		public void LoadOptionsGroup(IOptionGroup options, object context, IOptionGroup defaults)
		{
			Defaults = defaults;
			grid.LoadOptions(options);
		}

		public IOptionGroup Defaults { get; private set; }

		/// <summary>
		/// Shows the loaded group's values again.
		/// </summary>
		public void UpdateOptions()
		{
			grid.UpdateValues();
		}

		public void RestoreDefaults()
		{
			if (grid.Options == null)
				return;
			if (Defaults != null)
				Defaults.CopyTo(grid.Options);
			else
				grid.Options.SetDefaults();
			grid.UpdateValues();
		}
	}
}
