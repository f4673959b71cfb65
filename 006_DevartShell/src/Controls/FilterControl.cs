using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.Windows.Forms.Data;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A find box with buttons of its own: each change of its text raises ApplyFilter with the text; a button raises ButtonClick.
	/// </summary>
	public class FilterControl : ButtonEdit
	{
		public FilterControl()
		{
			TextBox.TextChanged += (sender, e) => OnApplyFilter();
		}

		public event EventHandler<ApplyFilterEventArgs> ApplyFilter;

		public BorderStyles EditorBorderStyle
		{
			get { return Properties.BorderStyle; }
			set { Properties.BorderStyle = value; }
		}

		public bool ShowCount { get; set; } = true;

		public void AddButton(EditorButton button)
		{
			Properties.Buttons.Add(button);
		}

		/// <summary>
		/// Puts the text in the box (the filter applies) and moves the focus there, the caret after the text.
		/// </summary>
		public void SetTextAndActivate(string text)
		{
			TextBox.Text = text;
			TextBox.Focus();
			TextBox.SelectionStart = TextBox.TextLength;
		}

		private void OnApplyFilter()
		{
			ApplyFilter?.Invoke(this, new ApplyFilterEventArgs(TextBox.Text));
		}
	}
}
