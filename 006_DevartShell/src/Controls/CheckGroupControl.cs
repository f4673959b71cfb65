using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A group whose caption is a check box: unchecked, the controls inside are turned off.
	/// </summary>
	public class CheckGroupControl : GroupControl, System.ComponentModel.ISupportInitialize
	{
		private readonly CheckBox check = new CheckBox { Name = "chkCaption", AutoSize = true, Location = new Point(4, 1) };

		public CheckGroupControl()
		{
			Controls.Add(check);
			check.CheckedChanged += (sender, e) =>
			{
				UpdateChildren();
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			};
			UpdateChildren();
		}

		public event EventHandler CheckedChanged;

		public bool Checked
		{
			get { return check.Checked; }
			set { check.Checked = value; }
		}

		/// <summary>
		/// Whether the caption's check box takes clicks.
		/// </summary>
		public bool CheckEditEnabled
		{
			get { return check.Enabled; }
			set { check.Enabled = value; }
		}

		public CheckStyles CheckStyle { get; set; }

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				check.Text = value;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control != check)
				e.Control.Enabled = check.Checked;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The check box shows the caption.
			e.Graphics.Clear(BackColor);
		}

		private void UpdateChildren()
		{
			foreach (Control control in Controls)
			{
				if (control != check)
					control.Enabled = check.Checked;
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
