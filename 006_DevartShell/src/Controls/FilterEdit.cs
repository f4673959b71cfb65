using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Devart.Windows.Forms.Data;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A filter box over a list: each change of its text raises ApplyFilter with the text; the handlers report the total
	/// and filtered counts, shown beside the box when ShowCount is set.
	/// </summary>
	public class FilterEdit : UserControl
	{
		private readonly TextBox textBox;
		private readonly Label countLabel;

		public FilterEdit()
		{
			textBox = new TextBox { Dock = DockStyle.Fill };
			countLabel = new Label { Dock = DockStyle.Right, AutoSize = true, Visible = false };
			Controls.Add(textBox);
			Controls.Add(countLabel);
			Height = textBox.PreferredHeight;
			textBox.TextChanged += (sender, e) => OnApplyFilter();
		}

		public event EventHandler<ApplyFilterEventArgs> ApplyFilter;

		public BorderStyles BorderStyle { get; set; }

		/// <summary>
		/// The box grows with its font (the height is its text box's here either way).
		/// </summary>
		public bool EditorAutoHeight { get; set; } = true;

		private ToolTip toolTip;

		/// <summary>
		/// The hint the filter box shows under the mouse.
		/// </summary>
		public string ToolTip
		{
			get { return toolTip?.GetToolTip(textBox); }
			set
			{
				if (toolTip == null)
					toolTip = new ToolTip();
				toolTip.SetToolTip(textBox, value);
			}
		}

		public bool ReadOnly
		{
			get { return textBox.ReadOnly; }
			set { textBox.ReadOnly = value; }
		}

		public bool ShowCount
		{
			get { return countLabel.Visible; }
			set { countLabel.Visible = value; }
		}

		public string FilterText
		{
			get { return textBox.Text; }
		}

		/// <summary>
		/// The text in the box (the filter its owners read).
		/// </summary>
		public override string Text
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		public void ClearFilter()
		{
			textBox.Text = string.Empty;
		}

		/// <summary>
		/// Types the key's character into the box, as if it had been pressed there.
		/// </summary>
		public void SendKey(object sender, KeyPressEventArgs e)
		{
			textBox.Focus();
			if (!char.IsControl(e.KeyChar))
			{
				textBox.SelectedText = e.KeyChar.ToString();
			}
		}

		private void OnApplyFilter()
		{
			ApplyFilterEventArgs e = new ApplyFilterEventArgs(textBox.Text);
			ApplyFilter?.Invoke(this, e);
			countLabel.Text = e.FilteredCount + "/" + e.TotalCount;
		}

		/// <summary>
		/// Whether a filter glyph shows in the box (the stand-in's box shows none).
		/// </summary>
		public bool ShowImage { get; set; }

		/// <summary>
		/// The bar manager whose menus the box's context menu uses; null for the default.
		/// </summary>
		public DevExpress.XtraBars.BarManager MenuManager { get; set; }

		/// <summary>
		/// Applies the text again, as after a change of the list it filters.
		/// </summary>
		public void UpdateFilter()
		{
			OnApplyFilter();
		}
	}
}
